using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// A share item made of several output products shown under one label; it can be shared while
    /// one of its outputs' data exists.
    /// </summary>
    internal class MultiOutputShareBaseItem : PropertyChangedBase, IShareItem, IMultiOutputShareItem
    {
        protected readonly List<IProjectOutput> _outputs = new List<IProjectOutput>();
        private bool _isSelectedForShare;
        private bool _isEnabled = true;

        /// <summary>
        /// The paths of the outputs, which together tell the item apart.
        /// </summary>
        public virtual string Id => string.Join(";", _outputs.Select(x => x.OutputPath));

        public virtual string Label => GroupingLabel;

        public string DisplayType { get; protected set; } = string.Empty;

        /// <summary>
        /// The label of the first output.
        /// </summary>
        public virtual string GroupingLabel => _outputs.FirstOrDefault()?.Label ?? string.Empty;

        public IReadOnlyList<IProjectOutput> Outputs => _outputs;

        public int OutputCount => _outputs.Count;

        /// <summary>
        /// The output whose path or name is the identifier (case ignored); null when none is.
        /// </summary>
        public IProjectOutput GetProductOutputByIdentifier(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
                return null;
            return _outputs.FirstOrDefault(x => string.Equals(x.OutputPath, id, StringComparison.OrdinalIgnoreCase)
                || string.Equals(x.OutputName, id, StringComparison.OrdinalIgnoreCase));
        }

        public event EventHandler<EventArgs> IsEnabledChanged;

        public event EventHandler<EventArgs> IsSelectedChanged;

        /// <summary>
        /// Whether the item can be shared; RefreshAsync sets it from the outputs' data.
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
            foreach (var output in _outputs)
            {
                if (output != null && await output.OutputExistsAsync())
                    return true;
            }
            return false;
        }
    }
}
