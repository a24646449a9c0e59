using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview {
    /// <summary>
    /// A node of the path preview tree. The top of the tree is a root with neither end entity set;
    /// under it each root path between two entities holds its sub-paths, which are leaves.
    /// </summary>
    public class PathInfo : SubPathInfo {

        private bool _isExpanded;

        /// <summary>
        /// True for the top of the tree and the paths under it; sub-paths are not roots.
        /// </summary>
        public bool IsRoot { get; set; }

        public List<PathInfo> SubPaths { get; set; } = new List<PathInfo>();

        /// <summary>
        /// The sub-paths as last handed to the tree, after sorting and filtering.
        /// </summary>
        public List<PathInfo> ChildView { get; set; }

        public int PathsCount { get; set; }

        public double MinCost { get; set; }

        public string OriginEntityFormatted => OriginEntity?.DisplayName ?? string.Empty;

        public string DestinationEntityFormatted => DestinationEntity?.DisplayName ?? string.Empty;

        public bool IsExpanded {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value, () => IsExpanded);
        }
    }
}
