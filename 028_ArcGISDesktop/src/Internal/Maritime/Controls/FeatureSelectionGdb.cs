using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// represents a selection of a feature identified by OID in a feature class in a gdb
    /// </summary>
    class FeatureSelectionGdb : TreeViewItemBase
    {
        /// <summary>
        /// Empty rather than null until a connection string is set.
        /// </summary>
        private string _connectionString = "";

        public FeatureSelectionGdb()
        {
            // Starts expanded so the feature class groups show without a click.
            IsExpanded = true;
        }

        /// <summary>
        /// the gdb connectionString identifying the underlying gdb
        /// </summary>
        public string ConnectionString { get { return _connectionString; } set { SetProperty(ref _connectionString, value); } }

        /// <summary>
        /// a list of feature class names and the selection within the feature class
        /// </summary>
        ObservableDictionary<string, FeatureClassSelectionGroup> _selectedFeatureClasses = new ObservableDictionary<string, FeatureClassSelectionGroup>();
        /// <summary>
        /// An ObservableDictionary of  the selected features keyed by feature class name
        /// </summary>
        public ObservableDictionary<string, FeatureClassSelectionGroup> SelectedFeatureClasses
        {
            get { return _selectedFeatureClasses; }
            private set { _selectedFeatureClasses = value; }
        }

        /// <summary>
        /// adds a FeatureSelection to the required FeatureClassSelectionGroup
        /// </summary>
        /// <param name="fs"></param>
        public void AddFeatureSelection(FeatureSelection fs)
        {
            // A group is created the first time a feature class name is seen, and later features
            // with that name join the same group.
            if (!_selectedFeatureClasses.ContainsKey(fs.FeatureClassName))
            {
                _selectedFeatureClasses[fs.FeatureClassName] = new FeatureClassSelectionGroup() { FeatureClassName = fs.FeatureClassName, Parent = this };
            }

            // The feature's Parent is its class group, not this entry, so the tree nests entry,
            // class group, feature.
            fs.Parent = _selectedFeatureClasses[fs.FeatureClassName];
            _selectedFeatureClasses[fs.FeatureClassName].SelectedFeatures.Add(fs);
        }


    }
}
