/*
 * Wraps the refresh command for an entity in the SDK bridge, but execution never reaches the SDK
 * and only raises a GuiCommandException.
 */
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

using SDKTYPELIBLib;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
    public sealed class SdkEddRefreshCommand : SdkEddCommandBase, IEddRefreshCommand
    {
        /// <summary>
        /// Internal, so only code in this assembly can create it.
        /// </summary>
        internal SdkEddRefreshCommand(SdkDtmBridgeBase dtmBridge, IEddEntity context)
            : base(dtmBridge, context) { }

        /// <summary>
        /// Refreshing is not supported. Every execution throws, so callers always receive this
        /// failure.
        /// </summary>
        protected override void ExecuteImpl()
        {
            // This throws rather than calling Finish with an error, as the leave command does when
            // an ID is missing.
            throw new GuiCommandException("Unable perform IEddRefreshCommand command. Not properly implemented.");
        }
    }
}
