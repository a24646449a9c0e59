/*
 * Keeps per-project caches of chart view models and CIM chart definitions, keyed by map member
 * URI, and keeps them in step with the chart service and with application events. Initialize
 * forces the lazy service lookup, which registers this module for service callbacks and sets the
 * 3D Analyst license state, and then subscribes the handlers that Uninitialize removes. Service
 * callbacks are ignored unless their repository ID matches the current project. They refresh or
 * evict cache entries first and then publish chart events on the UI dispatcher, so listeners read
 * current data. Closing a project or removing a layer or table evicts entries and disposes the
 * evicted view models.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ServiceManager = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager;

namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// Static members reach the single instance through _this, which the constructor sets and
    /// Uninitialize clears.
    /// </summary>
    class ChartsModule : Module, _IChartServiceCallback, IInternalArcGISChartsModule
	{
        private static ChartsModule _this = null;
		private ChartPaneViewModel _activeChartPaneVM;
		internal static ChartPaneViewModel ActiveChartPaneVM
		{
			// Returns null when no module instance exists, such as after Uninitialize.
			get => _this is null ? null : _this._activeChartPaneVM;
			set
			{
				// A pane with no current chart is rejected and the previous value stays; assigning
				// null clears it.
				if (value != null && value.ChartCur == null) return;
				if (_this._activeChartPaneVM == value) return;
				_this._activeChartPaneVM = value;
			}
		}
		/// <summary>
		/// View models keyed by layer URI, then the separator, then chart name, so all charts of
		/// one member can be found by prefix.
		/// </summary>
		private ConcurrentDictionary<string, ChartViewModelBase> _dictChartVM = new ConcurrentDictionary<string, ChartViewModelBase>();
		/// <summary>
		/// CIM charts keyed by layer URI alone, with one list holding every chart of that member.
		/// </summary>
		private ConcurrentDictionary<string, List<CIMChart>> _dictCIMCharts = new ConcurrentDictionary<string, List<CIMChart>>();
		private IChartsModuleService _service;

		private static string _lyr_sfx = "ЬЪЬЪЖ"; // unique separator string between layeruri and chart name to make keys for _dictChartVM

		internal ChartsModule()
		{
			_this = this;
		}

		protected override bool Initialize()
		{
            // Reading the property runs the lazy setup, so callback registration and the license
            // state are in place before any event handler is subscribed.
            _ = Service;
			ProjectClosedEvent.Subscribe(OnProjectClosedEvent);
			LayerFieldDescriptionChangedEvents.Subscribe(OnLayerFieldDescriptionChanged);
			StandaloneTableFieldDescriptionChangedEvents.Subscribe(OnTableFieldDescriptionChanged);
			ChartEvent.Subscribe(OnExternalChartEvent);
			LayersRemovedEvent.Subscribe(OnRemoveLayers);
			StandaloneTablesRemovedEvent.Subscribe(OnRemoveStandaloneTable);
			MapMemberChartsChangedEvent.Subscribe(OnMapMemberChartsChangedEvent);

			return base.Initialize();
		}

		protected override void Uninitialize()
		{
            base.Uninitialize();
			ProjectClosedEvent.Unsubscribe(OnProjectClosedEvent);
			LayerFieldDescriptionChangedEvents.Unsubscribe(OnLayerFieldDescriptionChanged);
			StandaloneTableFieldDescriptionChangedEvents.Unsubscribe(OnTableFieldDescriptionChanged);
			ChartEvent.Unsubscribe(OnExternalChartEvent);
			LayersRemovedEvent.Unsubscribe(OnRemoveLayers);
			StandaloneTablesRemovedEvent.Unsubscribe(OnRemoveStandaloneTable);
			MapMemberChartsChangedEvent.Unsubscribe(OnMapMemberChartsChangedEvent);
			// Cleared so that the next Service access finds and advises the service again.
			_service = null;
			_this = null;
		}

		/// <summary>
		/// Only the four hints below do anything; Changed and Removed hints, which this module
		/// publishes itself, pass through without effect.
		/// </summary>
		private async void OnExternalChartEvent(ChartEventArgs args)
		{
			Chart chart = new Chart(args.MapMemberUri, args.ChartName);
			switch(args.Hint)
			{
				case ChartEventArgs.ChartEventHint.Activated:
					ChartActivatedEvent.Publish(new ChartActivatedEventArgs(chart, true));
					break;
				case ChartEventArgs.ChartEventHint.Deactivated:
					// Deactivation carries a null chart rather than the one named in the
					// arguments.
					ChartActivatedEvent.Publish(new ChartActivatedEventArgs((Chart)null, false));
					break;
				case ChartEventArgs.ChartEventHint.RequestShow:
					await Commands.OpenChart(chart, true);
					break;
				case ChartEventArgs.ChartEventHint.RequestShowNoPropertyPane:
					await Commands.OpenChart(chart, false);
					break;
			}
		}

		/// <summary>
		/// Advise registers this module as the receiver of the _IChartServiceCallback methods, and
		/// it runs only on the first successful lookup.
		/// </summary>
		internal IChartsModuleService Service
		{
			get
			{
				if (_service == null)
				{
					_service = ServiceManager.Find<IChartsModuleService>();
					((ArcGIS.Desktop.Internal.Framework.Utilities.IDesktopServiceRegisterSync)_service).Advise(this);

					if (_service.IsLicensed3DAnalyst())
						FrameworkApplication.State.Activate("esri_license_has3DAnalystLicenseState");
					else
						FrameworkApplication.State.Deactivate("esri_license_has3DAnalystLicenseState");
				}

				return _service;
			}
		}

		internal static ChartsModule GetModule()
		{
			// Falls back to looking up the module by its framework ID and throws if the result is
			// not a ChartsModule.
			if (_this != null) return _this;
			var module = FrameworkApplication.FindModule("esri_charts") as ChartsModule;
			if (module is null)
				throw new Exception("Unable to load Charts module");
			return module;
		}

        public ChartViewModelBase FindCachedChartVM(string layerURI, string chartName)
        {
			ChartViewModelBase chartVM;
			// For layer "L1" and chart "Pop" the key is "L1", then the separator, then "Pop".
			if (_dictChartVM.TryGetValue(layerURI + _lyr_sfx + chartName, out chartVM))
				return chartVM;
			else
				return null;

        }

		public void CacheChartVM(string layerURI, string chartName, ChartViewModelBase chartVM)
		{
			// TryAdd keeps any existing entry, so a second view model cached under the same key is
			// not stored and the first one stays.
			_dictChartVM.TryAdd(layerURI + _lyr_sfx + chartName, chartVM);
		}

		public void RemoveCachedChartVM(string layerURI, string chartName)
		{
			ChartViewModelBase chartVM = null;
			// A null or empty chart name selects removal of every view model for the member.
			if (chartName?.Length > 0)
			{
				_dictChartVM.TryRemove(layerURI + _lyr_sfx + chartName, out chartVM);
			}
			else // remove all VMs from cache whose keys start with layerURI + _lyr_sfx
			{
				// The prefix includes the separator, so removing "L1" does not match keys for
				// "L10", because their third character differs.
				IEnumerable<string> keys = _dictChartVM.Keys.Where(key => key.StartsWith(layerURI + _lyr_sfx));
				foreach (var key in keys)
					if (_dictChartVM.TryRemove(key, out var removedVM))
						removedVM?.Dispose(true);
			}

			// Only the single-key path reaches here with a value; the bulk path disposes inside
			// the loop and leaves chartVM null.
			chartVM?.Dispose(true);
		}

		public CIMChart FindCachedCIMChart(string layerURI, string chartName)
		{
			List<CIMChart> cimCharts;
			// Returns the first cached chart with the given name, or null when the member has no
			// list or no chart matches.
			_dictCIMCharts.TryGetValue(layerURI, out cimCharts);
			if (cimCharts != null)
				return cimCharts.Find(chart => chart.Name == chartName);
			else
				return null;
		}

		public CIMChart[] FindCachedCIMCharts(string layerURI)
		{
			List<CIMChart> cimCharts;
			_dictCIMCharts.TryGetValue(layerURI, out cimCharts);
			// Returns a new array, so callers resizing or reassigning it do not change the cached
			// list.
			if (cimCharts != null)
				return cimCharts.ToArray();
			else
				return null;
		}

		public void CacheCIMCharts(string layerURI, CIMChart[] cimCharts)
		{
			// Replaces the member's whole list with a copy, so later changes to the caller's array
			// do not reach the cache.
			_dictCIMCharts[layerURI] = new List<CIMChart>(cimCharts);
		}

		public void RemoveCachedCIMChart(string layerURI, string chartName)
		{
			if (_dictCIMCharts.ContainsKey(layerURI))
			{
				List<CIMChart> cimCharts;
				if (chartName?.Length > 0) // just the given chart
				{
					cimCharts = _dictCIMCharts[layerURI];
					// When no chart has the name, Find returns null and Remove then finds nothing
					// to remove unless the list holds a null entry.
					cimCharts.Remove(cimCharts.Find (chart=>chart.Name==chartName));
					_dictCIMCharts[layerURI] = cimCharts;
				}
				else
				{
					// An empty name drops the member's entire list.
					_dictCIMCharts.TryRemove(layerURI, out cimCharts);
				}
			}
		}

		private void OnProjectClosedEvent(ProjectEventArgs obj)
		{
			// CIM charts are simply cleared, while view models are disposed before the dictionary
			// is cleared.
			_dictCIMCharts.Clear();
			foreach (var chartVM in _dictChartVM.Values)
				chartVM.Dispose(true);
			_dictChartVM.Clear();
		}

		private void OnRemoveLayers(LayerEventsArgs obj)
		{
			foreach (Layer layer in obj.Layers)
			{
				// Passing null makes both removals drop every cached entry for the layer.
				RemoveCachedCIMChart(layer.URI, null);
				RemoveCachedChartVM(layer.URI, null);
			}
		}

		private void OnRemoveStandaloneTable(StandaloneTableEventArgs obj)
		{
			foreach (StandaloneTable table in obj.Tables)
			{
				RemoveCachedCIMChart(table.URI, null);
				RemoveCachedChartVM(table.URI, null);
			}
		}

		private void OnTableFieldDescriptionChanged(StandaloneTableFieldDescriptionChangedEventsArgs obj)
		{
			OnFieldDescriptorChanged(obj.Table);
		}

		private void OnLayerFieldDescriptionChanged(LayerFieldDescriptionChangedEventsArgs obj)
		{
			OnFieldDescriptorChanged(obj.ParentLayer);
		}

		private async void OnFieldDescriptorChanged(MapMember mapMember)
		{
			// On field name/type change to the table or layer, the charts of the mapmember are fetched again
			// and a ChartPropertiesChangedUI event is published for each of them.
			CIMChart[] cimCharts = await ChartUtils.GetChartsAsync(mapMember) ?? new CIMChart[0];
			// A null result becomes an empty array, so nothing is published.
			foreach (CIMChart chart in cimCharts)
			{
				// Each publish is sent to the UI thread and awaited, so the events go out one at a
				// time in chart order.
				await System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
				{
					ChartPropertiesChangedUIEvent.Publish(new ChartPropertiesChangedEventArgs(mapMember.URI, chart.Name, null, chart));
				}));
			}
		}

		internal static IInternalMappingModule MappingInternal
		{
			// Looked up on every access and null if the module does not implement the interface.
			get => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
		}

		internal static Module Mapping
		{
			get => FrameworkApplication.FindModule("esri_mapping");
		}

		internal static IInternalDataSourcesRasterModule DataSourceRasterInternal
		{
			get => FrameworkApplication.FindModule("esri_datasourcesraster") as IInternalDataSourcesRasterModule;
		}

		// this is called in all OnChartxx functions to update the cache for the changed chart so when the UI fetches the CIMChart it will be the new one
		private async Task UpdateCIMChartCache(string layerURI, string chartName)
		{
			// The cache for the member is replaced only after both lookups finish, and it is left
			// unchanged when the service returns null.
			CIMChart[] cimCharts = await ChartUtils.GetChartsAsyncSvc(await MappingInternal.GetMapMemberAsync(layerURI));
			if (cimCharts != null)
				CacheCIMCharts(layerURI, cimCharts); // cache all CIMCharts
		}

		void _IChartServiceCallback.OnChartCreated(int repositoryID, string layerURI, string chartName)
		{
			// Callbacks for any project other than the current one are ignored.
			if (repositoryID != Project.Current.GetID())
				return;

			// A named chart refreshes the member's cached CIM list; the returned task is not
			// awaited here.
			if (chartName?.Length > 0)
				UpdateCIMChartCache(layerURI, chartName);
			else
			{ // need to remove chart from the cache
				// An empty name evicts both caches for the member instead of refreshing them.
				RemoveCachedCIMChart(layerURI, null);
				RemoveCachedChartVM(layerURI, null);
			}

			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
				{
					ChartCreatedEvent.Publish(new ChartCreatedEventArgs(layerURI, chartName));
				}
			));
		}

		void _IChartServiceCallback.OnRemoveCharts(int repositoryID, string[] layerURIs, string[] chartNames)
		{
			if (repositoryID != Project.Current.GetID())
				return;

			// The arrays are paired by index, so chartNames must be at least as long as layerURIs.
			for (int i = 0;  i < layerURIs.Length; ++i)
			{
				RemoveCachedCIMChart(layerURIs[i], chartNames[i]);
				RemoveCachedChartVM(layerURIs[i], chartNames[i]);
			}

			// Two separate dispatcher posts. The per-chart Removed events are queued before the
			// single RemoveChartsEvent and run first at the same priority.
			_ = Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				for (int i = 0; i < layerURIs.Length; ++i)
					ChartEvent.Publish(new ChartEventArgs(layerURIs[i], chartNames[i], ChartEventArgs.ChartEventHint.Removed));
			}));

			_ = Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				RemoveChartsEvent.Publish(new RemoveChartsEventArgs(layerURIs, chartNames)); // notify repaint view when deleting a chart
			}));
		}

		async void _IChartServiceCallback.OnChartPropertiesChanged(int repositoryID, string layerURI, string chartName, string[] hints)
		{
			if (repositoryID != Project.Current.GetID())
				return;

			// The cache is refreshed before any event, so handlers that read it see the new
			// definition.
			await UpdateCIMChartCache(layerURI, chartName);

			HashSet<ChartPropertiesChangedHint> hintSet = new HashSet<ChartPropertiesChangedHint>();
			bool noFire = false, noFireUI = false, updateCimOnly = false, miniplotSelectionChanged = false;
			// Null hints count as none and unknown strings are ignored. For example,
			// {"HintDataChanged","NoFireUI"} gives hintSet {dataChanged} with noFireUI true.
			foreach (string hint in hints ?? new string[0])
			{
				switch (hint)
				{
					case "HintDataChanged":
						hintSet.Add(ChartPropertiesChangedHint.dataChanged);
						break;
					case "NoFire":
						noFire = true;
						break;
					case "NoFireUI":
						noFireUI = true;
						break;
					case "UpdateCimOnly":
						updateCimOnly = true;
						break;
					case "HintChartSorted":
						hintSet.Add(ChartPropertiesChangedHint.chartSorted);
						break;
					case "HintRegenerateDataSeries":
						hintSet.Add(ChartPropertiesChangedHint.RegenerateDataSeries);
						break;
					case "MiniplotSelection":
						miniplotSelectionChanged = true;
						break;
				}
			}

			// The cache refresh above has already finished. NoFire only suppresses the events.
			if (noFire)
				return;

			// Unless NoFire is set, the Changed chart event is always published first and awaited
			// before the others.
			await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				ChartEvent.Publish(new ChartEventArgs(layerURI, chartName, ChartEventArgs.ChartEventHint.Changed));
			}));

			if (miniplotSelectionChanged)
			{
				await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
				{
					ChartMetaDataChangedEvent.Publish(new ChartMetaDataChangedEventArgs(layerURI, chartName, "", false, ""));
				}));
			}

			// The refreshed chart. If it is null, the properties event is skipped, but the UI event
			// below is still sent with a null chart.
			CIMChart chart = FindCachedCIMChart(layerURI, chartName);
			// UpdateCimOnly suppresses only this event; the UI event below still goes out.
			if (chart != null && !updateCimOnly)
			{
				await Application.Current.Dispatcher.BeginInvoke(new Action(() => {
					ChartPropertiesChangedEvent.Publish(new ChartPropertiesChangedEventArgs(layerURI, chartName, hintSet, chart));
				}));
			}

			if (!noFireUI)
			{
				await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
				{
					ChartPropertiesChangedUIEvent.Publish(new ChartPropertiesChangedEventArgs(layerURI, chartName, hintSet, chart));
				}));
			}
		}

		void _IChartServiceCallback.OpenChartView(int repositoryID, string mapMemberURI, string chartName, bool openPropertyPane)
		{
			if (repositoryID != Project.Current.GetID())
				return;

			// The RequestShow hints published here reach OnExternalChartEvent, which opens the
			// chart with or without the property pane.
			ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
			{
				ChartEvent.Publish(new ChartEventArgs(mapMemberURI, chartName, openPropertyPane ? ChartEventArgs.ChartEventHint.RequestShow : ChartEventArgs.ChartEventHint.RequestShowNoPropertyPane));
			});
		}

		private void OnMapMemberChartsChangedEvent(MapMemberChartsChangedEventArgs args)
		{
			// Arguments with either list missing are ignored.
			if (args is null || args.ChartIDs is null || args.ChartStates is null)
				return;

			if (args.RepositoryID != Project.Current.GetID())
				return;

			// IDs and states must pair one to one and be non-empty.
			if (args.ChartIDs.Count() != args.ChartStates.Count() || args.ChartIDs.Count() == 0)
				return;

			// Deletions are batched into one OnRemoveCharts call, with MapMemberPath repeated once
			// per ID. For example, IDs {A,B,C} with states {DELETED,ADDED,DELETED} give URIs
			// [path,path] and names [A,C].
			var toRemove = new List <string>();
			for (int i = 0; i < args.ChartIDs.Count(); ++i)
			{
				if (args.ChartStates[i] == ChartState.DELETED)
					toRemove.Add(args.ChartIDs[i]);
			}
			if (toRemove.Count() > 0)
				((_IChartServiceCallback) this).OnRemoveCharts(args.RepositoryID, Enumerable.Repeat(args.MapMemberPath, toRemove.Count()).ToArray(), toRemove.ToArray());

			// Any ADDED state triggers a single OnChartCreated with a null name, which evicts the
			// member's caches and publishes the created event; the break keeps it to one call.
			for (int i = 0; i < args.ChartIDs.Count(); ++i)
				if (args.ChartStates[i] == ChartState.ADDED)
				{
					((_IChartServiceCallback)this).OnChartCreated(args.RepositoryID, args.MapMemberPath, null);
					break;
				}

			// Each CHANGED chart gets its own call with null hints, meaning a cache refresh
			// followed by the Changed, properties and UI events.
			for (int i = 0; i < args.ChartIDs.Count(); ++i)
				if (args.ChartStates[i] == ChartState.CHANGED)
				{
					((_IChartServiceCallback)this).OnChartPropertiesChanged(args.RepositoryID, args.MapMemberPath, args.ChartIDs[i], null);
				}
		}

        #region Commands

        private static Commands _DAML_commands;

        /// <summary>
        /// Created on first access and then shared by every caller.
        /// </summary>
        internal static Commands Commands
        {
            get
            {
                if (_DAML_commands == null)
                    _DAML_commands = new Commands();

                return _DAML_commands;
            }
        }

        #endregion Commands

        #region Charts ribbon tab properties

        protected override void OnPaneActivated(Pane incomingPane)
		{
            SetActiveChartPaneVM(incomingPane);

            base.OnPaneActivated(incomingPane);
		}

		private void SetActiveChartPaneVM(Pane pane)
        {
            // Panes that are not the framework's current active pane are ignored.
            if (pane != FrameworkApplication.Panes.ActivePane)
                return;

            if (pane is ChartPaneViewModel chartPane)
            {
                if (chartPane.ChartCur != null)
                {
                    ActiveChartPaneVM = chartPane;

                    // Published whenever an active chart pane with a current chart is activated,
                    // even if it was already the active one.
                    ChartElementSelectionChangedEvent.Publish(new ChartElementSelectionChangedEventArgs(false));
                }
            }
        }
        #endregion

        #region Options

        private static ChartOptions _chartOptions = null;

        public static ChartOptions GetOptions()
        {
            // Options load from the profile once. If loading throws, the partly loaded object is
            // replaced by a fresh default, and later calls return whichever object was cached.
            if (_chartOptions is null)
            {
                _chartOptions = new ChartOptions();
                try
                {
                    _chartOptions.LoadFromProfile();
                }
                catch (Exception)
                {
                    // profile is invalid, so use defaults
                    _chartOptions = new ChartOptions();
                }
            }

            return _chartOptions;
        }

		// IInternalArcGISChartsModule
		Task IInternalArcGISChartsModule.CreateChart(string layerURI, string seriesType, object parameters, bool showPropertiesPane)
		{
			// The fully qualified name calls the static NewChart on the Commands type, not on the
			// instance held by the Commands property.
			return ArcGIS.Desktop.Charts.Commands.NewChart(layerURI, seriesType, parameters, showPropertiesPane);
		}
		#endregion

	}
}
