using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model
{
    /// <summary>
    /// The project's map notes shared as one hosted feature layer of its outputs.
    /// </summary>
    internal class MapNotesShareItem : MultiOutputShareBaseItem
    {
        internal MapNotesShareItem(IEnumerable<IProjectOutput> outputs)
        {
            _outputs.AddRange(outputs);
        }
    }
}
