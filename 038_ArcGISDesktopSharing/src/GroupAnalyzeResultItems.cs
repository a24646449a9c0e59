/*
 * Bindable header for the results of one map, holding the map name, expansion, visibility and
 * selection flags and a list of result items. It starts expanded, while visibility and selection
 * start false.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;


namespace ArcGIS.Desktop.Sharing
{
    internal class GroupAnalyzeResultItems : PropertyChangedBase
    {
        #region private fields
        private bool _isExpanded;
        private bool _isVisible;
        private bool _isSelected;
        private string _mapName;
        private ObservableCollection<AnalyzeResultItems> _items;
        #endregion

        public GroupAnalyzeResultItems(string mapName)
        {
            _mapName = mapName;
            _isExpanded = true;
        }

        #region properties
        public bool IsExpandedGroup
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value, () => IsExpandedGroup);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value, () => IsVisible);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value, () => IsSelected);

        }

        public string MapName
        {
            get => _mapName;
            set => SetProperty(ref _mapName, value, () => MapName);

        }

        /// <summary>
        /// Reading creates an empty list on first use; assigning a new list replaces it and raises
        /// a change notification for Items.
        /// </summary>
        public ObservableCollection<AnalyzeResultItems> Items
        {
            get => _items ??= new ObservableCollection<AnalyzeResultItems>();
            set => SetProperty(ref _items, value, () => Items);
        }
        #endregion
    }
}
