/*
 * Serializer bound to the "GISClient.xsd" schema through its XsdSerializer base. It adds no
 * behavior of its own.
 */
using System.Xml.Serialization;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
    internal class GISClientSerializer : XsdSerializer
    {
        public GISClientSerializer()
            : base("GISClient.xsd")
        { }
    }
}
