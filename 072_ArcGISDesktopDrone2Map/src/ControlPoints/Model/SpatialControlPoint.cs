using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Drone2Map.Util;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
  /// <summary>
  /// Holds a point as latitude, longitude and elevation in SpatialReference, and caches MapPoint
  /// built from them plus a WGS84 copy; any change to those inputs drops both cached points.
  /// </summary>
  internal abstract class SpatialControlPoint : ControlPoint
  {
    /// <summary>
    /// Derived from the same coordinates as _mapPoint, so it is cleared whenever MapPoint is
    /// assigned.
    /// </summary>
    private MapPoint _wgs84MapPoint;
    private MapPoint _mapPoint;

    /// <summary>
    /// The spatial reference of this ground control point
    /// </summary>
    [JsonConverter(typeof(Json.Converters.SpatialReferenceJsonConverter)), JsonProperty(PropertyName = "sr")]
    public SpatialReference SpatialReference;

    /// <summary>Residual X. If null, there is no residual.</summary>
    private double? _dx = null;

    /// <summary>Residual Y. If null, there is no residual.</summary>
    private double? _dy = null;

    /// <summary>Residual Z. If null, there is no residual.</summary>
    private double? _dz = null;

    private double _elevation = 0d;
    private double _longitude = 0d;
    private double _latitude = 0d;

    /// <summary>Create a ground control point with the specified paramaters.</summary>
    /// <param name="lat">Latitude</param>
    /// <param name="lon">Longitude</param>
    /// <param name="altitude">Altitude</param>
    /// <param name="sr">Spatial reference of lat/lon</param>
    internal SpatialControlPoint(double lat = 0d, double lon = 0d, double altitude = 0d, SpatialReference sr = null)
              : this(lat, lon, sr)
    {
      // Elevation is set after SetCoordinate, and its setter clears the cached point again.
      Elevation = altitude;
    }

    internal SpatialControlPoint(double lat, double lon, SpatialReference sr = null)
    {
      SetCoordinate(lat, lon, sr);
    }

    protected MapPoint MapPoint
    {
      get
      {
        return _mapPoint;
      }
      set
      {
        _mapPoint = value;
        // Assigning null here is how coordinate setters invalidate both caches at once.
        _wgs84MapPoint = null;
      }
    }

    /// <summary>The absoute of Dx. Returns null if Dx is null.</summary>
    [JsonIgnore]
    public double? AbsDx
    {
      get
      {
        return Dx is null ? null : Math.Abs(Dx.GetValueOrDefault());
      }
    }

    /// <summary>The absoute of Dy. Returns null if Dy is null.</summary>
    [JsonIgnore]
    public double? AbsDy
    {
      get
      {
        return Dy is null ? null : Math.Abs(Dy.GetValueOrDefault());
      }
    }

    /// <summary>The absoute of Dz. Returns null if Dz is null.</summary>
    [JsonIgnore]
    public double? AbsDz
    {
      get
      {
        return Dz is null ? null : Math.Abs(Dz.GetValueOrDefault());
      }
    }

    /// <summary>True if any of the residuals has a value.</summary>
    [JsonIgnore]
    internal bool HasResidual
    {
      get
      {
        return _dx.HasValue || _dy.HasValue || _dz.HasValue;
      }
    }

    [JsonProperty("slnState")]
    internal ControlSolutionState SolutionState { get; set; }

    [JsonIgnore]
    internal double ReprojectionError
    {
      get
      {
        // Missing residuals count as 0 but the divisor stays 3, so dx=0.6, dy=0.3 and dz=null give
        // 0.3.
        return ((_dx.GetValueOrDefault(0d) + _dy.GetValueOrDefault(0d) + _dz.GetValueOrDefault(0d)) / 3.0d);
      }
    }

    /// <summary>Spatial Residual X. If null, there is no residual.</summary>
    [JsonProperty("dx")]
    public double? Dx
    {
      get { return _dx; }
      set
      {
        SetProperty(ref _dx, value);
        // HasResidual is computed from the residuals, so it needs its own change notification.
        NotifyPropertyChanged("HasResidual");
      }
    }

    /// <summary>Spatial Residual Y. If null, there is no residual.</summary>
    [JsonProperty("dy")]
    public double? Dy
    {
      get { return _dy; }
      set
      {
        SetProperty(ref _dy, value);
        NotifyPropertyChanged("HasResidual");
      }
    }

    /// <summary>Spatial Residual Z. If null, there is no residual.</summary>
    [JsonProperty("dz")]
    public double? Dz
    {
      get { return _dz; }
      set
      {
        SetProperty(ref _dz, value);
        NotifyPropertyChanged("HasResidual");
      }
    }

    /// <summary>Clear the values for the residuals.</summary>
    internal void ClearResidual()
    {
      // Fields are set directly, so each affected property is notified by hand below.
      _dx = _dy = _dz = null;
      NotifyPropertyChanged("Dx");
      NotifyPropertyChanged("Dy");
      NotifyPropertyChanged("Dz");
      NotifyPropertyChanged("HasResidual");
    }

    /// <summary>Altitude of the ground control point in meters.</summary>
    [JsonProperty(PropertyName = "ele")]
    public double Elevation
    {
      get { return _elevation; }
      set
      {
        SetProperty(ref _elevation, value);
        MapPoint = null;
      }
    }

    /// <summary>Longitude of the ground control point. Westward values are negative.</summary>
    [JsonProperty(PropertyName = "lon")]
    public double Longitude
    {
      get { return _longitude; }
      protected set
      {
        SetProperty(ref _longitude, value);
        MapPoint = null;
      }
    }

    /// <summary>Latitude of the ground control point. Southward values are negative.</summary>
    [JsonProperty(PropertyName = "lat")]
    public double Latitude
    {
      get { return _latitude; }
      protected set
      {
        SetProperty(ref _latitude, value);
        MapPoint = null;
      }
    }

    /// <summary>Projects lat/lons to the desired SpatialReference.</summary>
    /// <remarks>Upon success SpatialReference property will bet set to the value of sr.</remarks>
    /// <param name="sr">Desired projection.</param>
    /// <returns>True if lat/lons of this object are in the requseted projection (sr).</returns>
    public Task<bool> ProjectAsync(SpatialReference sr)
    {
      // Must run on the worker thread; all the work is done synchronously and the returned task is
      // already completed.
      Drone2MapModule.EnsureWorkerThread();
      if (sr is null)
      {
        return Task.FromResult(false);
      }

      try
      {
        // project this GroundControlPoint to the request spatialReference
        if (!SpatialReference.AreEqual(sr, SpatialReference, false))
        {
          try
          {
            // Built from the current fields in the current reference before any field is
            // overwritten.
            var point = MapPointBuilder.CreateMapPoint(_longitude, _latitude, _elevation, SpatialReference) as MapPoint;
            var tfs = CoordinateSystemUtils.Instance.GetTransformations(SpatialReference, sr);

            // The first available transformation is preferred; without one a plain projection is
            // used.
            if ((tfs is not null) && (tfs.Count > 0))
            {
              if (GeometryEngine.Instance.ProjectEx(point, tfs[0]) is not MapPoint projected)
              {
                return Task.FromResult(false);
              }
              point = projected;
            }
            else
            {
              if (GeometryEngine.Instance.Project(point, sr) is not MapPoint projected)
              {
                return Task.FromResult(false);
              }
              point = projected;
            }

            // A NaN coordinate fails the projection.
            if (double.IsNaN(point.Y))
            {
              Logging.Drone2MapLogger.Error($"NaN in project latitude for {Name}. Attempted to project {sr.Name} to {SpatialReference.Name}", nameof(ProjectAsync), nameof(ControlPoint));
              return Task.FromResult(false);
            }
            // Fields are written directly, without change notification; assigning MapPoint below
            // replaces the cache instead.
            _latitude = point.Y;

            if (double.IsNaN(point.X))
            {
              Logging.Drone2MapLogger.Error($"NaN in project longitude for {Name}. Attempted to project {sr.Name} to {SpatialReference.Name}", nameof(ProjectAsync), nameof(ControlPoint));
              return Task.FromResult(false);
            }
            _longitude = point.X;
            SpatialReference = sr;
            // The projected point becomes the cached point, and the setter clears the WGS84 copy.
            MapPoint = point;
            return Task.FromResult(true);
          }
          catch { /* couldn't project */ }
          // Any exception while building or projecting the point gives false without logging.
          return Task.FromResult(false);
        }
        else
        {
          // already in the right projection
          return Task.FromResult(true);
        }
      }
      catch (Exception ex)
      {
        // Reached only by errors outside the inner try, such as the reference comparison.
        Logging.Drone2MapLogger.Error($"Could not project ground control point", nameof(GroundControlPoint), nameof(ProjectAsync));
        Logging.Drone2MapLogger.Error(ex, nameof(ProjectAsync), nameof(ControlPoint));
      }
      return Task.FromResult(false);
    }

    /// <summary>
    /// Values are taken as already in sr and are not reprojected; a null sr keeps the current
    /// SpatialReference.
    /// </summary>
    public void SetCoordinate(double lat, double lon, SpatialReference sr = null)
    {
      Latitude = lat;
      Longitude = lon;

      if (sr is not null)
      {
        SpatialReference = sr;
      }

      // Clears again after SpatialReference may have changed, so no cached point refers to the old
      // reference.
      MapPoint = null;
    }

    public async Task<MapPoint> GetMapPointAsync()
    {
      // Built once and reused until coordinates, elevation or reference change.
      return MapPoint ??= await CreateMapPointAsync();
    }

    public async Task<MapPoint> GetWgs84MapPointAsync()
    {
      return _wgs84MapPoint ??= await CreateMapPointAsync(SpatialReferences.WGS84);
    }

    private Task<MapPoint> CreateMapPointAsync(SpatialReference sr = null)
    {
      MapPoint mapPoint = MapPointBuilder.CreateMapPoint(_longitude, _latitude, _elevation, SpatialReference);

      // Projects without a datum transformation, unlike ProjectAsync; the result is null if the
      // projection is not a MapPoint.
      if ((sr is not null) && !SpatialReference.AreEqual(sr, SpatialReference, false))
      {
        mapPoint = GeometryEngine.Instance.Project(mapPoint, sr) as MapPoint;
      }

      return Task.FromResult(mapPoint);
    }
  }
}
