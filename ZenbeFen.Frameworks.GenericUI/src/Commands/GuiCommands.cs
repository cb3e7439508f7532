/*
 * Declares the command contract that the user interface works with. IGuiCommand runs once per
 * Execute and reports through Finished, whose arguments carry either success or the exception. The
 * marker interfaces split commands into those bound to an EDD entity through Context and those
 * aimed at the DTM. The two factories create each kind from its inputs.
 */
using System;

using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.Commands
{
    /// <summary>A command that the user interface runs asynchronously; Finished tells the result.</summary>
    public interface IGuiCommand : IDisposable
    {
        void Execute();
        bool IsExecuting { get; }
        event GuiCommandFinishedEventHandler Finished;
    }

    public delegate void GuiCommandFinishedEventHandler(object sender, GuiCommandFinishedEventArgs e);

    /// <summary>The result of a command: success, or the error that ended it.</summary>
    public class GuiCommandFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// A shared instance with no error. The type is immutable, so every successful command can
        /// reuse it.
        /// </summary>
        public static readonly GuiCommandFinishedEventArgs Success = new GuiCommandFinishedEventArgs(null);

        /// <summary>
        /// Passing null yields a success, because Succeeded is derived from Error alone rather than
        /// stored separately.
        /// </summary>
        public GuiCommandFinishedEventArgs(Exception error)
        {
            _Error = error;
        }

        public bool Succeeded { get { return _Error == null; } }

        public Exception Error { get { return _Error; } }

        private readonly Exception _Error;
    }

    /// <summary>
    /// Passed with a menu to CreateEddExecuteCommand to choose between modal and modeless showing.
    /// </summary>
    public enum DisplayMode { Modal, Modeless }

    public interface IEddCommand : IGuiCommand
    {
        IEddEntity Context { get; }
    }

    /// <summary>
    /// These interfaces add no members; they only let a caller tell the commands apart by their
    /// type.
    /// </summary>
    public interface IEddEnterCommand : IEddCommand { }
    public interface IEddLeaveCommand : IEddCommand { }
    public interface IEddRefreshCommand : IEddCommand { }
    public interface IEddWriteCommand : IEddCommand { }
    public interface IEddExecuteCommand : IEddCommand { }
    public interface IDtmShowHelpCommand : IGuiCommand { }
    public interface IDtmShowErrorMessageCommand : IGuiCommand { }
    public interface IDtmCloseUserInterfaceCommand : IGuiCommand { }
    public interface IDtmFunctionInvokeCommand : IGuiCommand { }
    public interface IDtmFunctionCancelCommand : IGuiCommand { }
    public interface IDtmSendModuleMessageCommand : IGuiCommand { }

    public interface IEddCommandFactory
    {
        IEddEnterCommand CreateEddEnterCommand(IEddEntity context);
        IEddLeaveCommand CreateEddLeaveCommand(IEddEntity context);
        /// <summary>
        /// The write command carries the value to write along with the entity it targets.
        /// </summary>
        IEddWriteCommand CreateEddWriteCommand(IEddEntity context, object value);
        IEddRefreshCommand CreateEddRefreshCommand(IEddEntity context);
        IEddExecuteCommand CreateEddExecuteCommand(IEddEntity context);
        IEddExecuteCommand CreateEddExecuteCommand(IEddMenu context, DisplayMode displayMode);
    }

    public interface IDtmCommandFactory
    {
        IDtmShowHelpCommand CreateDtmShowHelpCommand(HelpOrigin helpOrigin, string helpContext);
        IDtmShowErrorMessageCommand CreateDtmShowErrorMessageCommand(string errorMessage);
        IDtmCloseUserInterfaceCommand CreateDtmCloseUserInterfaceCommand();
        IDtmFunctionInvokeCommand CreateDtmFunctionInvokeCommand(string id);
        /// <summary>
        /// The handle to cancel arrives as a GuiCommandFinishedEventArgs rather than as an id
        /// string.
        /// </summary>
        IDtmFunctionCancelCommand CreateDtmFunctionCancelCommand(GuiCommandFinishedEventArgs wrappedFunctionHandle);
        IDtmSendModuleMessageCommand CreateDtmSendModuleMessageCommand(string targetModuleId, string name, object data);
    }
}
