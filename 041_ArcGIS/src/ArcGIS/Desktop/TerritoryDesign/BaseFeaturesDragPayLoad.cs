/*
 * Holds a pending task that yields the territory properties of the selected base features being
 * dragged.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.TerritoryDesign
{
    public class BaseFeaturesDragPayLoad
    {
        internal Task<IReadOnlyList<TerritoryProperties>> SelectedBaseFeaturesTask;
    }
}
