using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// The view of a map control is an embedded map view: its map, flashing, zooming and drawing
  /// events are those of <see cref="MapViewInternal"/>; the control loads its content into it.
  /// </summary>
  public partial class MapControlView : MapViewInternal
  {
    private EventHandler _extentChanged;
    private ArcGIS.Core.Events.SubscriptionToken _extentToken;

    /// <summary>An embedded view (it takes no viewer id of the application's sequence) that shows nothing yet.</summary>
    public MapControlView()
      : base(-1, null, new CIMMapView(), true)
    {
    }

    /// <summary>Raised when the control starts loading new content into the view.</summary>
    public event EventHandler ContentLoadStarted;

    /// <summary>Raised when the view holds the control's new content.</summary>
    public event EventHandler ContentLoaded;

    /// <summary>Raised when the extent the view shows changed.</summary>
    public event EventHandler ViewerExtentChanged
    {
      add
      {
        _extentChanged += value;
        _extentToken ??= global::ArcGIS.Desktop.Internal.Mapping.ViewerExtentChanged.Subscribe(args =>
        {
          if (ReferenceEquals(args?.View, this))
            _extentChanged?.Invoke(this, EventArgs.Empty);
        }, true);
      }
      remove => _extentChanged -= value;
    }

    /// <summary>Whether the view's viewer is busy (drawing or working).</summary>
    public bool IsBusy => Busy;

    /// <summary>Zooms in by the fixed step.</summary>
    public void ZoomInFixed() => _viewer?.ZoominFixed(0);

    /// <summary>Zooms out by the fixed step.</summary>
    public void ZoomOutFixed() => _viewer?.ZoomoutFixed(0);

    /// <summary>Loads the control's content: its map (null for none or for a set of layers) and layer definitions.</summary>
    internal void SetContent(MapControlContent content)
    {
      ContentLoadStarted?.Invoke(this, EventArgs.Empty);
      _map = content?.Map;
      _mapURI = _map?.URI;
      LayerDefinitions = content?.LayerDefinitions;
      ContentLoaded?.Invoke(this, EventArgs.Empty);
    }
  }
}
