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
    /// Ensures the element's frame has background, border and shadow symbols, so later symbol edits
    /// have something to change. Missing or empty symbols become transparent defaults, and symbols
    /// that already have layers are kept. Graphic elements keep their frame under Graphic.Frame.
    /// </summary>
    internal static void ValidateGraphicFrame(CIMElement cimElement)
    {
      string property = cimElement is CIMGraphicElement ? "Graphic.Frame" : "GraphicFrame";
      PropertyInfo prop = AIUtil.FindProperty(cimElement, property);
      if (prop == null)
        return;
      CIMGraphicFrame initialValue = AIUtil.GetInitialValue(cimElement, property, typeof (CIMGraphicFrame)) as CIMGraphicFrame;
      // A new frame zeroes every gap, offset and rounding so it adds no visible spacing.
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
      if (!((initialValue.BackgroundSymbol?.Symbol as CIMPolygonSymbol)?.SymbolLayers?.Any<CIMSymbolLayer>()).GetValueOrDefault())
        initialValue.BackgroundSymbol = SymbolUtil.WrapSymbol((CIMSymbol) SymbolUtil.DefaultPolygonSymbol(SymbolUtil.TransparentColor()));
      if (!((initialValue.BorderSymbol?.Symbol as CIMLineSymbol)?.SymbolLayers?.Any<CIMSymbolLayer>()).GetValueOrDefault())
        initialValue.BorderSymbol = SymbolUtil.WrapSymbol((CIMSymbol) SymbolUtil.DefaultLineSymbol(SymbolUtil.TransparentColor()));
      if (!((initialValue.ShadowSymbol?.Symbol as CIMPolygonSymbol)?.SymbolLayers?.Any<CIMSymbolLayer>()).GetValueOrDefault())
        initialValue.ShadowSymbol = SymbolUtil.WrapSymbol((CIMSymbol) SymbolUtil.DefaultPolygonSymbol(SymbolUtil.TransparentColor()));
      AIUtil.SetProperty(cimElement, property, typeof (CIMGraphicFrame), (object) initialValue);
    }

    /// <summary>
    /// Maps an element to the type name used in requests, and returns null for a null element.
    /// Graphic elements are classified by the kind of graphic they hold. Anything unmatched falls
    /// back to GetTypeString.
    /// </summary>
    internal static string GetAIElementType(ArcGIS.Desktop.Layouts.Element e)
    {
      if (e == null)
        return (string) null;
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
        if (scaleBar.IsDualScaleBar)
          return "DualScaleBar";
        // Dual scale bars are checked first, then scale lines, then the remaining fill styles.
        return scaleBar.CIMElement is CIMScaleLine ? "ScaleLine" : (scaleBar.CIMElement is CIMDoubleFillScaleBar ? "DoubleFillScaleBar" : "SingleFillScaleBar");
      }
      if (e is NorthArrow)
        return "NorthArrow";
      if (e is TableFrame)
        return "TableFrame";
      return e is ChartFrame ? "ChartFrame" : e.GetTypeString();
    }

    /// <summary>
    /// Returns the elements of one request type, searching inside groups. Returns null for an empty
    /// layout or an unknown type name, and an empty array when the type is known but absent. Names
    /// are case-sensitive here.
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
          ArcGIS.Desktop.Layouts.Element[] array1 = flattenedElements.OfType<GraphicElement>()?.Where<GraphicElement>((Func<GraphicElement, bool>) (ge => ge?.Graphic is CIMPointGraphic))?.ToArray<GraphicElement>();
          if (array1 != null)
            return array1;
          break;
        case "LineElement":
          ArcGIS.Desktop.Layouts.Element[] array2 = flattenedElements.OfType<GraphicElement>()?.Where<GraphicElement>((Func<GraphicElement, bool>) (ge => ge?.Graphic is CIMLineGraphic))?.ToArray<GraphicElement>();
          if (array2 != null)
            return array2;
          break;
        case "PolygonElement":
          ArcGIS.Desktop.Layouts.Element[] array3 = flattenedElements.OfType<GraphicElement>()?.Where<GraphicElement>((Func<GraphicElement, bool>) (ge => ge?.Graphic is CIMPolygonGraphic))?.ToArray<GraphicElement>();
          if (array3 != null)
            return array3;
          break;
        case "TextElement":
          ArcGIS.Desktop.Layouts.Element[] array4 = flattenedElements.OfType<GraphicElement>()?.Where<GraphicElement>((Func<GraphicElement, bool>) (ge => ge?.Graphic is CIMTextGraphic))?.ToArray<GraphicElement>();
          if (array4 != null)
            return array4;
          break;
        case "ParagraphTextElement":
          ArcGIS.Desktop.Layouts.Element[] array5 = flattenedElements.OfType<GraphicElement>()?.Where<GraphicElement>((Func<GraphicElement, bool>) (ge => ge?.Graphic is CIMParagraphTextGraphic))?.ToArray<GraphicElement>();
          if (array5 != null)
            return array5;
          break;
        case "PictureElement":
          ArcGIS.Desktop.Layouts.Element[] array6 = flattenedElements.OfType<GraphicElement>()?.Where<GraphicElement>((Func<GraphicElement, bool>) (ge => ge?.Graphic is CIMPictureGraphic))?.ToArray<GraphicElement>();
          if (array6 != null)
            return array6;
          break;
        case "GroupElement":
          ArcGIS.Desktop.Layouts.Element[] array7 = flattenedElements.OfType<GroupElement>()?.ToArray<GroupElement>();
          if (array7 != null)
            return array7;
          break;
        case "MapFrame":
          ArcGIS.Desktop.Layouts.Element[] array8 = flattenedElements.OfType<MapFrame>()?.ToArray<MapFrame>();
          if (array8 != null)
            return array8;
          break;
        case "Legend":
          ArcGIS.Desktop.Layouts.Element[] array9 = flattenedElements.OfType<Legend>()?.ToArray<Legend>();
          if (array9 != null)
            return array9;
          break;
        case "ScaleBar":
          // "ScaleBar" means every non-dual scale bar, including scale lines.
          ArcGIS.Desktop.Layouts.Element[] array10 = flattenedElements.OfType<ScaleBar>()?.Where<ScaleBar>((Func<ScaleBar, bool>) (sb => sb.CIMDualScaleBar == null))?.ToArray<ScaleBar>();
          if (array10 != null)
            return array10;
          break;
        case "DualScaleBar":
          ArcGIS.Desktop.Layouts.Element[] array11 = flattenedElements.OfType<ScaleBar>()?.Where<ScaleBar>((Func<ScaleBar, bool>) (sb => sb.CIMDualScaleBar != null))?.ToArray<ScaleBar>();
          if (array11 != null)
            return array11;
          break;
        case "NorthArrow":
          ArcGIS.Desktop.Layouts.Element[] array12 = flattenedElements.OfType<NorthArrow>()?.ToArray<NorthArrow>();
          if (array12 != null)
            return array12;
          break;
        case "TableFrame":
          ArcGIS.Desktop.Layouts.Element[] array13 = flattenedElements.OfType<TableFrame>()?.ToArray<TableFrame>();
          if (array13 != null)
            return array13;
          break;
        case "ChartFrame":
          ArcGIS.Desktop.Layouts.Element[] array14 = flattenedElements.OfType<ChartFrame>()?.ToArray<ChartFrame>();
          if (array14 != null)
            return array14;
          break;
      }
      return (ArcGIS.Desktop.Layouts.Element[]) null;
    }

    /// <summary>
    /// filter is compared as a substring against lowercased names, so it must already be lowercase
    /// to match.
    /// </summary>
    internal static bool MatchesType(ArcGIS.Desktop.Layouts.Element e, string filter)
    {
      if (e.GetTypeString().ToLower().Contains(filter) || e.Category.ToLower().Contains(filter))
        return true;
      string str = e.ElementType.ToString();
      return str != null && str.ToLower().Contains(filter);
    }

    /// <summary>
    /// Lays out elements column by column, starting 1 page unit in from the left and top edges.
    /// Each column is as wide as its widest element, and each row as tall as its tallest element,
    /// plus the gap. A positive rows fixes the row count and derives the columns, otherwise cols
    /// fixes the column count. For example, 5 elements with rows = 2 give 3 columns.
    /// </summary>
    internal static void ArrangeIntoGrid(
      Layout layout,
      ArcGIS.Desktop.Layouts.Element[] elements,
      int rows,
      int cols,
      double gap)
    {
      int length = elements.Length;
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
          // Elements fill column-major, so index = column × rows + row. With rows = 2, element 3
          // sits at row 1, column 1. Unfilled cells stay null and are skipped when sizing.
          int index = column * rows + row;
          envelopeArray[row, column] = index < elements.Length ? elements[index].GetGraphicExtent() : (Envelope) null;
        }
      }
      double[] numArray1 = new double[cols];
      for (int index1 = 0; index1 < cols; ++index1)
      {
        for (int index2 = 0; index2 < rows; ++index2)
        {
          if (envelopeArray[index2, index1] != null && numArray1[index1] < envelopeArray[index2, index1].Width)
            numArray1[index1] = envelopeArray[index2, index1].Width;
        }
      }
      double[] numArray2 = new double[rows];
      for (int index3 = 0; index3 < rows; ++index3)
      {
        for (int index4 = 0; index4 < cols; ++index4)
        {
          if (envelopeArray[index3, index4] != null && numArray2[index3] < envelopeArray[index3, index4].Height)
            numArray2[index3] = envelopeArray[index3, index4].Height;
        }
      }
      double y = layout.Page.Height - 1.0;
      if (byRows)
      {
        double x = 1.0;
        for (int index5 = 0; index5 < cols; ++index5)
        {
          for (int index6 = 0; index6 < rows; ++index6)
          {
            int index7 = index5 * rows + index6;
            if (index7 < elements.Length)
            {
              elements[index7].SetLeft(x);
              elements[index7].SetTop(y);
              y -= numArray2[index6] + gap;
            }
          }
          x += numArray1[index5] + gap;
          // Each column restarts at the top row.
          y = layout.Page.Height - 1.0;
        }
      }
      else
      {
        double x = 1.0;
        for (int index8 = 0; index8 < rows; ++index8)
        {
          for (int index9 = 0; index9 < cols; ++index9)
          {
            // Index stays column-major in the fixed-column branch too, so reading order still runs
            // down the columns.
            int index10 = index9 * rows + index8;
            if (index10 < elements.Length)
            {
              elements[index10].SetLeft(x);
              elements[index10].SetTop(y);
              // x only advances past cells that hold an element, so a short last column does not
              // shift later cells.
              x += numArray1[index9] + gap;
            }
          }
          y -= numArray2[index8] + gap;
          x = 1.0;
        }
      }
    }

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
      // The text type follows the geometry: point text for points, splined text along lines, and
      // rectangle or polygon paragraphs for envelopes and polygons. Any other shape, including
      // null, gets point text.
      TextType type = !(shape is MapPoint) ? (!(shape is ArcGIS.Core.Geometry.Polyline) ? (!(shape is Envelope) ? (!(shape is Polygon) ? TextType.PointText : TextType.PolygonParagraph) : TextType.RectangleParagraph) : TextType.SplinedText) : TextType.PointText;
      if (!(elementFactory.CreateTextGraphicElement(layout, type, shape, (CIMSymbol) null, "123", elementName, true, (ElementInfo) null) is TextElement element))
        return (ArcGIS.Desktop.Layouts.Element) null;
      // Paragraph height grows or shrinks to fit the text placed later.
      element.SetFittingStrategy(ParagraphFittingStrategy.AdjustHeight);
      return (ArcGIS.Desktop.Layouts.Element) element;
    }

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
      // Without a shape the frame fills the page, inset on every side by an amount chosen from the
      // page unit code. Unlisted codes use an inset of 1.
      if (shape == null)
      {
        double num1 = 1.0;
        switch ((int) ((Unit) layout.Page.Units).FactoryCode)
        {
          case 1025:
            num1 = 30.0;
            break;
          case 1033:
            num1 = 3.0;
            break;
          case 109008:
            num1 = 1.0;
            break;
          case 109016:
            num1 = 72.0;
            break;
        }
        double num2 = num1;
        shape = (Geometry) EnvelopeBuilderEx.CreateEnvelope(num2, num2, layout.Page.Width - num2, layout.Page.Height - num2, (SpatialReference) null);
      }
      return elementFactory.CreateMapFrameElement(layout, shape, (string) null, elementName, true, (ElementInfo) null);
    }

    /// <summary>
    /// A subject is turned into a summary first. The literal text keys are used only when there is
    /// no subject or the summary comes back empty. "content" appears in both lists, so it feeds the
    /// summary first.
    /// </summary>
    internal static async Task ApplyProperties(TextElement element, string[] propertyAsk)
    {
      if (element == null || propertyAsk == null)
        return;
      Dictionary<string, string> dictionary = AIUtil.PropertyAskToDictionary(propertyAsk);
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
      if (string.IsNullOrEmpty(summary))
        summary = AIUtil.FindValue(dictionary, new string[4]
        {
          "text",
          "label",
          "title",
          "content"
        });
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
      string name = AIUtil.FindValue(AIUtil.PropertyAskToDictionary(propertyAsk), new string[1]
      {
        "map"
      });
      if (string.IsNullOrEmpty(name))
        return;
      // The map key names a map frame on this layout. A missing or non-map element leaves the
      // surround unchanged.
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
      string mapName = AIUtil.FindValue(AIUtil.PropertyAskToDictionary(propertyAsk), new string[1]
      {
        "map"
      });
      if (string.IsNullOrEmpty(mapName))
        return;
      // Here the map key names a map, not a frame, and is applied to this frame.
      LayoutFactoryAssistantExtension.ApplyMap(mapName, new MapFrame[1]
      {
        element
      });
    }

    /// <summary>
    /// Font properties go to text symbols and graphic properties to all other symbols. Returns true
    /// if either pass changed something.
    /// </summary>
    internal static async Task<bool> ApplySymbol(CIMElement cimElement, string symbolAsk)
    {
      if (cimElement == null || string.IsNullOrWhiteSpace(symbolAsk))
        return false;
      bool anyChanges = false;
      CIMTextSymbol[] array = ElementUtil.GetSymbols(cimElement)?.OfType<CIMTextSymbol>()?.ToArray<CIMTextSymbol>();
      if (array != null && array.Any<CIMTextSymbol>() && await AISymbolUtil.ParseAndApplyFontProperties(symbolAsk, array))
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
      if (layout == null || elementIDs == null || !elementIDs.Any<string>())
        return Array.Empty<ArcGIS.Desktop.Layouts.Element>();
      if (((IEnumerable<string>) elementIDs).Any<string>((Func<string, bool>) (id => id.Contains("*") || id.Equals("all", StringComparison.OrdinalIgnoreCase))))
        return layout.GetFlattenedElements()?.OfType<ArcGIS.Desktop.Layouts.Element>()?.ToArray<ArcGIS.Desktop.Layouts.Element>() ?? Array.Empty<ArcGIS.Desktop.Layouts.Element>();
      if (((IEnumerable<string>) elementIDs).Any<string>((Func<string, bool>) (id => id.Equals("selected", StringComparison.OrdinalIgnoreCase))))
        return ElementUtil.GetSelectedElements(layout)?.ToArray<ArcGIS.Desktop.Layouts.Element>() ?? Array.Empty<ArcGIS.Desktop.Layouts.Element>();
      List<ArcGIS.Desktop.Layouts.Element> typeMatchedElements = new List<ArcGIS.Desktop.Layouts.Element>();
      // "type:" must be followed by at least one character. Duplicate types are folded
      // case-insensitively, so the same elements are not added twice for one type.
      IEnumerable<string> stringSet = ((IEnumerable<string>) elementIDs).Where<string>((Func<string, bool>) (id => id.StartsWith("type:", StringComparison.OrdinalIgnoreCase) && 5 < id.Length)).Select<string, string>((Func<string, string>) (id => id.Substring(5).Trim())).ToHashSet<string>((IEqualityComparer<string>) StringComparer.OrdinalIgnoreCase);
      if (stringSet != null && ((IEnumerable<string>) stringSet).Any<string>())
      {
        foreach (string str in stringSet)
        {
          ArcGIS.Desktop.Layouts.Element[] elementsOfType = GetElementsOfType(layout, str);
          if (elementsOfType != null && ((IEnumerable<ArcGIS.Desktop.Layouts.Element>) elementsOfType).Any<ArcGIS.Desktop.Layouts.Element>())
            typeMatchedElements.AddRange((IEnumerable<ArcGIS.Desktop.Layouts.Element>) elementsOfType);
        }
        return typeMatchedElements.ToArray();
      }
      // Empty IDs are dropped before the name lookup, and no match gives an empty array rather
      // than null.
      ArcGIS.Desktop.Layouts.Element[] array = ElementUtil.FindElements(layout, ((IEnumerable<string>) elementIDs).Where<string>((Func<string, bool>) (s => !string.IsNullOrEmpty(s)))?.ToArray<string>(), false)?.ToArray<ArcGIS.Desktop.Layouts.Element>() ?? Array.Empty<ArcGIS.Desktop.Layouts.Element>();
      return array;
    }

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
    /// Turns position and size requests into a graphic extent on the page. Position entries name an
    /// edge or center with AlignTo and AlignValue; size entries use RelativeTo and RelativeValue.
    /// Gaps are given in points and converted to page units.
    /// </summary>
    public static class PlacementResolver
    {
      private const double DefaultGapPt = 12.0;

      public static void Apply(
        Layout layout,
        ArcGIS.Desktop.Layouts.Element element,
        Dictionary<string, object> position,
        Dictionary<string, object> size)
      {
        if (position == null && size == null)
          return;
        Envelope graphicExtent = element.GetGraphicExtent();
        if (graphicExtent == null)
          return;
        double dimension1 = graphicExtent.XMax - graphicExtent.XMin;
        double dimension2 = graphicExtent.YMax - graphicExtent.YMin;
        double ptScale = GetPointScale(layout);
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
        // For Y the low edge is Bottom and the high edge is Top, so the arguments are swapped
        // relative to how ResolveEdge was called for them.
        AIElementUtil.PlacementResolver.ResolveAxis(center2, yAxis2, yAxis1, dim2, dimension2, graphicExtent.YMin, graphicExtent.YMax, out outLo2, out outHi2);
        element.SetGraphicExtent(ArcGIS.Core.Geometry.EnvelopeBuilder.CreateEnvelope(outLo1, outLo2, outHi1, outHi2, (SpatialReference) null));
      }

      /// <summary>
      /// Picks the final low and high coordinates for one axis, in this order of priority. A center
      /// wins over edges. Two edges fix both sides and ignore any requested size. One edge keeps
      /// the requested size, or else the current size. A size alone keeps the current low edge.
      /// Otherwise nothing changes. For example, Left = 2 with no width on a 3-wide element gives
      /// 2..5.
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
          double num = dim.GetValueOrDefault(curDim);
          outLo = center.Value - num / 2.0;
          outHi = center.Value + num / 2.0;
        }
        else if (lo.HasValue && hi.HasValue)
        {
          outLo = lo.Value;
          outHi = hi.Value;
        }
        else if (lo.HasValue)
        {
          double num = dim.GetValueOrDefault(curDim);
          outLo = lo.Value;
          outHi = lo.Value + num;
        }
        else if (hi.HasValue)
        {
          double num = dim.GetValueOrDefault(curDim);
          outHi = hi.Value;
          outLo = hi.Value - num;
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
        ValueTuple<bool, Dictionary<string, object>> obj1 = JsonParser.GetValue<Dictionary<string, object>>(position, property);
        bool flag = obj1.Item1;
        Dictionary<string, object> dictionary = obj1.Item2;
        if (!flag)
          return new double?();
        string text = JsonParser.GetValue<string>(dictionary, "AlignTo").Item2;
        // An entry without AlignTo is ignored, even if it has an AlignValue.
        if (string.IsNullOrEmpty(text))
          return new double?();
        if (string.Equals(text, "absolute", StringComparison.OrdinalIgnoreCase))
        {
          ValueTuple<bool, double> obj2 = JsonParser.GetValue<double>(dictionary, "AlignValue");
          bool hasValue = obj2.Item1;
          double alignValue = obj2.Item2;
          return !hasValue ? new double?() : new double?(alignValue);
        }
        Envelope referenceBounds = AIElementUtil.PlacementResolver.GetReferenceBounds(text, layout);
        if (referenceBounds == null)
          return new double?();
        double num1 = AIElementUtil.PlacementResolver.ResolveAlignValue(dictionary, referenceBounds, isHorizontal);
        ValueTuple<bool, double> obj = JsonParser.GetValue<double>(dictionary, "Gap");
        bool item1 = obj.Item1;
        double num2 = obj.Item2;
        // Gap is in points and scaled to page units. For example, on an inch page with no Gap the
        // offset is 12 × 1/72 ≈ 0.167 in.
        double num3 = (item1 ? num2 : DefaultGapPt) * ptScale;
        // gapSign pushes the edge away from the reference toward the inside. Left and Bottom add
        // the gap, Right and Top subtract it. So Right aligned to an 11 in page's right edge with
        // the default gap gives 11 − 0.167 ≈ 10.833.
        return new double?(num1 + (double) gapSign * num3);
      }

      /// <summary>
      /// Same lookup as ResolveEdge, but no gap is applied, and a missing AlignValue means the
      /// middle of the reference bounds.
      /// </summary>
      private static double? ResolveCenter(
        Dictionary<string, object> position,
        string property,
        Layout layout,
        bool isHorizontal)
      {
        if (position == null)
          return new double?();
        ValueTuple<bool, Dictionary<string, object>> obj1 = JsonParser.GetValue<Dictionary<string, object>>(position, property);
        bool flag = obj1.Item1;
        Dictionary<string, object> dictionary = obj1.Item2;
        if (!flag)
          return new double?();
        string text = JsonParser.GetValue<string>(dictionary, "AlignTo").Item2;
        if (string.IsNullOrEmpty(text))
          return new double?();
        if (string.Equals(text, "absolute", StringComparison.OrdinalIgnoreCase))
        {
          ValueTuple<bool, double> obj2 = JsonParser.GetValue<double>(dictionary, "AlignValue");
          bool hasValue = obj2.Item1;
          double alignValue = obj2.Item2;
          return !hasValue ? new double?() : new double?(alignValue);
        }
        Envelope referenceBounds = AIElementUtil.PlacementResolver.GetReferenceBounds(text, layout);
        return referenceBounds == null ? new double?() : new double?(AIElementUtil.PlacementResolver.ResolveAlignValue(dictionary, referenceBounds, isHorizontal, "center"));
      }

      /// <summary>
      /// A size is "absolute" in page units, a percent of the page, or a percent of a named
      /// element's size. With no RelativeValue the size is unresolved. Example: Width 50 relative
      /// to an 8.5 in wide page gives 4.25.
      /// </summary>
      private static double? ResolveDimension(
        Dictionary<string, object> size,
        string property,
        Layout layout,
        bool isWidth)
      {
        if (size == null)
          return new double?();
        ValueTuple<bool, Dictionary<string, object>> obj1 = JsonParser.GetValue<Dictionary<string, object>>(size, property);
        bool flag = obj1.Item1;
        Dictionary<string, object> dictionary = obj1.Item2;
        if (!flag)
          return new double?();
        string text = JsonParser.GetValue<string>(dictionary, "RelativeTo").Item2;
        ValueTuple<bool, double> obj2 = JsonParser.GetValue<double>(dictionary, "RelativeValue");
        bool flag2 = obj2.Item1;
        double num = obj2.Item2;
        if (!flag2)
          return new double?();
        if (string.Equals(text, "absolute", StringComparison.OrdinalIgnoreCase))
          return new double?(num);
        if (string.Equals(text, "page", StringComparison.OrdinalIgnoreCase))
          return new double?((isWidth ? layout.Page.Width : layout.Page.Height) * num / 100.0);
        // Any RelativeTo that is neither "absolute" nor "page", including a missing one, is
        // treated as an element name.
        Envelope graphicExtent = layout.FindElement(text)?.GetGraphicExtent();
        return graphicExtent == null ? new double?() : new double?((isWidth ? graphicExtent.XMax - graphicExtent.XMin : graphicExtent.YMax - graphicExtent.YMin) * num / 100.0);
      }

      /// <summary>
      /// "page" is the full page from the origin. "margin" insets it by each margin, treating a
      /// missing margin as 0. Any other text is looked up as an element name, and null is returned
      /// when no element matches.
      /// </summary>
      private static Envelope GetReferenceBounds(string alignTo, Layout layout)
      {
        if (string.Equals(alignTo, "page", StringComparison.OrdinalIgnoreCase))
          return ArcGIS.Core.Geometry.EnvelopeBuilder.CreateEnvelope(0.0, 0.0, layout.Page.Width, layout.Page.Height, (SpatialReference) null);
        return string.Equals(alignTo, "margin", StringComparison.OrdinalIgnoreCase) ? ArcGIS.Core.Geometry.EnvelopeBuilder.CreateEnvelope(layout.Page.Margin?.Left ?? 0.0, layout.Page.Margin?.Bottom ?? 0.0, layout.Page.Width - (layout.Page.Margin?.Right ?? 0.0), layout.Page.Height - (layout.Page.Margin?.Top ?? 0.0), (SpatialReference) null) : layout.FindElement(alignTo)?.GetGraphicExtent();
      }

      /// <summary>
      /// A numeric AlignValue is used as-is. A text value names a side of the bounds. A missing or
      /// unknown value falls to the default, and it also falls to the axis midpoint when
      /// defaultValue is null. A side from the other axis is still returned, so "top" on a
      /// horizontal edge yields a Y value.
      /// </summary>
      private static double ResolveAlignValue(
        Dictionary<string, object> dict,
        Envelope bounds,
        bool isHorizontal,
        string defaultValue = null)
      {
        ValueTuple<bool, double> obj = JsonParser.GetValue<double>(dict, "AlignValue");
        bool flag1 = obj.Item1;
        double num = obj.Item2;
        if (flag1)
          return num;
        // Read again as a string only when the numeric read failed, so "left" and the like still
        // resolve.
        ValueTuple<bool, string> valueTuple = JsonParser.GetValue<string>(dict, "AlignValue");
        bool flag2 = valueTuple.Item1;
        string str1 = valueTuple.Item2;
        string alignValue = (flag2 ? str1 : defaultValue)?.ToLowerInvariant();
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
      /// Returns page units per point. The inch scale is also used for any unit not listed here.
      /// Example: millimetres give 25.4/72 ≈ 0.353 mm per point.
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
