using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview {
    /// <summary>
    /// The relationships of one type between the two entities of a sub-path in the preview.
    /// </summary>
    public class PathRelationshipGroup : PropertyChangedBase {

        private string _typeName;
        private bool _inSameDirectionAsPath;

        public string TypeName {
            get => _typeName;
            set => SetProperty(ref _typeName, value, () => TypeName);
        }

        /// <summary>
        /// True when the relationships go from the sub-path's origin to its destination.
        /// </summary>
        public bool InSameDirectionAsPath {
            get => _inSameDirectionAsPath;
            set => SetProperty(ref _inSameDirectionAsPath, value, () => InSameDirectionAsPath);
        }
    }
}
