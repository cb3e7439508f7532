/*
 * Installer hook that registers this assembly for COM on install and unregisters it on uninstall.
 * Each step first runs the base installer, then throws an InstallException if the registration
 * call returns false, which fails that install step.
 */
using System.Configuration.Install;
using System.Runtime.InteropServices;
using System.Collections;

namespace ZenbeFen.iDTM_TELRALOR_EddUI_PRE_ME_001
{
	[System.ComponentModel.RunInstaller(true)]
	public sealed class DtmInstallHelper : Installer
	{
		public DtmInstallHelper()
		{
		}

		public override void Install(System.Collections.IDictionary stateSaver)
		{
			base.Install(stateSaver);
			RegistrationServices installService = new RegistrationServices();
			// SetCodeBase also writes the assembly's file path into the registration so COM can
			// locate it.
			if(!installService.RegisterAssembly(this.GetType().Assembly, AssemblyRegistrationFlags.SetCodeBase))
			{
				throw new InstallException("Failed To Register iDTM UserInterface for COM");
			}
		}

		public override void Uninstall(System.Collections.IDictionary savedState)
		{
			base.Uninstall(savedState);
			RegistrationServices uninstallService = new RegistrationServices();
			if(!uninstallService.UnregisterAssembly(this.GetType().Assembly))
			{
				throw new InstallException("Failed To Unregister iDTM UserInterface for COM");
			}
		}
	}
}
