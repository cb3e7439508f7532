// Example SDK host: the part of a frame that hosts an SDK module (a UI plug-in or the NE107
// control) and no more. It creates the device driver proxy, which loads the real driver
// through the device model manager (its settings are read from the registry like the other
// programs') over the DD library beside this program (the sample device of stubs/DDInterpreter),
// and the SDK manager stand-in over the proxy; it connects to the device unless told
// "disconnected" (then the device cannot be reached), and opens the module named on its command
// line by its ProgId in a window of its own until that window closes.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SDKTYPELIBLib;
using XPComponent.DDSDK1Manager;

namespace EddUserInterfaceHost
{
    internal static class Program
    {
        private const string ModuleId = "EddUserInterface";
        /// <summary>The EDD user interface ZENRELIX.</summary>
        private const string DefaultProgId = "DTM.TELRALOR.SDKMODULE.EDDUI.ZENRELIX";
        private const string Initialization = "RootMenu=_DA_ROOT_MENU|AcessType=Online|GuiLayout=Standard";

        /// <summary>
        /// Usage: EddUserInterfaceHost [ProgId] [disconnected]
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            string progId = (args.Length > 0) ? args[0] : DefaultProgId;
            bool connect = Array.IndexOf(args, "disconnected") < 0;
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // The plug-in assemblies beside the host are the ones its modules are found in.
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                Assembly.LoadFrom(file);
            }
            // The SDK manager calls back on the thread it is created on: this one, with its loop.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            DeviceDriver.CDeviceDriver driver = new DeviceDriver.CDeviceDriver();
            DDSDKManager manager = new DDSDKManager();
            manager.SetDeviceDriver(driver, folder);
            manager.DeviceReachable = connect;
            manager.RequestOnlineConnection(ModuleId, connect, null);
            ISDKModule module = manager.OpenModule(ModuleId, progId, Initialization, progId, false);
            if (module != null)
            {
                Application.Run(((Control)module).FindForm());
            }
            else
            {
                MessageBox.Show("No SDK module has the ProgId " + progId, "EddUserInterfaceHost");
            }
            driver.Disconnect();
            return (module != null) ? 0 : 1;
        }
    }
}
