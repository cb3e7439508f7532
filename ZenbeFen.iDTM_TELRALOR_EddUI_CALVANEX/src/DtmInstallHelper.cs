/*
 * Installer class that installation tools pick up through the RunInstaller attribute. It registers
 * this assembly's COM-visible types on install and unregisters them on uninstall. Either step
 * throws InstallException when the registration call returns false.
 */
using System.Collections.Generic;
using System.Configuration.Install;
using System.Runtime.InteropServices;

namespace ZenbeFen.iDTM_TELRALOR_EddUI_CALVANEX
{
	/// <summary>
	/// This is necessary to register resources in assembly for COM.
	/// </summary>
	[System.ComponentModel.RunInstaller(true)]
	public sealed class DtmInstallHelper : Installer
	{
		public DtmInstallHelper()
		{
		}

		public override void Install(System.Collections.IDictionary stateSaver)
		{
			base.Install(stateSaver);

			RegistrationServices regService = new RegistrationServices();
			// SetCodeBase records the assembly's file location in the registry, so COM can load it
			// from where it is installed.
			if (regService.RegisterAssembly(this.GetType().Assembly, AssemblyRegistrationFlags.SetCodeBase) == false)
			{
				throw new InstallException("Failed To Register iDTM UserInterface for COM");
			}
		}

		public override void Uninstall(System.Collections.IDictionary savedState)
		{
			// The base uninstall runs before the COM entries are removed.
			base.Uninstall(savedState);

			RegistrationServices regService = new RegistrationServices();
			if (regService.UnregisterAssembly(this.GetType().Assembly) == false)
			{
				throw new InstallException("Failed To Unregister iDTM UserInterface for COM");
			}
		}
	}
}
