using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Properties;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The scale lists of the project (the default map scales, scene heights and image scales) and
  /// the user's custom scales and heights, and the conversions between scale values, their text
  /// and their CIM form. Map scales are turned into text and back through the engine's scales
  /// service in a scale format string ("format=0, sep=:, ..."); heights are in an elevation unit
  /// and stored in the CIM in feet.
  /// </summary>
  public static class ScalesHelper
  {
    private const double MetersPerFoot = 0.3048;

    private static readonly double[] _defaultMapScales =
      { 1000, 2500, 5000, 10000, 25000, 50000, 100000, 250000, 500000, 1000000, 2500000, 5000000, 10000000, 25000000, 50000000, 100000000 };
    private static readonly double[] _defaultSceneHeightsMeters =
      { 100, 250, 500, 1000, 2500, 5000, 10000, 25000, 50000, 100000, 250000, 1000000, 10000000 };
    private static readonly double[] _defaultICSScales = { 0.25, 0.5, 1, 2, 4, 8, 16, 32 };

    private static List<Scale> _projectDefaultMapScales;
    private static List<Scale> _projectDefaultSceneHeights;
    private static List<Scale> _projectDefaultICSScales;
    private static LinearDisplayUnit _meterUnit;

    /// <summary>The scale format of new maps.</summary>
    public const string DefaultMapScaleFormat = @"format=0, sep=:, rev=false, dpt=100, dp=2, ts=true";

    /// <summary>The format of scene heights (numbers with thousand separators).</summary>
    public const string DefaultHeightScaleFormat = @"format=0, dpt=100, dp=0, ts=true";

    /// <summary>How scales are shown when a map does not say.</summary>
    public static ScaleDisplayFormat DefaultScaleDisplayFormat => default;

    /// <summary>The scale format of the project's scale lists.</summary>
    public static string ProjectDefaultMapScaleFormat => DefaultMapScaleFormat;

    /// <summary>
    /// Meters: the unit heights are kept in when a map does not say (the project's meter unit with
    /// its names; a bare meter while the project's units cannot be had).
    /// </summary>
    public static LinearDisplayUnit MeterUnit
    {
      get
      {
        if (_meterUnit != null)
          return _meterUnit;
        try
        {
          _meterUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(9001, DisplayUnitType.Linear) as LinearDisplayUnit;
        }
        catch (Exception)
        {
        }
        return _meterUnit ?? new LinearDisplayUnit { MetersPerUnit = 1.0 };
      }
    }

    /// <summary>The project's map scales (empty until the project's lists are loaded).</summary>
    public static IReadOnlyList<Scale> ProjectDefaultMapScales => _projectDefaultMapScales;

    /// <summary>The project's scene heights, in meters.</summary>
    public static IReadOnlyList<Scale> ProjectDefaultSceneHeights => _projectDefaultSceneHeights;

    /// <summary>The project's scales of maps in an image coordinate system.</summary>
    public static IReadOnlyList<Scale> ProjectDefaultICSScales => _projectDefaultICSScales;

    /// <summary>Loads the project's scale lists.</summary>
    public static void ProjectOpened()
    {
      _projectDefaultMapScales = _defaultMapScales.Select(v => new Scale(v, ScaleToString(v, ProjectDefaultMapScaleFormat)) { ScaleFormat = ProjectDefaultMapScaleFormat }).ToList();
      _projectDefaultSceneHeights = _defaultSceneHeightsMeters.Select(v => new Scale(v, HeightToString(v, MeterUnit))).ToList();
      _projectDefaultICSScales = _defaultICSScales.Select(v => new Scale(v, ScaleToString(v, ProjectDefaultMapScaleFormat)) { ScaleFormat = ProjectDefaultMapScaleFormat }).ToList();
    }

    private static ServiceContracts.IScalesService ScalesService => ServiceManager.Find<ServiceContracts.IScalesService>();

    /// <summary>
    /// A map scale as text in a scale format. With <paramref name="useAlias"/> a scale of the list
    /// (the project's and the custom scales when none is given) with the same value and an alias
    /// gives its alias instead.
    /// </summary>
    public static string ScaleToString(double scale, string scaleFormat, bool useAlias = false, IEnumerable<Scale> scales = null)
    {
      if (double.IsNaN(scale))
        return string.Empty;
      if (useAlias)
      {
        var alias = (scales ?? (ProjectDefaultMapScales ?? Enumerable.Empty<Scale>()).Concat(CustomScaleValues(Settings.Default.CustomMapScales).Select(v => v.Scale)))
          .FirstOrDefault(s => s.Value.Equals(scale) && !string.IsNullOrEmpty(s.Alias))?.Alias;
        if (alias != null)
          return alias;
      }
      return ScalesService?.ScaleToString(scale, scaleFormat ?? ProjectDefaultMapScaleFormat) ?? scale.ToString(CultureInfo.CurrentCulture);
    }

    /// <summary>A map scale read from text in a scale format; NaN when the text is no scale.</summary>
    public static double StringToScale(string scaleText, string scaleFormat)
    {
      if (string.IsNullOrWhiteSpace(scaleText))
        return double.NaN;
      var service = ScalesService;
      if (service != null)
      {
        try
        {
          return service.StringToScale(scaleText, scaleFormat ?? ProjectDefaultMapScaleFormat);
        }
        catch (Exception)
        {
          return double.NaN;
        }
      }
      return double.TryParse(scaleText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double value) ? value : double.NaN;
    }

    /// <summary>A height as text: the number with thousand separators and the unit's abbreviation.</summary>
    public static string HeightToString(double height, LinearDisplayUnit unit)
    {
      if (double.IsNaN(height))
        return string.Empty;
      string abbreviation = (unit ?? MeterUnit).AbbreviationName;
      string number = height.ToString(Math.Abs(height) < 100 ? "#,##0.##" : "#,##0", CultureInfo.CurrentCulture);
      return string.IsNullOrEmpty(abbreviation) ? number : number + " " + abbreviation;
    }

    /// <summary>A height read from text (the unit abbreviation may follow the number); NaN when the text is no number.</summary>
    public static double StringToHeight(string heightText, LinearDisplayUnit unit)
    {
      if (string.IsNullOrWhiteSpace(heightText))
        return double.NaN;
      string text = heightText.Trim();
      string abbreviation = (unit ?? MeterUnit).AbbreviationName;
      if (!string.IsNullOrEmpty(abbreviation) && text.EndsWith(abbreviation, StringComparison.CurrentCultureIgnoreCase))
        text = text.Substring(0, text.Length - abbreviation.Length).Trim();
      return double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double value) ? value : double.NaN;
    }

    /// <summary>The scales made again in a scale format (their values and aliases kept).</summary>
    public static List<Scale> ScalesToScaleObjects(IEnumerable<Scale> scales, string scaleFormat, bool useAlias)
    {
      var result = new List<Scale>();
      foreach (var scale in scales ?? Enumerable.Empty<Scale>())
      {
        string alias = scale.Alias;
        if (alias == null && useAlias)
        {
          string text = ScaleToString(scale.Value, scaleFormat, true);
          string plain = ScaleToString(scale.Value, scaleFormat);
          if (text != plain)
            alias = text;
        }
        result.Add(new Scale(scale.Value, ScaleToString(scale.Value, scaleFormat), alias) { ScaleFormat = scaleFormat });
      }
      return result;
    }

    /// <summary>Scene heights given in meters as heights in <paramref name="unit"/>.</summary>
    public static List<Scale> MeterHeightsToScaleObjects(IEnumerable<Scale> meterHeights, LinearDisplayUnit unit)
    {
      return ConvertHeights(meterHeights, MeterUnit, unit);
    }

    /// <summary>Heights in one unit as heights in another (their aliases kept).</summary>
    public static List<Scale> ConvertHeights(IEnumerable<Scale> heights, LinearDisplayUnit fromUnit, LinearDisplayUnit toUnit)
    {
      double factor = (fromUnit ?? MeterUnit).MetersPerUnit / (toUnit ?? MeterUnit).MetersPerUnit;
      return (heights ?? Enumerable.Empty<Scale>())
        .Select(h => new Scale(h.Value * factor, HeightToString(h.Value * factor, toUnit), h.Alias))
        .ToList();
    }

    /// <summary>Whether two units are the same unit (null stands for meters).</summary>
    public static bool AreEqual(LinearDisplayUnit unit1, LinearDisplayUnit unit2)
    {
      var u1 = unit1 ?? MeterUnit;
      var u2 = unit2 ?? MeterUnit;
      return u1.PECode == u2.PECode && u1.MetersPerUnit.Equals(u2.MetersPerUnit);
    }

    /// <summary>Whether two scale lists hold the same values and aliases in the same order.</summary>
    public static bool AreEqual(IReadOnlyList<Scale> scales1, IReadOnlyList<Scale> scales2)
    {
      if (ReferenceEquals(scales1, scales2))
        return true;
      if (scales1 == null || scales2 == null || scales1.Count != scales2.Count)
        return false;
      for (int i = 0; i < scales1.Count; i++)
      {
        if (!Scale.AreScalesEqual(scales1[i], scales2[i]))
          return false;
      }
      return true;
    }

    /// <summary>A map scale as the CIM stores it (with <paramref name="round"/> to whole numbers).</summary>
    public static double ToCIMScale(double scale, bool round) => round && !double.IsNaN(scale) ? Math.Round(scale) : scale;

    /// <summary>A CIM map scale as a scale value (with <paramref name="round"/> to whole numbers).</summary>
    public static double FromCIMScale(double cimScale, bool round) => ToCIMScale(cimScale, round);

    /// <summary>A height in <paramref name="unit"/> as the CIM stores it: in meters, or with <paramref name="toFeet"/> in feet.</summary>
    public static double ToCIMHeight(double height, LinearDisplayUnit unit, bool toFeet)
    {
      double meters = height * (unit ?? MeterUnit).MetersPerUnit;
      return toFeet ? meters / MetersPerFoot : meters;
    }

    /// <summary>A CIM height (in meters, or with <paramref name="fromFeet"/> in feet) as a height in <paramref name="unit"/>.</summary>
    public static double FromCIMHeight(double cimHeight, LinearDisplayUnit unit, bool fromFeet)
    {
      double meters = fromFeet ? cimHeight * MetersPerFoot : cimHeight;
      return meters / (unit ?? MeterUnit).MetersPerUnit;
    }

    /// <summary>The user's custom map scales in a scale format.</summary>
    public static IEnumerable<Scale> GetCustomScales(string scaleFormat, bool useAlias)
    {
      return ScalesToScaleObjects(CustomScaleValues(Settings.Default.CustomMapScales).Select(v => v.Scale), scaleFormat, useAlias);
    }

    /// <summary>The user's custom scene heights in <paramref name="unit"/> (they are kept in meters).</summary>
    public static IEnumerable<Scale> GetCustomHeights(LinearDisplayUnit unit)
    {
      return MeterHeightsToScaleObjects(CustomScaleValues(Settings.Default.CustomSceneHeights).Select(v => v.Scale), unit);
    }

    /// <summary>Adds a map scale to the user's custom scales and tells the maps.</summary>
    public static Task AddCustomScale(double scale)
    {
      if (double.IsNaN(scale) || scale <= 0)
        return Task.CompletedTask;
      if (!AddCustomValue(scale, values => Settings.Default.CustomMapScales = values, Settings.Default.CustomMapScales))
        return Task.CompletedTask;
      return ScaleHelperScalesChangedEvent.PublishAsync(EventArgs.Empty);
    }

    /// <summary>Adds a scene height in <paramref name="unit"/> to the user's custom heights and tells the maps.</summary>
    public static Task AddCustomHeight(double height, LinearDisplayUnit unit)
    {
      if (double.IsNaN(height))
        return Task.CompletedTask;
      double meters = height * (unit ?? MeterUnit).MetersPerUnit;
      if (!AddCustomValue(meters, values => Settings.Default.CustomSceneHeights = values, Settings.Default.CustomSceneHeights))
        return Task.CompletedTask;
      return ScaleHelperScalesChangedEvent.PublishAsync(EventArgs.Empty);
    }

    /// <summary>
    /// The values of a custom list as the settings keep it: "value" or "value|alias" items
    /// separated by ';', the values in invariant culture.
    /// </summary>
    private static IEnumerable<(double Value, Scale Scale)> CustomScaleValues(string setting)
    {
      foreach (var item in (setting ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
      {
        var parts = item.Split(new[] { '|' }, 2);
        if (double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
          yield return (value, new Scale(value, value.ToString(CultureInfo.InvariantCulture), parts.Length > 1 ? parts[1] : null));
      }
    }

    private static bool AddCustomValue(double value, Action<string> store, string setting)
    {
      var values = CustomScaleValues(setting).ToList();
      if (values.Any(v => v.Value.Equals(value)))
        return false;
      var items = values.Select(v => v.Scale.Alias == null ? v.Value.ToString(CultureInfo.InvariantCulture) : v.Value.ToString(CultureInfo.InvariantCulture) + "|" + v.Scale.Alias).ToList();
      items.Add(value.ToString(CultureInfo.InvariantCulture));
      store(string.Join(";", items));
      Settings.Default.Save();
      return true;
    }
  }

  /// <summary>Raised when the user's custom scales or heights change; each map takes them again.</summary>
  public sealed class ScaleHelperScalesChangedEvent : AsyncPresentationEvent<EventArgs>
  {
    public static SubscriptionToken Subscribe(Func<EventArgs, Task> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ScaleHelperScalesChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ScaleHelperScalesChangedEvent>().Unregister(token);
    }

    internal static Task PublishAsync(EventArgs args)
    {
      return FrameworkApplication.EventAggregator.GetEvent<ScaleHelperScalesChangedEvent>().BroadcastAsync(args);
    }
  }

  /// <summary>The map whose scale list changed.</summary>
  public sealed class MapScalesChangedEventArgs : EventArgs
  {
    public MapScalesChangedEventArgs(ArcGIS.Desktop.Mapping.Map map)
    {
      Map = map;
    }

    public ArcGIS.Desktop.Mapping.Map Map { get; }
  }

  /// <summary>Raised when a map's scale list, its format or its snapping changes; the views of the map take the list again.</summary>
  public sealed class MapScalesChangedEvent : AsyncPresentationEvent<MapScalesChangedEventArgs>
  {
    public static SubscriptionToken Subscribe(Func<MapScalesChangedEventArgs, Task> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapScalesChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<MapScalesChangedEvent>().Unregister(token);
    }

    internal static Task PublishAsync(MapScalesChangedEventArgs args)
    {
      return FrameworkApplication.EventAggregator.GetEvent<MapScalesChangedEvent>().BroadcastAsync(args);
    }
  }
}
