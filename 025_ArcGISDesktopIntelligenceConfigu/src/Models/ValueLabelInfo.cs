using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    /// <summary>
    /// Pairs a code value with its display label for checkable lists.
    /// </summary>
    public class ValueLabelInfo : PropertyChangedBase
    {
        /// <summary>
        /// New items start checked.
        /// </summary>
        private bool _isChecked = true;
        /// <summary>
        /// Whether this item is checked
        /// </summary>
        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }

        private string _value;
        /// <summary>
        /// This item's code value
        /// </summary>
        public string Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        private string _displayLabel;
        /// <summary>
        /// This item's display label
        /// </summary>
        public string DisplayLabel
        {
            get => _displayLabel;
            set => SetProperty(ref _displayLabel, value);
        }
    }
}
