/*
 * A tree node that groups the feature relationships belonging to one feature class, raising
 * property change notifications through SetProperty when either value is replaced.
 */
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Maritime.Controls
{
    class FeatureClassGroup : TreeViewItemBase
    {
        private string _featureClass;
        private ObservableCollection<FeatureRelationship> _featureRelationships;

        public string FeatureClass
        {
            get
            {
                return _featureClass;
            }

            set
            {
                SetProperty(ref _featureClass, value);
            }
        }

        /// <summary>
        /// Replacing this collection with a new instance raises a change, which is how the
        /// converter re-sorts a group in a way the UI can see.
        /// </summary>
        public ObservableCollection<FeatureRelationship> FeatureRelationships
        {
            get
            {
                return _featureRelationships;
            }

            set
            {
                SetProperty(ref _featureRelationships, value);
            }
        }
    }
}
