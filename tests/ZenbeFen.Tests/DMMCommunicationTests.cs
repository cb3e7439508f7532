/*
 * Checks two things the device model manager relies on: command messages surviving a round trip
 * through XML, and the driver catalogue scan. Each command is turned into XML with ToXmlString and
 * read back with XmlParser.ParseCommand against the embedded schema, and the test then checks the
 * fields it cares about. A changed version, an unknown element or a missing schema each make the
 * parser return null rather than throw. The catalogue test builds a drivers directory holding one
 * complete version folder and one empty one.
 */
using System.IO;
using DeviceModelManager;
using DMMCommunication.Command;
using Xunit;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The rules the manager's jobs rest on: message parsing against the embedded schema and the
    /// catalogue scan.
    /// </summary>
    public class DMMCommunicationTests
    {
        private const string Schema = DMMCommunication.Config.DeviceModelManagerSchemaName;

        [Fact]
        public void CommandsSurviveTheirXmlForm()
        {
            // The cast also checks the type: if the parser returned any other command class, it
            // would throw InvalidCastException.
            StartDeviceDriver start = (StartDeviceDriver)XmlParser.ParseCommand(
                new StartDeviceDriver("info", "TELRALOR", "1.0.0.0", "/lib", "cfg", 101).ToXmlString(), Schema);
            Assert.Equal("TELRALOR", start.Type);
            Assert.Equal("/lib", start.LibraryPath);
            Assert.Equal(101, start.DDId);

            DeviceDriverLoaded loaded = (DeviceDriverLoaded)XmlParser.ParseCommand(
                new DeviceDriverLoaded(false, 202, "failed", 7, "127.0.0.1:1").ToXmlString(), Schema);
            Assert.False(loaded.Success);
            Assert.Equal(202, loaded.ErrorNumber);
            Assert.Equal("127.0.0.1:1", loaded.HostUri);
            Assert.IsType<ShutDownHostProcess>(XmlParser.ParseCommand(new ShutDownHostProcess().ToXmlString(), Schema));
        }

        [Fact]
        public void WrongVersionOrUnknownCommandIsDropped()
        {
            string xml = new DeviceDriverFinished(3).ToXmlString();
            // This depends on ToXmlString writing the version attribute exactly as
            // commandVersion="1.0", so that Replace actually changes it.
            Assert.Null(XmlParser.ParseCommand(xml.Replace("commandVersion=\"1.0\"", "commandVersion=\"2.0\""), Schema));
            Assert.Null(XmlParser.ParseCommand(xml.Replace("DeviceDriverFinished", "UnknownCommand"), Schema));
            Assert.Null(XmlParser.ParseCommand(xml, "Missing.Schema.xsd"));
        }

        [Fact]
        public void CatalogHoldsVersionFoldersWithAHostExecutable()
        {
            string drivers = TestSettings.NewDriversDirectory();
            string host = TestSettings.AddCatalogEntry(drivers, "TELRALOR", "1.0.0.0", "");
            Directory.CreateDirectory(Path.Combine(drivers, "TELRALOR", "2.0.0.0"));
            DDCatalog catalog = new DDCatalog();
            catalog.AddDirectoryToCatalog(drivers);
            Assert.Equal(host, catalog.GetDD("TELRALOR", "1.0.0.0").DdHostPathFilename);
            Assert.Null(catalog.GetDD("TELRALOR", "2.0.0.0"));
            Assert.Null(catalog.GetDD("OTHER", "1.0.0.0"));
        }
    }
}
