using System.Xml.Serialization;

namespace ZenbeFen.DeviceDriverDecorator.Configuration
{
    /// <remarks/>
    [XmlTypeAttribute(Namespace="http://schemas.zenbefen.biz/2012/DeviceDriverDecoratorConfiguration")]
    public class MultiLingualTextTypeText
    {
        /// <remarks/>
        [XmlAttributeAttribute()]
        public string lang;

        /// <remarks/>
        [XmlTextAttribute()]
        public string Value;
    }
}
