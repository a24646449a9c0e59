/*
 * Maps one item element of a raster resources XML document. Its id attribute goes to ID and its
 * text content goes to Value, and the debugger shows both.
 */
#nullable disable
using System.Diagnostics;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.Mapping.Raster
{
    [DebuggerDisplayAttribute("{ID}, {Value}")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "http://schemas.esri.com/Raster/Resources", ElementName = "item", IsNullable = false)]
    public partial class ResourceStringInfo
    {
        [XmlAttributeAttribute("id")]
        public string ID { get; set; }

        [XmlTextAttribute()]
        public string Value { get; set; }
    }
}
