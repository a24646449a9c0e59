/*
 * Static helpers that classify, find, create, configure and position layout elements from loosely
 * typed requests. GetAIElementType and GetElementsOfType share one set of type strings, so callers
 * can refer to elements by kind. ParseElements turns a list of names, wildcards, "selected" or
 * "type:" entries into concrete elements. The Create methods all go through the factory from
 * AIUtil.GetElementFactory and return null when it is unavailable, and the ApplyProperties
 * overloads then read key/value requests to set text, picture sources or the map an element
 * follows. ApplySymbol routes a symbol request to font or graphic parsers, and PlacementResolver
 * turns position and size dictionaries into a new graphic extent.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;
using IElement = ArcGIS.Desktop.Mapping.IElement;

namespace ArcGIS.Internal.Desktop.Layouts.AIAssistant
{
  internal static partial class AIElementUtil
  {
    /// <summary>
    /// Makes sure the element's graphic frame exists and that its background, border and shadow
    /// each carry a symbol with at least one layer, then writes the frame back through
    /// AIUtil.SetProperty.
    /// </summary>
    internal static void ValidateGraphicFrame(CIMElement cimElement)
    {
      // Graphic elements hold the frame on their graphic and other elements on the element itself,
      // so the property path differs; when FindProperty finds no such property the element is left
      // untouched.
      string property = cimElement is CIMGraphicElement ? "Graphic.Frame" : "GraphicFrame";
      PropertyInfo prop = AIUtil.FindProperty(cimElement, property);
      if (prop == null)
        return;
      // When no frame exists yet, a new one starts with every gap, offset and corner rounding at
      // zero.
      CIMGraphicFrame initialValue = AIUtil.GetInitialValue(cimElement, property, typeof (CIMGraphicFrame)) as CIMGraphicFrame;
      if (initialValue == null)
        initialValue = new CIMGraphicFrame()
        {
          BackgroundGapX = 0.0,
          BackgroundGapY = 0.0,
          BackgroundCornerRounding = 0.0,
          BorderGapX = 0.0,
          BorderGapY = 0.0,
          BorderCornerRounding = 0.0,
          ShadowOffsetX = 0.0,
          ShadowOffsetY = 0.0,
          ShadowCornerRounding = 0.0
        };
      // A part is replaced when its symbol is missing, is not the expected kind (polygon for
      // background and shadow, line for border) or has no symbol layers; the replacement is a
      // default symbol in a transparent color, and a part that already has layers is kept.
      if (!((initialValue.BackgroundSymbol?.Symbol as CIMPolygonSymbol)?.SymbolLayers?.Any<CIMSymbolLayer>()).GetValueOrDefault())
        initialValue.BackgroundSymbol = SymbolUtil.WrapSymbol((CIMSymbol) SymbolUtil.DefaultPolygonSymbol(SymbolUtil.TransparentColor()));
      if (!((initialValue.BorderSymbol?.Symbol as CIMLineSymbol)?.SymbolLayers?.Any<CIMSymbolLayer>()).GetValueOrDefault())
        initialValue.BorderSymbol = SymbolUtil.WrapSymbol((CIMSymbol) SymbolUtil.DefaultLineSymbol(SymbolUtil.TransparentColor()));
      if (!((initialValue.ShadowSymbol?.Symbol as CIMPolygonSymbol)?.SymbolLayers?.Any<CIMSymbolLayer>()).GetValueOrDefault())
        initialValue.ShadowSymbol = SymbolUtil.WrapSymbol((CIMSymbol) SymbolUtil.DefaultPolygonSymbol(SymbolUtil.TransparentColor()));
      // The frame is written back even when nothing was replaced, so an element that had no frame
      // ends up with one.
      AIUtil.SetProperty(cimElement, property, typeof (CIMGraphicFrame), (object) initialValue);
    }

    /// <summary>
    /// Maps an element to the type name the other helpers use. Graphic elements are named by their
    /// graphic's CIM type, anything not matched falls back to GetTypeString, and null gives null.
    /// </summary>
    internal static string GetAIElementType(ArcGIS.Desktop.Layouts.Element e)
    {
      if (e == null)
        return (string) null;
      // A graphic element whose graphic is none of these six kinds falls through to the checks
      // below and ends at GetTypeString.
      if (e is GraphicElement graphicElement)
      {
        if (graphicElement.Graphic is CIMPointGraphic)
          return "PointElement";
        if (graphicElement.Graphic is CIMLineGraphic)
          return "LineElement";
        if (graphicElement.Graphic is CIMPolygonGraphic)
          return "PolygonElement";
        if (graphicElement.Graphic is CIMTextGraphic)
          return "TextElement";
        if (graphicElement.Graphic is CIMParagraphTextGraphic)
          return "ParagraphTextElement";
        if (graphicElement.Graphic is CIMPictureGraphic)
          return "PictureElement";
      }
      if (e is GroupElement)
        return "GroupElement";
      if (e is MapFrame)
        return "MapFrame";
      if (e is Legend)
        return "Legend";
      if (e is ScaleBar scaleBar)
      {
        // Dual scale bars are named first; otherwise the CIM element decides, and a scale bar that
        // is neither a scale line nor a double-fill bar is reported as SingleFillScaleBar.
        if (scaleBar.IsDualScaleBar)
          return "DualScaleBar";
        return scaleBar.CIMElement is CIMScaleLine ? "ScaleLine" : (scaleBar.CIMElement is CIMDoubleFillScaleBar ? "DoubleFillScaleBar" : "SingleFillScaleBar");
      }
      if (e is NorthArrow)
        return "NorthArrow";
      if (e is TableFrame)
        return "TableFrame";
      return e is ChartFrame ? "ChartFrame" : e.GetTypeString();
    }

    /// <summary>
    /// Returns the elements of the layout's flattened element list whose kind matches aiType. A
    /// null or empty layout and any name outside the switch give null, while a known name with no
    /// matches gives an empty array. The switch is case-sensitive, and it accepts ScaleBar and
    /// DualScaleBar but not the ScaleLine or fill names from GetAIElementType, which fall through
    /// to null.
    /// </summary>
    internal static ArcGIS.Desktop.Layouts.Element[] GetElementsOfType(
      Layout layout,
      string aiType)
    {
      IReadOnlyList<IElement> flattenedElements = layout?.GetFlattenedElements();
      if (flattenedElements == null || !flattenedElements.Any<IElement>())
        return (ArcGIS.Desktop.Layouts.Element[]) null;
      switch (aiType)
      {
        case "PointElement":
          ArcGIS.Desktop.Layouts.Element[] pointElements = flattenedElements.OfType<GraphicElement>()?.Where<GraphicElement>((Func<GraphicElement, bool>) (ge => ge?.Graphic is CIMPointGraphic))?.ToArray<GraphicElement>();
          if (pointElements != null)
            return pointElements;
          break;
        case "LineElement":
          ArcGIS.Desktop.Layouts.Element[] lineElements = flattenedElements.OfType<GraphicElement>()?.Where<GraphicElement>((Func<GraphicElement, bool>) (ge => ge?.Graphic is CIMLineGraphic))?.ToArray<GraphicElement>();
          if (lineElements != null)
            return lineElements;
          break;
        case "PolygonElement":
          ArcGIS.Desktop.Layouts.Element[] polygonElements = flattenedElements.OfType<GraphicElement>()?.Where<GraphicElement>((Func<GraphicElement, bool>) (ge => ge?.Graphic is CIMPolygonGraphic))?.ToArray<GraphicElement>();
          if (polygonElements != null)
            return polygonElements;
          break;
        case "TextElement":
          ArcGIS.Desktop.Layouts.Element[] textElements = flattenedElements.OfType<GraphicElement>()?.Where<GraphicElement>((Func<GraphicElement, bool>) (ge => ge?.Graphic is CIMTextGraphic))?.ToArray<GraphicElement>();
          if (textElements != null)
            return textElements;
          break;
        case "ParagraphTextElement":
          ArcGIS.Desktop.Layouts.Element[] paragraphElements = flattenedElements.OfType<GraphicElement>()?.Where<GraphicElement>((Func<GraphicElement, bool>) (ge => ge?.Graphic is CIMParagraphTextGraphic))?.ToArray<GraphicElement>();
          if (paragraphElements != null)
            return paragraphElements;
          break;
        case "PictureElement":
          ArcGIS.Desktop.Layouts.Element[] pictureElements = flattenedElements.OfType<GraphicElement>()?.Where<GraphicElement>((Func<GraphicElement, bool>) (ge => ge?.Graphic is CIMPictureGraphic))?.ToArray<GraphicElement>();
          if (pictureElements != null)
            return pictureElements;
          break;
        case "GroupElement":
          ArcGIS.Desktop.Layouts.Element[] groupElements = flattenedElements.OfType<GroupElement>()?.ToArray<GroupElement>();
          if (groupElements != null)
            return groupElements;
          break;
        case "MapFrame":
          ArcGIS.Desktop.Layouts.Element[] mapFrames = flattenedElements.OfType<MapFrame>()?.ToArray<MapFrame>();
          if (mapFrames != null)
            return mapFrames;
          break;
        case "Legend":
          ArcGIS.Desktop.Layouts.Element[] legends = flattenedElements.OfType<Legend>()?.ToArray<Legend>();
          if (legends != null)
            return legends;
          break;
        case "ScaleBar":
          // ScaleBar here covers every scale bar without a dual-scale CIM definition, whatever its
          // style, and DualScaleBar covers the rest.
          ArcGIS.Desktop.Layouts.Element[] scaleBars = flattenedElements.OfType<ScaleBar>()?.Where<ScaleBar>((Func<ScaleBar, bool>) (sb => sb.CIMDualScaleBar == null))?.ToArray<ScaleBar>();
          if (scaleBars != null)
            return scaleBars;
          break;
        case "DualScaleBar":
          ArcGIS.Desktop.Layouts.Element[] dualScaleBars = flattenedElements.OfType<ScaleBar>()?.Where<ScaleBar>((Func<ScaleBar, bool>) (sb => sb.CIMDualScaleBar != null))?.ToArray<ScaleBar>();
          if (dualScaleBars != null)
            return dualScaleBars;
          break;
        case "NorthArrow":
          ArcGIS.Desktop.Layouts.Element[] northArrows = flattenedElements.OfType<NorthArrow>()?.ToArray<NorthArrow>();
          if (northArrows != null)
            return northArrows;
          break;
        case "TableFrame":
          ArcGIS.Desktop.Layouts.Element[] tableFrames = flattenedElements.OfType<TableFrame>()?.ToArray<TableFrame>();
          if (tableFrames != null)
            return tableFrames;
          break;
        case "ChartFrame":
          ArcGIS.Desktop.Layouts.Element[] chartFrames = flattenedElements.OfType<ChartFrame>()?.ToArray<ChartFrame>();
          if (chartFrames != null)
            return chartFrames;
          break;
      }
      return (ArcGIS.Desktop.Layouts.Element[]) null;
    }

    /// <summary>
    /// True when filter occurs in the element's type string, its category or its ElementType name,
    /// each lowercased first. Filter itself is not lowercased, so a filter with capitals never
    /// matches, and an empty filter matches any element.
    /// </summary>
    internal static bool MatchesType(ArcGIS.Desktop.Layouts.Element e, string filter)
    {
      if (e.GetTypeString().ToLower().Contains(filter) || e.Category.ToLower().Contains(filter))
        return true;
      string elementTypeName = e.ElementType.ToString();
      return elementTypeName != null && elementTypeName.ToLower().Contains(filter);
    }

    internal static void ArrangeIntoGrid(
      Layout layout,
      ArcGIS.Desktop.Layouts.Element[] elements,
      int rows,
      int cols,
      double gap)
    {
      int length = elements.Length;
      // A positive rows fixes the row count and derives the columns; otherwise cols is taken as
      // given and rows are derived. With 5 elements and rows = 2, cols = ceil(5/2) = 3; with rows
      // = 0 and cols = 2, rows = ceil(5/2) = 3.
      bool byRows = 0 < rows;
      if (byRows)
        cols = (int) Math.Ceiling((double) length / (double) rows);
      else
        rows = (int) Math.Ceiling((double) length / (double) cols);
      Envelope[,] envelopeArray = new Envelope[rows, cols];
      for (int column = 0; column < cols; ++column)
      {
        for (int row = 0; row < rows; ++row)
        {
          // Cells are numbered column by column in both modes, index = column * rows + row: with
          // rows = 2, column 0 holds elements 0 and 1, column 1 holds 2 and 3, and column 2 holds
          // 4 and an empty cell.
          int index = column * rows + row;
          envelopeArray[row, column] = index < elements.Length ? elements[index].GetGraphicExtent() : (Envelope) null;
        }
      }
      // Each column is as wide as its widest element and each row as tall as its tallest, so cells
      // line up when sizes differ; empty cells add nothing.
      double[] columnWidths = new double[cols];
      for (int column = 0; column < cols; ++column)
      {
        for (int row = 0; row < rows; ++row)
        {
          if (envelopeArray[row, column] != null && columnWidths[column] < envelopeArray[row, column].Width)
            columnWidths[column] = envelopeArray[row, column].Width;
        }
      }
      double[] rowHeights = new double[rows];
      for (int row = 0; row < rows; ++row)
      {
        for (int column = 0; column < cols; ++column)
        {
          if (envelopeArray[row, column] != null && rowHeights[row] < envelopeArray[row, column].Height)
            rowHeights[row] = envelopeArray[row, column].Height;
        }
      }
      // Placement starts one page unit in from the left and from the top edge; page y grows
      // upward, so moving down a row means decreasing y.
      double y = layout.Page.Height - 1.0;
      // This branch walks down each column, stepping y down by the row height plus gap, then moves
      // x right by the column width plus gap and resets y to the top.
      if (byRows)
      {
        double x = 1.0;
        for (int column = 0; column < cols; ++column)
        {
          for (int row = 0; row < rows; ++row)
          {
            int elementIndex = column * rows + row;
            if (elementIndex < elements.Length)
            {
              elements[elementIndex].SetLeft(x);
              elements[elementIndex].SetTop(y);
              y -= rowHeights[row] + gap;
            }
          }
          x += columnWidths[column] + gap;
          y = layout.Page.Height - 1.0;
        }
      }
      else
      {
        // Here each row is filled left to right before y steps down; x advances only for cells
        // that hold an element and returns to the left edge for each row. With cols = 2 and 5
        // elements, row 0 holds elements 0 and 3, row 1 holds 1 and 4, and row 2 holds 2.
        double x = 1.0;
        for (int row = 0; row < rows; ++row)
        {
          for (int column = 0; column < cols; ++column)
          {
            int elementIndex = column * rows + row;
            if (elementIndex < elements.Length)
            {
              elements[elementIndex].SetLeft(x);
              elements[elementIndex].SetTop(y);
              x += columnWidths[column] + gap;
            }
          }
          y -= rowHeights[row] + gap;
          x = 1.0;
        }
      }
    }

    /// <summary>
    /// Creates a graphic element with the given geometry in the layout, passing no symbol so the
    /// factory chooses one; null when no factory is available.
    /// </summary>
    internal static ArcGIS.Desktop.Layouts.Element CreateShapeElement(
      Layout layout,
      string elementName,
      Geometry shape)
    {
      IElementFactory elementFactory = AIUtil.GetElementFactory();
      return elementFactory?.CreateGraphicElement((IElementContainer) layout, shape, (CIMSymbol) null, elementName, true, (ElementInfo) null);
    }

    internal static ArcGIS.Desktop.Layouts.Element CreateTextElement(
      Layout layout,
      string elementName,
      Geometry shape)
    {
      IElementFactory elementFactory = AIUtil.GetElementFactory();
      if (elementFactory == null)
        return (ArcGIS.Desktop.Layouts.Element) null;
      // The text type follows the geometry: a point gives point text, a polyline splined text, an
      // envelope a rectangle paragraph, a polygon a polygon paragraph, and any other shape, null
      // included, point text.
      TextType type = !(shape is MapPoint) ? (!(shape is ArcGIS.Core.Geometry.Polyline) ? (!(shape is Envelope) ? (!(shape is Polygon) ? TextType.PointText : TextType.PolygonParagraph) : TextType.RectangleParagraph) : TextType.SplinedText) : TextType.PointText;
      // The element starts with the text 123, which the text overload of ApplyProperties can
      // replace; a factory result that is not a TextElement gives null.
      if (!(elementFactory.CreateTextGraphicElement(layout, type, shape, (CIMSymbol) null, "123", elementName, true, (ElementInfo) null) is TextElement element))
        return (ArcGIS.Desktop.Layouts.Element) null;
      element.SetFittingStrategy(ParagraphFittingStrategy.AdjustHeight);
      return (ArcGIS.Desktop.Layouts.Element) element;
    }

    /// <summary>
    /// Creates a picture element with no source path; the picture overload of ApplyProperties sets
    /// the source later.
    /// </summary>
    internal static ArcGIS.Desktop.Layouts.Element CreatePictureElement(
      Layout layout,
      string elementName,
      Geometry shape)
    {
      IElementFactory elementFactory = AIUtil.GetElementFactory();
      return elementFactory?.CreatePictureGraphicElement(layout, shape, (string) null, elementName, true, (ElementInfo) null);
    }

    internal static ArcGIS.Desktop.Layouts.Element CreateNorthArrow(
      Layout layout,
      string elementName,
      Geometry shape)
    {
      IElementFactory elementFactory = AIUtil.GetElementFactory();
      if (elementFactory == null)
        return (ArcGIS.Desktop.Layouts.Element) null;
      // The surround is created with no map frame name, so it is not tied to any frame here; the
      // ApplyProperties overload for its type can bind it to the frame named under the key map.
      NorthArrowInfo northArrowInfo = new NorthArrowInfo()
      {
        MapFrameName = (string) null,
        MapSurroundType = MapSurroundType.NorthArrow
      };
      return elementFactory.CreateMapSurroundElement(layout, shape, (MapSurroundInfo) northArrowInfo, elementName, true, (ElementInfo) null);
    }

    internal static ArcGIS.Desktop.Layouts.Element CreateDualScaleBar(
      Layout layout,
      string elementName,
      Geometry shape)
    {
      IElementFactory elementFactory = AIUtil.GetElementFactory();
      if (elementFactory == null)
        return (ArcGIS.Desktop.Layouts.Element) null;
      // Same pattern as the north arrow, with the dual scale bar surround type.
      ArcGIS.Desktop.Layouts.ScaleBarInfo scaleBarInfo = new ArcGIS.Desktop.Layouts.ScaleBarInfo()
      {
        MapFrameName = (string) null,
        MapSurroundType = MapSurroundType.DualScaleBar
      };
      return elementFactory.CreateMapSurroundElement(layout, shape, (MapSurroundInfo) scaleBarInfo, elementName, true, (ElementInfo) null);
    }

    internal static ArcGIS.Desktop.Layouts.Element CreateScaleBar(
      Layout layout,
      string elementName,
      Geometry shape)
    {
      IElementFactory elementFactory = AIUtil.GetElementFactory();
      if (elementFactory == null)
        return (ArcGIS.Desktop.Layouts.Element) null;
      // Same pattern, with the single scale bar surround type.
      ArcGIS.Desktop.Layouts.ScaleBarInfo scaleBarInfo = new ArcGIS.Desktop.Layouts.ScaleBarInfo()
      {
        MapFrameName = (string) null,
        MapSurroundType = MapSurroundType.ScaleBar
      };
      return elementFactory.CreateMapSurroundElement(layout, shape, (MapSurroundInfo) scaleBarInfo, elementName, true, (ElementInfo) null);
    }

    internal static ArcGIS.Desktop.Layouts.Element CreateLegend(
      Layout layout,
      string elementName,
      Geometry shape)
    {
      IElementFactory elementFactory = AIUtil.GetElementFactory();
      if (elementFactory == null)
        return (ArcGIS.Desktop.Layouts.Element) null;
      // Same pattern, with the legend surround type.
      LegendInfo legendInfo = new LegendInfo()
      {
        MapFrameName = (string) null,
        MapSurroundType = MapSurroundType.Legend
      };
      return elementFactory.CreateMapSurroundElement(layout, shape, (MapSurroundInfo) legendInfo, elementName, true, (ElementInfo) null);
    }

    internal static ArcGIS.Desktop.Layouts.Element CreateTableFrame(
      Layout layout,
      string elementName,
      Geometry shape)
    {
      IElementFactory elementFactory = AIUtil.GetElementFactory();
      if (elementFactory == null)
        return (ArcGIS.Desktop.Layouts.Element) null;
      // Table and chart frames also get no map member, so no table or layer is chosen at creation.
      TableFrameInfo tableFrameInfo = new TableFrameInfo()
      {
        MapFrameName = (string) null,
        MapSurroundType = MapSurroundType.Table,
        MapMemberUri = (string) null
      };
      return elementFactory.CreateMapSurroundElement(layout, shape, (MapSurroundInfo) tableFrameInfo, elementName, true, (ElementInfo) null);
    }

    internal static ArcGIS.Desktop.Layouts.Element CreateChartFrame(
      Layout layout,
      string elementName,
      Geometry shape)
    {
      IElementFactory elementFactory = AIUtil.GetElementFactory();
      if (elementFactory == null)
        return (ArcGIS.Desktop.Layouts.Element) null;
      ChartFrameInfo chartFrameInfo = new ChartFrameInfo()
      {
        MapFrameName = (string) null,
        MapSurroundType = MapSurroundType.Chart,
        MapMemberUri = (string) null
      };
      return elementFactory.CreateMapSurroundElement(layout, shape, (MapSurroundInfo) chartFrameInfo, elementName, true, (ElementInfo) null);
    }

    internal static ArcGIS.Desktop.Layouts.Element CreateMapFrame(
      Layout layout,
      string elementName,
      Geometry shape)
    {
      IElementFactory elementFactory = AIUtil.GetElementFactory();
      if (elementFactory == null)
        return (ArcGIS.Desktop.Layouts.Element) null;
      // Without a shape the map frame fills the page minus an inset on every side. The inset
      // depends on the factory code of the page units, with 1.0 for any code not listed. For
      // example an 11 by 8.5 page with inset 1.0 gives the envelope from (1, 1) to (10, 7.5).
      if (shape == null)
      {
        double inset = 1.0;
        switch ((int) ((Unit) layout.Page.Units).FactoryCode)
        {
          case 1025:
            inset = 30.0;
            break;
          case 1033:
            inset = 3.0;
            break;
          case 109008:
            inset = 1.0;
            break;
          case 109016:
            inset = 72.0;
            break;
        }
        shape = (Geometry) EnvelopeBuilderEx.CreateEnvelope(inset, inset, layout.Page.Width - inset, layout.Page.Height - inset, (SpatialReference) null);
      }
      // No map is attached at creation; the map frame overload of ApplyProperties applies one by
      // name.
      return elementFactory.CreateMapFrameElement(layout, shape, (string) null, elementName, true, (ElementInfo) null);
    }

    internal static async Task ApplyProperties(TextElement element, string[] propertyAsk)
    {
      if (element == null || propertyAsk == null)
        return;
      Dictionary<string, string> dictionary = AIUtil.PropertyAskToDictionary(propertyAsk);
      // A subject given under subject, topic, about or content is first turned into text by
      // AIUtil.GetSubjectSummary, which is awaited.
      string subject = AIUtil.FindValue(dictionary, new string[4]
      {
        "subject",
        "topic",
        "about",
        "content"
      });
      string summary = (string) null;
      if (!string.IsNullOrEmpty(subject))
        summary = await AIUtil.GetSubjectSummary(subject);
      // With no subject or an empty summary, literal text is taken from text, label, title or
      // content; content is in both lists, so it can act either as a subject or as the text
      // itself.
      if (string.IsNullOrEmpty(summary))
        summary = AIUtil.FindValue(dictionary, new string[4]
        {
          "text",
          "label",
          "title",
          "content"
        });
      // When neither path yields text, the element keeps its current text.
      if (string.IsNullOrEmpty(summary))
        return;
      element.SetText(summary);
    }

    internal static void ApplyProperties(
      PictureElement element,
      string[] propertyAsk)
    {
      if (element == null || propertyAsk == null)
        return;
      // The source is the value under url, uri, image, picture or path; with none of these the
      // picture is left unchanged.
      string path = AIUtil.FindValue(AIUtil.PropertyAskToDictionary(propertyAsk), new string[5]
      {
        "url",
        "uri",
        "image",
        "picture",
        "path"
      });
      if (string.IsNullOrEmpty(path))
        return;
      element.SetSourcePath(path);
    }

    internal static void ApplyProperties(
      NorthArrow element,
      string[] propertyAsk,
      Layout layout)
    {
      if (element == null || propertyAsk == null)
        return;
      // The map key names a layout element, and the north arrow is bound only when that element is
      // a MapFrame; any other lookup result leaves it unchanged.
      string name = AIUtil.FindValue(AIUtil.PropertyAskToDictionary(propertyAsk), new string[1]
      {
        "map"
      });
      if (string.IsNullOrEmpty(name))
        return;
      if (layout.FindElement(name) is MapFrame mapFrame1)
        element.SetMapFrame(mapFrame1);
    }

    internal static void ApplyProperties(
      ScaleBar element,
      string[] propertyAsk,
      Layout layout)
    {
      if (element == null || propertyAsk == null)
        return;
      // Same binding rule as the north arrow overload: the map value must name a MapFrame element
      // of this layout.
      string name = AIUtil.FindValue(AIUtil.PropertyAskToDictionary(propertyAsk), new string[1]
      {
        "map"
      });
      if (string.IsNullOrEmpty(name))
        return;
      if (layout.FindElement(name) is MapFrame mapFrame1)
        element.SetMapFrame(mapFrame1);
    }

    internal static void ApplyProperties(
      Legend element,
      string[] propertyAsk,
      Layout layout)
    {
      if (element == null || propertyAsk == null)
        return;
      // Same binding rule: only a MapFrame found under the map name is set on the legend.
      string name = AIUtil.FindValue(AIUtil.PropertyAskToDictionary(propertyAsk), new string[1]
      {
        "map"
      });
      if (string.IsNullOrEmpty(name))
        return;
      if (layout.FindElement(name) is MapFrame mapFrame1)
        element.SetMapFrame(mapFrame1);
    }

    internal static void ApplyProperties(
      TableFrame element,
      string[] propertyAsk,
      Layout layout)
    {
      if (element == null || propertyAsk == null)
        return;
      // Same binding rule: only a MapFrame found under the map name is set on the table frame.
      string name = AIUtil.FindValue(AIUtil.PropertyAskToDictionary(propertyAsk), new string[1]
      {
        "map"
      });
      if (string.IsNullOrEmpty(name))
        return;
      if (layout.FindElement(name) is MapFrame mapFrame1)
        element.SetMapFrame(mapFrame1);
    }

    internal static void ApplyProperties(
      ChartFrame element,
      string[] propertyAsk,
      Layout layout)
    {
      if (element == null || propertyAsk == null)
        return;
      // Same binding rule: only a MapFrame found under the map name is set on the chart frame.
      string name = AIUtil.FindValue(AIUtil.PropertyAskToDictionary(propertyAsk), new string[1]
      {
        "map"
      });
      if (string.IsNullOrEmpty(name))
        return;
      if (layout.FindElement(name) is MapFrame mapFrame1)
        element.SetMapFrame(mapFrame1);
    }

    internal static void ApplyProperties(
      MapFrame element,
      string[] propertyAsk,
      Layout layout)
    {
      if (element == null || propertyAsk == null)
        return;
      // Here the map value names a map rather than a layout element, and it goes to
      // LayoutFactoryAssistantExtension.ApplyMap with this frame as the only target.
      string mapName = AIUtil.FindValue(AIUtil.PropertyAskToDictionary(propertyAsk), new string[1]
      {
        "map"
      });
      if (string.IsNullOrEmpty(mapName))
        return;
      LayoutFactoryAssistantExtension.ApplyMap(mapName, new MapFrame[1]
      {
        element
      });
    }

    /// <summary>
    /// Applies one symbol request to the CIM element's symbols: text symbols go to the font parser
    /// and all others to the graphic parser. Both passes run, and the result is true when either
    /// reports a change. A null element or a blank request returns false at once.
    /// </summary>
    internal static async Task<bool> ApplySymbol(CIMElement cimElement, string symbolAsk)
    {
      if (cimElement == null || string.IsNullOrWhiteSpace(symbolAsk))
        return false;
      bool anyChanges = false;
      // Symbols are gathered separately for each pass, so an element with no text symbols skips
      // the font pass and one with only text symbols skips the graphic pass.
      CIMTextSymbol[] textSymbols = ElementUtil.GetSymbols(cimElement)?.OfType<CIMTextSymbol>()?.ToArray<CIMTextSymbol>();
      if (textSymbols != null && textSymbols.Any<CIMTextSymbol>() && await AISymbolUtil.ParseAndApplyFontProperties(symbolAsk, textSymbols))
        anyChanges = true;
      CIMSymbol[] cimSymbolArray = ElementUtil.GetSymbols(cimElement)?.Where<CIMSymbol>((Func<CIMSymbol, bool>) (s => !(s is CIMTextSymbol)))?.ToArray<CIMSymbol>();
      if (cimSymbolArray != null && cimSymbolArray.Any<CIMSymbol>() && await AISymbolUtil.ParseAndApplyGraphicProperties(symbolAsk, cimSymbolArray))
        anyChanges = true;
      return anyChanges;
    }

    /// <summary>
    /// Parses and returns an array of <see cref="T:ArcGIS.Desktop.Layouts.Element" />
    /// from a string array of element identifiers.
    /// A wildcard search is supported:
    /// "*" - all <see cref="T:ArcGIS.Desktop.Layouts.Element" /> in the supplied <see cref="T:ArcGIS.Desktop.Layouts.Layout" /> are returned.
    /// "all" - same as "*"
    /// "selected" - currently selected <see cref="T:ArcGIS.Desktop.Layouts.Element" /> in the <see cref="T:ArcGIS.Desktop.Layouts.Layout" /> are returned.
    /// </summary>
    public static ArcGIS.Desktop.Layouts.Element[] ParseElements(
      Layout layout,
      string[] elementIDs)
    {
      // Empty input gives an empty array rather than null, and so do the lookups below when they
      // find nothing.
      if (layout == null || elementIDs == null || !elementIDs.Any<string>())
        return Array.Empty<ArcGIS.Desktop.Layouts.Element>();
      // Checks run in priority order, and the first that matches decides: a wildcard returns the
      // whole flattened list and ignores the other IDs, then selected, then type entries, then
      // names. Any ID containing * counts, so map* returns every element rather than a pattern
      // match.
      if (((IEnumerable<string>) elementIDs).Any<string>((Func<string, bool>) (id => id.Contains("*") || id.Equals("all", StringComparison.OrdinalIgnoreCase))))
        return layout.GetFlattenedElements()?.OfType<ArcGIS.Desktop.Layouts.Element>()?.ToArray<ArcGIS.Desktop.Layouts.Element>() ?? Array.Empty<ArcGIS.Desktop.Layouts.Element>();
      if (((IEnumerable<string>) elementIDs).Any<string>((Func<string, bool>) (id => id.Equals("selected", StringComparison.OrdinalIgnoreCase))))
        return ElementUtil.GetSelectedElements(layout)?.ToArray<ArcGIS.Desktop.Layouts.Element>() ?? Array.Empty<ArcGIS.Desktop.Layouts.Element>();
      List<ArcGIS.Desktop.Layouts.Element> typeMatchedElements = new List<ArcGIS.Desktop.Layouts.Element>();
      // Entries written as type: plus a name are trimmed and collected ignoring case, so
      // type:Legend and TYPE: Legend count once. GetElementsOfType does not ignore case, so the
      // name still needs its exact spelling, such as MapFrame.
      IEnumerable<string> requestedTypes = ((IEnumerable<string>) elementIDs).Where<string>((Func<string, bool>) (id => id.StartsWith("type:", StringComparison.OrdinalIgnoreCase) && 5 < id.Length)).Select<string, string>((Func<string, string>) (id => id.Substring(5).Trim())).ToHashSet<string>((IEqualityComparer<string>) StringComparer.OrdinalIgnoreCase);
      // Once any type entry exists, plain names in the same list are ignored and only the type
      // matches are returned.
      if (requestedTypes != null && ((IEnumerable<string>) requestedTypes).Any<string>())
      {
        foreach (string typeName in requestedTypes)
        {
          ArcGIS.Desktop.Layouts.Element[] elementsOfType = GetElementsOfType(layout, typeName);
          if (elementsOfType != null && ((IEnumerable<ArcGIS.Desktop.Layouts.Element>) elementsOfType).Any<ArcGIS.Desktop.Layouts.Element>())
            typeMatchedElements.AddRange((IEnumerable<ArcGIS.Desktop.Layouts.Element>) elementsOfType);
        }
        return typeMatchedElements.ToArray();
      }
      // Empty IDs are dropped before the remaining names go to ElementUtil.FindElements.
      return ElementUtil.FindElements(layout, ((IEnumerable<string>) elementIDs).Where<string>((Func<string, bool>) (s => !string.IsNullOrEmpty(s)))?.ToArray<string>(), false)?.ToArray<ArcGIS.Desktop.Layouts.Element>() ?? Array.Empty<ArcGIS.Desktop.Layouts.Element>();
    }

    /// <summary>
    /// Compares the element's runtime class name, not its type string, with each name, ignoring
    /// case and requiring equality rather than containment.
    /// </summary>
    private static bool MatchesAnyType(ArcGIS.Desktop.Layouts.Element element, HashSet<string> typeNames)
    {
      string name = ((object) element).GetType().Name;
      foreach (string typeName in typeNames)
      {
        if (string.Equals(name, typeName, StringComparison.OrdinalIgnoreCase))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Computes a new graphic extent from a position dictionary with optional Left, Right, Top,
    /// Bottom, CenterX and CenterY entries and a size dictionary with optional Width and Height
    /// entries. Each axis is resolved on its own, and an axis with no usable entry keeps the
    /// element's current bounds.
    /// </summary>
    public static class PlacementResolver
    {
      /// <summary>
      /// Default spacing in points between an element and the reference it aligns to; GetPointScale
      /// converts it to page units, so on an inch page it is 12/72 ≈ 0.167.
      /// </summary>
      private const double DefaultGapPt = 12.0;

      public static void Apply(
        Layout layout,
        ArcGIS.Desktop.Layouts.Element element,
        Dictionary<string, object> position,
        Dictionary<string, object> size)
      {
        if (position == null && size == null)
          return;
        // The current extent supplies the fallback size and position on each axis; without an
        // extent nothing changes.
        Envelope graphicExtent = element.GetGraphicExtent();
        if (graphicExtent == null)
          return;
        double dimension1 = graphicExtent.XMax - graphicExtent.XMin;
        double dimension2 = graphicExtent.YMax - graphicExtent.YMin;
        double ptScale = GetPointScale(layout);
        // Gap signs push the element away from its reference: a Left edge lies to the right of the
        // reference value and a Right edge to its left, while a Bottom edge lies above it and a
        // Top edge below.
        double? xAxis1 = AIElementUtil.PlacementResolver.ResolveEdge(position, "Left", layout, ptScale, 1, true);
        double? xAxis2 = AIElementUtil.PlacementResolver.ResolveEdge(position, "Right", layout, ptScale, -1, true);
        double? yAxis1 = AIElementUtil.PlacementResolver.ResolveEdge(position, "Top", layout, ptScale, -1, false);
        double? yAxis2 = AIElementUtil.PlacementResolver.ResolveEdge(position, "Bottom", layout, ptScale, 1, false);
        double? center1 = AIElementUtil.PlacementResolver.ResolveCenter(position, "CenterX", layout, true);
        double? center2 = AIElementUtil.PlacementResolver.ResolveCenter(position, "CenterY", layout, false);
        double? dim1 = AIElementUtil.PlacementResolver.ResolveDimension(size, "Width", layout, true);
        double? dim2 = AIElementUtil.PlacementResolver.ResolveDimension(size, "Height", layout, false);
        double outLo1;
        double outHi1;
        AIElementUtil.PlacementResolver.ResolveAxis(center1, xAxis1, xAxis2, dim1, dimension1, graphicExtent.XMin, graphicExtent.XMax, out outLo1, out outHi1);
        double outLo2;
        double outHi2;
        // On the vertical axis the low edge is Bottom and the high edge Top, because page y grows
        // upward.
        AIElementUtil.PlacementResolver.ResolveAxis(center2, yAxis2, yAxis1, dim2, dimension2, graphicExtent.YMin, graphicExtent.YMax, out outLo2, out outHi2);
        // The whole extent is replaced in one call, so size and position change together.
        element.SetGraphicExtent(ArcGIS.Core.Geometry.EnvelopeBuilder.CreateEnvelope(outLo1, outLo2, outHi1, outHi2, (SpatialReference) null));
      }

      /// <summary>
      /// Picks the bounds on one axis by priority. A center wins, using the requested size or the
      /// current one; both edges come next and any size is ignored; a single edge keeps the size
      /// and extends from that edge; a size alone keeps the low edge; with nothing set the bounds
      /// stay. Center 4 with current size 2 gives 3 to 5, and hi 10 with size 3 gives 7 to 10.
      /// </summary>
      private static void ResolveAxis(
        double? center,
        double? lo,
        double? hi,
        double? dim,
        double curDim,
        double curLo,
        double curHi,
        out double outLo,
        out double outHi)
      {
        if (center.HasValue)
        {
          double size = dim.GetValueOrDefault(curDim);
          outLo = center.Value - size / 2.0;
          outHi = center.Value + size / 2.0;
        }
        else if (lo.HasValue && hi.HasValue)
        {
          outLo = lo.Value;
          outHi = hi.Value;
        }
        else if (lo.HasValue)
        {
          double size = dim.GetValueOrDefault(curDim);
          outLo = lo.Value;
          outHi = lo.Value + size;
        }
        else if (hi.HasValue)
        {
          double size = dim.GetValueOrDefault(curDim);
          outHi = hi.Value;
          outLo = hi.Value - size;
        }
        else if (dim.HasValue)
        {
          outLo = curLo;
          outHi = curLo + dim.Value;
        }
        else
        {
          outLo = curLo;
          outHi = curHi;
        }
      }

      /// <summary>
      /// Reads one edge entry. With AlignTo absolute, AlignValue is taken as a page coordinate with
      /// no gap; page, margin or an element name give reference bounds, from which AlignValue picks
      /// a coordinate, and the gap is added in the gapSign direction. A missing piece yields no
      /// value. On an inch page, Left aligned to an element with XMax 5, AlignValue right and no
      /// Gap gives 5 + 12/72 ≈ 5.167.
      /// </summary>
      private static double? ResolveEdge(
        Dictionary<string, object> position,
        string property,
        Layout layout,
        double ptScale,
        int gapSign,
        bool isHorizontal)
      {
        if (position == null)
          return new double?();
        ValueTuple<bool, Dictionary<string, object>> edgeEntry = JsonParser.GetValue<Dictionary<string, object>>(position, property);
        bool hasEntry = edgeEntry.Item1;
        Dictionary<string, object> dictionary = edgeEntry.Item2;
        if (!hasEntry)
          return new double?();
        string alignTo = JsonParser.GetValue<string>(dictionary, "AlignTo").Item2;
        if (string.IsNullOrEmpty(alignTo))
          return new double?();
        if (string.Equals(alignTo, "absolute", StringComparison.OrdinalIgnoreCase))
        {
          ValueTuple<bool, double> alignValueEntry = JsonParser.GetValue<double>(dictionary, "AlignValue");
          bool hasValue = alignValueEntry.Item1;
          double alignValue = alignValueEntry.Item2;
          return !hasValue ? new double?() : new double?(alignValue);
        }
        Envelope referenceBounds = AIElementUtil.PlacementResolver.GetReferenceBounds(alignTo, layout);
        if (referenceBounds == null)
          return new double?();
        double referenceValue = AIElementUtil.PlacementResolver.ResolveAlignValue(dictionary, referenceBounds, isHorizontal);
        ValueTuple<bool, double> gapEntry = JsonParser.GetValue<double>(dictionary, "Gap");
        bool hasGap = gapEntry.Item1;
        double gap = gapEntry.Item2;
        // Gap is in points and is scaled to page units; an explicit Gap of 0 puts the edge exactly
        // on the reference value.
        double offset = (hasGap ? gap : DefaultGapPt) * ptScale;
        return new double?(referenceValue + (double) gapSign * offset);
      }

      /// <summary>
      /// Works like ResolveEdge but adds no gap; when AlignValue is missing, the center of the
      /// reference along this axis is used.
      /// </summary>
      private static double? ResolveCenter(
        Dictionary<string, object> position,
        string property,
        Layout layout,
        bool isHorizontal)
      {
        if (position == null)
          return new double?();
        ValueTuple<bool, Dictionary<string, object>> centerEntry = JsonParser.GetValue<Dictionary<string, object>>(position, property);
        bool hasEntry = centerEntry.Item1;
        Dictionary<string, object> dictionary = centerEntry.Item2;
        if (!hasEntry)
          return new double?();
        string alignTo = JsonParser.GetValue<string>(dictionary, "AlignTo").Item2;
        if (string.IsNullOrEmpty(alignTo))
          return new double?();
        if (string.Equals(alignTo, "absolute", StringComparison.OrdinalIgnoreCase))
        {
          ValueTuple<bool, double> alignValueEntry = JsonParser.GetValue<double>(dictionary, "AlignValue");
          bool hasValue = alignValueEntry.Item1;
          double alignValue = alignValueEntry.Item2;
          return !hasValue ? new double?() : new double?(alignValue);
        }
        Envelope referenceBounds = AIElementUtil.PlacementResolver.GetReferenceBounds(alignTo, layout);
        return referenceBounds == null ? new double?() : new double?(AIElementUtil.PlacementResolver.ResolveAlignValue(dictionary, referenceBounds, isHorizontal, "center"));
      }

      /// <summary>
      /// Width or Height comes from RelativeValue: absolute uses it as page units, page treats it
      /// as a percentage of the page dimension, and any other RelativeTo as a percentage of the
      /// named element's extent. An 11-unit-wide page with RelativeValue 50 gives 5.5; a missing
      /// RelativeValue or an element lookup with no extent gives no value.
      /// </summary>
      private static double? ResolveDimension(
        Dictionary<string, object> size,
        string property,
        Layout layout,
        bool isWidth)
      {
        if (size == null)
          return new double?();
        ValueTuple<bool, Dictionary<string, object>> dimensionEntry = JsonParser.GetValue<Dictionary<string, object>>(size, property);
        bool hasEntry = dimensionEntry.Item1;
        Dictionary<string, object> dictionary = dimensionEntry.Item2;
        if (!hasEntry)
          return new double?();
        string relativeTo = JsonParser.GetValue<string>(dictionary, "RelativeTo").Item2;
        ValueTuple<bool, double> relativeValueEntry = JsonParser.GetValue<double>(dictionary, "RelativeValue");
        bool hasRelativeValue = relativeValueEntry.Item1;
        double relativeValue = relativeValueEntry.Item2;
        if (!hasRelativeValue)
          return new double?();
        if (string.Equals(relativeTo, "absolute", StringComparison.OrdinalIgnoreCase))
          return new double?(relativeValue);
        if (string.Equals(relativeTo, "page", StringComparison.OrdinalIgnoreCase))
          return new double?((isWidth ? layout.Page.Width : layout.Page.Height) * relativeValue / 100.0);
        Envelope graphicExtent = layout.FindElement(relativeTo)?.GetGraphicExtent();
        return graphicExtent == null ? new double?() : new double?((isWidth ? graphicExtent.XMax - graphicExtent.XMin : graphicExtent.YMax - graphicExtent.YMin) * relativeValue / 100.0);
      }

      /// <summary>
      /// page gives the full page rectangle from the origin, and margin gives the page shrunk by
      /// each margin, with absent margins counted as 0. Any other value is looked up as an element
      /// name, giving null when that lookup yields no extent.
      /// </summary>
      private static Envelope GetReferenceBounds(string alignTo, Layout layout)
      {
        if (string.Equals(alignTo, "page", StringComparison.OrdinalIgnoreCase))
          return ArcGIS.Core.Geometry.EnvelopeBuilder.CreateEnvelope(0.0, 0.0, layout.Page.Width, layout.Page.Height, (SpatialReference) null);
        return string.Equals(alignTo, "margin", StringComparison.OrdinalIgnoreCase) ? ArcGIS.Core.Geometry.EnvelopeBuilder.CreateEnvelope(layout.Page.Margin?.Left ?? 0.0, layout.Page.Margin?.Bottom ?? 0.0, layout.Page.Width - (layout.Page.Margin?.Right ?? 0.0), layout.Page.Height - (layout.Page.Margin?.Top ?? 0.0), (SpatialReference) null) : layout.FindElement(alignTo)?.GetGraphicExtent();
      }

      /// <summary>
      /// A numeric AlignValue is returned as a coordinate; a text value picks a side of the bounds.
      /// Side words select a bound whatever the axis, so left on the vertical axis still returns
      /// XMin. Missing, unknown or center text gives the midpoint along the current axis, so a null
      /// default and a center default behave alike.
      /// </summary>
      private static double ResolveAlignValue(
        Dictionary<string, object> dict,
        Envelope bounds,
        bool isHorizontal,
        string defaultValue = null)
      {
        ValueTuple<bool, double> numericEntry = JsonParser.GetValue<double>(dict, "AlignValue");
        bool isNumeric = numericEntry.Item1;
        double numericValue = numericEntry.Item2;
        if (isNumeric)
          return numericValue;
        ValueTuple<bool, string> textEntry = JsonParser.GetValue<string>(dict, "AlignValue");
        bool isText = textEntry.Item1;
        string textValue = textEntry.Item2;
        string alignValue = (isText ? textValue : defaultValue)?.ToLowerInvariant();
        switch (alignValue)
        {
          case "left":
            return bounds.XMin;
          case "right":
            return bounds.XMax;
          case "top":
            return bounds.YMax;
          case "bottom":
            return bounds.YMin;
          case "center":
          default:
            return isHorizontal ? (bounds.XMin + bounds.XMax) / 2.0 : (bounds.YMin + bounds.YMax) / 2.0;
        }
      }

      /// <summary>
      /// Factor that turns points into page units at 72 points per inch: 1/72 for inches, 2.54/72
      /// for centimeters, 25.4/72 for millimeters and 1 for points; any other unit is treated like
      /// inches.
      /// </summary>
      private static double GetPointScale(Layout layout)
      {
        LinearUnit units = layout.Page.Units;
        if (units == LinearUnit.Inches)
          return 1.0 / 72.0;
        if (units == LinearUnit.Centimeters)
          return 2.54 / 72.0;
        if (units == LinearUnit.Millimeters)
          return 25.4 / 72.0;
        return units == LinearUnit.Points ? 1.0 : 1.0 / 72.0;
      }
    }

    public enum ElementNameKind
    {
      Names,
      Types,
      Selected,
      All,
    }
  }
}
