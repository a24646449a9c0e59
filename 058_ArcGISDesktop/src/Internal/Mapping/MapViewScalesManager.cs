using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The zoom scales of one map view: the scale list of the view's map (its scales and the user's
  /// custom scales, or the scene's heights), the scale of that list a value stands for, and the
  /// scale typed into the view's scale box. When the map's list changes the view takes its scale
  /// from the new list.
  /// </summary>
  public class MapViewScalesManager
  {
    /// <summary>Two values closer than this part of their size are the same list entry.</summary>
    private const double RelativeTolerance = 1e-6;

    private readonly MapViewInternal _mapView;
    private SubscriptionToken _mapScalesChangedToken;

    public MapViewScalesManager(MapViewInternal mapView)
    {
      _mapView = mapView;
      _mapScalesChangedToken = MapScalesChangedEvent.Subscribe(OnMapScalesChanged, false);
    }

    private MapScales MapScales => _mapView.Map?.MapScales;

    private bool Is2D => _mapView.Is2D;

    /// <summary>The unit of the view's heights (meters when the view has none yet).</summary>
    public LinearDisplayUnit ElevationUnit => _mapView.ElevationUnit ?? MapScales?.ElevationUnit ?? ScalesHelper.MeterUnit;

    /// <summary>The scale format of the view's map.</summary>
    public string ScaleFormat => MapScales?.MapScaleFormat ?? ScalesHelper.ProjectDefaultMapScaleFormat;

    /// <summary>The scales (or heights) the view offers: the map's and the custom ones, by value.</summary>
    public IReadOnlyList<Scale> ZoomScales
    {
      get
      {
        var mapScales = MapScales;
        if (mapScales == null)
          return Array.Empty<Scale>();
        return MergeScales(mapScales.Scales, mapScales.CustomScales);
      }
    }

    /// <summary>Whether zooming snaps to the scales of the list.</summary>
    public bool SnapToScales => MapScales?.SnapToMapScales ?? false;

    /// <summary>
    /// Takes the view's elevation unit into the map's scale list (scene heights are shown in it)
    /// and lets the view take its scale from the list.
    /// </summary>
    public async Task Initialize()
    {
      var mapScales = MapScales;
      if (mapScales != null && !Is2D && _mapView.ElevationUnit != null)
        await mapScales.SetElevationUnit(_mapView.ElevationUnit);
      _mapView.OnMapViewScalesChanged();
    }

    /// <summary>Stops following the map's scale list.</summary>
    public void Uninitialize()
    {
      if (_mapScalesChangedToken != null)
      {
        MapScalesChangedEvent.Unsubscribe(_mapScalesChangedToken);
        _mapScalesChangedToken = null;
      }
    }

    private Task OnMapScalesChanged(MapScalesChangedEventArgs args)
    {
      if (args?.Map != null && args.Map == _mapView.Map)
        _mapView.OnMapViewScalesChanged();
      return Task.CompletedTask;
    }

    /// <summary>
    /// The scale of the list with the value; a value the list does not hold gives a new scale
    /// with its text, or with <paramref name="snapToNearest"/> the nearest scale of the list.
    /// </summary>
    public Scale FindScale(double scale, bool snapToNearest = false)
    {
      if (double.IsNaN(scale))
        return Scale.Empty;
      return FindScale(scale, ZoomScales, snapToNearest) ?? new Scale(scale, ScalesHelper.ScaleToString(scale, ScaleFormat, true, ZoomScales)) { ScaleFormat = ScaleFormat };
    }

    /// <summary>
    /// The height of the list with the value (with <paramref name="round"/> rounded to whole
    /// units first); a height the list does not hold gives a new one, or with
    /// <paramref name="snapToNearest"/> the nearest height of the list.
    /// </summary>
    public Scale FindHeight(double height, bool round, bool snapToNearest)
    {
      if (double.IsNaN(height))
        return Scale.Empty;
      if (round)
        height = Math.Round(height);
      return FindScale(height, ZoomScales, snapToNearest) ?? new Scale(height, ScalesHelper.HeightToString(height, ElevationUnit));
    }

    /// <summary>
    /// The scale typed into the view's scale box: <paramref name="noneText"/> gives the empty
    /// scale, an alias gives its scale, else the text is read as a scale. Null when the text is no
    /// scale, or a negative one where none is allowed.
    /// </summary>
    public Scale StringToScale(string scaleText, string noneText, bool allowNegative)
    {
      return TextToScale(scaleText, noneText, allowNegative, text => ScalesHelper.StringToScale(text, ScaleFormat), value => FindScale(value, false));
    }

    /// <summary>The height typed into the view's scale box, read as <see cref="StringToScale"/> reads a scale.</summary>
    public Scale StringToHeight(string heightText, string noneText, bool allowNegative)
    {
      return TextToScale(heightText, noneText, allowNegative, text => ScalesHelper.StringToHeight(text, ElevationUnit), value => FindHeight(value, false, false));
    }

    /// <summary>A scale or a height as the CIM stores it (heights in feet).</summary>
    public double ToCIMScaleOrHeight(double value, bool round)
    {
      return Is2D ? ScalesHelper.ToCIMScale(value, round) : ScalesHelper.ToCIMHeight(value, ElevationUnit, true);
    }

    /// <summary>A CIM scale or height (heights in feet) as the view shows it.</summary>
    public double FromCIMScaleOrHeight(double cimValue, bool round)
    {
      return Is2D ? ScalesHelper.FromCIMScale(cimValue, round) : ScalesHelper.FromCIMHeight(cimValue, ElevationUnit, true);
    }

    private Scale TextToScale(string text, string noneText, bool allowNegative, Func<string, double> parse, Func<double, Scale> find)
    {
      if (text == null)
        return null;
      string trimmed = text.Trim();
      if (string.IsNullOrEmpty(trimmed) || (!string.IsNullOrEmpty(noneText) && string.Equals(trimmed, noneText, StringComparison.CurrentCultureIgnoreCase)))
        return Scale.Empty;
      var byAlias = ZoomScales.FirstOrDefault(s => !string.IsNullOrEmpty(s.Alias) && string.Equals(s.Alias, trimmed, StringComparison.CurrentCultureIgnoreCase));
      if (byAlias != null)
        return byAlias;
      double value = parse(trimmed);
      if (double.IsNaN(value) || double.IsInfinity(value) || (value < 0 && !allowNegative))
        return null;
      return find(value);
    }

    /// <summary>The scales of a list and the custom ones, one a value (a list entry before a custom one), by value.</summary>
    internal static IReadOnlyList<Scale> MergeScales(IEnumerable<Scale> scales, IEnumerable<Scale> customScales)
    {
      var merged = new List<Scale>();
      foreach (var scale in (scales ?? Enumerable.Empty<Scale>()).Concat(customScales ?? Enumerable.Empty<Scale>()))
      {
        if (scale == null || scale.IsEmpty || merged.Any(s => AreClose(s.Value, scale.Value)))
          continue;
        merged.Add(scale);
      }
      return merged.OrderBy(s => s.Value).ToList();
    }

    /// <summary>
    /// The scale of the list with the value, or with <paramref name="snapToNearest"/> the one
    /// nearest to it (the smaller of two as near); null when the list is empty or, without
    /// snapping, holds no such value.
    /// </summary>
    internal static Scale FindScale(double value, IReadOnlyList<Scale> scales, bool snapToNearest)
    {
      if (scales == null || scales.Count == 0 || double.IsNaN(value))
        return null;
      var exact = scales.FirstOrDefault(s => AreClose(s.Value, value));
      if (exact != null || !snapToNearest)
        return exact;
      Scale nearest = null;
      double nearestDistance = double.MaxValue;
      foreach (var scale in scales.OrderBy(s => s.Value))
      {
        double distance = Math.Abs(scale.Value - value);
        if (distance < nearestDistance)
        {
          nearest = scale;
          nearestDistance = distance;
        }
      }
      return nearest;
    }

    private static bool AreClose(double value1, double value2)
    {
      return Math.Abs(value1 - value2) <= RelativeTolerance * Math.Max(Math.Abs(value1), Math.Abs(value2));
    }
  }
}
