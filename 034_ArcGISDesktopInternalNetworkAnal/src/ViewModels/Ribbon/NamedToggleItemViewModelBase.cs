/*
 * A named tri-state toggle item: IsActive holds the current choice and WasActive the last state
 * loaded. Comparing the two tells callers whether the item was edited.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    public class NamedToggleItemViewModelBase : ViewModelBase
    {
        /// <summary>
        /// WasActive and IsActive start equal, so a new item is not dirty.
        /// </summary>
        public NamedToggleItemViewModelBase(string name, bool? isActive, bool isReadOnly) : base()
        {
            Name = name;
            WasActive = isActive;
            IsActive = isActive;
            IsReadOnly = isReadOnly;
        }

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private bool? _isActive;
        public bool? IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        private bool? _wasActive;
        public bool? WasActive
        {
            get => _wasActive;
            set => SetProperty(ref _wasActive, value);
        }

        private bool _isReadOnly;
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => SetProperty(ref _isReadOnly, value);
        }

        /// <summary>
        /// This is a nullable comparison, so null against null counts as clean, while null against
        /// false or true counts as dirty.
        /// </summary>
        public bool IsDirty => IsActive != WasActive;
    }
}
