/*
 * Reads the shapes of a feature layer's rows inside QueuedTask.Run, using the layer's selection
 * and searching the whole layer only when GetSelection returns null; an empty selection yields an
 * empty list.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.InfographicPlayerControl
{
    public static class ReportPlayerControlTools
    {
        public static async Task<List<Geometry>> GetGeometriesFromLayerAsync(BasicFeatureLayer fl)
        {
            return await QueuedTask.Run(() =>
            {
                using (var sel = fl.GetSelection())
                using (var c = sel?.Search() ?? fl.Search())
                {
                    var __selFeaturesGeoms = new List<Geometry>();
                    // Comparing with true also ends the loop when no cursor was obtained.
                    while (c?.MoveNext() == true)
                    {
                        using (var f = c.Current as Feature)
                        {
                            __selFeaturesGeoms.Add(f.GetShape());
                        }
                    }

                    return __selFeaturesGeoms;
                }
            });
        }
    }
}
