/*
 * Registers this assembly's COM-visible types during installation and removes them during
 * uninstallation, turning a false result from RegistrationServices into an InstallException.
 */
namespace ZenbeFen.iDTM_TELRALOR_EddUI_PF_ME_002
{
	using System.Runtime.InteropServices;
	using System.Collections;
	using System.ComponentModel;
	using System.Configuration.Install;


	/// <summary>
	/// Makes installer tools run this class when the assembly is installed.
	/// </summary>
	[RunInstallerAttribute(true)]
	public sealed class DtmInstallHelper : Installer
	{
		public DtmInstallHelper() : base()
		{
		}

		public override void Install(IDictionary stateSaver)
		{
			base.Install( stateSaver );

			RegistrationServices oRegistrationServices = new RegistrationServices();

			// SetCodeBase records the assembly's file location, so COM can load it from outside
			// the GAC.
			bool bEventStatus = oRegistrationServices.RegisterAssembly( base.GetType().Assembly, AssemblyRegistrationFlags.SetCodeBase );

			if( bEventStatus == false )
			{
				throw new InstallException( "Failed To Register DTM UserInterface for COM" );
			}

		}

		public override void Uninstall(IDictionary savedState)
		{
			base.Uninstall( savedState );

			RegistrationServices oRegistrationServices = new RegistrationServices();

			bool bEventStatus = oRegistrationServices.UnregisterAssembly( base.GetType().Assembly );

			if( bEventStatus == false )
			{
				throw new InstallException( "Failed To Unregister DTM UserInterface for COM" );
			}

		}
	}
}
