using System;
using ArcGIS.Core.Internal.Data.Knowledge.Analytics;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview {
    /// <summary>
    /// The paths that a preview run of filtered find paths found: their entities and relationships,
    /// which a later run takes as its result instead of querying again.
    /// </summary>
    public class PreviewInfo {

        private PathsEntitiesAndRelationshipsInternal? _paths;

        public PreviewInfo(PathsEntitiesAndRelationshipsInternal paths) {
            _paths = paths;
        }

        public PathsEntitiesAndRelationshipsInternal ToPathsEntitiesAndRelationships() =>
            _paths ?? throw new InvalidOperationException("The preview was uninitialized.");

        /// <summary>Drops the found paths when the configuration takes another preview.</summary>
        public void Uninitialize() {
            _paths = null;
        }
    }
}
