using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using Geoprocessing.Controls.Properties;

namespace Geoprocessing.Controls
{
  /// <summary>The extent controls' reading of a value: its coordinates and its coordinate system's WKT.</summary>
  internal static class GeometryHelper
  {
    /// <summary>
    /// Splits "[prefix] x y x2 y2 [WKT]": the WKT starts at its PROJCS or GEOGCS keyword; the coordinates that are
    /// missing stay empty.
    /// </summary>
    internal static void parse_value(string prefix, string val, out string x, out string y, out string x2, out string y2, out string wkt)
    {
      x = y = x2 = y2 = wkt = string.Empty;
      if (string.IsNullOrEmpty(val))
        return;
      int at = val.IndexOf("PROJCS");
      if (at < 0)
        at = val.IndexOf("GEOGCS");
      if (at > 0)
        wkt = val.Substring(at);
      var parts = (at > 0 ? val.Substring(0, at) : val).Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
      int offset = parts.Length > 0 && parts[0] == prefix ? 1 : 0;
      var coords = parts.Skip(offset).Concat(Enumerable.Repeat(string.Empty, 4)).Take(4).ToArray();
      (x, y, x2, y2) = (coords[0], coords[1], coords[2], coords[3]);
    }
  }

  /// <summary>
  /// The extent and envelope controls: four coordinates (in the value's order) edited as numbers, the value's
  /// coordinate system, the choices of the parameter and the union or intersection of the inputs.
  /// </summary>
  internal abstract class gpExtentBase : ValueControlBase
  {
    protected string _prefix = string.Empty;
    protected string _wkt = string.Empty;
    protected bool _block;
    protected bool _dirty;
    protected readonly paramBase[] _params;
    protected IReadOnlyList<KeyValuePair<string, string>> _items;
    bool _union, _intersect, _xyExpanded, _csExpanded, _drawing;

    protected gpExtentBase()
    {
      _params = new[] { Resources.gpExtent_Left, Resources.gpExtent_Bottom, Resources.gpExtent_Right, Resources.gpExtent_Top }
        .Select(name => (paramBase)new simpleNumberT<double> { Name = name, _value = "0" }).ToArray();
      foreach (var p in _params)
        p.PropertyChanged += Parameter_Changed;
    }

    /// <summary>A coordinate edited by the user makes the value again (with the coordinate system kept).</summary>
    void Parameter_Changed(object sender, PropertyChangedEventArgs e)
    {
      if (_block || _params.Any(it => string.IsNullOrEmpty(it.Value)))
        return;
      _dirty = true;
      var coords = string.Join(" ", _params.Select(it => it.Value));
      Value = string.IsNullOrEmpty(_wkt) ? coords : coords + " " + _wkt;
    }

    /// <summary>The value's coordinates fill the four numbers (zeros for the keywords DEFAULT, MAXOF and MINOF).</summary>
    public override void setValueRaw(string val)
    {
      base.setValueRaw(val);
      _block = true;
      if (val == "DEFAULT" || val == "MAXOF" || val == "MINOF")
      {
        foreach (var p in _params)
          p.setValue_NoValidate("0");
      }
      else
      {
        GeometryHelper.parse_value(_prefix, val, out var x, out var y, out var x2, out var y2, out _wkt);
        foreach (var (p, coord) in _params.Zip(new[] { x, y, x2, y2 }).Where(it => !string.IsNullOrEmpty(it.Second)))
          p.setValue_NoValidate(coord);
      }
      _block = false;
      _dirty = false;
      notify(() => ExtentCoordinateSystem);
    }

    public paramBase[] Params => _params;

    /// <summary>The parameter's choices (layers and datasets to take the extent from).</summary>
    public IReadOnlyList<KeyValuePair<string, string>> Items => _items;

    protected IReadOnlyList<KeyValuePair<string, string>> build_choice_list(XElement choice)
    {
      return xml_list_helper.getKeyValueList(choice ?? _valueXml?.Element("choice"), xml_list_helper.var_item_tags).ToList();
    }

    public bool IsUnionOfInputsBtnChecked
    {
      get => _union;
      set { _union = value; notify(() => IsUnionOfInputsBtnChecked); }
    }

    public bool IsIntersectOfInputsBtnChecked
    {
      get => _intersect;
      set { _intersect = value; notify(() => IsIntersectOfInputsBtnChecked); }
    }

    public bool UnionOrIntersectChecked => _union || _intersect;

    /// <summary>The name of the value's coordinate system, read from its WKT.</summary>
    public string ExtentCoordinateSystem
    {
      get
      {
        int start = _wkt.IndexOf("[\"");
        int end = start < 0 ? -1 : _wkt.IndexOf('"', start + 2);
        return end < 0 ? Resources.gpExtent_NoCoordinateSystem : _wkt.Substring(start + 2, end - start - 2).Replace('_', ' ');
      }
    }

    public bool IsXYExtentExpanded
    {
      get => _xyExpanded;
      set { _xyExpanded = value; notify(() => IsXYExtentExpanded); }
    }

    public bool IsCoordinateSystemExpanded
    {
      get => _csExpanded;
      set { _csExpanded = value; notify(() => IsCoordinateSystemExpanded); }
    }

    protected void expandAllSections()
    {
      IsXYExtentExpanded = true;
      IsCoordinateSystemExpanded = true;
    }

    /// <summary>Whether the extent is being drawn on the map (the view's draw button).</summary>
    public bool IsDrawExtentOnMapChecked
    {
      get => _drawing;
      set { _drawing = value; notify(() => IsDrawExtentOnMapChecked); }
    }

    /// <summary>Another command of the control ends the drawing of the extent on the map.</summary>
    protected void stopDrawingExtentToolByOtherCommandsIfActive()
    {
      if (_drawing)
        IsDrawExtentOnMapChecked = false;
    }
  }
}
