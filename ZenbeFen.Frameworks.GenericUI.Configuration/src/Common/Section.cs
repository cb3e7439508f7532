/*
 * Wraps one XML element of the configuration, giving its local name without prefix and the element
 * itself.
 */
using System.Xml;

namespace ZenbeFen.Frameworks.GenericUI.Configuration.Common
{
    /// <summary>One element of a configuration file, as read.</summary>
    public class Section
    {
        public Section(XmlElement element)
        {
            _Element = element;
        }

        public string Name { get { return _Element.LocalName; } }

        public XmlElement Element { get { return _Element; } }

        private readonly XmlElement _Element;
    }
}
