/*
 * Entry point that parses its single argument as a process id, runs a DmmManager with it until
 * shutdown, and then exits the process with code 0.
 */
using System;

using DMMCommunication;

namespace DeviceDriverHost
{
    internal class DeviceDriverMain
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // Any argument count other than one ends Main without connecting to anything.
            if (args.Length != 1)
            {
                return;
            }

            bool success = false;

            int processId = 0;
            try
            {
                // Convert.ToInt32 throws on text such as "abc" or on values outside the int range,
                // so such input also ends Main silently.
                processId = Convert.ToInt32(args[0]);
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            if (success)
            {
                DmmManager dmmManager = new DmmManager();
                dmmManager.Run(processId);
                // The host ends here even if a driver leaves threads or finalizers behind.
                Environment.Exit(0);
            }
        }
    }
}
