namespace SDKTYPELIBLib.Extension.InterModuleCommunication.CommonMessages
{
	using System;

	/// <summary>
	/// Message data telling a plug-in which module hosts its GUI.
	/// </summary>
	[Serializable]
	public sealed class HostingGuiNotification
	{
		/// <summary>
		/// Create <see cref="HostingGuiNotification"/> instance.
		/// </summary>
		/// <param name="hostingModuleId">The identifier of the module that hosts the GUI.</param>
		public HostingGuiNotification(string hostingModuleId)
		{
			_HostingModuleId = hostingModuleId;
		}

		private readonly string _HostingModuleId;
	}
}
