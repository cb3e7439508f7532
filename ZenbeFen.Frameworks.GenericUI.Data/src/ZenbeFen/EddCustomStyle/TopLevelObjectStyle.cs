using System;
using System.Xml;

namespace ZenbeFen.EddCustomStyle
{
    /// <summary>
    /// A custom STYLE of a top-level EDD object, given as XML: an element whose BaseStyle attribute
    /// names the EDD container style (EMPTY, TABLE, PAGE, GROUP, WINDOW, DIALOG, MENU, COLLECTION)
    /// and whose Plugin attribute names the plug-in that presents the object,
    /// e.g. &lt;Style BaseStyle="GROUP" Plugin="Vendor.Gauge"/&gt;.
    /// </summary>
    public class TopLevelObjectStyle
    {
        public TopLevelObjectStyle()
            : this(string.Empty, string.Empty)
        {
        }

        public TopLevelObjectStyle(string baseStyle, string plugin)
        {
            _BaseStyle = (baseStyle ?? string.Empty).Trim().ToUpperInvariant();
            _Plugin = (plugin ?? string.Empty).Trim();
        }

        /// <summary>Reads a style; text that is not such XML throws XmlException.</summary>
        public static TopLevelObjectStyle FromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return new TopLevelObjectStyle(string.Empty, string.Empty);
            }
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            XmlElement element = document.DocumentElement;
            return new TopLevelObjectStyle(element.GetAttribute("BaseStyle"), element.GetAttribute("Plugin"));
        }

        public string BaseStyle { get { return _BaseStyle; } }
        public string Plugin { get { return _Plugin; } }
        public bool IsPluginDefined { get { return _Plugin.Length > 0; } }
        public bool IsBaseStyleEmpty { get { return _BaseStyle == "EMPTY"; } }
        public bool IsBaseStyleTable { get { return _BaseStyle == "TABLE"; } }
        public bool IsBaseStylePage { get { return _BaseStyle == "PAGE"; } }
        public bool IsBaseStyleGroup { get { return _BaseStyle == "GROUP"; } }
        public bool IsBaseStyleWindow { get { return _BaseStyle == "WINDOW"; } }
        public bool IsBaseStyleDialog { get { return _BaseStyle == "DIALOG"; } }
        public bool IsBaseStyleMenu { get { return _BaseStyle == "MENU"; } }
        public bool IsBaseStyleCollection { get { return _BaseStyle == "COLLECTION"; } }

        private readonly string _BaseStyle;
        private readonly string _Plugin;
    }
}
