/*
 * A view model for one sub-path in the filtered find-paths preview: an origin and destination
 * entity that notify on every set, and a live collection of relationship groups between them.
 * Initialize checks the group count only when called, so groups added afterwards do not cause a
 * sort.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview {
    public class SubPathInfo : PropertyChangedBase, ISupportOriginDestinationEntity {

        ObservableCollection<PathRelationshipGroup> _relationshipGroups = new ObservableCollection<PathRelationshipGroup>();

        private PathEntityInfo _originEntity;
        private PathEntityInfo _destinationEntity;

        public void Initialize() {
            // Sorts the default collection view, not the collection itself; descending on a bool
            // puts groups running in the path's direction first, and each call appends another
            // SortDescription.
            if(_relationshipGroups.Count >= 2) {
                CollectionViewSource.GetDefaultView(_relationshipGroups).SortDescriptions.Add(new SortDescription(nameof(PathRelationshipGroup.InSameDirectionAsPath), ListSortDirection.Descending));
            }
        }

        public PathEntityInfo OriginEntity {
            get => _originEntity;
            set {
                _originEntity = value;
                NotifyPropertyChanged(nameof(OriginEntity));
            }
        }

        public PathEntityInfo DestinationEntity {
            get => _destinationEntity;
            set {
                _destinationEntity = value;
                NotifyPropertyChanged(nameof(DestinationEntity));
            }
        }

        public ObservableCollection<PathRelationshipGroup> RelationshipGroups => _relationshipGroups;

    }
}
