/*
 * Extends the standard property-changed event arguments with the old and new values of type T, so
 * a handler can compare them, as the time-zone view model does for IsUTC.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    public class PropertyChangedExtendedEventArgs<T> : PropertyChangedEventArgs
    {
        public virtual T OldValue { get; private set; }
        public virtual T NewValue { get; private set; }

        public PropertyChangedExtendedEventArgs(
            string propertyName, T oldValue, T newValue)
            : base(propertyName) {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
