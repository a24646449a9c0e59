using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DataSourcesRaster.SpectralAnalysis.SpectralViewer;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralViewer
{
  /// <summary>
  /// The spectral viewer's state (saving, legend, zoom, the data source), its chart's profiles removed, the pixel
  /// values queried from the engine and what it lets go of when it closes.
  /// </summary>
  internal partial class SpectralViewerViewModel
  {
    private static readonly string c_class_name = nameof(SpectralViewerViewModel);

    private CIMRenderingRule _selectedRenderingRule;

    public bool IsSaveButtonEnabled
    {
      get => _isSaveButtonEnabled;
      set => SetProperty(ref _isSaveButtonEnabled, value, () => IsSaveButtonEnabled);
    }

    public bool IsSaveAsButtonEnabled
    {
      get => _isSaveAsButtonEnabled;
      set => SetProperty(ref _isSaveAsButtonEnabled, value, () => IsSaveAsButtonEnabled);
    }

    /// <summary>The library has changes not saved.</summary>
    public bool IsDirty
    {
      get => _isDirty;
      set => SetProperty(ref _isDirty, value, () => IsDirty);
    }

    public bool IsLegendOn
    {
      get => _isLegendOn;
      set => SetProperty(ref _isLegendOn, value, () => IsLegendOn);
    }

    public ChartLegendAlignment CheckedLegendPlacement
    {
      get => _checkedLegendPlacement;
      set => SetProperty(ref _checkedLegendPlacement, value, () => CheckedLegendPlacement);
    }

    public bool DataSourceIsLoaded
    {
      get => _dataSourceIsLoaded;
      set => SetProperty(ref _dataSourceIsLoaded, value, () => DataSourceIsLoaded);
    }

    public MouseModeType MouseMode
    {
      get => _eMouseMode;
      set => SetProperty(ref _eMouseMode, value, () => MouseMode);
    }

    /// <summary>The chart is zoomed or panned (its navigation can be reset).</summary>
    public bool CanResetNavigation
    {
      get => _canResetNavigation;
      set => SetProperty(ref _canResetNavigation, value, () => CanResetNavigation);
    }

    /// <summary>The Y axis bound was pinned to a live point sample's value (it is automatic otherwise).</summary>
    internal bool YAxisMinLiveUpdateOverriden { get; set; }
    internal bool YAxisMaxLiveUpdateOverriden { get; set; }

    /// <summary>The chart's X axis limits as the chart page last gave them (null before it has).</summary>
    internal double? AxisMetadataXMin => ReadAxisMetadata(c_axisXMin);
    internal double? AxisMetadataXMax => ReadAxisMetadata(c_axisXMax);

    private double? ReadAxisMetadata(string name) =>
      _axisMetadataJO != null && _axisMetadataJO.TryGetValue(name, out var token) && double.TryParse((string)token,
        System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out var value) ? value : null;

    /// <summary>The tool's ID in an automation ID of the sketch toolset's tools (the toolset's ID before it).</summary>
    private string GetToolId(string automationID)
    {
      if (string.IsNullOrEmpty(automationID) || string.IsNullOrEmpty(_sketchToolsetID) || !automationID.StartsWith(_sketchToolsetID))
        return automationID;
      return automationID.Substring(_sketchToolsetID.Length);
    }

    /// <summary>The lowest and highest of the sensor's range and the values shown (bad bands left out).</summary>
    private void UpdateSpectralMinMaxValues()
    {
      var values = _spectralValues.Where((v, i) => !_badBandIndices.Contains(i) && !double.IsNaN(v)).ToList();
      _spectralMinValue = Math.Min(_sensorSpectralMinValue, values.Count > 0 ? values.Min() : _sensorSpectralMinValue);
      _spectralMaxValue = Math.Max(_sensorSpectralMaxValue, values.Count > 0 ? values.Max() : _sensorSpectralMaxValue);
    }

    /// <summary>
    /// The band values of the layer at the geometry (a point; else its centre) as the engine gives them, in JSON
    /// (bandValues); null where it gives none.
    /// </summary>
    private static string QueryPixelCSVString(MapViewInternal mapView, BasicRasterLayer layer, CIMRenderingRule renderingRule, Geometry geometry)
    {
      var point = geometry as MapPoint ?? GeometryEngine.Instance.Centroid(geometry);
      using (var coreObj = Interop.CreateCoreObjectsBaseFromGeometry(point))
      {
        var values = DataSourcesRasterModule.ImageClassificationService.GetPixelValueAtLocation(layer.GetFullURI(), coreObj.Handle) as System.Collections.IEnumerable;
        if (values == null)
          return null;
        return RFxEditorUtils.SerializeJSONObject(new Dictionary<string, object> { { c_pixelInfo_BandValues, values } });
      }
    }

    /// <summary>Drops the last profile when it is a dynamic (cursor) one, not a sample of the library.</summary>
    private void DeleteDynamicSpectralProfileFromChart()
    {
      if (!_lastProfileIsDynamic || _spectralViewerChartData.series.Count == 0)
        return;
      _lastProfileIsDynamic = false;
      _ = RemoveSpectralProfilesFromChartAsync(new List<int> { _spectralViewerChartData.series.Count - 1 }, true);
    }

    /// <summary>Removes the profiles (their indexes) from the chart's data, metadata and locations and draws the chart anew.</summary>
    private Task RemoveSpectralProfilesFromChartAsync(List<int> profileIndices, bool forceUpdate = false)
    {
      if ((_paneStatus == LockedStatus.Locked && !forceUpdate) || profileIndices == null)
        return Task.CompletedTask;
      foreach (int index in profileIndices.Distinct().OrderByDescending(i => i))
      {
        if (index < 0 || index >= _spectralViewerChartData.series.Count)
          continue;
        _spectralViewerChartData.series.RemoveAt(index);
        _spectralViewerChartData.seriesType.RemoveAt(index);
        _spectralViewerChartData.multiSeriesLabels.RemoveAt(index);
        if (index < _spectralViewerCIMChartMetaData.series.Count)
          _spectralViewerCIMChartMetaData.series.RemoveAt(index);
        if (index < _spectralViewerChartMetaData.series.Count)
          _spectralViewerChartMetaData.series.RemoveAt(index);
        if (index < _chartLocations.Count)
          _chartLocations.RemoveAt(index);
      }
      if (_CIMChart == null)
        return Task.CompletedTask;
      _CIMChart.Series.First().Locations = _chartLocations.ToArray();
      _CIMChart.MetaData = RFxEditorUtils.SerializeJSONObject(_spectralViewerCIMChartMetaData);
      _jsonData = _spectralViewerChartData.series.Count == 0 ? c_emptyJsonData : RFxEditorUtils.SerializeJSONObject(_spectralViewerChartData);
      _seriesMetadata = _spectralViewerChartData.series.Count == 0 ? c_emptyJsonData : RFxEditorUtils.SerializeJSONObject(_spectralViewerChartMetaData);
      if (_jsHelper != null && _JSHelperLoadCompleted)
        return _jsHelper.CreateChart(_jsonData, _CIMChart, _seriesMetadata, new Dictionary<string, object>());
      return Task.CompletedTask;
    }

    private void RemoveOverlayGraphics(List<int> graphicIds)
    {
      foreach (int id in graphicIds ?? new List<int>())
        _sketchToolset?.RemoveOverlayGraphic(id);
    }

    /// <summary>The RGB handles go back to the colorizer's bands (no band: no handle).</summary>
    private void ResetRGBHandlesPositions()
    {
      _isRGBHandlesVisible = _isRGBHandlesEnabled && _rgbColorizerBandIndices.All(i => i >= 0);
    }

    /// <summary>Places the handle (0 R, 1 G, 2 B) at its band's wavelength when that lies in the chart's visible range.</summary>
    private void UpdateChartRGBHandlePosition(int bandIndex)
    {
      if (_CIMChart?.Series.FirstOrDefault() is not ChartSpectralViewerSeries series || _sortedDisplayBands == null)
        return;
      int band = _rgbColorizerBandIndices[bandIndex];
      var wavelength = _sortedDisplayBands.Where(b => b.Item1 == band).Select(b => (double?)b.Item2).FirstOrDefault();
      series.ShowRGBHandles = _isRGBHandlesVisible && wavelength >= _minVisibleWavelength && wavelength <= _maxVisibleWavelength;
    }

    /// <summary>The docked spectral signature pane shows this viewer (its model made on first use).</summary>
    private void SetContentToExistingSpectralSignaturePane()
    {
      _specSignaturePaneHostVM ??= new SpectralViewerProperties.SpectralSignatureViewModel();
      FrameworkApplication.DockPaneManager.Find(c_spectralSignatureDdockPane_Id)?.Activate();
      _specSignaturePaneHostVM.OnSpectralLibraryUpdated();
    }

    #region Disconnecting
    private void OnMapViewPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == c_mapProperty_CoordinateReadout && _isLiveUpdateEnabled && _isLiveUpdateChecked)
        _updateThrottle.Debounce(c_locationUpdateIntervalInMilliseconds, _ => _ = OnMapGeometryQueriedAsync(null, null, null));
    }

    private void OnMapLayersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) =>
      _rasterLayers = _mapView?.Map?.GetLayersAsFlattenedList().OfType<BasicRasterLayer>().ToList();

    private void UnsubscribeFromMapViewPropertyChange()
    {
      if (_mapViewPropertyChangedSubscribed && _mapView != null)
        _mapView.PropertyChanged -= OnMapViewPropertyChanged;
      _mapViewPropertyChangedSubscribed = false;
    }

    private void UnsubscribeToMapLayersCollectionChanged()
    {
      if (_mapLayersCollectionChangedSubscribed && _mapLayers != null)
        _mapLayers.CollectionChanged -= OnMapLayersCollectionChanged;
      _mapLayersCollectionChangedSubscribed = false;
    }

    private void UninitializeSketchTools()
    {
      _sketchToolset?.Uninitialize();
      _sketchToolset = null;
    }

    private void DisconnectFromEvents()
    {
      if (_webBrowserInitialized)
        _webBrowser.CoreWebView2InitializationCompleted -= OnWebViewInitializationCompleted;
      _webBrowserInitialized = false;
    }
    #endregion
  }

  /// <summary>The spectral viewer's colours in the CSS form its chart page takes ("rgba(r, g, b, a)").</summary>
  internal static class SpectralViewerUtils
  {
    /// <summary>The colour (its alpha out of 100) in CSS; no colour: the profiles' plain stroke, opaque black.</summary>
    internal static string ToCSSColor(CIMRGBColor color)
    {
      if (color == null)
        return "rgba(0, 0, 0, 1)";
      return string.Format(System.Globalization.CultureInfo.InvariantCulture, "rgba({0}, {1}, {2}, {3})",
        Math.Round(color.R), Math.Round(color.G), Math.Round(color.B), color.Alpha / 100.0);
    }
  }
}
