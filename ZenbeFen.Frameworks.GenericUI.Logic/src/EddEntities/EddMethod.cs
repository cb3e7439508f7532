/*
 * Represents a method of a menu. Its label comes from an observable label property, which
 * OnInitialize hooks up and OnDeinitialize releases. Execute hands the method to a new execute
 * command from the bridge's command factory. The command reports its end through Finished, whose
 * handler logs a failure and disposes the command.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Logic.EddEntities
{
    /// <summary>
    /// A method item of a menu: it has a label, and Execute runs it through the bridge's execute
    /// command (the bridge then shows the method dialog until the method ends).
    /// </summary>
    public class EddMethod : EddMenuItemEntity, IEddMethod
    {
        private readonly EddLabelProperty _LabelProperty;

        public EddMethod(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, EddMenu parentEntity)
            : base(entityRef, menuQualifiers, parentEntity)
        {
            _LabelProperty = new EddLabelProperty(this);
        }

        public string Label { get { return _LabelProperty.Label; } }

        public event EventHandler LabelChanged { add { _LabelProperty.LabelChanged += value; } remove { _LabelProperty.LabelChanged -= value; } }

        public void Execute()
        {
            IEddExecuteCommand command = DtmBridge.EddCommandFactory.CreateEddExecuteCommand(this);
            // The handler is subscribed before Execute, so the end is still seen when the command
            // finishes within Execute itself.
            command.Finished += OnExecuteCommandFinished;
            command.Execute();
        }

        private void OnExecuteCommandFinished(object sender, GuiCommandFinishedEventArgs e)
        {
            ((IEddExecuteCommand)sender).Finished -= OnExecuteCommandFinished;
            // In both outcomes the handler has already unsubscribed itself and goes on to dispose
            // the command. Only a failure is logged, with the command name "Execute", the entity
            // reference and the error.
            if (!e.Succeeded)
            {
                Log.Error(this, String.Format(LogicHelper.ExecFailedEddCommandErrorFormat, "Execute", EntityRef), e.Error);
            }
            ((IEddExecuteCommand)sender).Dispose();
        }

        protected override void OnInitialize()
        {
            InitializeObservableProperty(_LabelProperty);
        }

        protected override void OnDeinitialize()
        {
            DeinitializeObservableProperty(_LabelProperty);
        }
    }
}
