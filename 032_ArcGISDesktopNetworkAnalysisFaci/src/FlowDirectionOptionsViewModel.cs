/*
 * Backs an options page that edits one persisted setting, the largest edge count allowed for flow
 * direction. InitializeAsync loads the value from the application settings, the MaxEdgeCount
 * setter marks the page modified, and CommitAsync writes the setting back and saves it only when
 * the page is marked modified.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    internal class FlowDirectionOptionsViewModel : Page
    {
        /// <summary>
        /// Holds 10000 until InitializeAsync replaces it with the stored setting.
        /// </summary>
        private int _maxEdgeCount = 10000;
        /// <summary>
        /// The command can always run and opens a fixed help topic.
        /// </summary>
        private RelayCommand _learnMoreCmd = new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120001874"), () => true);
        public FlowDirectionOptionsViewModel()
        {
        }
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // Writing the field directly leaves IsModified unset, so loading alone never triggers
            // a save. Because the setter is skipped, the next line raises the notification by hand
            // to refresh bound controls.
            _maxEdgeCount = Properties.Settings.Default.MaxFlowDirectionEdgeCount;
            NotifyPropertyChanged(() => MaxEdgeCount);
        }
        protected override Task CommitAsync()
        {
            if (IsModified)
            {
                Properties.Settings.Default.MaxFlowDirectionEdgeCount = _maxEdgeCount;
                Properties.Settings.Default.Save();
            }

            return Task.CompletedTask;
        }
        public int MaxEdgeCount
        {
            get { return _maxEdgeCount; }
            set
            {
                // SetProperty returns true only when the value actually changes, so assigning the
                // current value again does not mark the page modified.
                if (SetProperty(ref _maxEdgeCount, value, () => MaxEdgeCount))
                    IsModified = true;
            }
        }
        public ICommand LearnMoreCmd
        {
            get { return _learnMoreCmd; }
        }
    }
}
