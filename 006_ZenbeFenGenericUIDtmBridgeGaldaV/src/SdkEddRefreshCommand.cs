using ZenbeFen.GenericUI.Commands;
using ZenbeFen.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.GenericUI.DtmBridge.Commands;
using ZenbeFen.GenericUI.EddEntities;

using SDKTYPELIBLib;
using ZenbeFen.GenericUI.DtmBridge.GaldaVo;

namespace ZenbeFen.GenericUI.DtmBridge.GaldaVo.Commands
{
    public sealed class SdkEddRefreshCommand : SdkEddCommandBase, IEddRefreshCommand
    {
        internal SdkEddRefreshCommand(SdkDtmBridgeBase dtmBridge, IEddEntity context)
            : base(dtmBridge, context) { }

        /// <summary>
        /// Refreshing is not supported. Every execution throws, so callers always receive this
        /// failure.
        /// </summary>
        protected override void ExecuteImpl()
        {
            throw new GuiCommandException("Unable perform IEddRefreshCommand command. Not properly implemented.");
        }
    }
}
