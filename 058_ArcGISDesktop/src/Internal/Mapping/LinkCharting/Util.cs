/*
 * Turns the loosely typed values the engine passes for link chart properties into the types the
 * property classes store. It also locates and builds link chart filters. The ValueAs extension
 * methods each take an object and test its runtime type. In each one, an exact match comes first,
 * then a string parsed with invariant culture, then any IConvertible number. The
 * ConvertPropertyValueToCorrectType overloads pick one of these readers by property key and pass
 * every other key's value through unchanged. Colors and symbols arrive either as CIM objects or as
 * serialized JSON or XML, and ValueAsCIMObject decides which by the first character.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Internal.Mapping.LinkCharting
{
  /// <summary>
  /// Conversions of the values the engine hands over for link chart properties. The engine passes
  /// strings, bools and integers (colors and symbols as their CIM XML or JSON, enumerations as
  /// their numbers); these read them as the type each property has.
  /// </summary>
  internal static class Util
  {
    #region Values as types

    /// <summary>
    /// A string is returned as is, any other object as its ToString, and null stays null.
    /// </summary>
    internal static string ValueAsString(this object value) => value as string ?? value?.ToString();

    /// <summary>
    /// Strings accept "true" or "false" in any case, or an integer where any nonzero number is
    /// true. For example, "2" gives true and "0" gives false. Other text returns the fallback.
    /// </summary>
    internal static bool ValueAsBool(this object value, bool fallback = false)
    {
      switch (value)
      {
        case bool b:
          return b;
        case string s:
          return bool.TryParse(s, out bool parsed) ? parsed : (int.TryParse(s, out int number) ? number != 0 : fallback);
        // The string case must come before this one because string is also IConvertible. ToInt64
        // on "true" would throw a FormatException instead of parsing.
        case IConvertible convertible:
          return convertible.ToInt64(CultureInfo.InvariantCulture) != 0;
      }
      return fallback;
    }

    /// <summary>
    /// Only a non-parsing string and a value that is neither string nor IConvertible reach the
    /// fallback. A long outside the int range makes ToInt32 throw an OverflowException.
    /// </summary>
    internal static int ValueAsInt(this object value, int fallback = 0)
    {
      switch (value)
      {
        case int i:
          return i;
        case string s:
          return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int parsed) ? parsed : fallback;
        case IConvertible convertible:
          return convertible.ToInt32(CultureInfo.InvariantCulture);
      }
      return fallback;
    }

    /// <summary>
    /// Enum.TryParse with ignoreCase accepts a member name in any case or a numeric string. A plain
    /// number is mapped through Enum.ToObject after widening to long.
    /// </summary>
    internal static T ValueAsEnum<T>(this object value, T fallback = default) where T : struct, Enum
    {
      switch (value)
      {
        case T t:
          return t;
        case string s:
          if (Enum.TryParse(s, true, out T named))
            return named;
          return fallback;
        case IConvertible convertible:
          return (T)Enum.ToObject(typeof(T), convertible.ToInt64(CultureInfo.InvariantCulture));
      }
      return fallback;
    }

    /// <summary>
    /// Any CIM object that is not a color, and any text that does not parse to one, gives null.
    /// </summary>
    internal static CIMColor ValueAsCimColor(this object value) => value as CIMColor ?? ValueAsCIMObject(value) as CIMColor;

    internal static string[] ValueAsStringArray(this object value)
    {
      switch (value)
      {
        case string[] strings:
          return strings;
        case string s:
          return new[] { s };
        // Covariance lets a List<string> match here, but an int[] does not, because arrays of
        // value types are not IEnumerable<object>, and so it returns null. Null items stay null in
        // the result.
        case IEnumerable<object> items:
          return items.Select(item => item?.ToString()).ToArray();
      }
      return null;
    }

    /// <summary>A CIM object the value holds, as an object or as its XML or JSON.</summary>
    private static CIMObject ValueAsCIMObject(object value)
    {
      if (value is CIMObject cimObject)
        return cimObject;
      if (value is not string text || string.IsNullOrWhiteSpace(text))
        return null;
      // Leading whitespace is ignored when choosing the format: text starting with "{" is read as
      // JSON, anything else as CIM XML.
      return text.TrimStart().StartsWith("{") ? CIMObject.FromJson(text) : XmlUtil.DeserializeCIMObject(text);
    }

    #endregion

    #region Property values as the engine passes them

    /// <summary>
    /// Only the listed entity keys are converted. Every other key, null included, passes through
    /// untouched.
    /// </summary>
    internal static object ConvertPropertyValueToCorrectType(LinkChartEntityProperty property, object value)
    {
      switch (property)
      {
        case LinkChartEntityProperty.DrawingInfo_OverviewSymbolColor:
        case LinkChartEntityProperty.LabelingInfo_FontColor:
        case LinkChartEntityProperty.LabelingInfo_BackgroundColor:
          return ValueAsCimColor(value);
        case LinkChartEntityProperty.DrawingInfo_OverrideSymbol:
          return ValueAsCIMObject(value);
        case LinkChartEntityProperty.LabelingInfo_FontSize:
          return ValueAsDouble(value);
        case LinkChartEntityProperty.KeyFields:
          return ValueAsStringArray(value);
      }
      return value;
    }

    internal static object ConvertPropertyValueToCorrectType(LinkChartRelationshipProperty property, object value)
    {
      switch (property)
      {
        case LinkChartRelationshipProperty.DrawingInfo_LinkColor:
        case LinkChartRelationshipProperty.LabelingInfo_FontColor:
        case LinkChartRelationshipProperty.LabelingInfo_BackgroundColor:
          return ValueAsCimColor(value);
        case LinkChartRelationshipProperty.LabelingInfo_FontSize:
          return ValueAsDouble(value);
      }
      return value;
    }

    internal static object ConvertPropertyValueToCorrectType(LinkChartFilterGroupProperty property, object value) => value;

    internal static object ConvertPropertyValueToCorrectType(LinkChartFilterProperty property, object value)
    {
      switch (property)
      {
        case LinkChartFilterProperty.TargetIds:
        case LinkChartFilterProperty.ValueSet:
          return ValueAsStringArray(value);
      }
      return value;
    }

    internal static object ConvertPropertyValueToCorrectType(LinkChartProperty property, object value)
    {
      switch (property)
      {
        case LinkChartProperty.Viewport:
          return ValueAsCIMObject(value);
        case LinkChartProperty.MinLinks:
          // A null stays null, so the caller can tell "no value" apart from 0. Unparseable text,
          // however, becomes 0 through ValueAsInt's fallback.
          return value == null ? null : ValueAsInt(value);
      }
      return value;
    }

    /// <summary>
    /// The result is boxed as an object so callers can test it with "is double" and treat null as
    /// "keep the old value". A string parses with NumberStyles.Float, so "1e2" gives 100.
    /// </summary>
    private static object ValueAsDouble(object value)
    {
      switch (value)
      {
        case null:
          return null;
        case double d:
          return d;
        case string s:
          return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed) ? parsed : null;
        case IConvertible convertible:
          return convertible.ToDouble(CultureInfo.InvariantCulture);
      }
      return null;
    }

    #endregion

    #region Filters

    /// <summary>The filter with the ID, or null.</summary>
    internal static LinkChartFilter FindFilterById(IEnumerable<LinkChartFilter> filters, string filterId) =>
      filters?.FirstOrDefault(filter => string.Equals(filter.ID, filterId, StringComparison.OrdinalIgnoreCase));

    /// <summary>The filter of the group that the CIM filter describes, of the class of its kind.</summary>
    internal static LinkChartFilter CreateLinkChartFilter(LinkChartFilterGroup filterGroup, CIMLinkChartFilter cimFilter)
    {
      // A null CIM filter matches neither case and is passed to the base LinkChartFilter
      // constructor.
      switch (cimFilter)
      {
        case CIMLinkChartFieldFilter fieldFilter:
          return new LinkChartFieldFilter(filterGroup, fieldFilter);
        case CIMLinkChartPropertyFilter propertyFilter:
          return new LinkChartPropertyFilter(filterGroup, propertyFilter);
      }
      return new LinkChartFilter(filterGroup, cimFilter);
    }

    #endregion
  }
}
