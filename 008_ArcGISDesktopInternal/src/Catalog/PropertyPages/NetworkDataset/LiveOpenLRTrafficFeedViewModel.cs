/*
 * Holds one live OpenLR traffic feed entry for a network dataset property page: its category,
 * checked state, name and ID. Each setter goes through ViewModelBase.SetProperty, which stores the
 * value and raises change notification so bound controls update.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal sealed class LiveOpenLRTrafficFeedViewModel : ViewModelBase
    {
        /// <summary>
        /// Reads as UnknownService until a category is assigned.
        /// </summary>
        private LiveOpenLRTrafficFeedCategory _category = LiveOpenLRTrafficFeedCategory.UnknownService;
        private bool _isChecked;
        private string _name;
        private string _id;

        public LiveOpenLRTrafficFeedCategory Category
        {
            get => _category;
            set => SetProperty(ref _category, value, nameof(Category));
        }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value, nameof(IsChecked));
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value, nameof(Name));
        }

        public string ID
        {
            get => _id;
            set => SetProperty(ref _id, value, nameof(ID));
        }
    }
}
