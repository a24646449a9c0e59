/*
 * Backs the readout control for layout views and builds on the map coordinate readout. It copies
 * the layout view's zoom readout into PercentReadout, and ZoomPercentCmd sends typed zoom text
 * back to the view. When the default map frame changes or is navigated, it finds the matching map
 * view and assigns it to MapView. Tray category, tray button filter and zoom-to-selection each
 * branch on IsMapView. Handlers attached in the constructor are detached in Dispose, and the
 * LayoutViewInternal setter moves the property-changed handler from the old view to the new one.
 */
using System;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Layouts.Events;
using MapView = ArcGIS.Desktop.Internal.Mapping.MapViewInternal;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Layouts.Control
{
  internal class LayoutReadoutControlViewModel : MapCoordinateControlViewModel
  {
    /// <summary>
    /// Tray category used for layouts; TrayCategoryID returns the mapping category instead while
    /// IsMapView is true.
    /// </summary>
    private const string Layout_Tray_CategoryID = "esri_layouts_LayoutTrayButtons";

    private int _selectedIndex = 0;
    private RelayCommand _zoomSelectionCmd;

    private string _percentReadout = string.Empty;

    /// <summary>
    /// Remembers the view that currently holds the OnLayoutViewPropertyChanged subscription, so the
    /// setter and Dispose can detach exactly that one.
    /// </summary>
    private LayoutViewInternal _prevLayoutView = null;
    private LayoutViewInternal _layoutViewInternal = null;
    private bool _areColliding2;

    public LayoutReadoutControlViewModel()
    {
      ZoomPercentCmd = new RelayCommand(() => OnZoomPercent(), true);

      _zoomSelectionCmd = new RelayCommand(() => ZoomSelection(), () => CanZoomSelection(), true, true);

      // Every subscription made here is removed in Dispose; the static Settings.Default would
      // otherwise keep holding a reference to this instance.
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
      ElementEvent.Subscribe(OnMapFrameViewChanged, false);
      LayoutViewEvent.Subscribe(OnLayoutViewEvent, false);

      this.PropertyChanged += OnBasePropertyChanged;
      Internal.Layouts.Properties.Settings.Default.PropertyChanged += OnSettingsChanged;
    }
    public override void Dispose()
    {
      base.Dispose();

      this.PropertyChanged -= OnBasePropertyChanged;
      Internal.Layouts.Properties.Settings.Default.PropertyChanged -= OnSettingsChanged;
      ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
      ElementEvent.Unsubscribe(OnMapFrameViewChanged);
      LayoutViewEvent.Unsubscribe(OnLayoutViewEvent);

      if (_prevLayoutView != null)
        _prevLayoutView.PropertyChanged -= OnLayoutViewPropertyChanged;

      if (ZoomPercentCmd != null)
      {
        ZoomPercentCmd.Disconnect();
        ZoomPercentCmd = null;
      }

      _zoomSelectionCmd?.Disconnect();
      _zoomSelectionCmd = null;
    }
    protected override string TrayCategoryID
    {
      get { return IsMapView ? "esri_mapping_MapTrayButtons" : Layout_Tray_CategoryID; }
    }

    public override string GetTrayButtonFilter()
    {
      if (IsMapView)
        return base.GetTrayButtonFilter();

      return Internal.Layouts.Properties.Settings.Default.LayoutTrayButtonFilter;
    }

    public override void SetTrayButtonFilter(string s)
    {
      if (IsMapView)
      {
        base.SetTrayButtonFilter(s);
        return;
      }

      // The setting is written and saved only when the value differs, so an unchanged filter
      // causes no save.
      if (!Equals(s, Internal.Layouts.Properties.Settings.Default.LayoutTrayButtonFilter))
      {
        Internal.Layouts.Properties.Settings.Default.LayoutTrayButtonFilter = s;
        Internal.Layouts.Properties.Settings.Default.Save();
      }
    }

    private void OnSettingsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Responding to the setting itself updates tray visibility however the filter was changed.
      if (e?.PropertyName == nameof(ArcGIS.Desktop.Internal.Layouts.Properties.Settings.LayoutTrayButtonFilter))
        UpdateTrayButtonVisibility();
    }

    private void OnBasePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      var prop = e?.PropertyName;
      // Bindings to IsMapView are told to re-read it whenever ActiveView or MapView changes.
      if (prop == nameof(ActiveView) || prop == nameof(MapView))
        NotifyPropertyChanged(nameof(IsMapView));
    }

    public int SelectedIndex
    {
      get { return _selectedIndex; }
      set { SetProperty(ref _selectedIndex, value, () => SelectedIndex); }
    }

    public string PercentReadout
    {
      get { return _percentReadout; }
      set { SetProperty(ref _percentReadout, value, () => PercentReadout); }
    }

    public RelayCommand ZoomPercentCmd { get; private set; }

    internal void OnZoomPercent()
    {
      // The layout view parses and applies the text; nothing happens while no layout view is set.
      _layoutViewInternal?.ApplyZoomString(PercentReadout);
    }

    public override ICommand ZoomSelectionCmd => _zoomSelectionCmd;

    public override async void ZoomSelection()
    {
      // The command's CanExecute check is repeated because this public method can be called
      // directly.
      if (CanZoomSelection())
      {
        if (IsMapView) // zoom to map selection
        {
          // Every layer, with group layers flattened, is passed, so the zoom covers a selection in
          // any layer.
          MapView?.ZoomToLayerSelection(MapView?.Map?.GetLayersAsFlattenedList().ToArray());
          MapView?.Focus();
        }
        else // zoom to layout element selection
        {
          await ElementUtil.ZoomToSelectedElements();
          LayoutsModule.ActiveElementView?.Focus();
        }
      }
    }

    public override bool CanZoomSelection()
    {
      // A map zoom needs selected features and no selection in progress; a layout zoom needs
      // selected elements in ActiveView.
      if (IsMapView)
        return MapView != null && MapView.SelectionCount > 0 && !MapView.IsSelecting;

      return ActiveView != null && ActiveView.ElementSelectionCount > 0;
    }

    public override bool IsViewerBusy { get { return _layoutViewInternal?.IsDrawing ?? false; } }

    public override bool IsDrawingPaused
    {
      get { return _layoutViewInternal?.PauseDrawing ?? false; }
      set { if (_layoutViewInternal != null) _layoutViewInternal.PauseDrawing = value; }
    }

    public LayoutViewInternal LayoutViewInternal
    {
      get { return _layoutViewInternal; }
      set
      {
        // Read before SetProperty changes the field; the handler moves only when SetProperty
        // reports an actual change.
        var oldLayoutViewInternal = _prevLayoutView;
        if (SetProperty(ref _layoutViewInternal, value, () => LayoutViewInternal))
        {
          if (oldLayoutViewInternal != null)
            oldLayoutViewInternal.PropertyChanged -= OnLayoutViewPropertyChanged;

          if (_layoutViewInternal != null)
            _layoutViewInternal.PropertyChanged += OnLayoutViewPropertyChanged;

          _prevLayoutView = _layoutViewInternal;

          if (_layoutViewInternal != null)
          {
            // The readout is seeded from the new view because no ZoomReadout change will be raised
            // for its current zoom.
            PercentReadout = _layoutViewInternal.ZoomReadout;
            NotifyPropertyChanged(() => IsDrawingPaused);
          }
        }
      }
    }

    private void OnLayoutViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "ZoomReadout")
      {
        // Only a differing string is copied; SelectedIndex -1 clears any preset choice so the text
        // shows the view's own zoom.
        if (PercentReadout != null && !PercentReadout.Equals(_layoutViewInternal.ZoomReadout))
        {
          SelectedIndex = -1;
          PercentReadout = _layoutViewInternal.ZoomReadout;
        }
      }
      else if (e.PropertyName == "DefaultMapFrame")
      {
        // A new default map frame is treated like a map view change, so MapView is resolved again.
        OnActiveMapViewChanged(null);
      }
      else if (e.PropertyName == "IsDrawing")
      {
        NotifyPropertyChanged(() => IsViewerBusy);
      }
      else if (e.PropertyName == "ViewerHost")
      {
        // When the view loses its viewer host, ActiveView is cleared.
        if (LayoutViewInternal?.ViewerHost == null)
          ActiveView = null;
      }
    }

    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
    {
      // Changes are ignored unless this control's view shows the same layout as the active layout
      // view.
      if (_layoutViewInternal == null || LayoutsModule.ActiveLayoutView == null)
        return;

      if (!_layoutViewInternal.HasSameLayout(LayoutsModule.ActiveLayoutView))
        return;

      if (LayoutsModule.ActiveLayoutView.DefaultMapFrame == null)
      {
        MapView = null;
        return;
      }

      // The frame is found by name in this view's own layout, so the map view comes from this
      // layout view rather than the active one.
      var actMapFrame = _layoutViewInternal.Layout.FindElement(LayoutsModule.ActiveLayoutView.DefaultMapFrame.Name) as MapFrame;
      MapView = actMapFrame == null ? null : _layoutViewInternal.GetMapView(actMapFrame);
    }

    private void OnMapFrameViewChanged(ElementEventArgs args)
    {
      var hint = args?.Hint;
      if (hint != null)
      {
        switch (hint)
        {
          // Navigation can change which map view applies; view or interaction changes only refresh
          // readout visibility.
          case ElementEventHint.MapFrameNavigated:
            OnActiveMapViewChanged(null);
            break;
          case ElementEventHint.MapFrameViewChanged:
          case ElementEventHint.MapFrameInteractionChanged:
            MapView?.UpdateReadoutVisibility();
            break;
        }
      }
    }

    private void OnLayoutViewEvent(LayoutViewEventArgs eventArgs)
    {
      if (eventArgs.Hint == LayoutViewEventHint.PauseDrawingChanged)
        NotifyPropertyChanged(() => IsDrawingPaused);
    }

    public override void Refresh()
    {
      // Layout views refresh on the QueuedTask worker; any other view uses the base refresh.
      if (ActiveView is LayoutViewInternal)
        QueuedTask.Run(() =>
        {
          if (LayoutViewInternal != null)
            LayoutViewInternal?.Refresh();
        });
      else
        base.Refresh();
    }

    public bool AreControlsColliding2
    {
      get { return _areColliding2; }
      set { SetProperty(ref _areColliding2, value, () => AreControlsColliding2); }
    }
  }
}
