/*
 * Root node of the association tree for one geodatabase, keyed by its connection string and
 * holding the FeatureRelationship nodes below it.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Maritime.Controls
{
    internal class GdbRelationships : TreeViewItemBase
    {
        string _connectionString;
        ObservableCollection<FeatureRelationship> _featureRelationships;

        public GdbRelationships()
        {
            // Created up front so the tree starts with an empty, bindable list rather than null.
            // The setter can still swap in another collection and notify views.
            _featureRelationships = new ObservableCollection<FeatureRelationship>();
        }

        public string ConnectionString
        {
            get
            {
                return _connectionString;
            }
            set
            {
                SetProperty(ref _connectionString, value, "ConnectionString");
            }
        }

        public ObservableCollection<FeatureRelationship> FeatureRelationships
        {
            get
            {
                return _featureRelationships;
            }
            set
            {
                SetProperty(ref _featureRelationships, value, "FeatureRelationships");
            }
        }
    }
}
