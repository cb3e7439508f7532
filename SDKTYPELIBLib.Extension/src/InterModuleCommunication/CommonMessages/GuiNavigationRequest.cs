namespace SDKTYPELIBLib.Extension.InterModuleCommunication.CommonMessages
{
	using System;

	/// <summary>
	/// Message data asking a module that hosts a GUI to open a menu, given as a path of menu
	/// labels separated by '/' (for example "Setup/Output").
	/// </summary>
	[Serializable]
	public sealed class GuiNavigationRequest
	{
		/// <summary>
		/// Create <see cref="GuiNavigationRequest"/> instance.
		/// </summary>
		/// <param name="targetMenuPath">The path of the menu to open.</param>
		public GuiNavigationRequest(string targetMenuPath)
		{
			_TargetMenuPath = targetMenuPath;
		}

		/// <summary>
		/// The path of the menu to open.
		/// </summary>
		public string TargetMenuPath
		{
			get { return _TargetMenuPath; }
		}

		private readonly string _TargetMenuPath;
	}
}
