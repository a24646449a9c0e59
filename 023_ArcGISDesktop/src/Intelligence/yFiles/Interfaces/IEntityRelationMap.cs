using ArcGIS.Desktop.Intelligence.yFiles.Models;

namespace ArcGIS.Desktop.Intelligence.yFiles.Interfaces
{
    /// <summary>
    /// Read-only view of how two entity source maps are linked through their backing fields.
    /// </summary>
    internal interface IEntityRelationMap : IModelWithMapBase, IUri
    {
        string Name { get; }

        string EntitySourceMapSourceUri { get; }

        string EntitySourceMapSourceBackingFieldName { get; }

        string EntitySourceMapTargetUri { get; }

        string EntitySourceMapTargetBackingFieldName { get; }

        EdgeSettings EdgeSettings { get; }

        EdgeLabelSettings EdgeLabelSettings { get; }
    }
}
