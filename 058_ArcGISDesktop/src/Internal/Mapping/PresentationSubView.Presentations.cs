using System;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class PresentationSubView
  {
    private SubscriptionToken _extentToken;

    /// <summary>The engine's map viewer of the map page.</summary>
    public IMapViewer MapViewer => _viewer as IMapViewer;

    /// <summary>The presentation's view that holds this map page's view (null until it is handed over).</summary>
    public PresentationViewInternal Master { get; set; }

    /// <summary>The element that hosts the sub view's viewer (the master's host where the sub view has none of its own).</summary>
    public ViewerHost Host => ViewerHost ?? Master?.ViewerHost;

    /// <summary>Raised when the extent the map page's view shows changed.</summary>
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

    private EventHandler _extentChanged;

    /// <summary>Whether the map page's view is the one the user works in (not the presentation's view).</summary>
    public bool IsActive { get; private set; }

    /// <summary>
    /// Makes the map page's view the one the user works in (true; it takes the default mouse actions again) or hands
    /// the input back to the presentation's view (false).
    /// </summary>
    public void Activate(bool activate)
    {
      IsActive = activate;
      if (activate)
        SetDefaultMouseActions();
    }
  }
}
