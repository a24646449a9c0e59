using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
  /// <summary>
  /// Base of the raster formats that can place their image on the map: a world file, and on a layout
  /// the map frame whose map the image is placed on.
  /// </summary>
  internal abstract class GeoExportPlugInVMBase : ExportDockPanePlugInVMBase
  {
    private bool _hasWorldFile;
    private string _mapFrameName = "";
    private int _threshold = 128;

    /// <summary>The names of the layout's map frames.</summary>
    public List<string> MapFrames =>
      _layout?.GetElementsAsFlattenedList().OfType<MapFrame>().Select(frame => frame.Name).ToList() ?? new List<string>();

    public string MapFrameName
    {
      get => _mapFrameName;
      set { if (SetProperty(ref _mapFrameName, value, () => MapFrameName) && _initialized) IsModified = true; }
    }

    public bool HasWorldFile
    {
      get => _hasWorldFile;
      set { if (SetProperty(ref _hasWorldFile, value, () => HasWorldFile)) IsModified = true; }
    }

    /// <summary>The brightness (0 to 255) below which a pixel is black in a one-bit image.</summary>
    public int Threshold
    {
      get => _threshold;
      set { if (SetProperty(ref _threshold, value, () => Threshold)) IsModified = true; }
    }

    /// <summary>A map view's image is placed when its map is 2D; a layout's when it has a map frame.</summary>
    public bool IsWorldFileEnabled =>
      _activePane == ExportPane.Map ? !(_map?.IsScene ?? false)
      : _activePane == ExportPane.Layout && MapFrames.Count > 0;

    public bool IsMapFrameComboEnabled => _activePane == ExportPane.Layout && MapFrames.Count > 0;

    /// <summary>
    /// Keeps the chosen map frame while the layout still has it, else takes the preferred one, else the
    /// layout's first (none when it has no map frame).
    /// </summary>
    protected void ChooseMapFrame(string preferred)
    {
      var frames = MapFrames;
      if (!string.IsNullOrEmpty(_mapFrameName) && frames.Contains(_mapFrameName))
        return;
      MapFrameName = !string.IsNullOrEmpty(preferred) && frames.Contains(preferred) ? preferred : frames.FirstOrDefault() ?? "";
      NotifyPropertyChanged(() => MapFrames);
    }

    /// <summary>
    /// The refresh the raster formats share: a map view's size, or a layout's resolution (300 dpi when no
    /// settings are saved) and map frame; load reads the format's own saved settings.
    /// </summary>
    protected void RefreshGeo(ExportPane exportPane, bool initialize, ExportFormat exportSettings, Action<ExportFormat> load)
    {
      _activePane = exportPane;
      _initialized = false;
      if (exportPane == ExportPane.Map)
      {
        if (initialize && exportSettings != null)
          load(exportSettings);
        if (_map?.IsScene ?? false)
          HasWorldFile = false;
      }
      else if (exportPane == ExportPane.Layout)
      {
        if (initialize)
        {
          Resolution = exportSettings?.Resolution ?? 300;
          if (exportSettings != null)
            load(exportSettings);
        }
        if (_layout != null)
        {
          ChooseMapFrame("");
          Connect();
        }
        else
          Resolution = _layoutResolution;
      }
      foreach (var name in new[] { "Units", "LockAspectRatio", "AspectRatioEnabled", "Width", "Height", "Resolution", "CanPreview", "MapFrameName",
        "ExportMap", "ResolutionTooltip", "IsWorldFileEnabled", "IsMapFrameComboEnabled", "HasWorldFile", "IsColorManagementEnabled" })
        NotifyPropertyChanged(name);
      _initialized = true;
    }

    internal override void _layout_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName != "Elements")
        return;
      NotifyPropertyChanged(() => IsWorldFileEnabled);
      NotifyPropertyChanged(() => IsMapFrameComboEnabled);
      ChooseMapFrame(_mapFrameName);
    }

    protected void OnActiveLayoutChanged(LayoutViewEventArgs args)
    {
      SetLayout(args?.LayoutView?.Layout);
      if (_activePane != ExportPane.Layout)
        return;
      _mapFrameName = "";
      ChooseMapFrame("");
      NotifyPropertyChanged(() => IsWorldFileEnabled);
      NotifyPropertyChanged(() => IsMapFrameComboEnabled);
    }
  }
}
