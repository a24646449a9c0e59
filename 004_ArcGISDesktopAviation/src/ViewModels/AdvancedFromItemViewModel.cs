/*
 * A bindable item with a display name and a checked flag; each setter goes through SetProperty,
 * which stores the new value and notifies bound views that the property changed.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
    class AdvancedFromItemViewModel : PropertyChangedBase
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                SetProperty(ref _name, value, () => Name);
            }
        }
        private bool _isChecked;

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                SetProperty(ref _isChecked, value, () => IsChecked);
            }
        }
    }
}
