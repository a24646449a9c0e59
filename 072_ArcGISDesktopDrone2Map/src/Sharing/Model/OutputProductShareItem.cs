using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// A share item made of one output product of the project: it is shown by the output's label
    /// and can be shared while the output's data exists.
    /// </summary>
    internal class OutputProductShareItem : PropertyChangedBase, IShareItem, ISingleOutputShareItem
    {
        private bool _isSelectedForShare;
        private bool _isEnabled = true;

        internal OutputProductShareItem(IProjectOutput output)
        {
            Output = output;
        }

        public IProjectOutput Output { get; }

        public virtual string Id => Output?.OutputPath ?? string.Empty;

        public virtual string Label => Output?.Label ?? string.Empty;

        public virtual string DisplayType => Output?.DataType.ToString() ?? string.Empty;

        public event EventHandler<EventArgs> IsEnabledChanged;

        public event EventHandler<EventArgs> IsSelectedChanged;

        /// <summary>
        /// Whether the item can be shared; RefreshAsync sets it from the output's data.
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

        public virtual async Task<bool> IsShareDataValidAsync()
        {
            return Output != null && await Output.OutputExistsAsync();
        }
    }
}
