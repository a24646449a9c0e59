using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Maritime
{
  /// <summary>
  /// Binds an S-57 attribute to the geodatabase field that holds it in one product mapping. Sets of
  /// bindings are ordered by attribute code, then field name; two bindings of the same attribute to
  /// the same field count as one.
  /// </summary>
  internal class S57AttributeBinding : IComparable<S57AttributeBinding>
  {
    public S57AttributeBinding( S57Attribute s57Attribute )
    {
      S57Attribute = s57Attribute;
    }

    public S57Attribute S57Attribute { get; }
    public string GDBAttributeName { get; set; }
    public bool IsMandatory { get; set; }
    public bool IsUnknownAllowed { get; set; }
    public List<KeyValuePair<string, string>> AllowedCodeValuesPairs { get; set; }

    public int CompareTo( S57AttributeBinding other )
    {
      if ( other == null )
        return 1;
      int result = S57Attribute.Code.CompareTo( other.S57Attribute.Code );
      return result != 0 ? result : string.Compare( GDBAttributeName, other.GDBAttributeName, StringComparison.OrdinalIgnoreCase );
    }
  }

  /// <summary>
  /// Orders code/value pairs by their codes read as numbers (so 2 comes before 10); codes that are
  /// not numbers come after them, in text order.
  /// </summary>
  internal class IntMagnitudeComparer : IComparer<KeyValuePair<string, string>>
  {
    public static readonly IntMagnitudeComparer Instance = new();

    public int Compare( KeyValuePair<string, string> x, KeyValuePair<string, string> y )
    {
      bool xIsNumber = long.TryParse( x.Key, out long xValue );
      bool yIsNumber = long.TryParse( y.Key, out long yValue );
      if ( xIsNumber && yIsNumber )
        return xValue.CompareTo( yValue );
      if ( xIsNumber != yIsNumber )
        return xIsNumber ? -1 : 1;
      return string.CompareOrdinal( x.Key, y.Key );
    }
  }
}
