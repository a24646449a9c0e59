using System;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A georeferencing session on one layer of a map view: its layer and view, the coordinate system
  /// it works in, its info text, and whether it has changes not yet saved. The kinds of session
  /// (drawings, building models) say how the coordinate system is set.
  /// </summary>
  public abstract class SessionBase : IDisposable
  {
    /// <summary>The '|'-separated values the info text is formatted from.</summary>
    protected string _sessionInfoStr = string.Empty;
    private MapViewInternal _mapView;

    internal SessionBase(Layer lyr, MapViewInternal mapView)
    {
      Layer = lyr;
      _mapView = mapView;
      _sessionInfoStr = lyr?.Name ?? string.Empty;
    }

    public Layer Layer { get; private set; }

    /// <summary>The coordinate system of the session (the layer's, once read).</summary>
    public SpatialReference SessionSR { get; set; }

    public bool SpatialReferenceMatchesMap => SessionSR != null && SpatialReference.AreEqual(SessionSR, Layer?.Map?.SpatialReference);

    /// <summary>Sessions are kept by the URI of their layer.</summary>
    public string GetSessionKey => Layer?.URI;

    public bool IsSessionDirty { get; private set; }

    public virtual string SessionInfo => _sessionInfoStr;

    public MapViewInternal GetMapView() => _mapView;

    public void SetIsSessionDirty(bool dirty) => IsSessionDirty = dirty;

    /// <summary>A closed session keeps no changes to save.</summary>
    public void ResetDirtySessionOnClose() => IsSessionDirty = false;

    /// <summary>A session ends once: a disposed one has no layer left.</summary>
    public bool ValidEndSession() => Layer != null;

    /// <summary>Sets the coordinate system of the session's layer.</summary>
    internal abstract void SetSRS();

    public void Dispose()
    {
      Layer = null;
      _mapView = null;
    }
  }
}
