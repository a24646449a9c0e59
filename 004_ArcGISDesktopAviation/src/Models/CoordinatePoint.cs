/*
 * Pairs a map point with an obstacle height in meters and a list of per-surface evaluation records
 * for display. The first constructor starts with an empty list. The second builds one
 * EvaluateObstacleModel for each IntersectedSurface in a Coordinate, copying the Coordinate's
 * ground Z, runway and layer sources into each record. The height is converted to the unit
 * selected on AviationModule.EvaluateObstacleVM.CurrentEvaluateObstacle only when the display
 * string is read, so Refresh must be called after that unit changes for bound views to update.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Aviation.Models
{
    internal class CoordinatePoint : ViewModelBase
    {
        private double _ObstacleHeight;
        private string _POHString;

        public CoordinatePoint(MapPoint point, double height = 0d) 
        {
            IntersectedSurfaces = new List<EvaluateObstacleModel>();

            Point = point;
            ObstacleHeight = height;
        }

        public CoordinatePoint(Coordinate coordinate ,MapPoint point)
        {
            Point = point;
            ObstacleHeight = coordinate.ObstacleHeight;
            IntersectedSurfaces = new List<EvaluateObstacleModel>();
            foreach (IntersectedSurface model in coordinate.IntersectedSurfaces)
            {
                // The penetration flag is true only for a strictly positive DeltaHeight, so a
                // surface touched exactly (delta 0) counts as not penetrated; the record gets this
                // point, not one taken from the Coordinate.
                EvaluateObstacleModel intersectedSurface = new EvaluateObstacleModel(model.IntersectedSurfaceName,model.OID, model.IntersectedElevation, coordinate.GroundZ,
                                                                                     point, coordinate.ObstacleHeight, model.DeltaHeight,
                                                                                     coordinate.RunwayDesignator, coordinate.ElevationLayerSource, coordinate.OISLayerSource,
                                                                                     model.DeltaHeight > 0d);
                IntersectedSurfaces.Add(intersectedSurface);
            }
        }

        public List<EvaluateObstacleModel> IntersectedSurfaces { get; set; }

        public MapPoint Point { get; set; }

        /// <summary>
        /// Computed from Point on every read; setting Point raises no change notification for this
        /// string.
        /// </summary>
        public string CoordinateLocation { get { return Utilities.ConversionUtils.GetCoordinateString(Point); } }

        public double ObstacleHeight
        {
            get { return _ObstacleHeight; }
            set
            {
                SetProperty(ref _ObstacleHeight, value, "ObstacleHeight");
            }
        }

        public string ObstacleHeightString
        {
            get
            {
                // Conversion happens before rounding to two decimals, and default formatting drops
                // trailing zeros, so a converted 40.5039 renders as "40.5" followed by the unit
                // string.
                return $"{Math.Round(ConvertToSelectedUnits(_ObstacleHeight), 2)} {AviationModule.EvaluateObstacleVM.CurrentEvaluateObstacle.SelectedUnitString}";
            }
            set
            {
                SetProperty(ref _POHString, value, "ObstacleHeightString");
            }
        }

        /// <summary>
        /// The ObstacleHeight setter notifies only "ObstacleHeight", so this is the only place the
        /// display string is re-announced, after a height or unit change.
        /// </summary>
        internal void Refresh()
        {
            NotifyPropertyChanged("ObstacleHeightString");
        }

        private double ConvertToSelectedUnits(double value)
        {
            return Utilities.Utils.ConvertUnits(value, ArcGIS.Core.CIM.esriUnits.esriMeters, AviationModule.EvaluateObstacleVM.CurrentEvaluateObstacle.SelectedUnit);
        }
    }
}
