/*
 * Builds a filter describing which part of an element's XML matters when comparing styles, then
 * uses it to strip and compare XML strings. GetStyleFilter reads the active layout view, its
 * selection and the current sub-element from LayoutsModule, and picks a start token and a set of
 * ignored tags from the selected element's type name. SimplifyXml cuts the XML down to the text
 * from the start token onward and removes the first block for each ignored tag. The XmlCompare
 * overloads and XmlMultiCompare run both sides through SimplifyXml with the same filter and
 * compare the results as plain strings, so a filter from GetStyleFilter should be passed to every
 * call in one comparison.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.CIM;
  using ServiceContracts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  ///  Style-related utilities
  /// </summary>
  internal static class LayoutStyleUtil
  {
    /// <summary>
    /// Get a style filter from the current element/subelement.
    /// </summary>
    /// <param name="subStyle">Determines which style filter to determine from the subelement</param>
    /// <param name="elementType">The type of element to determine the filter for</param>
    /// <returns>The style compare filter</returns>
    internal static StyleCompareFilter GetStyleFilter(ServiceContracts.SubStyle subStyle = ServiceContracts.SubStyle.All,
                                                      string elementType = null)
    {
      // filters
      StyleCompareFilter result = new StyleCompareFilter() { StartToken = null, IgnoreTokens = null };

      // An empty filter, with both tokens null, makes SimplifyXml return the XML unchanged; it is
      // returned when nothing is selected, there is no sub-element, or a specific sub-style other
      // than All is requested.
      if ((LayoutsModule.ActiveLayoutView == null) ||
          (LayoutsModule.ActiveLayoutView.ElementSelectionCount < 1) ||
          (LayoutsModule.SubElement == null) ||
          (subStyle != ServiceContracts.SubStyle.All))
        return result;

      var layout = LayoutsModule.ActiveLayoutView.Layout;

      // When no type name is passed, the type of the current selection is used instead.
      if (String.IsNullOrEmpty(elementType))
        elementType = Element.GetSelectedTypeString(null);

      // Type names that are not listed, and the listed cases that only break, fall through to the
      // empty filter at the end.
      switch (elementType)
      {
        case "ArcGIS.Desktop.Layouts.NorthArrow":
          // The start token applies only when no sub-element part is chosen; with a part chosen,
          // the break leaves the filter empty.
          if (!String.IsNullOrEmpty(LayoutsModule.SubElement.Part))
            break;
          result.StartToken = "<CalibrationAngle>";
          return result;

        case "ArcGIS.Desktop.Layouts.ScaleLine":
        case "ArcGIS.Desktop.Layouts.ScaleBar":
          if (!String.IsNullOrEmpty(LayoutsModule.SubElement.Part))
            break;
          result.StartToken = "<AlignToZeroPoint>";
          // For example, a scale bar compared from "<AlignToZeroPoint>" onward also ignores its
          // first Division block and its alignment blocks.
          result.IgnoreTokens = new[] { "Division", "HorizontalAlignment", "VerticalAlignment" };
          return result;

        case "ArcGIS.Desktop.Layouts.MapFrame":
          // Map frames never get a start token; ignored tags are set only when at least one map
          // grid is among the selected element parts.
          if (layout.SelectedElementParts == null)
            break;
          var grids = layout.SelectedElementParts.OfType<CIMMapGrid>();
          if (grids == null || 0 >= grids.Count<CIMMapGrid>())
            break;
          // A part name containing "Labels" wins over the check below, so only "Angle" is ignored
          // for grid labels.
          if (LayoutsModule.SubElement.Part.Contains("Labels"))
          {
            result.IgnoreTokens = new[] { "Angle" };
            break;
          }
          // SymbolName is ignored only when more than one grid is selected and the part contains
          // the token that ElementPart.GetToken returns.
          if ((LayoutsModule.SubElement.Part.Contains(ElementPart.GetToken(null))) && (grids.Count<CIMMapGrid>() > 1))
          {
            result.IgnoreTokens = new[] { "SymbolName" };
            break;
          }
          break;

        case "ArcGIS.Desktop.Internal.Layouts.TopoNorthArrow":
          result.StartToken = "<ProductSpecification>";
          result.IgnoreTokens = new[] { "TextSymbol", "LineSymbol", "TrueNorthMarkerSymbol", "MagneticNorthNegativeSymbol", "MagneticNorthPositiveSymbol", "MagneticNorthZeroSymbol", "DeclinationArcSymbol" };
          break;

        case "ArcGIS.Desktop.Internal.Layouts.MeterReferenceGuide":
          result.StartToken = "<ProductSpecification>";
          result.IgnoreTokens = new[] { "AutoUpdate", "GridSquareType", "IsSingleGridZone", "Properties" };
          break;

        case "ArcGIS.Desktop.Layouts.ElevationGuideBar":
          result.StartToken = "<TextSymbol>";
          result.IgnoreTokens = new[] { "ElevationBandLayerURI", "AutoUpdate", "NumberOfBands" };
          break;

        case "ArcGIS.Desktop.Internal.Layouts.SlopeGuide":
          result.StartToken = "<AutoUpdate>";
          result.IgnoreTokens = new[] { "AutoUpdate", "SlopeGuideLayerURI", "ContourIntervalField", "MapScale", "ContourInterval" };
          break;

        case "ArcGIS.Desktop.Internal.Layouts.ProductFeatureGuide":
          result.StartToken = "<AutoUpdate>";
          result.IgnoreTokens = new[] { "AutoUpdate", "LayerURI", "Fields", "GridReference", "TitleText", "IDNumberFieldName", "CategoryCodeFieldName" };
          break;

        case "ArcGIS.Desktop.Layouts.ProductGridStreetIndex":
          result.StartToken = "<AutoUpdate>";
          result.IgnoreTokens = new[] { "AutoUpdate", "LayerURI", "Fields", "GridReference", "TitleText" };
          break;

        case "ArcGIS.Desktop.Layouts.GlossaryTable":
          result.StartToken = "<AutoUpdate>";
          result.IgnoreTokens = new[] { "AutoUpdate", "MapMemberURI", "Fields", "Title" };
          break;

        case "ArcGIS.Desktop.Layouts.Element":
          break;
        case "ArcGIS.Desktop.Layouts.GroupElement":
          break;

        case "ArcGIS.Desktop.Layouts.PointElement":
          break;
        case "ArcGIS.Desktop.Layouts.FrameElement":
          break;

        case "ArcGIS.Desktop.Layouts.LineElement":
          break;
        case "ArcGIS.Desktop.Layouts.TextElement":
          break;
        case "ArcGIS.Desktop.Layouts.MapSurround":
          break;
        case "ArcGIS.Desktop.Layouts.LineArrowElement":
          break;
        case "ArcGIS.Desktop.Layouts.ParagraphElement":
          break;
        case "ArcGIS.Desktop.Layouts.PolygonElement":
          break;
        case "ArcGIS.Desktop.Layouts.PictureElement":
          break;
        case "ArcGIS.Desktop.Layouts.AttachmentFrame":
          break;
        case "ArcGIS.Desktop.Layouts.Legend":
          break;
        case "ArcGIS.Desktop.Layouts.TableFrame":
          break;
      }
      // The frame and basic element cases reach this point with the empty filter.
      return result;
    }

    /// <summary>
    /// Simplify the xml for comparison
    /// </summary>
    /// <param name="xml">The xml</param>
    /// <param name="filter">The filter to apply</param>
    /// <returns>The simplified xml</returns>
    internal static string SimplifyXml(string xml, StyleCompareFilter filter)
    {
      // skip to the start token
      string result = xml;
      // If the start token is missing from the XML, the whole string is kept rather than cut to
      // empty.
      if (!String.IsNullOrEmpty(filter.StartToken))
      {
        var index = xml.IndexOf(filter.StartToken);
        if (0 <= index)
          result = xml.Substring(index);
      }

      // remove the ignore tokens
      if (filter.IgnoreTokens != null)
      {
        // Each ignored tag removes only its first occurrence, matched as either "<Tag>" or "<Tag "
        // with attributes. Example: "<A/><Division>3</Division><B/>" with Division ignored becomes
        // "<A/><B/>".
        foreach (var j in filter.IgnoreTokens)
        {
          var tokenBegin = "<" + j + ">"; // not padded, ie no properties at start tag
          var tokenBeginProps = "<" + j + " "; // padded with space, ie. STARTS with some properties
          var tokenEnd = "</" + j + ">";
          var indexStart = result.IndexOf(tokenBegin);
          if (indexStart < 0)
            indexStart = result.IndexOf(tokenBeginProps); // see if it starts with some props
          // The end tag is searched after the start tag, and with nested tags of the same name the
          // first closing tag found ends the removed block.
          var indexEnd = result.IndexOf(tokenEnd, indexStart + 1);
          // Nothing is removed unless both the start and end tags were found.
          if ((0 <= indexStart) && (0 <= indexEnd))
            result = result.Substring(0, indexStart) + result.Substring(indexEnd + tokenEnd.Length);
        }
      }
      return result;
    }

    /// <summary>
    /// Two nulls count as equal, one null as different; otherwise the simplified strings must match
    /// exactly, including whitespace.
    /// </summary>
    internal static bool XmlCompare(string xml1, string xml2, StyleCompareFilter filter)
    {
      if (xml1 == null && xml2 == null)
        return true;
      if (xml1 == null)
        return false;
      if (xml2 == null)
        return false;

      var s1 = SimplifyXml(xml1, filter);
      var s2 = SimplifyXml(xml2, filter);
      return s1 == s2;
    }

    internal static bool XmlCompare(string[] xml1, string[] xml2, StyleCompareFilter filter)
    {
      if (xml1 == null && xml2 == null)
        return true;
      if (xml1 == null)
        return false;
      if (xml2 == null)
        return false;
      // Arrays must have the same length and match position by position; the first mismatch stops
      // the loop.
      if (xml1.Length != xml2.Length)
        return false;

      for (int i = 0; i < xml1.Length; i++)
      {
        var s1 = SimplifyXml(xml1[i], filter);
        var s2 = SimplifyXml(xml2[i], filter);
        if (s1 != s2)
          return false;
      }
      return true;
    }

    /// <summary>
    /// Checks that every string in the array simplifies to the same text as the single string; an
    /// empty array returns true.
    /// </summary>
    internal static bool XmlMultiCompare(string[] xml1, string xml2, StyleCompareFilter filter)
    {
      if (xml1 == null && xml2 == null)
        return true;
      if (xml1 == null && xml2 != null)
        return false;

      if (xml1 != null && xml2 == null)
        return false;

      for (int i = 0; i < xml1.Length; i++)
      {
        var s1 = SimplifyXml(xml1[i], filter);
        var s2 = SimplifyXml(xml2, filter);

        if (s1 != s2)
          return false;
      }

      return true;
    }
  }
}
