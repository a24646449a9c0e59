using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// An element that draws a graphic (a point, line, polygon, text or picture graphic) with its
  /// symbol. Its kind is the one the graphic's "ElementType" attribute names (the shape it was made
  /// as); without one it follows the graphic's class and shape.
  /// </summary>
  public class GraphicElement : Element
  {
    internal GraphicElement(IElementContainer parent, IElementContainer host) : base(parent, host)
    {
    }

    /// <summary>
    /// Gets the graphic of the element.
    /// </summary>
    public CIMGraphic GetGraphic() => Graphic;

    /// <summary>
    /// Sets the graphic of the element.
    /// </summary>
    public void SetGraphic(CIMGraphic graphic)
    {
      LayoutUtil.EnsureCIMThread();
      if (graphic == null)
        throw new ArgumentNullException(nameof(graphic));
      ElementUtil.UpdateElement(_host, Name, Resources.OperationUpdateGraphicElements, cimElement =>
      {
        if (cimElement is CIMGraphicElement graphicElement)
          graphicElement.Graphic = graphic;
      });
    }

    public override bool CanApplyStyle(StyleItem styleItem) => styleItem != null && styleItem.ItemType == GetStyleType();

    internal CIMGraphic Graphic => (CIMElement as CIMGraphicElement)?.Graphic;

    internal CIMSymbol Symbol => Graphic?.Symbol?.Symbol;

    internal void SetSymbol(CIMSymbol symbol)
    {
      ElementUtil.UpdateElement(_host, Name, Resources.OperationUpdateGraphicElements, cimElement =>
      {
        var graphic = (cimElement as CIMGraphicElement)?.Graphic;
        if (graphic != null)
          graphic.Symbol = symbol.MakeSymbolReference();
      });
    }

    /// <summary>
    /// Writes a number attribute into the element's graphic (for example its corner "Rounding");
    /// the change reaches the layout with the next update of the element.
    /// </summary>
    internal void SetDoubleAttribute(string key, double value) => SetAttribute(Graphic, key, value);

    /// <summary>
    /// Point, line and polygon graphics can be saved as legend patches; text and pictures can't.
    /// </summary>
    internal bool CanSaveAsLegendPatch => Graphic is CIMPointGraphic || Graphic is CIMLineGraphic || Graphic is CIMPolygonGraphic;

    internal override void Init(CIMElement cimElement)
    {
      base.Init(cimElement);
      ElementType = GetElementType(Graphic);
    }

    internal override string Category
    {
      get
      {
        if (Graphic is CIMTextGraphicBase)
          return Resources.CategoryText;
        if (Graphic is CIMPictureGraphic)
          return Resources.CategoryPictures;
        return Resources.CategoryGraphics;
      }
    }

    /// <summary>
    /// The name by which the selection and dock pane know this kind of graphic.
    /// </summary>
    internal override string GetTypeString()
    {
      switch (Graphic)
      {
        case CIMPointGraphic:
          return "ArcGIS.Desktop.Layouts.PointElement";
        case CIMLineGraphic:
          return "ArcGIS.Desktop.Layouts.LineElement";
        case CIMPolygonGraphic:
          return "ArcGIS.Desktop.Layouts.PolygonElement";
        case CIMParagraphTextGraphic:
          return "ArcGIS.Desktop.Layouts.ParagraphElement";
        case CIMTextGraphicBase:
          return "ArcGIS.Desktop.Layouts.TextElement";
        case CIMPictureGraphic:
          return "ArcGIS.Desktop.Layouts.PictureElement";
      }
      return base.GetTypeString();
    }

    protected override Task<object> GetStyleAsync() =>
      ArcGIS.Desktop.Internal.Models.Utilities.Util.CloneAsync<object>(Symbol);

    protected override StyleItemType GetStyleType()
    {
      switch (Graphic)
      {
        case CIMLineGraphic:
          return StyleItemType.LineSymbol;
        case CIMPolygonGraphic:
          return StyleItemType.PolygonSymbol;
        case CIMTextGraphicBase:
          return StyleItemType.TextSymbol;
      }
      return StyleItemType.PointSymbol;
    }

    internal override bool CanSaveAsStyle => Symbol != null;

    /// <summary>
    /// The kind of the graphic: the one its "ElementType" attribute names, else the plain kind of
    /// its class (paragraphs by the shape of their frame, text along a line as splined text).
    /// </summary>
    internal static LayoutElementType GetElementType(CIMGraphic graphic)
    {
      if (graphic == null)
        return LayoutElementType.None;
      if (graphic.Attributes != null && graphic.Attributes.TryGetValue("ElementType", out var value))
      {
        var named = ToElementType(value);
        if (named != LayoutElementType.None)
          return named;
      }
      switch (graphic)
      {
        case CIMPointGraphic:
          return LayoutElementType.Point;
        case CIMLineGraphic:
          return LayoutElementType.Line;
        case CIMPolygonGraphic:
          return LayoutElementType.Polygon;
        case CIMParagraphTextGraphic paragraph:
          if (paragraph.Shape is Envelope)
            return LayoutElementType.RectangleParagraph;
          return LayoutElementType.PolygonParagraph;
        case CIMTextGraphicBase text:
          return text.Shape is Polyline ? LayoutElementType.SplinedText : LayoutElementType.PointText;
        case CIMPictureGraphic picture:
          return PictureElement.GetElementType(picture.SourceURL);
      }
      return LayoutElementType.None;
    }

    /// <summary>
    /// Reads an element type attribute as written (the type itself, its number, or its name or number
    /// as text read back from XML).
    /// </summary>
    private static LayoutElementType ToElementType(object value)
    {
      switch (value)
      {
        case LayoutElementType type:
          return type;
        case int number:
          return (LayoutElementType)number;
        case long number:
          return (LayoutElementType)number;
        case string text when int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number):
          return (LayoutElementType)number;
        case string text when Enum.TryParse(text, out LayoutElementType type):
          return type;
      }
      return LayoutElementType.None;
    }

    /// <summary>
    /// Sets an attribute of the graphic, making its attribute set when it has none.
    /// </summary>
    internal static void SetAttribute(CIMGraphic graphic, string key, object value)
    {
      if (graphic == null || string.IsNullOrEmpty(key))
        return;
      if (graphic.Attributes == null)
        graphic.Attributes = new Dictionary<string, object>();
      graphic.Attributes[key] = value;
    }

    /// <summary>
    /// The name that a graphic proposes for its element ("Name" attribute), or null.
    /// </summary>
    internal static string GetName(CIMGraphic graphic)
    {
      if (graphic?.Attributes != null && graphic.Attributes.TryGetValue("Name", out var name))
        return name?.ToString();
      return null;
    }
  }
}
