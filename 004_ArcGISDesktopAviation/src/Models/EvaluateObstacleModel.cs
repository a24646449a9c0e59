/*
 * Records one obstacle's intersection with one surface, holding raw values in meters and display
 * strings converted to the unit currently selected on
 * AviationModule.EvaluateObstacleVM.CurrentEvaluateObstacle. The full constructor copies the input
 * point with its Z replaced by the intersected height, so MapPoint marks the spot on the surface
 * rather than the obstacle's own point. The display strings are recomputed on each read. Refresh
 * raises change notifications for all four so bound views re-read them after the unit changes.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation.Models
{
    public class EvaluateObstacleModel : ViewModelBase, IIntersectedSurface
    {
        private double _IntersectedHeight;
        private double _GroundZ;
        private double _ObstacleHeight;
        private double _DeltaHeight;
        private string _IHString;
        private string _GZString;
        private string _OHString;
        private string _DHString;

        /// <summary>
        /// MapPoint stays null here; its setter is private and only the other constructor assigns
        /// it.
        /// </summary>
        public EvaluateObstacleModel()
        {
            IntersectedSurfaceName = string.Empty;
            OID = 0;
            _IntersectedHeight = 0;
            _GroundZ = 0;
            _ObstacleHeight = 0;
            _DeltaHeight = 0;
            MapPoint = null;
            RunwayDesignator = string.Empty;
            ElevationLayerSource = string.Empty;
            OISLayerSource = string.Empty;
            IsPenetrate = false;
        }

        public EvaluateObstacleModel(string intersectedSurface, long oid,  double intersectedHeight, double groundZ, MapPoint mapPoint, double obstacleHeight, double deltaHeight,
                                   string runwayDesignator, string elevationLayerSource, string oisLayerSource , bool IsPenetrate)
        {
            // Coordinate3D is a value type, so curCoord is a copy and changing its Z leaves the
            // caller's mapPoint unchanged; mapPoint must not be null.
            Coordinate3D curCoord = mapPoint.Coordinate3D;
            curCoord.Z = System.Convert.ToDouble(intersectedHeight);

            // The new point keeps the input point's spatial reference, so only Z differs from the
            // input point.
            MapPoint newPoint = MapPointBuilder.CreateMapPoint(curCoord, mapPoint.SpatialReference);

            IntersectedSurfaceName = intersectedSurface;
            OID = oid;
            _IntersectedHeight = intersectedHeight;
            _GroundZ = groundZ;
            _ObstacleHeight = obstacleHeight;
            _DeltaHeight = deltaHeight;
            MapPoint = newPoint;
            RunwayDesignator = runwayDesignator;
            OISLayerSource = oisLayerSource;
            ElevationLayerSource = elevationLayerSource;
            this.IsPenetrate = IsPenetrate;
           
        }

        public string IntersectedSurfaceName { get; set; }

        public long OID { get; set; }

        /// <summary>
        /// Neither constructor sets this, so it stays 0 unless a caller assigns it, whereas
        /// IntersectedHeight is filled by the constructor.
        /// </summary>
        public double IntersectedElevation { get; set; }
        /// <summary>
        /// Read-only from outside; only the constructors set the backing field.
        /// </summary>
        public double IntersectedHeight { get { return _IntersectedHeight; } }

        public double GroundZ { get { return _GroundZ; }} 

        public double ObstacleHeight
        {
            get { return _ObstacleHeight; }
            set { _ObstacleHeight = value; }
        }

        public double DeltaHeight
        {
            get { return _DeltaHeight; }
            set { _DeltaHeight = value; }
        }

        public MapPoint MapPoint { get; private set; }

        public string RunwayDesignator { get; set; }

        public string ElevationLayerSource { get; set; }

        public string OISLayerSource { get; set; }

        public bool IsPenetrate { get; set; }

        public string IHString
        {
            get { return $"{ConvertToSelectedUnits(_IntersectedHeight)} {AviationModule.EvaluateObstacleVM.CurrentEvaluateObstacle.SelectedUnitString}"; }
            set
            {
                SetProperty(ref _IHString, value, "IHString");
            }
        }

        public string GZString
        {
            get { return $"{ConvertToSelectedUnits(_GroundZ)} {AviationModule.EvaluateObstacleVM.CurrentEvaluateObstacle.SelectedUnitString}"; }
            set
            {
                SetProperty(ref _GZString, value, "GZString");
            }
        }

        public string OHString
        {
            // Shows the obstacle top as height above ground plus ground elevation, so a 15 m
            // obstacle on 120 m ground displays 135 m converted; unlike CoordinatePoint, no
            // rounding is applied.
            get { return $"{ConvertToSelectedUnits(_ObstacleHeight + _GroundZ)} {AviationModule.EvaluateObstacleVM.CurrentEvaluateObstacle.SelectedUnitString}"; }
            set
            {
                SetProperty(ref _OHString, value, "OHString");
            }
        }

        public string DHString
        {
            get { return $"{ConvertToSelectedUnits(_DeltaHeight)} {AviationModule.EvaluateObstacleVM.CurrentEvaluateObstacle.SelectedUnitString}"; }
            set
            {
                SetProperty(ref _DHString, value, "DHString");
            }
        }

        private double ConvertToSelectedUnits(double value)
        {
            return Utilities.Utils.ConvertUnits(value, ArcGIS.Core.CIM.esriUnits.esriMeters, AviationModule.EvaluateObstacleVM.CurrentEvaluateObstacle.SelectedUnit);
        }

        /// <summary>
        /// Needed because none of the raw-value setters notify these strings, so a unit or value
        /// change is not shown until this runs.
        /// </summary>
        internal void Refresh()
        {
            NotifyPropertyChanged("IHString");
            NotifyPropertyChanged("GZString");
            NotifyPropertyChanged("OHString");
            NotifyPropertyChanged("DHString");
        }
    }
}
