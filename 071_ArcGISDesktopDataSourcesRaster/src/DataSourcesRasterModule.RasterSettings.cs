/*
 * Maps each raster option onto one key of the engine's default raster environment property set.
 * Stored values are read through GetRasterSetting, which fetches the set anew, falls back to a
 * per-property default and converts the stored object to the property's type. They are written
 * through SetRasterSettings, which turns enums into integers, adds or replaces keys and sends the
 * whole set back in one update. Color ramp XML is never stored; it is rebuilt from the stored ramp
 * name through ColorFactory on each read. The two default colors are computed, not read from the
 * store.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The raster and imagery options (IRasterSettingsInternal, read through SettingsHelper.RasterSettings
  /// and the public RasterImageryOptions). They live in the engine's default raster environment
  /// settings: every read queries that property set, every write updates it and hands it back.
  /// The public options class validates and clamps values before they reach these setters; the
  /// defaults below apply only while the engine holds no value for a key.
  /// </summary>
  public sealed partial class DataSourcesRasterModule : IRasterSettingsInternal
  {
    #region Raster settings store

    /// <summary>
    /// Reads one key and returns it as T, or defaultValue when there is nothing usable. Because the
    /// property set is queried on every call, a read always sees the latest write, whoever made it.
    /// </summary>
    private static T GetRasterSetting<T>(string key, T defaultValue)
    {
      var settings = RasterService.QueryDefaultEnvironmentSettings();
      // With no settings set at all, every property reports its built-in default rather than
      // failing.
      if (settings == null || !settings.ContainsKey(key))
        return defaultValue;
      var value = settings.GetValue(key);
      // A key that exists but holds null or DBNull counts as unset, so it gives the default just
      // as a missing key does.
      if (value == null || value is DBNull)
        return defaultValue;
      // An enum written by SetRasterSettings comes back as a plain integer, which is not T, so it
      // falls through to the enum branch below.
      if (value is T typed)
        return typed;
      // Enums are stored by their numeric value, so PyramidCompressionType 11 reads back as JPEG_YCbCr.
      if (typeof(T).IsEnum)
        return (T)Enum.ToObject(typeof(T), Convert.ToInt32(value, CultureInfo.InvariantCulture));
      // Covers numeric and text forms. For example, NumberOfStandardDeviation stored as the
      // integer 3 reads back as 3.0, and the string "True" reads back as true. A value that cannot
      // convert raises the Convert exception to the caller instead of giving the default.
      return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Writes several keys with one query and one update, so a triple such as the red, green and
    /// blue band indices never reaches the engine half written.
    /// </summary>
    private static void SetRasterSettings(params (string key, object value)[] values)
    {
      var settings = RasterService.QueryDefaultEnvironmentSettings();
      // Pairs are applied in order. If a key appears twice, the second pass finds it already
      // present and its value wins.
      foreach (var (key, value) in values)
      {
        // Enums are written as Int32 so that GetRasterSetting can rebuild them with Enum.ToObject.
        // Other values are written unchanged.
        object stored = value is Enum ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : value;
        // Keys the engine already has are replaced in place; new keys are appended.
        if (settings.ContainsKey(key))
          settings.SetValue(key, stored);
        else
          settings.AddKeyValue(key, stored);
      }
      // Pairs and triples (clip percents, band combinations) go back to the engine in one update.
      RasterService.UpdateDefaultEnvironmentSettings(settings);
    }

    /// <summary>
    /// A single value still makes the full round trip of query, change and update.
    /// </summary>
    private static void SetRasterSetting(string key, object value) => SetRasterSettings((key, value));

    /// <summary>
    /// The XML of the color ramp of that name from the color ramp styles; empty when no name is
    /// stored or no ramp has that name.
    /// </summary>
    private static string GetColorRampXml(string colorRampName)
    {
      // Null or empty names return early without asking ColorFactory for a ramp.
      if (string.IsNullOrEmpty(colorRampName))
        return string.Empty;
      var colorRamp = ColorFactory.Instance.GetColorRamp(colorRampName);
      // The ramp is serialized as CIM XML, which is the form the Xml properties expose.
      return colorRamp == null ? string.Empty : ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(colorRamp);
    }

    #endregion

    #region IRasterSettingsInternal

    bool IRasterSettingsInternal.UseWavelengthInformation
    {
      get => GetRasterSetting("UseWavelengthInformation", true);
      set => SetRasterSetting("UseWavelengthInformation", value);
    }

    /// <summary>
    /// Comes from ColorFactory rather than from the settings store, so it does not depend on any
    /// stored option.
    /// </summary>
    IReadOnlyList<string> IRasterSettingsInternal.GetValidColorRampCategories() => ColorFactory.Instance.GetColorRampCategories();

    bool IRasterSettingsInternal.EnableCustomColorSchemes
    {
      get => GetRasterSetting("EnableCustomColorSchemes", false);
      set => SetRasterSetting("EnableCustomColorSchemes", value);
    }

    // The ramp names use the keys the raster options page resets (DefaultStretchColorRamp, ...).
    string IRasterSettingsInternal.StretchedColorRampName
    {
      // The empty default means no ramp is chosen, and StretchedColorRampXml is then empty too.
      get => GetRasterSetting("DefaultStretchColorRamp", string.Empty);
      set => SetRasterSetting("DefaultStretchColorRamp", value);
    }

    /// <summary>
    /// Derived on each read from the stored name. Storing a name that matches no ramp leaves this
    /// empty without any error.
    /// </summary>
    string IRasterSettingsInternal.StretchedColorRampXml => GetColorRampXml(((IRasterSettingsInternal)this).StretchedColorRampName);

    string IRasterSettingsInternal.ClassifyColorRampName
    {
      get => GetRasterSetting("DefaultClassifyColorRamp", string.Empty);
      set => SetRasterSetting("DefaultClassifyColorRamp", value);
    }

    string IRasterSettingsInternal.ClassifyColorRampXml => GetColorRampXml(((IRasterSettingsInternal)this).ClassifyColorRampName);

    string IRasterSettingsInternal.DiscreteColorRampName
    {
      get => GetRasterSetting("DefaultDiscreteColorRamp", string.Empty);
      set => SetRasterSetting("DefaultDiscreteColorRamp", value);
    }

    string IRasterSettingsInternal.DiscreteColorRampXml => GetColorRampXml(((IRasterSettingsInternal)this).DiscreteColorRampName);

    string IRasterSettingsInternal.UniqueValueColorRampName
    {
      get => GetRasterSetting("DefaultUniqueValueColorRamp", string.Empty);
      set => SetRasterSetting("DefaultUniqueValueColorRamp", value);
    }

    string IRasterSettingsInternal.UniqueValueColorRampXml => GetColorRampXml(((IRasterSettingsInternal)this).UniqueValueColorRampName);

    // Band combinations are 1-based band indices for red, green and blue.
    (int r, int g, int b) IRasterSettingsInternal.Get3BandColor() =>
      (GetRasterSetting("RgbComboRed", 1), GetRasterSetting("RgbComboGreen", 2), GetRasterSetting("RgbComboBlue", 3));

    /// <summary>
    /// All three band indices go back to the engine in one update.
    /// </summary>
    void IRasterSettingsInternal.Set3BandColor(int r, int g, int b) =>
      SetRasterSettings(("RgbComboRed", r), ("RgbComboGreen", g), ("RgbComboBlue", b));

    (int r, int g, int b) IRasterSettingsInternal.GetMSColor() =>
      (GetRasterSetting("MsRgbComboRed", 3), GetRasterSetting("MsRgbComboGreen", 2), GetRasterSetting("MsRgbComboBlue", 1));

    void IRasterSettingsInternal.SetMSColor(int r, int g, int b) =>
      SetRasterSettings(("MsRgbComboRed", r), ("MsRgbComboGreen", g), ("MsRgbComboBlue", b));

    bool IRasterSettingsInternal.EnableCustomRenderingDefaults
    {
      get => GetRasterSetting("EnableCustomRenderingDefaults", false);
      set => SetRasterSetting("EnableCustomRenderingDefaults", value);
    }

    RasterResamplingType IRasterSettingsInternal.ResampleType
    {
      get => GetRasterSetting("ResampleType", RasterResamplingType.NearestNeighbor);
      set => SetRasterSetting("ResampleType", value);
    }

    /// <summary>
    /// Accepts only values that are named members of the enum, so a cast number such as
    /// (RasterResamplingType)999 is rejected.
    /// </summary>
    bool IRasterSettingsInternal.IsValidResampleType(RasterResamplingType resampleType) => Enum.IsDefined(resampleType);

    RasterStretchType IRasterSettingsInternal.StretchType
    {
      get => GetRasterSetting("StretchType", RasterStretchType.PercentMinimumMaximum);
      set => SetRasterSetting("StretchType", value);
    }

    bool IRasterSettingsInternal.IsValidStretchType(RasterStretchType stretchType) => Enum.IsDefined(stretchType);

    double IRasterSettingsInternal.NumberOfStandardDeviation
    {
      // The default of 2.5 applies only while the key is unset.
      get => GetRasterSetting("NumberOfStandardDeviation", 2.5);
      set => SetRasterSetting("NumberOfStandardDeviation", value);
    }

    (double minPercent, double maxPercent) IRasterSettingsInternal.GetClipPercent() =>
      (GetRasterSetting("ClipPercentMin", 0.5), GetRasterSetting("ClipPercentMax", 0.5));

    /// <summary>
    /// Minimum and maximum are written together in one update.
    /// </summary>
    void IRasterSettingsInternal.SetClipPercent(double minValue, double maxValue) =>
      SetRasterSettings(("ClipPercentMin", minValue), ("ClipPercentMax", maxValue));

    double IRasterSettingsInternal.GammaValueRed
    {
      get => GetRasterSetting("GammaValueRed", 1.0);
      set => SetRasterSetting("GammaValueRed", value);
    }

    double IRasterSettingsInternal.GammaValueGreen
    {
      get => GetRasterSetting("GammaValueGreen", 1.0);
      set => SetRasterSetting("GammaValueGreen", value);
    }

    double IRasterSettingsInternal.GammaValueBlue
    {
      get => GetRasterSetting("GammaValueBlue", 1.0);
      set => SetRasterSetting("GammaValueBlue", value);
    }

    bool IRasterSettingsInternal.DisplayBackground
    {
      get => GetRasterSetting("DisplayBackground", false);
      set => SetRasterSetting("DisplayBackground", value);
    }

    (double r, double g, double b) IRasterSettingsInternal.GetBackgroundValue() =>
      (GetRasterSetting("BackgroundValueRed", 0.0), GetRasterSetting("BackgroundValueGreen", 0.0), GetRasterSetting("BackgroundValueBlue", 0.0));

    /// <summary>
    /// All three background channels are written together in one update.
    /// </summary>
    void IRasterSettingsInternal.SetBackgroundValue(double r, double g, double b) =>
      SetRasterSettings(("BackgroundValueRed", r), ("BackgroundValueGreen", g), ("BackgroundValueBlue", b));

    /// <summary>
    /// The XML string is stored and returned as given. Empty, the default, means no color is
    /// chosen.
    /// </summary>
    string IRasterSettingsInternal.BackgroundColorXml
    {
      get => GetRasterSetting("BackgroundColor", string.Empty);
      set => SetRasterSetting("BackgroundColor", value);
    }

    // Background values are drawn transparent unless a color is chosen; no data likewise.
    CIMColor IRasterSettingsInternal.DefaultBackgroundColor => ColorFactory.Instance.CreateRGBColor(255, 255, 255, 0);

    string IRasterSettingsInternal.NoDataColorXml
    {
      get => GetRasterSetting("NoDataColor", string.Empty);
      set => SetRasterSetting("NoDataColor", value);
    }

    /// <summary>
    /// Computed on each read and never stored, so setting NoDataColorXml does not change it.
    /// </summary>
    CIMColor IRasterSettingsInternal.DefaultNoDataColor => ColorFactory.Instance.CreateRGBColor(255, 255, 255, 0);

    bool IRasterSettingsInternal.UseImageServiceCache
    {
      get => GetRasterSetting("UseImageServiceCache", true);
      set => SetRasterSetting("UseImageServiceCache", value);
    }

    BuildPyramidOption IRasterSettingsInternal.PyramidOption
    {
      get => GetRasterSetting("PyramidOption", BuildPyramidOption.Prompt);
      set => SetRasterSetting("PyramidOption", value);
    }

    PyramidResamplingMode IRasterSettingsInternal.PyramidResampleMode
    {
      get => GetRasterSetting("PyramidResampleMode", PyramidResamplingMode.NearestNeighbor);
      set => SetRasterSetting("PyramidResampleMode", value);
    }

    // The options page reads this key as an int: 2 (JPEG) and 11 (JPEG YCbCr) enable the quality.
    PyramidCompressionType IRasterSettingsInternal.PyramidCompressionMode
    {
      get => GetRasterSetting("PyramidCompressionType", PyramidCompressionType.Default);
      set => SetRasterSetting("PyramidCompressionType", value);
    }

    int IRasterSettingsInternal.PyramidCompressionQuality
    {
      // The default quality of 75 applies while no quality is stored, whatever compression is set.
      get => GetRasterSetting("PyramidCompressionQuality", 75);
      set => SetRasterSetting("PyramidCompressionQuality", value);
    }

    CalculateStatisticOption IRasterSettingsInternal.StatisticsOption
    {
      get => GetRasterSetting("StatisticsOption", CalculateStatisticOption.Prompt);
      set => SetRasterSetting("StatisticsOption", value);
    }

    int IRasterSettingsInternal.SkipFactorX
    {
      get => GetRasterSetting("SkipFactorX", 1);
      set => SetRasterSetting("SkipFactorX", value);
    }

    int IRasterSettingsInternal.SkipFactorY
    {
      get => GetRasterSetting("SkipFactorY", 1);
      set => SetRasterSetting("SkipFactorY", value);
    }

    bool IRasterSettingsInternal.UseWorldFile
    {
      get => GetRasterSetting("UseWorldFile", true);
      set => SetRasterSetting("UseWorldFile", value);
    }

    bool IRasterSettingsInternal.CreateTiledTiff
    {
      get => GetRasterSetting("CreateTiledTiff", true);
      set => SetRasterSetting("CreateTiledTiff", value);
    }

    int IRasterSettingsInternal.MaximumUniqueValues
    {
      // Unset, this gives 65536.
      get => GetRasterSetting("MaximumUniqueValues", 65536);
      set => SetRasterSetting("MaximumUniqueValues", value);
    }

    // The key the raster options page browses and sets.
    string IRasterSettingsInternal.ProxyFileLocation
    {
      get => GetRasterSetting("ProxyFilesLocation", string.Empty);
      // A null path is stored as empty, so reading it back never yields null.
      set => SetRasterSetting("ProxyFilesLocation", value ?? string.Empty);
    }

    bool IRasterSettingsInternal.IsMosaicLayerExpanded
    {
      get => GetRasterSetting("IsMosaicLayerExpanded", false);
      set => SetRasterSetting("IsMosaicLayerExpanded", value);
    }

    bool IRasterSettingsInternal.IsBoundarySubLayerVisible
    {
      get => GetRasterSetting("IsBoundarySubLayerVisible", true);
      set => SetRasterSetting("IsBoundarySubLayerVisible", value);
    }

    bool IRasterSettingsInternal.IsFootprintSubLayerVisible
    {
      get => GetRasterSetting("IsFootprintSubLayerVisible", true);
      set => SetRasterSetting("IsFootprintSubLayerVisible", value);
    }

    bool IRasterSettingsInternal.IsSeamlineSubLayerVisible
    {
      get => GetRasterSetting("IsSeamlineSubLayerVisible", false);
      set => SetRasterSetting("IsSeamlineSubLayerVisible", value);
    }

    bool IRasterSettingsInternal.IsPreviewSubLayerVisible
    {
      get => GetRasterSetting("IsPreviewSubLayerVisible", false);
      set => SetRasterSetting("IsPreviewSubLayerVisible", value);
    }

    bool IRasterSettingsInternal.UseFirstPerspectiveImageryLayer
    {
      get => GetRasterSetting("UseFirstPerspectiveImageryLayer", false);
      set => SetRasterSetting("UseFirstPerspectiveImageryLayer", value);
    }

    bool IRasterSettingsInternal.IsDatasetTiledForTimeSeries
    {
      get => GetRasterSetting("IsDatasetTiledForTimeSeries", false);
      set => SetRasterSetting("IsDatasetTiledForTimeSeries", value);
    }

    #endregion
  }
}
