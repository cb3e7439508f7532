using System;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
	/// <summary>
	/// Represents the <see cref="IEddRefreshCommand"/> command implementation for the <see cref="SdkDtmBridge"/>.
	/// </summary>
	public sealed class SdkEddRefreshCommand : SdkEddCommandBase, IEddRefreshCommand
	{
		#region Constructor/Destructor
		/// <summary>
		/// Initializes a new instance of the <see cref="SdkEddRefreshCommand"/> class.
		/// </summary>
		/// <param name="dtmBridge">The DTM bridge instance.</param>
		/// <param name="context">The execution context.</param>
		/// <exception cref="ArgumentNullException">If any of the parameters is <e>null</e>.</exception>
		internal SdkEddRefreshCommand(SdkDtmBridgeBase dtmBridge, IEddEntity context): base(dtmBridge, context)
		{
		}
		#endregion


		#region Execute
		/// <summary>
		/// Always fails, since the refresh is not supported.
		/// </summary>
		protected override void ExecuteImpl()
		{
			// Thrown rather than reported through Finish, so every refresh request fails at once.
			throw new GuiCommandException("Unable perform IEddRefreshCommand command. Not properly implemented.");
		}
		#endregion
	}
}
