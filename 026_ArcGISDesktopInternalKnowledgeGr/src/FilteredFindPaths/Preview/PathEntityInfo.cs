using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview {
    /// <summary>
    /// An entity at one end of a path or sub-path in the preview, shown by its display name.
    /// </summary>
    public class PathEntityInfo : PropertyChangedBase {

        private string _displayName;

        public string DisplayName {
            get => _displayName;
            set => SetProperty(ref _displayName, value, () => DisplayName);
        }
    }
}
