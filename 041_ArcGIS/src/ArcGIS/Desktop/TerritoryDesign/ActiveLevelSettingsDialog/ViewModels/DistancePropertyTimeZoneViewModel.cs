/*
 * Models the time-zone choice of a distance property as one of two TimeZoneItem values, UTC or
 * local to the location, each with a localized title. The view model marks itself dirty when a
 * property change event carries old and new items whose IsUTC differs. SetIsUTC loads a value by
 * writing the field and raising a notification by name.
 */
using System.ComponentModel;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    public class TimeZoneItem
    {
        public string Title { get; private set; } = ActiveLevelSettingsDialogViewRes.VariablesPageBalanceColumnValue_No;

        /// <summary>
        /// The parameterless form keeps the initializer's title and leaves IsUTC false.
        /// </summary>
        public TimeZoneItem()
        { }

        public TimeZoneItem(bool isUTC)
        {
            IsUTC = isUTC;
            if (IsUTC)
                Title = ActiveLevelSettingsDialogViewRes.DistanceParametersTimeZoneUTC;
            else
                Title = ActiveLevelSettingsDialogViewRes.DistanceParametersTimeZoneAtLocation;
        }

        public override string ToString()
        {
            return Title;
        }

        /// <summary>
        /// Items compare by IsUTC, so the item SetIsUTC builds matches the combo box's own item.
        /// </summary>
        public override bool Equals(object obj) => obj is TimeZoneItem other && other.IsUTC == IsUTC;

        /// <summary>
        /// Hashes on the same flag Equals compares, so equal items share a hash code.
        /// </summary>
        public override int GetHashCode() => IsUTC.GetHashCode();

        public bool IsUTC { get; private set; }
    }

    public class DistancePropertyTimeZoneViewModel : NamedPropertryViewModel
    {
        private TimeZoneItem _timeZone = new TimeZoneItem(false);

        internal DistancePropertyTimeZoneViewModel()
            : base(ActiveLevelSettingsDialogViewRes.DistanceParametersTimeZoneCaption)
        {
            PropertyChanged += DistancePropertyTimeZoneViewModel_PropertyChanged;
        }

        private void DistancePropertyTimeZoneViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var tz = e as PropertyChangedExtendedEventArgs<TimeZoneItem>;
            // Only extended change arguments holding TimeZoneItem values pass the cast, and other
            // notifications are ignored; choosing the same kind again, for example UTC then UTC,
            // leaves IsDirty unchanged.
            if (tz != null && tz.NewValue.IsUTC != tz.OldValue.IsUTC)
            {
                IsDirty = true;
            }
        }

        public TimeZoneItem TimeZone
        {
            get { return _timeZone; }
            set { SetProperty<TimeZoneItem>(ref _timeZone, value); }
        }

        internal void SetIsUTC(bool isUTC)
        {
            // This bypasses the TimeZone setter, so the dirty check above runs only if the
            // notification raised here carries old and new values.
            _timeZone = new TimeZoneItem(isUTC);
            NotifyPropertyChanged("TimeZone");
        }
    }
}
