/*
 * Holds a named two-state item with a committed IsActive value and a pending IsEditActive value,
 * both raising change notifications. The constructor starts the two values equal, and Reset drops
 * a pending edit by copying the committed value back.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public class AddRemoveToggleItem : ViewModelBase
    {
        public AddRemoveToggleItem(string name,
                                   bool isActive)
        {
            Name = name;
            IsActive = isActive;
            IsEditActive = IsActive;
        }

        public string Name
        {
            get;
        }

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value, () => IsActive);
        }
        private bool _isActive = false;

        public bool IsEditActive
        {
            get => _isEditActive;
            set => SetProperty(ref _isEditActive, value, () => IsEditActive);
        }
        private bool _isEditActive = false;

        internal void Reset()
        {
            // After this call IsActive equals IsEditActive, so a container's change-set query no
            // longer counts this item.
            IsEditActive = IsActive;
        }
    }
}
