/*
 * Wraps a date-time control view model as one named distance property for time of day. Dirty state
 * comes only from the child, while errors come from either this object or the child. The child's
 * ErrorsChanged events are re-raised under the name DateTimeControlViewModel, so bindings to that
 * property check again. SetDateTime pushes a value into the child, and TimeOfDay reads the child's
 * text back.
 */
using System;
using System.ComponentModel;
using ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.Controls;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    public class DistancePropertyTimeOfDayViewModel : NamedPropertryViewModel
    {
        private GpDateViewModel _dateTimeControlViewModel;

        internal DistancePropertyTimeOfDayViewModel()
            : base(ActiveLevelSettingsDialogViewRes.DistanceParametersTimeOfDayCaption)
        {
           DateTimeControlViewModel = new GpDateViewModel();
           // The handler is attached once, to the child created here, and forwards each of its
           // error changes.
           DateTimeControlViewModel.ErrorsChanged += new EventHandler<DataErrorsChangedEventArgs>(DateTimeControlViewModel_ErrorsChanged);
        }

        public override bool IsDirty {
            get {
                return DateTimeControlViewModel.IsDirty;
            }
        }

        public override bool HasErrors
        {
            get
            {
                // Either source of errors is enough to report errors for the whole property.
                return base.HasErrors || DateTimeControlViewModel.HasErrors;
            }
        }

        public string TimeOfDay
        {
            get
            {
                return DateTimeControlViewModel.ValueText;
            }
        }

        public GpDateViewModel DateTimeControlViewModel
        {
            get { return _dateTimeControlViewModel; }
            set { SetProperty<GpDateViewModel>(ref _dateTimeControlViewModel, value); }
        }

        internal void SetDateTime(DateTime? dt)
        {
            // A null date becomes an empty string; otherwise DateTime.ToString formats with the
            // current culture, so the text depends on the user's locale.
            _dateTimeControlViewModel.SetValue(dt.HasValue ? dt.Value.ToString() : string.Empty);
        }

        private void DateTimeControlViewModel_ErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            RaiseErrorsChanged("DateTimeControlViewModel");
        }
    }
}
