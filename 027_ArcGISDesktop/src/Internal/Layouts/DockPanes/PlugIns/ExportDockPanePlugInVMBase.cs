using System;
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Presentations;
using Map = ArcGIS.Desktop.Mapping.Map;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
  /// <summary>
  /// Base of the export pane's format plug-ins: the size, resolution and common options that every
  /// format shows, and the source (map, layout or presentation) being exported.
  /// </summary>
  internal abstract class ExportDockPanePlugInVMBase : DockPanePlugInVMBase
  {
    protected ExportPane _activePane = ExportPane.None;
    protected bool _initialized;
    protected Map _map;
    protected Layout _layout;
    private Presentation _presentation;
    protected int _resolution = 96;
    protected int _layoutResolution = 300;
    protected double _width, _height;
    protected double _maxWidth = double.MaxValue, _maxHeight = double.MaxValue;
    protected double _aspectRatio = 1.0;
    protected bool _lockAspectRatio = true;
    protected string _failureExplanation = "";
    protected double _widthPixels, _heightPixels;
    protected string _widthheight = "";
    private int _rasterResampleRatio = (int)ImageQuality.Best;
    private bool _hasTransparency, _showPreview, _includeNonVisibleMapLayers;

    protected ExportDockPanePlugInVMBase()
    {
      _map = MapView.Active?.Map;
      if (_map != null)
        _map.PropertyChanged += Map_PropertyChanged;
      SetLayout(LayoutView.Active?.Layout);
      Presentation = PresentationView.Active?.Presentation;
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
    }

    /// <summary>Whether the format writes vectors; a raster format's resolution is the pixels per inch of the image.</summary>
    protected virtual bool IsVectorFormat => false;

    /// <summary>Shows the settings of the pane exported from; with initialize, the saved settings of the format are loaded.</summary>
    internal abstract void Refresh(ExportPane exportPane, bool initialize, ExportFormat exportSettings);

    internal virtual void _layout_PropertyChanged(object sender, PropertyChangedEventArgs e) { }
    internal virtual void _map_PropertyChanged(object sender, PropertyChangedEventArgs e) { }
    internal virtual void Presentation_PropertyChanged(object sender, PropertyChangedEventArgs e) { }

    private void Layout_PropertyChanged(object sender, PropertyChangedEventArgs e) => _layout_PropertyChanged(sender, e);
    private void Map_PropertyChanged(object sender, PropertyChangedEventArgs e) => _map_PropertyChanged(sender, e);
    private void OnPresentationPropertyChanged(object sender, PropertyChangedEventArgs e) => Presentation_PropertyChanged(sender, e);

    /// <summary>Follows the changes of the layout exported from.</summary>
    protected void Connect() => SetLayout(_layout);

    /// <summary>Follows the layout exported from, its property changes reaching _layout_PropertyChanged.</summary>
    protected void SetLayout(Layout layout)
    {
      if (_layout != null)
        _layout.PropertyChanged -= Layout_PropertyChanged;
      _layout = layout;
      if (_layout != null)
        _layout.PropertyChanged += Layout_PropertyChanged;
    }

    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
    {
      if (args?.IncomingView == null)
        return;
      if (_map != null)
        _map.PropertyChanged -= Map_PropertyChanged;
      _map = args.IncomingView.Map;
      if (_map != null)
        _map.PropertyChanged += Map_PropertyChanged;
    }

    /// <summary>The presentation exported from.</summary>
    public Presentation Presentation
    {
      get => _presentation;
      set
      {
        if (_presentation != null)
          _presentation.PropertyChanged -= OnPresentationPropertyChanged;
        _presentation = value;
        if (_presentation != null)
          _presentation.PropertyChanged += OnPresentationPropertyChanged;
      }
    }

    /// <summary>Set when the user changes a setting, so the pane knows to save it.</summary>
    public bool IsModified { get; set; }

    public bool ExportMap => _activePane == ExportPane.Map;
    public bool ExportPresentation => _activePane == ExportPane.Presentation;

    /// <summary>A map view's export is previewed in the pane.</summary>
    public bool CanPreview => _activePane == ExportPane.Map;

    public virtual bool SupportTransparency => !IsVectorFormat;
    public virtual bool SupportNonVisibleMapLayers => false;
    public virtual bool ExpandedByDefault => true;

    public bool ShowPreview
    {
      get => _showPreview;
      set => SetProperty(ref _showPreview, value, () => ShowPreview);
    }

    public bool HasTransparency
    {
      get => _hasTransparency;
      set { if (SetProperty(ref _hasTransparency, value, () => HasTransparency)) IsModified = true; }
    }

    public bool IncludeNonVisibleMapLayers
    {
      get => _includeNonVisibleMapLayers;
      set { if (SetProperty(ref _includeNonVisibleMapLayers, value, () => IncludeNonVisibleMapLayers)) IsModified = true; }
    }

    /// <summary>The dots per inch of the output; on a layout it is also kept for the next layout.</summary>
    public int Resolution
    {
      get => _resolution;
      set
      {
        if (value <= 0 || _resolution == value)
          return;
        var old = _resolution;
        _resolution = value;
        if (_activePane == ExportPane.Layout)
          _layoutResolution = value;
        else if (_activePane == ExportPane.Map && !IsVectorFormat && _initialized)
        {
          // a map view's image keeps its extent: its pixels scale with the resolution
          _width = Math.Min(_maxWidth, _width * value / old);
          _height = Math.Min(_maxHeight, _height * value / old);
          NotifyPropertyChanged(() => Width);
          NotifyPropertyChanged(() => Height);
        }
        if (_activePane == ExportPane.Layout)
          UpdateLayoutWidthHeight();
        IsModified = true;
        NotifyPropertyChanged(() => Resolution);
        NotifyPropertyChanged(() => RasterResampleRatioDPI);
      }
    }

    public string ResolutionTooltip =>
      _activePane == ExportPane.Map ? Resources.ExportMapViewResolutionTooltip
      : IsVectorFormat ? Resources.PDFVectorResolutionTooltip : Resources.PNGExportResolutionTooltip;

    /// <summary>The image quality (1 best to 5 fastest): rasters are drawn at the resolution divided by it.</summary>
    public int RasterResampleRatio
    {
      get => _rasterResampleRatio;
      set
      {
        if (SetProperty(ref _rasterResampleRatio, Math.Max(1, value), () => RasterResampleRatio))
        {
          IsModified = true;
          NotifyPropertyChanged(() => RasterResampleRatioDPI);
        }
      }
    }

    public int RasterResampleRatioDPI => _resolution / Math.Max(1, _rasterResampleRatio);

    public bool LockAspectRatio
    {
      get => _lockAspectRatio;
      set
      {
        if (SetProperty(ref _lockAspectRatio, value, () => LockAspectRatio) && value && _height > 0)
          _aspectRatio = _width / _height;
      }
    }

    /// <summary>The aspect ratio can be locked where the size is typed: a map view's export.</summary>
    public bool AspectRatioEnabled => _activePane == ExportPane.Map || _activePane == ExportPane.Presentation;

    public double Width
    {
      get => _width;
      set
      {
        value = Math.Min(_maxWidth, value);
        if (_width == value)
          return;
        _width = value;
        if (_lockAspectRatio && _aspectRatio > 0)
        {
          _height = Math.Min(_maxHeight, value / _aspectRatio);
          NotifyPropertyChanged(() => Height);
        }
        else if (_height > 0)
          _aspectRatio = _width / _height;
        IsModified = true;
        NotifyPropertyChanged(() => Width);
      }
    }

    public double Height
    {
      get => _height;
      set
      {
        value = Math.Min(_maxHeight, value);
        if (_height == value)
          return;
        _height = value;
        if (_lockAspectRatio && _aspectRatio > 0)
        {
          _width = Math.Min(_maxWidth, value * _aspectRatio);
          NotifyPropertyChanged(() => Width);
        }
        else if (_height > 0)
          _aspectRatio = _width / _height;
        IsModified = true;
        NotifyPropertyChanged(() => Height);
      }
    }

    /// <summary>The unit of Width and Height: the output's pixels.</summary>
    public string Units => "px";

    /// <summary>The pixel size of a layout's export, as text.</summary>
    public string WidthHeight => _widthheight;

    /// <summary>The color model of the source exported from.</summary>
    public ColorModel SourceColorModel =>
      _activePane == ExportPane.Map ? (_map?.ColorModel ?? ColorModel.RGB) : (Source?.ColorModel ?? ColorModel.RGB);

    /// <summary>Whether the source names a color profile for its color model, so one can be embedded.</summary>
    public bool IsColorManagementEnabled
    {
      get
      {
        if (_activePane == ExportPane.Map)
          return !string.IsNullOrEmpty(_map?.ColorModel == ColorModel.CMYK ? _map?.CMYKColorProfile : _map?.RGBColorProfile);
        var source = Source;
        return source != null && !string.IsNullOrEmpty(source.ColorModel == ColorModel.CMYK ? source.CMYKColorProfile : source.RGBColorProfile);
      }
    }

    private ArcGIS.Desktop.Internal.Layouts.ILayout Source =>
      _activePane == ExportPane.Presentation ? _presentation : _layout;

    /// <summary>Why the export can't run with these settings; empty when it can.</summary>
    public virtual string QueryFailureExplanation() => _failureExplanation ?? "";

    /// <summary>Works out a layout export's pixel size; the raster formats that limit it override this.</summary>
    internal virtual void UpdateLayoutWidthHeight() { }

    /// <summary>Sets the size to the whole screen's; formats that offer it override this.</summary>
    protected virtual void ApplyFullScreenSize() { }

    /// <summary>Sets the output size, both sides at once.</summary>
    public virtual void OverrideSize(double width, double height)
    {
      _width = Math.Min(_maxWidth, width);
      _height = Math.Min(_maxHeight, height);
      if (_height > 0)
        _aspectRatio = _width / _height;
      NotifyPropertyChanged(() => Width);
      NotifyPropertyChanged(() => Height);
    }

    /// <summary>Takes the output size from the active map view's window at the export resolution.</summary>
    internal void UpdateViewersMapSize(bool notify)
    {
      var view = MapView.Active?.MapViewInternal;
      if (view == null)
        return;
      var size = view.GetViewSize();
      if (size.Width <= 0 || size.Height <= 0)
        return;
      var scale = IsVectorFormat ? 1.0 : _resolution / 96.0;
      _width = Math.Min(_maxWidth, size.Width * scale);
      _height = Math.Min(_maxHeight, size.Height * scale);
      _aspectRatio = _width / _height;
      if (notify)
      {
        NotifyPropertyChanged(() => Width);
        NotifyPropertyChanged(() => Height);
      }
    }
  }
}
