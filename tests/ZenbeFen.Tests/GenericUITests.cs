/*
 * Checks the GenericUI data layer in three parts. First, values are wrapped in an EddVariableValue
 * whose Convert object turns them into text, by printf-style format, enumeration label or culture
 * date, and parses text back to a native value. Second, the init string store splits a
 * pipe-separated key=value string. Third, GuiConfigurationBuilder reads an XML configuration and
 * checks it against its schema, from the directory given by IDtmBridgeInitSettings. The
 * configuration test works on a copy in a fresh temp directory, so the files next to the assembly
 * are only read.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Schema;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The GenericUI framework's data layer: value text through the converter, and the configuration file.
    /// </summary>
    public class GenericUITests
    {
        /// <summary>
        /// Formats a native value of the given EDD type with the default format settings, so each
        /// assertion below differs only by value, type and format string.
        /// </summary>
        private static string Text(object nativeValue, EddVariableType type, string format)
        {
            return new EddVariableValue(nativeValue, type, EddVariableValueFormatSettings.Default).Convert.ToString(format);
        }

        [Fact]
        public void ConverterPrintsPrintfFormatsEnumLabelsAndDates()
        {
            Assert.Equal("3.14", Text(3.14159, EddVariableType.Double, "%.2f"));
            // Width 8 counts the sign and the decimal point, and the 0 flag pads with zeros after
            // the sign: -2.500 is six characters, so two zeros go between '-' and '2'.
            Assert.Equal("-002.500", Text(-2.5f, EddVariableType.Float, "%08.3f"));
            Assert.Equal("ff", Text(255u, EddVariableType.UnsignedInteger32, "%x"));
            // %g switches to exponent notation because the exponent 6 reaches the default
            // precision of 6, and trailing zeros are dropped, leaving 1.5e+06.
            Assert.Equal("1.5e+06", Text(1500000.0, EddVariableType.Double, "%g"));

            // Item values 1, 2 and 4 are distinct bits, so the same table serves both the plain
            // and the bit enumeration below.
            IEddEnumItem[] items = { new EddEnumItem(1, "One", ""), new EddEnumItem(2, "Two", ""), new EddEnumItem(4, "Four", "") };
            // For a plain enumeration the whole value is matched against an item's value.
            Assert.Equal("Two", new EddVariableValue(2u, EddVariableType.Enumerated8, EddVariableValueFormatSettings.Default).Convert.ToString(items));
            // For a bit enumeration each set bit selects its item: 5 is 1 | 4, so the labels One
            // and Four are joined with " | ", and Two is left out because bit 2 is clear.
            Assert.Equal("One | Four", new EddVariableValue(5u, EddVariableType.BitEnumerated8, EddVariableValueFormatSettings.Default).Convert.ToString(items));

            // DATE: day, month, year since 1900.
            uint christmas = 24u << 16 | 12u << 8 | 126u;
            // The expected text comes from DateTime's short date pattern in the current culture,
            // so the assertion holds under any machine culture; a null format selects that
            // pattern.
            Assert.Equal(new DateTime(2026, 12, 24).ToString("d", CultureInfo.CurrentCulture), Text(christmas, EddVariableType.Date, null));
            // ToNativeValue parses the culture date text into the packed form; the value it is
            // called on supplies only the type and the settings.
            IEddVariableValue parsed = new EddVariableValue(christmas, EddVariableType.Date, EddVariableValueFormatSettings.Default)
                .Convert.ToNativeValue(new DateTime(2027, 1, 2).ToString("d", CultureInfo.CurrentCulture), null);
            // Day 2 goes in bits 16 to 23, month 1 in bits 8 to 15, and in the low byte the year
            // count 127, one more than the 126 packed above.
            Assert.Equal(2u << 16 | 1u << 8 | 127u, parsed.NativeValue);
        }

        [Fact]
        public void InitStringKeepsEscapedPipesInValues()
        {
            // A single pipe separates entries and a doubled pipe stands for a literal pipe:
            // "Setup||Output" reads as Setup|Output, and the four pipes in "a||||b" become two.
            SdkInitStringStore store = new SdkInitStringStore("RootMenu=Setup||Output|AcessType=Online|GuiLayout=a||||b");
            Assert.Equal("Setup|Output", store.GetValue("RootMenu"));
            Assert.Equal("Online", store.GetValue("AcessType"));
            Assert.Equal("a||b", store.GetValue("GuiLayout"));
            Assert.False(store.ContainsKey("ToolbarMenu"));
        }

        /// <summary>
        /// Init settings that point the builder at one directory: the configuration path, the
        /// module path and the file locator all resolve to the same folder, so both the XML and the
        /// XSD written there are found.
        /// </summary>
        private class InitSettings : IDtmBridgeInitSettings
        {
            public InitSettings(string path) { DtmConfigurationPath = path; }
            public string DtmRootMenu { get { return "root"; } }
            public string DtmIdentificationMenu { get { return ""; } }
            public EddAccessType DtmDataAccessType { get { return EddAccessType.Online; } }
            public string GuiLayout { get { return ""; } }
            public string DefaultGuiLayout { get { return "Advanced"; } }
            public string DtmToolbarMenu { get { return ""; } }
            public string DtmConfigurationFileName { get { return "DtmGuiConfiguration.xml"; } }
            public string DtmConfigurationSchemaFileName { get { return "DtmGuiConfiguration.xsd"; } }
            public string DtmConfigurationPath { get; private set; }
            public string ModulePath { get { return DtmConfigurationPath; } }
            public FileLocator FileLocator { get { return new FileLocator(new[] { DtmConfigurationPath }); } }
        }

        [Fact]
        public void ConfigurationFileIsReadAndMustMatchItsSchema()
        {
            // The shipped configuration and schema are read from the folder of the assembly that
            // holds GuiConfigurationBuilder.
            string shipped = Path.GetDirectoryName(typeof(GuiConfigurationBuilder).Assembly.Location);
            // A new GUID-named directory per run keeps repeated or parallel runs from seeing each
            // other's files.
            string dataPath = Path.Combine(Path.GetTempPath(), "wt11-config-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataPath);
            try
            {
                string xml = File.ReadAllText(Path.Combine(shipped, "DtmGuiConfiguration.xml"));
                File.Copy(Path.Combine(shipped, "DtmGuiConfiguration.xsd"), Path.Combine(dataPath, "DtmGuiConfiguration.xsd"));
                // Only the one attribute changes, from 200 to 321, so reading 321 shows that the
                // builder read this copy.
                File.WriteAllText(Path.Combine(dataPath, "DtmGuiConfiguration.xml"), xml.Replace("StaticTextMinimumWidth=\"200\"", "StaticTextMinimumWidth=\"321\""));
                GuiConfigurationBuilder builder = new GuiConfigurationBuilder(new InitSettings(dataPath));
                Assert.Equal(321, builder.CreatePresentationSettings().StaticTextMinimumWidth);
                Assert.Equal(EddAccessType.NORMAL, builder.CreateDtmSettings().RootMenuAccess);
                Assert.Equal("OCTET", builder.CreateParameterPresentationSettings().PaddedEddDataTypes.Contains("OCTET") ? "OCTET" : "");

                // "wide" is not a number, so the schema rejects the file; the exception comes from
                // the constructor itself, before any Create call.
                File.WriteAllText(Path.Combine(dataPath, "DtmGuiConfiguration.xml"), xml.Replace("StaticTextMinimumWidth=\"200\"", "StaticTextMinimumWidth=\"wide\""));
                Assert.Throws<XmlSchemaValidationException>(() => new GuiConfigurationBuilder(new InitSettings(dataPath)));
            }
            finally
            {
                // The recursive delete removes the copied schema and the written XML even when an
                // assertion has failed.
                Directory.Delete(dataPath, true);
            }
        }
    }
}
