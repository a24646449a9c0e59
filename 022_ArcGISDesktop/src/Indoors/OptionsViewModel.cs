/*
 * Options page view model for two editing settings. Each property setter copies the new value into
 * a working EditingSettings object. It then sets IsModified by comparing that object with a second
 * copy made at construction, so setting a value back can clear the flag. CommitAsync saves the
 * working settings to the profile on the framework worker thread, and only when something changed.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors.Models;

namespace ArcGIS.Desktop.Indoors
{
    internal class OptionsViewModel : Page
    {
        private EditingSettings _displaySettings;
        private EditingSettings _originalDisplaySettings;
        private bool _keepCenterlinesChosen;
        private bool _autoReconcileForAcquiringLocks;

        public bool KeepCenterlinesChosen
        {
            get { return _keepCenterlinesChosen; }
            set
            {
                // SetProperty returns false for an unchanged value, so repeated assignments leave
                // the settings and IsModified untouched.
                if (SetProperty(ref _keepCenterlinesChosen, value, () => KeepCenterlinesChosen))
                {
                    _displaySettings.KeepCenterlinesChosen = _keepCenterlinesChosen;
                    IsModified = !(_displaySettings.Equals(_originalDisplaySettings));
                }
            }
        }

        public bool AutoReconcileForAcquiringLocks
        {
            get { return _autoReconcileForAcquiringLocks; }
            set
            {
                if (SetProperty(ref _autoReconcileForAcquiringLocks, value, () => AutoReconcileForAcquiringLocks))
                {
                    _displaySettings.AutoReconcileForAcquiringLocks = _autoReconcileForAcquiringLocks;
                    IsModified = !(_displaySettings.Equals(_originalDisplaySettings));
                }
            }
        }

        public OptionsViewModel()
        {
            _displaySettings = new EditingSettings();
            _originalDisplaySettings = new EditingSettings();

            // initialize to the inital settings
            _keepCenterlinesChosen = _displaySettings.KeepCenterlinesChosen;
            _autoReconcileForAcquiringLocks = _displaySettings.AutoReconcileForAcquiringLocks;
        }

        protected override System.Threading.Tasks.Task CommitAsync()
        {
            // Nothing changed, so an already completed task is returned and no save happens.
            if (!IsModified) return System.Threading.Tasks.Task.FromResult(0);

            return QueuedTask.Run(() => { _displaySettings.SaveToProfile(); });
        }
        
        public ICommand HelpCmd
        {
            get
            {
                // A new command is built on every read; it opens the help topic with this id.
                return new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120001232"), false);
            }
        }
    }
}
