/*
 * Registers the assembly that holds this class for COM when an installer runs it, and removes that
 * registration on uninstall. Each override first runs the base Installer step, then calls
 * RegistrationServices and throws InstallException if the call reports failure.
 */
#region Using Directives
using System.Configuration.Install;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using ZenbeFen.iDTM.EddUserInterface.Core;
#endregion

namespace ZenbeFen.iDTM_TELRALOR_EddUI_ZENRELIX
{
	/// <summary>
	/// RunInstaller(true) lets installer tools find and run this class.
	/// </summary>
	[RunInstaller(true)]
	public sealed class DtmInstallHelper : Installer
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public DtmInstallHelper()
		{
		
		}

		/// <summary>
		/// Install method.
		/// </summary>
		public override void Install(IDictionary stateSaver)
		{
			base.Install (stateSaver);

			RegistrationServices registrationServices = new RegistrationServices();
			
			// SetCodeBase records the assembly's file location, so COM clients can load it from
			// there.
			if (!registrationServices.RegisterAssembly(GetType().Assembly, AssemblyRegistrationFlags.SetCodeBase))
				throw new InstallException ("Failed To Register DTM UserInterface for COM");
		}

		/// <summary>
		/// Uninstall method.
		/// </summary>
		public override void Uninstall(IDictionary savedState)
		{
			base.Uninstall (savedState);

			RegistrationServices registrationServices = new RegistrationServices();
			
			if (!registrationServices.UnregisterAssembly(GetType().Assembly))
				throw new InstallException ("Failed To Unregister DTM UserInterface for COM");
		}
	}
}
