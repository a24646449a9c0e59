/*
 * Pairs a map point with a dictionary of values keyed by string.
 */
using ArcGIS.Core.Geometry;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Models
{
    internal class DeleteInfoData
    {
        public MapPoint Point { get; set; }
        public Dictionary<string, object> FieldValues { get; set; }
    }
}
