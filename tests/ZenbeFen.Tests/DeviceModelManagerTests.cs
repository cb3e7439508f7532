/*
 * Tests the device model manager's server in-process and also the manager program as a separate
 * mono process. Each test that needs a server starts it through StartServer into _server, and
 * Dispose stops it, so a failed assertion does not leave the port bound for the next test. Load
 * makes a full client round trip: it connects, sends one LoadDeviceDriver, waits up to ten seconds
 * for a DeviceDriverLoaded reply and shuts the client down. The catalogue test adds a shell script
 * as a driver host and reads the file that script writes to see what the server started it with.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DeviceModelManager;
using DMMCommunication;
using DMMCommunication.Command;
using Xunit;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The device model manager: its server answers load requests of clients over loopback.
    /// </summary>
    public class DeviceModelManagerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own drivers directory from TestSettings. The catalogue test
        /// adds entries to it before StartServer, because the server reads its catalogue when it is
        /// created.
        /// </summary>
        private readonly string _drivers = TestSettings.NewDriversDirectory();
        /// <summary>
        /// Stays null in tests that never call StartServer, which is why Dispose checks it.
        /// </summary>
        private Server _server;

        public void Dispose()
        {
            if (_server != null)
            {
                // Stopping frees the listening port so that the next test's server can bind it.
                _server.Stop();
            }
        }

        /// <summary>
        /// Starts the manager's server as MainForm does; it reads its catalogue when created.
        /// </summary>
        private bool StartServer()
        {
            _server = new Server();
            return _server.Start();
        }

        /// <summary>
        /// Connects a client as the driver proxy does and sends one load request.
        /// </summary>
        private static DeviceDriverLoaded Load(string type, string version, string libraryPath)
        {
            // Stays null if nothing arrives within the wait, or if the message is another command
            // type, because the cast with as then yields null.
            DeviceDriverLoaded reply = null;
            ManualResetEvent replied = new ManualResetEvent(false);
            DMMClient client = new DMMClient("DmsTestLog.txt");
            // The handler runs on the client's receiving side. reply is assigned before Set so
            // that the waiting thread finds it filled once WaitOne returns.
            client.MessageReceived += delegate(BaseCommand message)
            {
                reply = message as DeviceDriverLoaded;
                replied.Set();
            };
            Assert.True(client.Connect());
            // The driver configuration travels inside the request as a serialized string.
            string configuration = new DeviceDriverConfig("", "", false, false, false, true).Serialize();
            Assert.True(client.Send(new LoadDeviceDriver("test", type, version, libraryPath, configuration)));
            // The wait's result is ignored: on a timeout the client is still shut down and null is
            // returned, leaving the caller to assert on it.
            replied.WaitOne(10000);
            client.ShutDown();
            return reply;
        }

        /// <summary>
        /// The program is started twice. The first instance must bind the port, and the second must
        /// exit within fifteen seconds while the first keeps running.
        /// </summary>
        [Fact]
        public void ManagerProgramListensAndASecondInstanceExitsAtOnce()
        {
            // A manager of an earlier test may still be closing its listener.
            for (int i = 0; i < 50 && Listening(); i++)
            {
                // At most 50 rounds of 100 ms, so this wait gives up after about five seconds.
                Thread.Sleep(100);
            }
            Process first = StartManagerProgram();
            try
            {
                // Polls up to 100 times every 200 ms, about twenty seconds, and stops early if the
                // first program has exited, because then it will never listen.
                for (int i = 0; i < 100 && !Listening() && !first.HasExited; i++)
                {
                    Thread.Sleep(200);
                }
                Assert.True(Listening());
                Process second = StartManagerProgram();
                // WaitForExit returns false on a timeout, so a second instance that keeps running
                // fails the test.
                Assert.True(second.WaitForExit(15000));
                Assert.False(first.HasExited);
            }
            finally
            {
                // Runs even when an assertion throws, so the program never outlives the test.
                // WaitForExit then blocks until the process is gone.
                first.Kill();
                first.WaitForExit();
            }
        }

        private static bool Listening()
        {
            try
            {
                // A successful connect counts as listening, and the client is closed at once so
                // that no connection is left open against the server.
                new System.Net.Sockets.TcpClient("127.0.0.1", 27485).Close();
                return true;
            }
            catch (System.Net.Sockets.SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the manager as its start command does (it needs a display, see README).
        /// </summary>
        private static Process StartManagerProgram()
        {
            // The quotes keep a base directory containing spaces as a single argument to mono. The
            // executable is expected next to the test assembly.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zyntron.DeviceModelManager.exe") + "\"");
            start.UseShellExecute = false;
            return Process.Start(start);
        }

        [Fact]
        public void ServerIsBusyWhileAClientIsConnected()
        {
            Assert.True(StartServer());
            // With an AutoResetEvent each change is consumed by one WaitOne, so the first wait
            // sees Busy and the second sees Idle.
            AutoResetEvent changed = new AutoResetEvent(false);
            Server.ServerUsage usage = Server.ServerUsage.Idle;
            _server.ServerUsageChange += delegate(Server.ServerUsage state)
            {
                usage = state;
                changed.Set();
            };
            DMMClient client = new DMMClient("DmsTestLog.txt");
            Assert.True(client.Connect());
            // Connecting alone, with no request sent, must raise the change to Busy.
            Assert.True(changed.WaitOne(5000));
            Assert.Equal(Server.ServerUsage.Busy, usage);
            client.ShutDown();
            Assert.True(changed.WaitOne(5000));
            Assert.Equal(Server.ServerUsage.Idle, usage);
        }

        [Fact]
        public void SecondManagerFailsToListenAndTerminates()
        {
            Assert.True(StartServer());
            // Created while the first server still holds the port, so its Start is expected to
            // fail.
            Server second = new Server();
            bool terminated = false;
            second.ServerTerminated += delegate { terminated = true; };
            Assert.False(second.Start());
            // terminated is read right after Start returns, so ServerTerminated must be raised
            // during the failing Start itself.
            Assert.True(terminated);
        }

        [Fact]
        public void LoadOfUnknownDriverIsAnsweredWithError100()
        {
            Assert.True(StartServer());
            // This test adds no catalogue entry to its fresh drivers directory, so the requested
            // driver is not in the catalogue.
            DeviceDriverLoaded reply = Load("TELRALOR", "9.9.9.9", _drivers);
            Assert.NotNull(reply);
            Assert.False(reply.Success);
            Assert.Equal(DMMCommunication.Config.DDLoadNotInCatalog, reply.ErrorNumber);
            // The manager is back in Idle: the next request is answered too.
            Assert.Equal(100, Load("OTHER", "1.0", _drivers).ErrorNumber);
        }

        [Fact]
        public void LoadOfCatalogDriverStartsItsHostWithTheCounterId()
        {
            string started = Path.Combine(_drivers, "started.txt");
            // The host script writes its first argument and its working directory into
            // started.txt, which shows what the server passed when it launched the host.
            TestSettings.AddCatalogEntry(_drivers, "TELRALOR", "1.0.0.0", "#!/bin/sh\necho \"$1 $(pwd)\" > \"" + started + "\"\n");
            string library = Directory.CreateDirectory(Path.Combine(_drivers, "library")).FullName;
            Assert.True(StartServer());
            DMMClient client = new DMMClient("DmsTestLog.txt");
            Assert.True(client.Connect());
            // No reply is awaited here; the file the script writes is the only evidence that the
            // host was started.
            Assert.True(client.Send(new LoadDeviceDriver("test", "TELRALOR", "1.0.0.0", library, "")));
            for (int i = 0; i < 100 && !File.Exists(started); i++)
            {
                Thread.Sleep(100);
            }
            // The file can exist as soon as the shell opens it for the redirect, so this short
            // pause lets echo finish writing before the file is read.
            Thread.Sleep(200);
            // The expected "1 <library>" means the host got 1 as its first argument and ran with
            // the request's library path as its working directory.
            Assert.Equal("1 " + library, File.ReadAllText(started).Trim());
            client.ShutDown();
        }
    }
}
