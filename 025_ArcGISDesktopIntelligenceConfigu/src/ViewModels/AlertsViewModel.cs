/*
 * Presents the alerts held in AlertService.AlertsCollection and lets the user filter, delete and
 * map-select them. InitializeAsync runs its setup once: it wraps the shared collection in a
 * filtered collection view, registers the service's lock so the collection can change off the UI
 * thread, subscribes to condition-process events and builds the commands. Each condition event is
 * passed to the service first, and the view is then refreshed on the UI thread. Selecting an alert
 * resolves its feature layer from the condition's parameters and selects the alert's object IDs on
 * that layer's map. Closing the project empties the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.Events;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.LocalResources;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Configuration.Services;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using CoreService = ArcGIS.Desktop.Intelligence.Configuration.Services.CoreService;
using ProHelper = ArcGIS.Desktop.Intelligence.Configuration.Helpers.ProHelper;
using OIDRecord = ArcGIS.Desktop.Intelligence.Models.OIDRecord;

namespace ArcGIS.Desktop.Intelligence.Configuration.ViewModels
{
    internal class AlertsViewModel : AlertsTabViewModel
    {
        public bool IsEmptyAlerts
        {
            get
            {
                // A null collection counts as empty, so the empty-state view shows before the
                // service has created its collection.
                return !(AlertService.AlertsCollection?.Any() ?? false);
            }
        }

        private AlertRecord _selectedAlert;
        public AlertRecord SelectedAlert
        {
            get
            {
                return _selectedAlert;
            }
            set
            {
                SetProperty(ref _selectedAlert, value);
            }
        }

        public RelayCommand DeleteAlertCommand { get; set; }

        public RelayCommand AlertSelectCommand { get; set; }

        public RelayCommand ShowAttributesPaneCommand { get; set; }

        public AlertsViewModel() : base ()
        {
            Name = AlertsViewRes.Alerts;

            Core.Events.ProjectClosedEvent.Subscribe(OnProjectClosedEvent, false);
        }

        public override async Task InitializeAsync(object parent)
        {
            // This is raised before the one-time guard, so every call, repeated ones included,
            // refreshes the empty-state binding.
            NotifyPropertyChanged(() => IsEmptyAlerts);

            if (_initialized)
            {
                return;
            }

            _initialized = true;

            CollectionView = CollectionViewSource.GetDefaultView(AlertService.AlertsCollection);
            // The filter only runs again when the view is refreshed, which happens after each
            // condition event is processed.
            CollectionView.Filter = (alert => ExtensionsForAlertRecord.Filter((AlertRecord)alert, CurrentAlertTypeFilter, SearchText));

            // Registering the service's lock lets bindings read the collection under the same lock
            // the service uses when it writes from background threads; outside test mode the call
            // is made through the application dispatcher.
            if (FrameworkApplication.TestMode)
            {
                BindingOperations.EnableCollectionSynchronization(AlertService.AlertsCollection, AlertService._lockAlertsCollection);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() => {
                    BindingOperations.EnableCollectionSynchronization(AlertService.AlertsCollection, AlertService._lockAlertsCollection);
                });
            }

            ConditionProcessEvent.Subscribe(OnProcessConditionEvent, false);

            DeleteAlertCommand = new RelayCommand(OnDeleteAlert, () => SelectedAlert != null);
            AlertSelectCommand = new RelayCommand(OnAlertSelectCommand, () => true);
            // The command is enabled only while the framework state contains the map pane
            // condition.
            ShowAttributesPaneCommand = new RelayCommand(OnShowAttributesPaneCommand, () => FrameworkApplication.State.Contains("esri_mapping_mapPane"));

            await base.InitializeAsync(parent);
        }

        private void OnProjectClosedEvent(Core.Events.ProjectEventArgs obj)
        {
            AlertService.AlertsCollection?.Clear();
            NotifyPropertyChanged(() => IsEmptyAlerts);
        }

        private static void OnShowAttributesPaneCommand()
        {
            CoreService.ActivateDockPaneByDamlId("esri_editing_AttributesDockPane");
        }

        private async void OnAlertSelectCommand(object obj)
        {
            // The parameter can be an alert, a TreeOID group or a single OIDRecord; for the latter
            // two the selected alert supplies the layer.
            AlertRecord alertRecord = obj as AlertRecord ?? SelectedAlert;
            if (alertRecord is null)
            {
                return;
            }

            // The layer reference comes from the first condition parameter whose data type is
            // FeatureLayer; any null along the chain ends the handler.
            var value = alertRecord.ConditionRecord?.ConditionToolInfo?.parameters?.FirstOrDefault(p => p.eDataType == EnumDataType.FeatureLayer)?.Value;
            if(string.IsNullOrWhiteSpace(value))
            {
                return;
            }

            // The last backslash-separated segment is used as the layer name, for example
            // "C:\data\roads.gdb\Roads" gives "Roads".
            var conditionName = value.Split(new[] { "\\" }, StringSplitOptions.None).LastOrDefault();
            Map activeMap = MapView.Active?.Map;
            // The active map is searched by that name first; if there is no active map or no
            // match, the full value is resolved as a URI.
            FeatureLayer featureLayer = (activeMap != null ? await activeMap.FeatureLayerExists(conditionName) : null) ?? await value.GetFeatureLayerFromURIAsync();
            if (featureLayer is null)
            {
                return;
            }
            List<string> oidStrList = new List<string>();
            // A null parameter, as when the command has no argument, is handled like an alert: the
            // IDs of every TreeOID group are collected.
            if (obj is AlertRecord || obj is null)
            {
                foreach (ObservableCollection<OIDRecord> oidRecordList in alertRecord.GroupOID.TreeOIDList.Select(p => p.OIDList))
                {
                    oidStrList.AddRange(oidRecordList.Select(p => p.OID));
                }
            }
            else if (obj is TreeOID TreeOIDrec)
            {
                oidStrList.AddRange(TreeOIDrec.OIDList.Select(p => p.OID));
            }
            else if (obj is OIDRecord OIDrec)
            {
                oidStrList.Add(OIDrec.OID);
            }
            // The selection maps the single resolved layer to the object IDs, which are parsed
            // from strings into longs.
            Dictionary<MapMember, List<long>> dict = new Dictionary<MapMember, List<long>>()
            {
                { featureLayer, oidStrList.Select(long.Parse).ToList() }
            };
            Map map = featureLayer.Map;
            // SetSelection runs inside QueuedTask.Run, the Pro SDK's worker thread for map
            // operations; the task is handed to ProHelper.NonAwaitCall instead of being awaited.
            ProHelper.NonAwaitCall(QueuedTask.Run(() =>
            {
                map?.SetSelection(dict);
            }));
        }

        private void OnDeleteAlert()
        {
            if (SelectedAlert is null)
            {
                return;
            }
            AlertService.DeleteAlert();
            // Clearing the selection also disables DeleteAlertCommand through its can-execute
            // check.
            SelectedAlert = null;
            NotifyPropertyChanged(() => IsEmptyAlerts);
        }

        private void OnProcessConditionEvent(AlertEventArgs args)
        {
            // The service updates the collection on the event's thread; only the view refresh and
            // the empty-state notification are moved to the UI thread.
            AlertService.ProcessConditionEvent(args);
            Utilities.StartOnUIThread(() =>
            {
                CollectionView?.Refresh();
                NotifyPropertyChanged(() => IsEmptyAlerts);
            });
        }
    }
}
