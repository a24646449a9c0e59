/*
 * Presents the recurrence schedules held in ScheduleService.ScheduleCollection and keeps the view
 * in step with schedule, condition and project-settings events. The constructor builds the
 * commands and subscribes to those events. InitializeAsync, which runs once, binds the view
 * through SyncCollectionView. That method rebinds only when the service's collection instance
 * differs from the one the view wraps, then registers the collection lock and hooks the
 * collection. Every handler lets ScheduleService apply the change, refreshes the view on the UI
 * thread and then raises IsEmptyRecurrences.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Intelligence.Configuration.Events;
using ArcGIS.Desktop.Intelligence.Configuration.LocalResources;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Services;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Internal.Mapping;
using ProjectSettingsEventType = ArcGIS.Desktop.Intelligence.Events.ProjectSettingsEventType;

namespace ArcGIS.Desktop.Intelligence.Configuration.ViewModels
{
    internal class ConditionRecurrenceViewModel : AlertsTabViewModel
    {
        public bool IsEmptyRecurrences
        {
            // A null collection counts as empty.
            get => !(ScheduleService.ScheduleCollection?.Any() ?? false);
        }

        private ScheduleRecord _selectedSchedule;
        public ScheduleRecord SelectedSchedule
        {
            get => _selectedSchedule;
            set => SetProperty(ref _selectedSchedule, value);
        }

        public RelayCommand DeleteScheduleCommand { get; set; }

        public RelayCommand CreateNewRecurrenceCommand { get; set; }

        /// <summary>
        /// The module's shared logger is the default, and it can be replaced through the internal
        /// setter.
        /// </summary>
        internal IEventLogger EventLogger { get; set; } = ModuleICAP.Instance.EventLogger;

        public ConditionRecurrenceViewModel() : base()
        {
            Name = ConditionRecurrenceViewRes.Recurrence;
            DeleteScheduleCommand = new RelayCommand(OnDeleteScheduleCommand, () => SelectedSchedule != null);
            CreateNewRecurrenceCommand = new RelayCommand(OnCreateNewRecurrenceCommand, () => true);

            // Because these subscriptions are made in the constructor, events reach this view
            // model even before InitializeAsync has run; the handlers then refresh a null view,
            // which does nothing.
            ScheduleEvent.Subscribe(OnScheduleEvent, false);
            ConditionEvent.Subscribe(OnConditionEvent, false);

            Intelligence.Events.ProjectSettingsEvent.Subscribe(OnProjectSettingsEvent, false);
        }

        public override async Task InitializeAsync(object parent)
        {
            if (_initialized)
            {
                return;
            }

            _initialized = true;
            // _parentVM is null when the parent is not an AlertingDockPaneViewModel.
            _parentVM = parent as AlertingDockPaneViewModel;

            await SyncCollectionView();

            NotifyPropertyChanged(() => IsEmptyRecurrences);

            await base.InitializeAsync(parent);
        }

        private async Task SyncCollectionView()
        {
            // This compares references, so a collection replaced by the service, for example after
            // a project settings change, causes the view, the lock registration and the hook to be
            // set up again.
            if (CollectionView?.SourceCollection == ScheduleService.ScheduleCollection)
            {
                return;
            }

            CollectionView = CollectionViewSource.GetDefaultView(ScheduleService.ScheduleCollection);

            if (FrameworkApplication.TestMode)
            {
                BindingOperations.EnableCollectionSynchronization(ScheduleService.ScheduleCollection, ScheduleService._lockScheduleCollection);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    BindingOperations.EnableCollectionSynchronization(ScheduleService.ScheduleCollection, ScheduleService._lockScheduleCollection);
                });
            }

            // The hook is added only after the lock is registered for the new collection.
            await ScheduleService.HookCollection();
        }

        public override async Task ActivateAsync()
        {
            // The notification is raised both before and after the references are updated, so the
            // empty state is shown at once and then corrected.
            NotifyPropertyChanged(() => IsEmptyRecurrences);
            await ScheduleService.UpdateSchedulesConditionReferences();
            NotifyPropertyChanged(() => IsEmptyRecurrences);
        }

        private async void OnProjectSettingsEvent(ProjectSettingsEventArgs args)
        {
            // Settings events of any other type are ignored.
            if (args.Type == ProjectSettingsEventType.Change)
            {
                // Syncing comes first so that the refresh acts on a view over the current
                // collection.
                await SyncCollectionView();
                await RefreshCollectionView();
                NotifyPropertyChanged(() => IsEmptyRecurrences);
            }
        }

        private async void OnScheduleEvent(ScheduleEventArgs args)
        {
            // Only EnabledChanged and CreateNewRecurrence change data here; every other event type
            // still refreshes the view.
            if(args.Type == ScheduleEventType.EnabledChanged)
            {
                ScheduleService.HandleScheduleEnabledChangedEvent(args);
            }
            else if (args.Type == ScheduleEventType.CreateNewRecurrence)
            {
                await ScheduleService.CreateNewRecurrence();
            }

            await RefreshCollectionView();
            NotifyPropertyChanged(() => IsEmptyRecurrences);
        }

        private async void OnConditionEvent(ConditionEventArgs args)
        {
            if(args is null)
            {
                return;
            }
            await ScheduleService.HandleConditionEvent(args);
            await RefreshCollectionView();
            NotifyPropertyChanged(() => IsEmptyRecurrences);
        }

        private async Task RefreshCollectionView()
        {
            // The null-conditional call makes the refresh do nothing until a view has been bound.
            await Utilities.StartOnUIThread(() => CollectionView?.Refresh());
        }

        private async void OnDeleteScheduleCommand(object obj)
        {
            // A record passed from a row takes precedence over the current selection.
            ScheduleRecord scheduleRecord = obj as ScheduleRecord ?? SelectedSchedule;
            if (scheduleRecord is null)
            {
                return;
            }
            // No is the default button, and answering No returns without deleting.
            if (ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(AlertsAndConditionsRes.MsgConfirmDeleteOfItem ?? "", AlertsAndConditionsRes.Delete ?? "", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Asterisk, System.Windows.MessageBoxResult.No) == System.Windows.MessageBoxResult.No)
            {
                return;
            }
            ScheduleService.DeleteSchedule(scheduleRecord);
            // Clearing the selection disables DeleteScheduleCommand through its can-execute check.
            SelectedSchedule = null;

            await RefreshCollectionView();
            NotifyPropertyChanged(() => IsEmptyRecurrences);
        }

        private async Task OnCreateNewRecurrenceCommand()
        {
            // This takes the same path as a CreateNewRecurrence schedule event.
            await ScheduleService.CreateNewRecurrence();
            await RefreshCollectionView();
            NotifyPropertyChanged(() => IsEmptyRecurrences);
        }
    }
}
