using System;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
	/// <summary>
	/// Represents the <see cref="IEddExecuteCommand"/> command implementation for the <see cref="SdkDtmBridge"/>.
	/// </summary>
	public sealed class SdkEddMenuExecuteCommand : SdkEddExecuteCommand
	{
		private DisplayMode _displayMode;
		#region Constructor/Destructor
		/// <summary>
		/// Initializes a new instance of the <see cref="SdkEddMenuExecuteCommand"/> class.
		/// </summary>
		/// <param name="dtmBridge">The DTM bridge instance.</param>
		/// <param name="context">The execution context.</param>
		/// <param name="displayMode">The display mode</param>
		/// <exception cref="ArgumentNullException">If any of the parameters is <e>null</e>.</exception>
                internal SdkEddMenuExecuteCommand(SdkDtmBridgeBase dtmBridge, IEddEntity context, DisplayMode displayMode) : base(dtmBridge, context)
		{
			_displayMode = displayMode;
		}
		#endregion

		#region Private properties
		/// <summary>
		/// Gets the modal display flag.
		/// </summary>
		/// <value><e>true</e> if the form should be opened modally; otherwise, <e>false</e>.</value>
		protected override bool ModalDisplayMode
		{
			// Overrides the style-based check in the base class; the menu's Style is not consulted
			// at all.
			get
			{
                    // Any value other than the enum default gives a non-modal display, so the
                    // default value is the only modal choice.
                    if (_displayMode != default(DisplayMode))
                    {
                        return false;
                    }
                    return true;
			}
		}
		#endregion
	}
}
