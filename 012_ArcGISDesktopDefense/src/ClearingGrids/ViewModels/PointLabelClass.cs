/*
 * Holds a map point with its label text and an optional reference point; the label is either taken
 * from an MGRS coordinate's string form or given directly.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Editing;

namespace ArcGIS.Desktop.Defense.ClearingGrids.ViewModels
{
    internal class PointLabelClass
    {
        public PointLabelClass(CoordinateMGRS coordinateMGRS, MapPoint point, MapPoint refPoint = null)
        {
            CoordinateMGRS = coordinateMGRS;
            // A null coordinate leaves the label null instead of throwing, through the
            // null-conditional call.
            LabelString = CoordinateMGRS?.ToString();
            Point = point;
            RefPoint = refPoint;
        }

        public PointLabelClass(string labelString, MapPoint point, MapPoint refPoint = null)
        {
            // This constructor leaves CoordinateMGRS unset, so code reading it must allow for
            // null.
            LabelString = labelString;
            Point = point;
            RefPoint = refPoint;
        }
        public CoordinateMGRS CoordinateMGRS { get; set; }
        public string LabelString { get; set; }
        public MapPoint Point { get; set; }

        /// <summary>
        /// Neither constructor sets EndPoint; it stays null until assigned.
        /// </summary>
        public MapPoint EndPoint { get; set;}
        public MapPoint RefPoint { get; set; }
    }
}
