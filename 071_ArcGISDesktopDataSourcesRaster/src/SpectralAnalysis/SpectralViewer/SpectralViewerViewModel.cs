/*
 * Builds and maintains the spectral signature chart: a themed default chart definition,
 * restoration of a saved chart from JSON, and incremental edits as profiles are added, renamed,
 * recoloured or resampled. Each profile lives in several parallel lists that share one index: the
 * chart data (series, series types, labels), the chart metadata stored in the chart's MetaData,
 * the per-series fill and stroke metadata, and the chart locations. Every edit reserializes the
 * lists it touched to JSON and, once the JS helper has finished loading, pushes the result to the
 * rendered chart. Until then only the in-memory state changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralViewer
{
  internal partial class SpectralViewerViewModel : ViewModelBase, IDisposable
  {
    #region Chart Data Functions

    private CIMChart GetInitialCIMChart()
    {
      // Text and label colour shared by the title, footer, legend and axis text; it is light grey
      // on the dark theme and dark grey otherwise, so one theme check drives all of them.
      CIMColor axisLineColor = FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? CIMColor.CreateRGBColor(225, 225, 225, 100) : CIMColor.CreateRGBColor(68, 68, 68, 100);

      // One colour space object is shared by all ten palette colours below, so they all carry the
      // same colour space reference.
      CIMICCColorSpace paletteColorSpace = new()
      {
        URL = "Default RGB"
      };

      // The chart starts with a single multi-series series, and each added profile becomes another
      // sub-series of it. Its data label text reuses the theme colour computed above.
      ChartSpectralViewerSeries initialSeries = GetInitialChartSpectralViewerSeries();
      initialSeries.DataLabelText = new CIMChartTextProperties
      {
        FontFillColor = axisLineColor,
        FontFamilyName = "Segoe UI",
        FontSize = 9
      };

      // The axes array order matters: index 0 is the wavelength (X) axis and index 1 is the
      // reflectance (Y) axis, and the property update method reads them by those positions.
      CIMChart cimChart = new()
      {
        Name = SpectralAnalysisResources.SpectralSignatures,
        GeneralProperties = new CIMChartGeneralProperties
        {
          Title = SpectralAnalysisResources.SpectralSignatures,
          PaletteColorRamp = new CIMFixedColorRamp
          {
            ColorSpace = paletteColorSpace,
            Colors = new CIMColor[]
            {
              CreatePaletteColor(166.0, 206.0, 227.0, paletteColorSpace), //light blue
              CreatePaletteColor(31.0, 120.0, 180.0, paletteColorSpace), //dark blue
              CreatePaletteColor(178.0, 223.0, 138.0, paletteColorSpace), //light green
              CreatePaletteColor(51.0, 160.0, 44.0, paletteColorSpace), //dark green
              CreatePaletteColor(251.0, 154.0, 153.0, paletteColorSpace), //light red
              CreatePaletteColor(227.0, 26.0, 28.0, paletteColorSpace), //dark red
              CreatePaletteColor(253.0, 191.0, 111.0, paletteColorSpace), //light orange
              CreatePaletteColor(255.0, 127.0, 0.0, paletteColorSpace), //dark orange
              CreatePaletteColor(202.0, 178.0, 214.0, paletteColorSpace), //light purple
              CreatePaletteColor(106.0, 61.0, 154.0, paletteColorSpace), //dark purple
            }
          },
          TitleText = new CIMChartTextProperties
          {
            FontFillColor = axisLineColor,
            FontFamilyName = "Segoe UI",
            FontSize = 16.0,
          },
          SubTitleText = new CIMChartTextProperties
          {
            FontFillColor = CIMColor.CreateRGBColor(68, 68, 68, 100),
            FontFamilyName = "Segoe UI",
          },
          FooterText = new CIMChartTextProperties
          {
            FontFillColor = axisLineColor,
            FontFamilyName = "Segoe UI",
            FontSize = FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? 10 : 12,
          },
          BackgroundSymbolProperties = new CIMChartFillSymbolProperties
          {
            Color = FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? CIMColor.CreateRGBColor(34, 35, 39, 100) : CIMColor.CreateRGBColor(255, 255, 255, 100),
            Opacity = FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? 1 : 0
          },
          GridLineSymbolProperties = new CIMChartLineSymbolProperties
          {
            Width = 1.0,
            Color = CIMColor.CreateRGBColor(225, 225, 225, 100)
          },
          VerticalGridLineSymbolProperties = new CIMChartLineSymbolProperties
          {
            Visible = false,
            Width = 1.0,
            Color = CIMColor.CreateRGBColor(225, 225, 225, 100)
          }
        },
        Series = new CIMChartSeries[]
        {
          initialSeries
        },
        Legend = new CIMChartLegend
        {
          Visible = true,
          Alignment = ChartLegendAlignment.Right,
          LegendText = new CIMChartTextProperties
          {
            FontFillColor = axisLineColor,
            FontFamilyName = "Segoe UI",
            FontSize = 10
          },
          LegendTitle = new CIMChartTextProperties
          {
            FontFillColor = axisLineColor,
            FontFamilyName = "Segoe UI",
            FontSize = 10.8
          }
        },
        Axes = new CIMChartAxis[]
        {
          new CIMChartAxis {
            // Both axes round labels to two decimals with separators, so a wavelength of 0.4567
            // displays as 0.46.
            Title = SpectralAnalysisResources.WavelengthMicrons,
            ValueFormat = "N2",
            AxisLineSymbolProperties = new CIMChartLineSymbolProperties
            {
              Color = FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? CIMColor.CreateRGBColor(204, 204, 204, 100) : CIMColor.CreateRGBColor(156, 156, 156, 100),
              Width = 1.0
            },
            TitleText = new CIMChartTextProperties
            {
              FontFillColor = axisLineColor,
              FontFamilyName = "Segoe UI",
            },
           LabelText = new CIMChartTextProperties
            {
              FontFillColor = axisLineColor,
              FontFamilyName = "Segoe UI",
              FontSize = 10
            },
            ValueNumberFormat = new CIMNumericFormat()
            {
              Suffix = null,
              AlignmentOption = ArcGIS.Core.CIM.esriNumericAlignmentEnum.esriAlignRight,
              AlignmentWidth = 12,
              RoundingOption = ArcGIS.Core.CIM.esriRoundingOptionEnum.esriRoundNumberOfDecimals,
              RoundingValue = 2,
              ShowPlusSign = false,
              UseSeparator = true,
              ZeroPad = true
            }
          },
          new CIMChartAxis {
            Title = SpectralAnalysisResources.Reflectance,
            ValueFormat = "N2",
            AxisLineSymbolProperties = new CIMChartLineSymbolProperties
            {
              Color = FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? CIMColor.CreateRGBColor(204, 204, 204, 100) : CIMColor.CreateRGBColor(156, 156, 156, 0),
              Width = 1.0
            },
            TitleText = new CIMChartTextProperties
            {
              FontFillColor = axisLineColor,
              FontFamilyName = "Segoe UI",
            },
           LabelText = new CIMChartTextProperties
            {
              FontFillColor = axisLineColor,
              FontFamilyName = "Segoe UI",
              FontSize = 10
            },
            ValueNumberFormat = new CIMNumericFormat()
            {
              Suffix = null,
              AlignmentOption = ArcGIS.Core.CIM.esriNumericAlignmentEnum.esriAlignRight,
              AlignmentWidth = 12,
              RoundingOption = ArcGIS.Core.CIM.esriRoundingOptionEnum.esriRoundNumberOfDecimals,
              RoundingValue = 2,
              ShowPlusSign = false,
              UseSeparator = true,
              ZeroPad = true
            }
          }
        }
      };

      return cimChart;
    }

    /// <summary>
    /// Creates an opaque RGB colour (alpha 100) from 0–255 channel values and attaches the given
    /// colour space to it.
    /// </summary>
    private static CIMColor CreatePaletteColor(double red, double green, double blue, CIMColorSpace colorSpace)
    {
      CIMColor color = CIMColor.CreateRGBColor(red, green, blue, 100.0);
      color.ColorSpace = colorSpace;
      return color;
    }

    /// <summary>
    /// Default series template used both for a new chart and when restoring from JSON. The field
    /// arrays are set to empty arrays rather than left null, RGB handles start hidden, and
    /// wavelengths default to micrometres.
    /// </summary>
    private static ChartSpectralViewerSeries GetInitialChartSpectralViewerSeries()
    {
      ChartSpectralViewerSeries initialChartSpectralViewerSeries = new()
      {
        Name = "Series0",
        UniqueName = "Series0",
        Fields = Array.Empty<string>(),
        OrderFields = Array.Empty<string>(),
        GroupFields = Array.Empty<string>(),
        FieldAggregation = Array.Empty<string>(),
        OrderFieldsSortTypes = Array.Empty<int>(),
        MultiSeries = true,
        ShowRGBHandles = false,
        WavelengthUnits = SpectralAnalysisResources.MicrometersAbbreviation
      };

      return initialChartSpectralViewerSeries;
    }

    /// <summary>
    /// Restores a saved chart, returning null for null or empty JSON and for any failure along the
    /// way, such as malformed JSON, no series array, or a first series without locations or data
    /// label text.
    /// </summary>
    private async Task<CIMChart> GetCIMChartFromJSONAsync(string CIMChartJSON)
    {
      if (string.IsNullOrEmpty(CIMChartJSON))
        return null;

      CIMChart cimChart = null;

      try
      {
        JObject CIMChartJO = JObject.Parse(CIMChartJSON);
        JObject cimChartSeriesJO = (JObject)CIMChartJO[c_series_CIMProperty][0];

        // These two custom values are read from the raw JSON before the type is rewritten, because
        // the deserialized profile series is replaced below and they would otherwise be lost.
        bool isWavelengthUnitsAvailable = JsonUtils.TryGetMemberValue(cimChartSeriesJO, "WavelengthUnits", out string wavelengthUnits);
        bool isShowRGBHandlesAvailable = JsonUtils.TryGetMemberValue(cimChartSeriesJO, "ShowRGBHandles", out bool showRGBHandles);

        // The first series' type is rewritten so that the deserializer builds a
        // CIMChartSpectralProfileSeries, which the cast after deserialization depends on.
        cimChartSeriesJO[c_type_CIMProperty] = "CIMChartSpectralProfileSeries";

        cimChart = new CIMChart();
        // Deserialization runs through the queued task helper, and the rest of the method waits
        // for it before reading the series.
        await DataSourcesRasterUtils.SafeQueuedTaskRunAsync(() => {
          ((IJsonSerializable)cimChart).Deserialize(CIMChartJO, new JsonDeserializationSettings());
        }, nameof(SpectralLibraryBrowseViewModel), nameof(GetCIMChartFromJSONAsync));

        //Get default series and then copy over locations (if ChartSpectralViewerSeries already has a locations value from deserialization, it never gets overwritten)
        ChartSpectralViewerSeries seriesToUse = GetInitialChartSpectralViewerSeries();
        // A fresh default series replaces the deserialized one, keeping only cloned locations and
        // data label text plus the two values read earlier. Other series properties from the JSON
        // do not carry over.
        CIMChartSpectralProfileSeries deserializedSeries = (CIMChartSpectralProfileSeries)cimChart.Series[0];
        seriesToUse.Locations = (CIMChartLocationDefinition[])deserializedSeries.Locations.Clone();
        seriesToUse.DataLabelText = deserializedSeries.DataLabelText.Clone();
        // Stored wavelength units override the default only when present and non-empty, so a saved
        // empty string keeps the micrometre default.
        if (isWavelengthUnitsAvailable && !string.IsNullOrEmpty(wavelengthUnits))
        {
          seriesToUse.WavelengthUnits = wavelengthUnits;
        }
        if (isShowRGBHandlesAvailable)
        {
          seriesToUse.ShowRGBHandles = showRGBHandles;
        }
        cimChart.Series[0] = seriesToUse;
      }
      catch (Exception ex)
      {
        DataSourcesRasterUtils.ProcessException(nameof(SpectralViewerViewModel), nameof(GetCIMChartFromJSONAsync), ex);
        return null;
      }

      return cimChart;
    }

    /// <summary>
    /// Copies view-model settings (legend, Y-axis live limits, RGB handles) into the chart and
    /// recomputes the visible wavelength range. The flag starts as the caller's value, so a caller
    /// can force a dirty mark and a push to JS. The method runs synchronously and returns false
    /// only when there is no chart or an exception occurs. Otherwise it returns true, whether or
    /// not anything changed.
    /// </summary>
    internal Task<bool> TryUpdateCIMChartPropertiesAsync(bool cimChartUpdated = false)
    {
      try
      {
        if (_CIMChart == null)
          return Task.FromResult(false);

        //Legend
        if (_CIMChart.Legend.Visible != IsLegendOn)
        {
          _CIMChart.Legend.Visible = IsLegendOn;
          cimChartUpdated = true;
        }
        if (_CIMChart.Legend.Alignment != CheckedLegendPlacement)
        {
          _CIMChart.Legend.Alignment = CheckedLegendPlacement;
          cimChartUpdated = true;
        }

        CIMChartAxis chartXAxis = _CIMChart.Axes[0];
        // With automatic limits the visible range comes from the axis metadata value when it is
        // set, falling back to the sensor range. Otherwise it is the axis's fixed Minimum or
        // Maximum.
        _minVisibleWavelength = chartXAxis.CalculateAutomaticMinimum ? AxisMetadataXMin ?? _minSensorWavelength : (double)chartXAxis.Minimum;
        _maxVisibleWavelength = chartXAxis.CalculateAutomaticMaximum ? AxisMetadataXMax ?? _maxSensorWavelength : (double)chartXAxis.Maximum;

        //Y axis options
        bool updateLimitsFromViewer = false;
        CIMChartAxis chartYAxis = _CIMChart.Axes[1];

        if (chartYAxis.CalculateAutomaticMinimum || YAxisMinLiveUpdateOverriden)
        {
          if (_isLiveUpdateEnabled && _isLiveUpdateChecked && _isGeometryToolsChecked && GetToolId(_lastSelectedToolAutomationID) == c_sketchToolId_point &&
             _spectralMinValue < Convert.ToDouble(chartYAxis.Minimum))
          {
            chartYAxis.CalculateAutomaticMinimum = false;
            chartYAxis.Minimum = _spectralMinValue;
            updateLimitsFromViewer = true;
            YAxisMinLiveUpdateOverriden = true;
          }
        }
        if (YAxisMinLiveUpdateOverriden)//Cannot be else so SpectralViewerProControl.xaml is set properly and in case a zoom to action is performed and leaves the Y axis with a custom min value...
        {
          // The override is undone as soon as any of the four live-update conditions stops
          // holding, which returns the axis to automatic with no fixed Minimum. If the block above
          // just set the override, these conditions all hold and nothing is reverted.
          if (!_isLiveUpdateEnabled || !_isLiveUpdateChecked || !_isGeometryToolsChecked || GetToolId(_lastSelectedToolAutomationID) != c_sketchToolId_point)
          {
            chartYAxis.CalculateAutomaticMinimum = true;
            chartYAxis.Minimum = null;
            updateLimitsFromViewer = true;
            YAxisMinLiveUpdateOverriden = false;
          }
        }

        if (chartYAxis.CalculateAutomaticMaximum || YAxisMaxLiveUpdateOverriden)
        {
          // Same widening as for the minimum: a spectral maximum above the current fixed or
          // null-as-0 maximum fixes the axis at that maximum.
          if (_isLiveUpdateEnabled && _isLiveUpdateChecked && _isGeometryToolsChecked && GetToolId(_lastSelectedToolAutomationID) == c_sketchToolId_point &&
             _spectralMaxValue > Convert.ToDouble(chartYAxis.Maximum))
          {
            chartYAxis.CalculateAutomaticMaximum = false;
            chartYAxis.Maximum = _spectralMaxValue;
            updateLimitsFromViewer = true;
            YAxisMaxLiveUpdateOverriden = true;
          }
        }
        if (YAxisMaxLiveUpdateOverriden)//Cannot be else so SpectralViewerProControl.xaml is set properly and in case a zoom to action is performed and leaves the Y axis with a custom max value...
        {
          if (!_isLiveUpdateEnabled || !_isLiveUpdateChecked || !_isGeometryToolsChecked || GetToolId(_lastSelectedToolAutomationID) != c_sketchToolId_point)
          {
            chartYAxis.CalculateAutomaticMaximum = true;
            chartYAxis.Maximum = null;
            updateLimitsFromViewer = true;
            YAxisMaxLiveUpdateOverriden = false;
          }
        }
        if (updateLimitsFromViewer)
          cimChartUpdated = true;

        //RGB handles - Only need this for the first series at the moment
        ChartSpectralViewerSeries chartSpectralViewerSeries = _CIMChart.Series.First() as ChartSpectralViewerSeries;
        // The RGB handles setting is applied only when the first series is the custom viewer
        // series. Other series types are left alone.
        if (chartSpectralViewerSeries != null && chartSpectralViewerSeries.ShowRGBHandles != _isRGBHandlesVisible)
        {
          chartSpectralViewerSeries.ShowRGBHandles = _isRGBHandlesVisible;
          cimChartUpdated = true;
        }

        if (cimChartUpdated)
          IsDirty = true;

        //JS
        if (_jsHelper != null && _JSHelperLoadCompleted && cimChartUpdated && !_spectralViewerChartData.series.IsNullOrEmpty())
          return _jsHelper.UpdateChart(_CIMChart);//Update properties but don't change anything about the series
      }
      catch (Exception ex)
      {
        DataSourcesRasterUtils.ProcessException(nameof(SpectralViewerViewModel), nameof(TryUpdateCIMChartPropertiesAsync), ex);
        return Task.FromResult(false);
      }

      return Task.FromResult(true);
    }

    /// <summary>
    /// Appends a profile, skipping it when the pane is locked (unless forced) or there is no sketch
    /// toolset. The profile is appended to every parallel list at the same index, which the update
    /// methods rely on when they address a profile by its index. The locations list is not appended
    /// here.
    /// </summary>
    private Task AddSpectralProfileToChartAsync(string strSampleId, string sampleName, CIMRGBColor sampleColorFill, bool forceUpdate = false, int? graphicId = null)
    {
      if ((_paneStatus == LockedStatus.Locked && !forceUpdate) || _sketchToolset == null)
        return Task.CompletedTask;

      _spectralViewerChartData.seriesType.Add(c_seriesType_LineNoSymbols);

      List<SpectralViewerChartSeriesData> spectralViewerChartSeriesData = [];
      // Each display band becomes one point in sorted wavelength order. A band listed in the bad
      // band indices gets a null y, which leaves a gap in the line rather than plotting its value.
      foreach ((int i, double wavelength) band in _sortedDisplayBands)
        spectralViewerChartSeriesData.Add(
          new SpectralViewerChartSeriesData()
          {
            x = band.wavelength,
            y = _badBandIndices.Any(badBandIndex => band.i == badBandIndex) ? null : _spectralValues[band.i]
          });

      _spectralViewerChartData.series.Add(spectralViewerChartSeriesData);
      _spectralViewerChartData.multiSeriesLabels.Add(sampleName);
      _jsonData = RFxEditorUtils.SerializeJSONObject(_spectralViewerChartData);

      string seriesColorFillCSSColor = SpectralViewerUtils.ToCSSColor(sampleColorFill);
      SpectralViewerCIMChartProfileMetaData spectralViewerCIMChartProfileMetaData = new()
      {
        uid = strSampleId,
        series_name = sampleName,
        series_color_fill = seriesColorFillCSSColor,
        SeriesCIMRGBColor = sampleColorFill,
        GraphicId = graphicId
      };

      _spectralViewerCIMChartMetaData.series.Add(spectralViewerCIMChartProfileMetaData);
      _CIMChart.MetaData = RFxEditorUtils.SerializeJSONObject(_spectralViewerCIMChartMetaData);

      // The chart's fill is the sample colour with its alpha replaced by the stroke opacity field.
      // The stroke colour comes from ToCSSColor with null.
      CIMRGBColor graphicFillColorCSSInputWithAlpha = new()
      {
        R = sampleColorFill.R,
        G = sampleColorFill.G,
        B = sampleColorFill.B,
        Alpha = _stroke_opacity
      };

      string graphicFillColorCSS = SpectralViewerUtils.ToCSSColor(graphicFillColorCSSInputWithAlpha);
      string graphicStrokeColorCSS = SpectralViewerUtils.ToCSSColor(null);

      SpectralViewerChartProfileMetaData spectralViewerData = new()
      {
        series_color_fill = graphicFillColorCSS,
        series_color_stroke = graphicStrokeColorCSS,
      };

      _spectralViewerChartMetaData.series.Add(spectralViewerData);
      _seriesMetadata = RFxEditorUtils.SerializeJSONObject(_spectralViewerChartMetaData);

      if (_jsHelper != null && _JSHelperLoadCompleted)
      {
        // Adding a profile redraws the whole chart with CreateChart, and an empty aggregation
        // dictionary is passed so the current zoom is kept.
        return _jsHelper.CreateChart(_jsonData, _CIMChart, _seriesMetadata, new Dictionary<string, object>()); //Don't send aggregationDictionary because it would override the zoom settings
      }

      return Task.CompletedTask;
    }

    /// <summary>
    /// Resamples one existing profile from the current spectral values. Indices outside the chart
    /// data series list, and any call on a locked pane without force, are ignored. Only the data
    /// JSON is redrawn through UpdateChartData. Labels and colours stay as they are.
    /// </summary>
    private Task UpdateSpectralProfileDataInChartAsync(int profileIndex, bool forceUpdate = false)
    {
      if ((_paneStatus == LockedStatus.Locked && !forceUpdate) || profileIndex < 0 || profileIndex >= _spectralViewerChartData.series.Count)
        return Task.CompletedTask;

      List<SpectralViewerChartSeriesData> spectralViewerChartSeriesData = [];
      foreach ((int i, double wavelength) band in _sortedDisplayBands)
        spectralViewerChartSeriesData.Add(
          new SpectralViewerChartSeriesData()
          {
            x = band.wavelength,
            y = _badBandIndices.Any(badBandIndex => band.i == badBandIndex) ? null : _spectralValues[band.i]
          });

      _spectralViewerChartData.series[profileIndex] = spectralViewerChartSeriesData;
      _jsonData = RFxEditorUtils.SerializeJSONObject(_spectralViewerChartData);

      if (_jsHelper != null && _JSHelperLoadCompleted)
      {
        return _jsHelper.UpdateChartData(_jsonData, _seriesMetadata, new Dictionary<string, object>()); //Don't send aggregationDictionary because it would override the zoom settings
      }

      return Task.CompletedTask;
    }

    /// <summary>
    /// Renames a profile in the data labels, in the chart metadata and in its location label, then
    /// reassigns the series locations from the list so the chart definition holds the new label.
    /// The index is checked only against the chart data series count, so the other lists must be
    /// the same length.
    /// </summary>
    private Task UpdateSpectralProfileNameInChartAsync(int profileIndex, string sampleName, bool forceUpdate = false)
    {
      if ((_paneStatus == LockedStatus.Locked && !forceUpdate) || profileIndex < 0 || profileIndex >= _spectralViewerChartData.series.Count)
        return Task.CompletedTask;

      _spectralViewerChartData.multiSeriesLabels[profileIndex] = sampleName;
      _jsonData = RFxEditorUtils.SerializeJSONObject(_spectralViewerChartData);

      _spectralViewerCIMChartMetaData.series[profileIndex].series_name = sampleName;
      _CIMChart.MetaData = RFxEditorUtils.SerializeJSONObject(_spectralViewerCIMChartMetaData);

      _chartLocations[profileIndex].Label = sampleName;
      _CIMChart.Series.First().Locations = _chartLocations.ToArray();


      if (_jsHelper != null && _JSHelperLoadCompleted)
      {
        return _jsHelper.CreateChart(_jsonData, _CIMChart, _seriesMetadata, new Dictionary<string, object>());
      }

      return Task.CompletedTask;
    }

    /// <summary>
    /// Recolours a profile and does nothing when the colour or symbol is null, the index is out of
    /// range, or the pane is locked and not forced. The chart metadata gets the opaque CSS colour,
    /// while the series metadata gets the colour with the stroke opacity as alpha.
    /// </summary>
    private Task UpdateSpectralProfileColorInChartAsync(int profileIndex, CIMRGBColor sampleColorFill, CIMSymbolReference symbol, bool forceUpdate = false)
    {
      if ((_paneStatus == LockedStatus.Locked && !forceUpdate) || profileIndex < 0 || profileIndex >= _spectralViewerChartData.series.Count || sampleColorFill == null || symbol == null)
        return Task.CompletedTask;

      string seriesColorFillCSSColor = SpectralViewerUtils.ToCSSColor(sampleColorFill);
      _spectralViewerCIMChartMetaData.series[profileIndex].series_color_fill = seriesColorFillCSSColor;
      _CIMChart.MetaData = RFxEditorUtils.SerializeJSONObject(_spectralViewerCIMChartMetaData);

      // Update the geometry markers in chart if they already exist
      CIMChartLocationDefinition chartLocationDefinition = _chartLocations[profileIndex];
      // Only a location that already has geometry takes the new marker symbol. Locations without
      // geometry keep their existing symbol.
      if (chartLocationDefinition.Geometry != null)
      {
        chartLocationDefinition.Symbol = symbol;
        _CIMChart.Series.First().Locations = _chartLocations.ToArray();
      }

      CIMRGBColor graphicFillColorCSSInputWithAlpha = new()
      {
        R = sampleColorFill.R,
        G = sampleColorFill.G,
        B = sampleColorFill.B,
        Alpha = _stroke_opacity
      };

      string graphicFillColorCSS = SpectralViewerUtils.ToCSSColor(graphicFillColorCSSInputWithAlpha);
      string graphicStrokeColorCSS = SpectralViewerUtils.ToCSSColor(null);

      SpectralViewerChartProfileMetaData spectralViewerData = _spectralViewerChartMetaData.series[profileIndex];
      spectralViewerData.series_color_fill = graphicFillColorCSS;
      spectralViewerData.series_color_stroke = graphicStrokeColorCSS;
      _seriesMetadata = RFxEditorUtils.SerializeJSONObject(_spectralViewerChartMetaData);


      //Update Graph in JS
      if (_jsHelper != null && _JSHelperLoadCompleted)
      {
        // A recolour redraws the whole chart with the existing data JSON, because the colours
        // travel in the chart definition and the series metadata rather than in the data.
        return _jsHelper.CreateChart(_jsonData, _CIMChart, _seriesMetadata, new Dictionary<string, object>());
      }

      return Task.CompletedTask;
    }

    #endregion Chart Data Functions
  }
}
