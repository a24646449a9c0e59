/*
 * Pairs a value string with its display label and a checked flag, each raising property-change
 * notifications.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Models
{
    public class ValueLabelInfo : PropertyChangedBase
    {
        /// <summary>
        /// New entries start checked unless a caller sets IsChecked to false.
        /// </summary>
        private bool _isChecked = true;
        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }

        private string _value;
        public string Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        private string _displayLabel;
        public string DisplayLabel
        {
            get => _displayLabel;
            set => SetProperty(ref _displayLabel, value);
        }
    }
}
