using ArcGIS.Desktop.Intelligence.yFiles.Models;

namespace ArcGIS.Desktop.Intelligence.yFiles.Interfaces
{
    /// <summary>
    /// Read-only view of how one layer's features become link chart entities.
    /// </summary>
    internal interface IEntitySourceMap : IModelWithMapAndLayerBase, IUri
    {
        string Name { get; }

        string KeyFieldName { get; }

        string LabelFieldName { get; }

        bool SquashDuplicates { get; }

        bool IsNonSpatial { get; }

        NodeSettings NodeSettings { get; }

        NodeLabelSettings NodeLabelSettings { get; }
    }
}
