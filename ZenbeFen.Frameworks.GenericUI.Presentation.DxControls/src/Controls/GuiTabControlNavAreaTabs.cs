/*
 * A DevExpress tab control whose only change is to its window creation parameters: each query is
 * trace-logged and one fixed extended style bit is added, the same bit GuiTabControl sets.
 */
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    using DevExpress.XtraTab;
    using System.Windows.Forms;
    using CoDIA.Infrastructure.Logging;

    public class GuiTabControlNavAreaTabs : XtraTabControl
    {
        protected override CreateParams CreateParams
        {
            get
            {
                Log.Trace(this, "-->get_CreateParams()");
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle = (createParams.ExStyle | 0x10000);
                return createParams;
            }
        }
    }
}
