using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// What share items have in common: they are enabled while their data can be shared, and a
    /// disabled item is unselected.
    /// </summary>
    internal abstract class ShareItemBase : PropertyChangedBase, IShareItem
    {
        private bool _isSelectedForShare;
        private bool _isEnabled = true;

        public abstract string Id { get; }

        /// <summary>
        /// The item's name; items that name themselves override the getter.
        /// </summary>
        public virtual string Label { get; protected set; } = string.Empty;

        public string DisplayType { get; protected set; } = string.Empty;

        public event EventHandler<EventArgs> IsEnabledChanged;

        public event EventHandler<EventArgs> IsSelectedChanged;

        /// <summary>
        /// Whether the item can be shared; RefreshAsync sets it from the item's data.
        /// </summary>
        public bool IsEnabled
        {
            get => _isEnabled;
            private set
            {
                if (SetProperty(ref _isEnabled, value))
                    IsEnabledChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsSelectedForShare
        {
            get => _isSelectedForShare;
            set
            {
                if (SetProperty(ref _isSelectedForShare, value))
                    IsSelectedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Enables the item while its data can be shared; a disabled item is unselected.
        /// </summary>
        public async Task RefreshAsync()
        {
            IsEnabled = await IsShareDataValidAsync();
            if (!IsEnabled)
                IsSelectedForShare = false;
        }

        public abstract Task<bool> IsShareDataValidAsync();
    }
}
