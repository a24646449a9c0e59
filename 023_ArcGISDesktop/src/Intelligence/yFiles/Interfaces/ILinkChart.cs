using ArcGIS.Desktop.Intelligence.yFiles.Models;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Intelligence.yFiles.Interfaces
{
    /// <summary>
    /// Read-only view of a link chart's saved model: its entity and relation maps and its graph.
    /// </summary>
    internal interface ILinkChart : IModelWithMapBase, IUri
    {
        ConcurrentDictionary<string, EntitySourceMap> EntitySourceMaps { get; }

        ConcurrentDictionary<string, EntityRelationMap> EntityRelationMaps { get; }

        ConcurrentDictionary<string, List<string>> LayerUri2BackingFieldNames { get; }

        string LayoutName { get; }

        string GraphML { get; }

        string GraphMLUri { get; }

        string Name { get; }
    }
}
