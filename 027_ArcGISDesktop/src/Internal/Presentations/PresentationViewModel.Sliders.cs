using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider;
using ArcGIS.Desktop.Internal.Mapping.Controls.TimeSlider;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// The presentation pane's sliders over its map pages (time, range, floor filter), the layer visibility a map page
  /// overrides, the map pages' preload and a new map page from the view shown, the guides' color and kinds.
  /// </summary>
  internal partial class PresentationViewModel
  {
    /// <summary>The time slider laid over the view (null: none is shown).</summary>
    private TimeSliderControl _timeSlider;

    /// <summary>The range slider laid over the view (null: none is shown).</summary>
    private RangeSliderControl _rangeSlider;

    /// <summary>The map page's view the sliders are bound to (null on other pages).</summary>
    private PresentationSubView ActiveSubMapView => (ActivePage as MapPresentationPage)?.MapView as PresentationSubView ?? MapView?.ActiveSubView;

    /// <summary>
    /// Shows the time slider over a map page whose map view has time slider settings (a time aware map): the slider's view
    /// model is bound to the page's view and its control laid over the view. Other pages show none.
    /// </summary>
    private async Task InitTimeSlider(bool reinitialize)
    {
      var subView = ActiveSubMapView;
      if (subView?.Controls?.TimeSliderSettings == null || !IsMapPage)
      {
        DisposeTimeSlider(true);
        return;
      }
      if (TimeSliderVM != null && !reinitialize)
        return;
      DisposeTimeSlider(false);
      TimeSliderVM = new TimeSliderViewModel();
      await TimeSliderVM.Initialize(this);
      if (_timeSlider == null)
      {
        _timeSlider = new TimeSliderControl();
        MapView?.RaiseOverlayControlChanged(new OverlayControlEventArgs(_timeSlider, true, reinitialize));
      }
      _timeSlider.DataContext = TimeSliderVM;
    }

    /// <summary>Shows the range slider over a map page whose view has ranges; other pages show none.</summary>
    private async Task InitRangeSlider(bool reinitialize)
    {
      var subView = ActiveSubMapView;
      if (subView?.Controls?.FieldRangeInfos?.Any() != true || !IsMapPage)
      {
        DisposeRangeSlider(true);
        return;
      }
      if (_rangeSliderVM != null && !reinitialize)
        return;
      DisposeRangeSlider(false);
      RangeSliderVM = new RangeSliderViewModel();
      await _rangeSliderVM.Initialize(this);
      if (_rangeSlider == null)
      {
        _rangeSlider = new RangeSliderControl();
        MapView?.RaiseOverlayControlChanged(new OverlayControlEventArgs(_rangeSlider, true, reinitialize));
      }
      _rangeSlider.DataContext = _rangeSliderVM;
    }

    /// <summary>Takes the floor filter of the map page's view (none on other pages).</summary>
    private async Task InitFloorFilter(bool reinitialize)
    {
      if (!IsMapPage || ActiveSubMapView == null)
      {
        FloorFilterVM = null;
        return;
      }
      if (_floorFilterVM != null && !reinitialize)
        return;
      var floorFilter = new FloorFilterViewModel();
      await floorFilter.Initialize(this);
      FloorFilterVM = floorFilter;
    }

    /// <summary>Reads the ranges of the map again into the range slider (the map page shows the map with the given path).</summary>
    private async Task UpdateRanges(string mapURI, bool notify)
    {
      var subView = ActiveSubMapView;
      if (subView == null || subView.MapURI != mapURI)
        return;
      if (_rangeSliderVM == null)
      {
        await InitRangeSlider(true);
        return;
      }
      await _rangeSliderVM.UpdateRanges(subView, false, null, notify);
    }

    /// <summary>Lays the range slider over the view (when it has a range and <paramref name="show"/>) or takes it away.</summary>
    private void UpdateRangeOverlayControl(bool show)
    {
      if (show && _rangeSliderVM?.RangeEnabled == true)
      {
        if (_rangeSlider != null)
          return;
        _rangeSlider = new RangeSliderControl { DataContext = _rangeSliderVM };
        MapView?.RaiseOverlayControlChanged(new OverlayControlEventArgs(_rangeSlider, true, false));
      }
      else if (_rangeSlider != null)
      {
        var control = _rangeSlider;
        _rangeSlider = null;
        MapView?.RaiseOverlayControlChanged(new OverlayControlEventArgs(control, false, false));
      }
    }

    /// <summary>Whether the range slider's range is on: it follows the active view (a map page's view has ranges of its own).</summary>
    private void UpdateRangeEnabledState()
    {
      if (_rangeSliderVM == null)
        return;
      _rangeSliderVM.RangeEnabled = ActiveSubMapView?.Controls?.FieldRangeInfos?.Any(info => info.IsActiveRange) == true;
    }

    /// <summary>Lets go of the time slider; with <paramref name="removeOverlay"/> its control is taken away from the view too.</summary>
    private void DisposeTimeSlider(bool removeOverlay)
    {
      DisposeTimeSlider();
      if (!removeOverlay || _timeSlider == null)
        return;
      var control = _timeSlider;
      _timeSlider = null;
      MapView?.RaiseOverlayControlChanged(new OverlayControlEventArgs(control, false, false));
    }

    /// <summary>Lets go of the range slider; with <paramref name="removeOverlay"/> its control is taken away from the view too.</summary>
    private void DisposeRangeSlider(bool removeOverlay)
    {
      DisposeRangeSlider();
      if (!removeOverlay || _rangeSlider == null)
        return;
      var control = _rangeSlider;
      _rangeSlider = null;
      MapView?.RaiseOverlayControlChanged(new OverlayControlEventArgs(control, false, false));
    }

    /// <summary>
    /// The layer visibility the active map page overrides: shown in the page's view while the page is open
    /// (<paramref name="apply"/>), the layers' own visibility given back before another page opens.
    /// </summary>
    private void SyncLayerVisibilities(bool apply)
    {
      var overrides = ActivatedLayerVisibilityOverrides;
      if (overrides?.Item2 == null)
        return;
      foreach (var pair in overrides.Item2)
        (pair.Key as IInternalLayer)?.OverrideVisibility(apply ? pair.Value : pair.Key.IsVisible);
    }

    /// <summary>Colors the map pages' views with the presentation's color management again (its settings changed).</summary>
    private async Task UpdateMapColorizingAsync()
    {
      await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(() =>
      {
        ColorMgmtArgsInterop = ArcGIS.Desktop.Internal.Mapping.Utilities.CreateColorSettingsArgsFromActiveView(false);
        OnPageUpdated(ColorMgmtArgsInterop);
      });
    }

    /// <summary>Every page brought up to date with the color settings (their thumbnails and backgrounds).</summary>
    private void OnPageUpdated(IColorMgmtArgsInterop colorMgmtArgsInterop)
    {
      foreach (var page in PageItems.ToList())
        page.OnPageUpdated(colorMgmtArgsInterop);
    }

    /// <summary>
    /// Loads a map page's map into its view ahead of showing it (the preload): the page's view made or found and connected
    /// to the page, and the layers of its map handed back in <paramref name="layers"/>. Other pages load nothing.
    /// </summary>
    private async Task UpdateMapViewAsync(PresentationViewInternal view, PresentationPage page, List<Layer> layers, CIMMapView cimMapView, bool preload)
    {
      if (view == null || page is not MapPresentationPage mapPage || mapPage.IsBrokenDataSource)
        return;
      var subMapView = await DoGetOrCreateSubMapView(mapPage.MapURI, cimMapView ?? mapPage.CIMMapView);
      if (subMapView == null)
        return;
      mapPage.ConnectMapView(subMapView);
      if (layers != null && subMapView.Map != null)
        layers.AddRange(await QueuedTask.Run(() => subMapView.Map.GetLayersAsFlattenedList().ToList()));
    }

    /// <summary>A new map page after the active one, showing the map as the active map page's view shows it now.</summary>
    private void NewMapPageFromCurrentExtent()
    {
      var subView = ActiveSubMapView;
      if (Presentation == null || subView == null || !CanExitMapNavigation)
        return;
      var mapView = PresentationsModule.Mapping?.GetPublicMapView(subView);
      if (mapView == null)
        return;
      var insertIndex = SelectedPageIndex + 1;
      QueuedTask.Run(() => PresentationPageFactory.Instance.CreateMapPage(Presentation, mapView, insertIndex));
    }

    /// <summary>Waits until the pane's viewer is made and ready to draw (the pane closed: no longer waited for).</summary>
    internal async Task WaitForViewerReady()
    {
      while (!_disposed && !(IsViewerPaneInitialized && MapView?.IsReady == true))
        await Task.Delay(50);
    }

    /// <summary>Leaves a media page: the media paused or stopped, its position kept or reset, the media commands told.</summary>
    private void SetMediaState(MediaPageViewModel mediaPage, bool pause, bool updateUI, bool setPosition, double requestedPercentPosition)
    {
      SetMediaState(mediaPage as VideoPageViewModel, pause, false, setPosition, requestedPercentPosition);
      if (updateUI)
        NotifyPropertyChanged(nameof(MediaState));
    }

    /// <summary>The brush the guides are drawn with (the guide color of the settings; null: the system's).</summary>
    private object _guideColor => GuideColor == null ? null
      : new SolidColorBrush(Color.FromArgb((byte)Math.Round(Math.Clamp(GuideColor.Alpha, 0, 100) * 2.55), (byte)GuideColor.R, (byte)GuideColor.G, (byte)GuideColor.B));

    /// <summary>The line of the page's edge guides.</summary>
    private GuideLineType ShowGuidePageType => GuideLineType.Solid;

    /// <summary>Whether the page's camera is a scene's (it looks from a height).</summary>
    private static bool IsValid3dSceneCamera(CameraInfo? camera) =>
      camera.HasValue && !camera.Value.IsEmpty && !double.IsNaN(camera.Value.EyeXYZ.Z) && camera.Value.EyeXYZ.Z != 0d;
  }
}
