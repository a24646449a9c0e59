using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    /// <summary>
    /// State shared by the sort and filter entries of the catalog dataset lists: a title and a
    /// check state whose change is raised to the entry's IsCheckedChanged handlers.
    /// </summary>
    internal abstract class SortFilterEntryBase : PropertyChangedBase
    {
        private string _title;
        private bool _isChecked;

        /// <summary>
        /// Raised after IsChecked takes a new value; setting the same value raises nothing.
        /// </summary>
        public event EventHandler<EventArgs> IsCheckedChanged;

        protected SortFilterEntryBase()
        {
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                if (SetProperty(ref _isChecked, value))
                {
                    IsCheckedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// An entry of the list that sorts and filters the catalog dataset's items.
    /// </summary>
    internal interface ICatalogItemSortFilterEntry
    {
        string Title { get; }

        bool IsChecked { get; set; }
    }

    /// <summary>
    /// An entry of the list that sorts and filters the items to share.
    /// </summary>
    internal interface IShareItemSortFilterEntry
    {
        string Title { get; }

        bool IsChecked { get; set; }
    }
}
