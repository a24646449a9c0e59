using System;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>The CIM XML conversions in the extension form that the reports and presentations call them in.</summary>
  internal static class CIMXmlExtensions
  {
    /// <summary>The object (a CIM object or an array of them) as CIM XML.</summary>
    internal static string SerializeCartoXObject(this object value) => XmlUtil.SerializeCartoXObject(value);

    /// <summary>The object of type T read from CIM XML of this or an older schema.</summary>
    internal static T DeserializeXMLEx<T>(this string xml, bool bThrow = true) where T : class => XmlUtil.DeserializeXMLEx<T>(xml, bThrow);

    /// <summary>An angle in degrees in radians.</summary>
    internal static double ConvertDegreesToRadians(this double degrees) => degrees * Math.PI / 180.0;
  }
}
