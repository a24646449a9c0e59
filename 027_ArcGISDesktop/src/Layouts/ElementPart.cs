using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// The parts of an element that are selected and styled on their own: a map frame's grids and extent
  /// indicators, a legend's items, a table frame's fields, a profile frame's surfaces and obstacles.
  /// A part is known by its kind and its place in the element's definition.
  /// </summary>
  internal static class ElementPart
  {
    internal static IEnumerable<CIMObject> GetParts(Element element, Type partType = null)
    {
      IEnumerable<CIMObject> parts = element?.CIMElement switch
      {
        CIMMapFrame mf => (mf.Grids ?? new CIMMapGrid[0]).Cast<CIMObject>().Concat(mf.ExtentIndicators ?? new CIMExtentIndicator[0]),
        CIMLegend legend => legend.Items ?? new CIMLegendItem[0],
        CIMTableFrame table => table.Fields ?? new CIMTableFrameField[0],
        CIMProfileFrame profile => (profile.OISSurfaces ?? new CIMProfileOIS[0]).Cast<CIMObject>().Concat(profile.Obstacles ?? new CIMProfileObstacle[0]),
        _ => Enumerable.Empty<CIMObject>()
      };
      return partType == null ? parts : parts.Where(p => partType.IsInstanceOfType(p));
    }

    /// <summary>The place of a part among the element's parts of its kind; -1 when it has none.</summary>
    internal static int GetIndex(Element element, object part)
    {
      var kin = GetParts(element).Where(p => Kind(p) == Kind(part)).ToList();
      return kin.FindIndex(p => IsEqual(p, part));
    }

    internal static string GetID(Element element, object part) => Kind(part) + GetIndex(element, part);

    /// <summary>
    /// The token that sub-element names take for the selected parts of a layout (the active one when
    /// none is given): empty with no part selected, else the parts' ids.
    /// </summary>
    internal static string GetToken(Layout layout = null)
    {
      layout ??= LayoutsModule.ActiveLayoutView?.Layout;
      var selected = layout?.SelectedElementParts;
      if (selected == null || selected.Length == 0)
        return string.Empty;
      var ids = layout.SelectedElements.SelectMany(e => GetParts(e).Where(p => selected.Any(s => IsEqual(s, p))).Select(p => GetID(e, p)));
      return ":" + string.Join(";", ids.Distinct());
    }

    internal static bool IsEqual(object x, object y)
    {
      if (ReferenceEquals(x, y))
        return true;
      if (x == null || y == null || x.GetType() != y.GetType())
        return false;
      return Key(x) != null && Key(x) == Key(y);
    }

    internal static bool IsEqual(IEnumerable<object> x, IEnumerable<object> y)
    {
      if (x == null || y == null)
        return x == y;
      var a = x.ToArray();
      var b = y.ToArray();
      return a.Length == b.Length && a.Zip(b, IsEqual).All(e => e);
    }

    /// <summary>Whether a part of the element is selected in the active layout.</summary>
    internal static bool IsPartSelected(Element element)
    {
      var selected = LayoutsModule.ActiveLayoutView?.Layout?.SelectedElementParts;
      return selected != null && GetParts(element).Any(p => selected.Any(s => IsEqual(s, p)));
    }

    /// <summary>The part of the element's current definition that stands for the given one (after a refresh).</summary>
    internal static object FindInstance(Element element, object part) =>
      GetParts(element).FirstOrDefault(p => IsEqual(p, part)) ?? part;

    internal static string GetName(Element element, object part) => part switch
    {
      CIMMapGrid g => g.Name,
      CIMExtentIndicator e => e.Name,
      CIMLegendItem l => l.Name,
      CIMTableFrameField f => f.Name,
      CIMProfileOIS o => o.OISLabel,
      CIMProfileObstacle o => o.ObstacleLayerName,
      _ => null
    };

    internal static string GetHumanReadableTypeString(object part)
    {
      var name = part?.GetType().Name ?? string.Empty;
      return name.StartsWith("CIM") ? name.Substring(3) : name;
    }

    internal static string GetToolTip(Element element, object part) => $"{GetName(element, part)} ({element?.Name})";

    /// <summary>Grids keep their own scale range within the map frame; other parts follow their element.</summary>
    internal static bool IsVisibleAtScale(Element element, object part)
    {
      if (part is CIMMapGrid grid && element is MapFrame mapFrame)
      {
        var mapView = LayoutsModule.ActiveLayoutView?.GetMapView(mapFrame) as MapViewInternal;
        return TOCUtils.IsInScaleRange(mapView?.MapScale.Value ?? double.NaN, grid.MinScale, grid.MaxScale, false);
      }
      return element?.IsVisibleAtScale ?? true;
    }

    /// <summary>Grids, legend items and table fields are styles of their own; the other parts are not.</summary>
    internal static bool CanSaveAsStyle(object part) => part is CIMMapGrid || part is CIMLegendItem || part is CIMTableFrameField;

    private static string Kind(object part) => part switch
    {
      CIMMapGrid => "grid",
      CIMExtentIndicator => "extentindicator",
      CIMLegendItem => "legenditem",
      CIMTableFrameField => "field",
      CIMProfileOIS => "ois",
      CIMProfileObstacle => "obstacle",
      _ => "part"
    };

    private static string Key(object part) => part switch
    {
      CIMLegendItem l => l.Layer + "|" + l.Name,
      CIMExtentIndicator e => e.SourceMapFrame + "|" + e.Name,
      _ => GetName(null, part)
    };
  }
}
