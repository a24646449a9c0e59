using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model
{
    /// <summary>
    /// The project's inspection features (entry points, lines and areas) shared as one hosted feature
    /// layer of its outputs.
    /// </summary>
    internal class InspectionDataShareItem : MultiOutputShareBaseItem
    {
        internal InspectionDataShareItem(IEnumerable<IProjectOutput> outputs)
        {
            _outputs.AddRange(outputs);
        }
    }
}
