using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// One entry of the element pane's tree of what the selection holds: the element itself or one
  /// of its parts (its background, border, shadow, a legend item, a table field, ...). It names the
  /// part the engine styles, the condition under which its tab shows, the kind of style it takes,
  /// the plug-in and panel that edit it and the sub-styles (color, size, font, ...) it has.
  /// </summary>
  public sealed class SubElement
  {
    internal SubElement(string caption, string toolTip, string part, string condition, StyleItemType styleItemType, bool isElementPart,
      DockPanePlugInVMBase plugInVM, Type panelType, HashSet<SubStyle> subStyles)
    {
      Caption = caption;
      ToolTip = toolTip;
      Part = part;
      Condition = condition;
      StyleItemType = styleItemType;
      IsElementPart = isElementPart;
      PlugInVM = plugInVM;
      PanelType = panelType;
      SubStyles = subStyles ?? new HashSet<SubStyle>();
    }

    /// <summary>The text of the entry.</summary>
    public string Caption { get; }

    internal string ToolTip { get; }

    /// <summary>The part of the element that the engine styles ("" for the element itself, "border", ...).</summary>
    internal string Part { get; }

    /// <summary>The condition under which the entry's tab shows.</summary>
    internal string Condition { get; }

    internal StyleItemType StyleItemType { get; }

    /// <summary>Whether the entry stands for a part of an element (a legend item, a field) rather than the element.</summary>
    internal bool IsElementPart { get; }

    internal DockPanePlugInVMBase PlugInVM { get; }

    /// <summary>The type of the panel that edits the entry, or null when the plug-in edits it alone.</summary>
    internal Type PanelType { get; }

    /// <summary>The panel of that type made for the entry when the options plug-in first shows it.</summary>
    internal object DefaultPanelVM { get; set; }

    internal HashSet<SubStyle> SubStyles { get; }

    public override string ToString() => Caption;

    /// <summary>
    /// Adds the sub-styles that a symbol of that kind has to the set: a point symbol its color, size
    /// and angle, a line symbol its color and width, a polygon symbol its fill and outline color,
    /// outline width and corner rounding, a text symbol its color, size and font settings; a north
    /// arrow has those of a point symbol.
    /// </summary>
    internal static void QuerySubStyles(StyleItemType styleItemType, HashSet<SubStyle> subStyles)
    {
      if (subStyles == null)
        return;
      switch (styleItemType)
      {
        case StyleItemType.PointSymbol:
        case StyleItemType.NorthArrow:
          subStyles.Add(SubStyle.Color);
          subStyles.Add(SubStyle.Size);
          subStyles.Add(SubStyle.Angle);
          break;
        case StyleItemType.LineSymbol:
          subStyles.Add(SubStyle.LineColor);
          subStyles.Add(SubStyle.Width);
          break;
        case StyleItemType.PolygonSymbol:
          subStyles.Add(SubStyle.Color);
          subStyles.Add(SubStyle.LineColor);
          subStyles.Add(SubStyle.Width);
          subStyles.Add(SubStyle.CornerRounding);
          break;
        case StyleItemType.TextSymbol:
          subStyles.Add(SubStyle.TextColor);
          subStyles.Add(SubStyle.TextSize);
          subStyles.Add(SubStyle.FontName);
          subStyles.Add(SubStyle.FontStyle);
          subStyles.Add(SubStyle.FontType);
          subStyles.Add(SubStyle.FontUnderline);
          subStyles.Add(SubStyle.FontStrikethrough);
          subStyles.Add(SubStyle.FontHorizontalAlignment);
          subStyles.Add(SubStyle.FontVariationSettings);
          break;
      }
    }
  }
}
