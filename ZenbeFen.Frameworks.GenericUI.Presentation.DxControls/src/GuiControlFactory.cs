/*
 * Maps each control interface of the framework onto one concrete control class and returns a fresh
 * instance on every call, with no caching or shared state. Every method is virtual, so a subclass
 * can replace one kind of control and keep the rest. Only the chart and graph controls receive the
 * bridge when they are built.
 */
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>
    /// Creates the controls and forms of the user interface on the DevExpress controls; the shipped
    /// DtmGuiConfiguration.xml names it as the bridge's control factory.
    /// </summary>
    public class GuiControlFactory : IGuiControlFactory
    {
        /// <summary>
        /// No reference to the new form is kept here, so the caller holds the only one and must
        /// show and dispose it.
        /// </summary>
        public virtual IEddMethodForm CreateEddMethodForm() { return new EddMetodForm(); }
        public virtual IEddEditDisplayForm CreateEddEditDisplayForm() { return new EddEditDisplayForm(); }
        public virtual IGuiButton CreateButton() { return new GuiButton(); }
        public virtual IGuiLabel CreateLabel() { return new GuiLabel(); }
        public virtual IGuiPictureBox CreatePictureBox() { return new GuiPictureBox(); }
        public virtual IEddVariableTextValueEditor CreateEddTextBox() { return new GuiEditorTextBox(); }
        public virtual IEddVariableBitEnumeratedValueEditor CreateEddCheckListBox() { return new GuiEditorCheckListBox(); }
        public virtual IEddVariableEnumeratedValueEditor CreateEddComboBox() { return new GuiEditorComboBox(); }
        public virtual IEddVariableUnknownValuePresenter CreateEddUnknownValuePresenter() { return new GuiEditorUnknownValuePresenter(); }
        public virtual IEddVariableValueEditorPlugin CreateEddVariableValueEditorPlugin() { return new GuiEditorPlugin(); }
        public virtual IEddMenuControl CreateEddMenuPanel() { return new EddMenuPanel(); }
        public virtual IEddMenuButton CreateEddMenuButton() { return new EddMenuButton(); }
        public virtual IEddMethodButton CreateEddMethodButton() { return new EddMethodButton(); }
        public virtual IEddImagePictureBox CreateEddImagePictureBox() { return new EddImagePictureBox(); }
        public virtual IEddStaticText CreateEddStaticText() { return new EddStaticText(); }
        public virtual IEddGridControl CreateEddGrid() { return new EddGridControl(); }
        /// <summary>
        /// Chart and graph come back as the plain IGuiControl interface and take the bridge in
        /// their constructors, unlike the parameterless controls above. The bridge argument goes
        /// straight to those constructors unchecked.
        /// </summary>
        public virtual IGuiControl CreateEddChart(IDtmBridge dtmBridge) { return new EddChartControl(dtmBridge); }
        public virtual IGuiControl CreateEddGraph(IDtmBridge dtmBridge) { return new EddGraphControl(dtmBridge); }
    }
}
