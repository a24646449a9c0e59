/*
 * A tree node that gathers the selected features of one feature class, with a link back to the
 * geodatabase node above it and an observable list of its feature entries; every setter goes
 * through SetProperty so bound views are notified of changes.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal class FeatureClassSelectionGroup : TreeViewItemBase
    {
        private FeatureSelectionGdb _parent;
        private string _featureClassName = "";
        private ObservableCollection<FeatureSelection> _selectedFeatures = new ObservableCollection<FeatureSelection>();

        /// <summary>
        /// Starts expanded so its feature entries show as soon as the node appears.
        /// </summary>
        public FeatureClassSelectionGroup()
        { this.IsExpanded = true; }

        public FeatureSelectionGdb Parent
        {
            get { return _parent; }
            set { SetProperty(ref _parent, value); }
        }

        public string FeatureClassName
        {
            get { return _featureClassName; }
            set { SetProperty(ref _featureClassName, value); }
        }

        public ObservableCollection<FeatureSelection> SelectedFeatures
        {
            get { return _selectedFeatures; }
            set { SetProperty(ref _selectedFeatures, value); }
        }
    }
}
