using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Defense.Common.Enums;
using ArcGIS.Desktop.Defense.DistanceAndDirection.Enums;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Defense.DistanceAndDirection.ViewModels
{
    /// <summary>
    /// A sector from a start point, swept clockwise from the start angle to the end angle: a fan
    /// between the minimum and maximum distance, a wedge from the point, or the outer arc alone.
    /// </summary>
    internal class SectorsViewModel : DistanceAndDirectionViewModelBase
    {
        public SectorTypes SectorType { get; set; } = SectorTypes.Fan;
        public AngularTypes SelectedAngleType { get; set; } = AngularTypes.Degrees;
        /// <summary>In LineDistanceType.</summary>
        public double MinimumDistance { get; set; }
        public double MaximumDistance { get; set; }
        /// <summary>In SelectedAngleType, clockwise from north.</summary>
        public string HorizontalStartAngleStr { get; set; }
        public string HorizontalEndAngleStr { get; set; }

        /// <summary>Builds the sector, stores it as a feature and returns it.</summary>
        public async Task<Geometry> CreateSectorsAsync()
        {
            double start = ToDegrees(ParseDouble(HorizontalStartAngleStr), SelectedAngleType);
            double end = ToDegrees(ParseDouble(HorizontalEndAngleStr), SelectedAngleType);
            if (double.IsNaN(start) || double.IsNaN(end))
                throw new ArgumentException(Properties.Resources.AEInvalidInput);
            double sweep = ((end - start) % 360 + 360) % 360;
            if (sweep == 0)
                sweep = 360;
            Geometry sector = await QueuedTask.Run(() =>
            {
                var outer = Arc(ToMeters(MaximumDistance), start, sweep);
                if (SectorType == SectorTypes.Arc)
                    return (Geometry)PolylineBuilderEx.CreatePolyline(outer, Point1.SpatialReference);
                var points = new List<MapPoint>(outer);
                if (SectorType == SectorTypes.Fan && MinimumDistance > 0)
                    points.AddRange(Arc(ToMeters(MinimumDistance), start, sweep).AsEnumerable().Reverse());
                else
                    points.Insert(0, Point1);
                return PolygonBuilderEx.CreatePolygon(points, Point1.SpatialReference);
            });
            await AddFeatureAsync(sector);
            return sector;
        }

        /// <summary>The points of the arc at the distance in meters, one a degree at least.</summary>
        private List<MapPoint> Arc(double meters, double start, double sweep)
        {
            int steps = Math.Max(2, (int)Math.Ceiling(sweep));
            return Enumerable.Range(0, steps + 1).Select(i => MovePoint(Point1, meters, start + sweep * i / steps)).ToList();
        }
    }
}
