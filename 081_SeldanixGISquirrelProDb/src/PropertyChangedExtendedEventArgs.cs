namespace Seldanix.GISquirrel.Pro.Db
{
    using System.ComponentModel;

    /// <summary>
    /// Provides extended data for the <see cref="System.ComponentModel.INotifyPropertyChanged.PropertyChanged"/> event.
    /// </summary>
    public class PropertyChangedExtendedEventArgs : PropertyChangedEventArgs
    {
        /// <summary>
        /// Gets the old property value before the <see cref="System.ComponentModel.INotifyPropertyChanged.PropertyChanged"/> event was raised.
        /// </summary>
        public virtual object OldValue { get; private set; }

        /// <summary>
        /// Gets the new property value when the <see cref="System.ComponentModel.INotifyPropertyChanged.PropertyChanged"/> event was raised.
        /// </summary>
        public virtual object NewValue { get; private set; }

        /// <summary>
        /// Carries the value before and after the change for listeners that need to compare the
        /// two.
        /// </summary>
        public PropertyChangedExtendedEventArgs(string propertyName, object oldValue, object newValue) : base(propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
