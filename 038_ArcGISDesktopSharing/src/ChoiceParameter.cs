/*
 * Holds one named string choice for a bound view, raising change notifications through the base
 * class's SetProperty for each settable property, while IsRepeat is fixed once the object is
 * built.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
    internal class ChoiceParameter : ViewModelBase
    {

        public ChoiceParameter(string name, string value, bool isdefault, bool isRepeat = false)
        {
            this.Name = name;
            this.Value = value;
            this.IsDefault = isdefault;
            // Every new choice starts selected whatever isdefault says, so IsDefault and
            // IsSelected are tracked as separate states.
            this.IsSelected = true;
            this.IsRepeat = isRepeat;
        }

        private bool _isSelected;

        private bool _isDefault;
        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                SetProperty(ref _isDefault, value, () => IsDefault);
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value, () => IsSelected);
            }
        }

        private string _value;
        public string Value
        {
            get { return _value; }
            set
            {
                SetProperty(ref _value, value, () => Value);
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                SetProperty(ref _name, value, () => Name);
            }
        }


        /// <summary>
        /// Get-only and set only in the constructor, so it never raises a change notification.
        /// </summary>
        public bool IsRepeat { get; }
    }
}
