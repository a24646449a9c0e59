/*
 * Drives the site suitability pane: it turns a suitability model's criteria into
 * CriterionViewModel items, keeps them in step with the layer picked in the table of contents, and
 * runs the scoring geoprocessing tool. A layer source goes through UpdateSource, which loads the
 * model on the CIM thread and rebuilds Criteria through ModelInitialize. An edit to a criterion
 * calls CriterionChanged, which marks the criteria as changed and, when automatic recalculation is
 * on, schedules CalculateScore. CalculateScore writes the criteria into the model, then runs the
 * tool with the layer's definition query taken off.
 */
using ArcGIS.Desktop.BusinessAnalyst.Common;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.View;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ResetWorkers;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo;
using ArcGIS.Desktop.BusinessAnalyst.Controls.Suitability;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Interfaces;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Source;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.Suitability;
using ArcGIS.Desktop.BusinessAnalyst.Modules;
using ArcGIS.Desktop.BusinessAnalyst.Suitability.ViewModels.Criteria;
using ArcGIS.Desktop.BusinessAnalyst.Suitability.Views;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Trace = System.Diagnostics.Trace;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.ViewModels
{
	internal class SiteSuitabilityViewModel : RootViewModelBase<SiteSuitabilityViewModel, ISuitabilityModel>
	{
		internal SiteSuitabilityViewModel(IRootView rootView, ISuitabilityModel model) : base(rootView, model)
		{
			// Starts loading the root model's criteria without awaiting it, so Criteria may still
			// be empty when the constructor returns.
			Initialize();
            SubscribeEvents();
		}

		#region Events

		private void SubscribeEvents()
		{
			try
			{
                // The false argument leaves keepSubscriberAlive off, so the event does not keep
                // this view model alive.
                TOCSelectionChangedEvent.Subscribe((ea) =>
				{
					OnTocSelectionChanged(ea);
				}, false);

				MapMemberPropertiesChangedEvent.Subscribe((ea) =>
				{
                    this.OnLayerPropertiesChanged(ea);
                }, false);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Any change to map member properties, with any non-null member list, triggers a full
		/// Refresh on the UI dispatcher.
		/// </summary>
		private void OnLayerPropertiesChanged(MapMemberPropertiesChangedEventArgs ea)
		{
            if (ea == null || ea.MapMembers == null)
                return;

            DispatcherTools.CheckInvoke(Application.Current.Dispatcher, async () =>
			{
				try
				{
                    await Refresh();
				}
				catch { }
			});
		}

		private void OnTocSelectionChanged(MapViewEventArgs ea)
		{
            if (ea == null || ea.MapView == null)
                return;

			// get the latest state for the "Sites" layer selection
			DispatcherTools.CheckInvoke(Application.Current.Dispatcher, () =>
			{
				try
				{
					// A null result, meaning no suitability layer is selected, is passed to the
					// dock pane as it is and clears the selected state.
					var sourceLayer = ModulesManager.BusinessAnalystModule?.GetSelectedSALayerSourceInTOC(ea.MapView);
					SiteSuitabilityDockPane.Instance.SetCurrentlayerSource(sourceLayer);
                    StateManager.SetSuitabilityLayerSelectedState(sourceLayer != null);
				} catch
				{
					// Any failure while resolving the selection is treated as no suitability layer
					// being selected.
					StateManager.SetSuitabilityLayerSelectedState(false);
                }
			});
		}

		#endregion

		#region Command properties


		public BulkObservableCollection<CriterionViewModel> Criteria { get; } = new BulkObservableCollection<CriterionViewModel>();

		/// <summary>
		/// Serializes UpdateSource so two reloads never clear and refill Criteria at the same time.
		/// </summary>
		private readonly AsyncLock _layerSourceLock = new AsyncLock();
		private ISuitabilityLayerSource _source;
	    /// <summary>
	    /// Remembers whether each criterion's extra properties were expanded, keyed by
	    /// GetCriterionKey, so rebuilt view models can restore it.
	    /// </summary>
	    private readonly Dictionary<string, bool> _isCriterionExpanded = new Dictionary<string, bool>();

    #endregion

    #region Properties

    private OutputFilterViewModel _outputFilterViewModel;
        public OutputFilterViewModel OutputFilterViewModel => _outputFilterViewModel ?? 
            (_outputFilterViewModel = new OutputFilterViewModel(this));

        private IResetWorker _updateWorker;
        /// <summary>
        /// Created on first use; the worker runs CalculateScore when CriterionChanged schedules it.
        /// </summary>
        private IResetWorker UpdateWorker => _updateWorker ?? (_updateWorker = ResetTaskManager.CreateUIResetWorker(async () => await CalculateScore()));

		public event IsRecalculateScoreAutomaticallyArg IsRecalculateScoreAutomaticallyChanged;
		private bool _isRecalculateScoreAutomatically = false;

		public bool IsRecalculateScoreAutomatically
		{
			get { return _isRecalculateScoreAutomatically; }
			set
			{
				// The event fires only when SetProperty reports that the value actually changed.
				if (SetProperty(ref _isRecalculateScoreAutomatically, value))
					IsRecalculateScoreAutomaticallyChanged?.Invoke(this);
			}
		}
        #endregion

        #region Initialization

        public async Task UpdateSource(ISuitabilityLayerSource source)
		{
			// The lock is held across the whole await, so a second caller waits until the first
			// rebuild has finished.
			using (await _layerSourceLock.Lock())
			{
				this.Criteria.IsNotificationSuspended = false;
				await Initialize(source);
				this.Criteria.IsNotificationSuspended = true;
			}
		}

		public async Task Refresh()
		{
			// Refresh reloads from the stored _source; if none was set, Initialize returns early
			// and the criteria stay as they were.
			int oldCriteriaCount = this.Criteria.Count;
			await UpdateSource(_source);

			// deal with a situation where a layer may have been added or dropped while the UI has been open
			var currentCriteriaCount = this.Criteria.Count;
			// For example, if 3 criteria become 4, CriterionChanged runs so the new set is marked
			// changed and may be rescored.
			if (oldCriteriaCount != currentCriteriaCount)
			{
				CriterionChanged();
			}
		}

		/// <summary>
		/// Async void: exceptions from loading the root model are not returned to the constructor.
		/// </summary>
		protected async void Initialize()
		{
			ModelInitialize(await RootModel.ValueAsync);
		}

		protected async Task Initialize(ISuitabilityLayerSource source)
		{
			// no source and the root model is already initialized, so skip this
			if (source == null || source.IsGroupLayer)
				return;
			
			_source = source;
			// The model is built on the CIM thread and its criteria then replace the current view
			// models.
			this.ModelInitialize(await ThreadTools.RunInCIMThreadAsync(() => SiteSuitabilityService.GetSiteSuitabilityModel(source)));

			// update filtering range of the "Filtering site results" control
			await this.OutputFilterViewModel.UpdateScoreFilterRangeAsync();
		}

		private void ClearCriteria()
		{
			// Iterates over a copy because items are removed from Criteria inside the loop;
			// unhooking each handler stops old view models from triggering recalculation.
			foreach (CriterionViewModel criterionModel in this.Criteria.ToArray())
			{
				criterionModel.CriterionChanged -= OnCriterionChanged;
				this.Criteria.Remove(criterionModel);
			}

		}

		/// <summary>
		/// Takes the model in and makes the criteria's view models from its criteria.
		/// </summary>
		protected override void ModelInitialize(ISuitabilityModel model)
		{
			base.ModelInitialize(model);
			ClearCriteria();
			// A null model leaves Criteria empty once it has been cleared.
			foreach (ICriterionModel criterionModel in model?.Criteria ?? Array.Empty<ICriterionModel>())
			{
				CriterionViewModel criterion = CreateCriteriaViewModel(criterionModel);
				criterion.CriterionChanged += OnCriterionChanged;
				this.Criteria.Add(criterion);
			}
		}

		private void OnCriterionChanged(CriterionViewModel sender)
		{
			CriterionChanged();
		}

		internal void CriterionChanged()
		{
			// Set on every change, even when no recalculation follows; ResetWeights and
			// CalculateScore clear it again.
			AreCriteriaChanged = true;
			if (IsRecalculateScoreAutomatically && RootModel != null && this.Criteria.Any())
			{
				// scoring will take the models from the UI inputs and update the criteria
				// in the data with them.
				try
				{
					// Scoring runs through the worker after a 2000 ms delay rather than at once.
					UpdateWorker.RunWithDelay(2000);
				}
				catch (Exception ex)
				{
					Trace.WriteLine("Criteria recalculation failed: " + ex.Message);
					Trace.Flush();
					// ignore this session error
				}
			}
		}

		#endregion

		public void RecalculateCriteriaWeights(CriterionViewModel sender = null)
		{
			// _locker is static, so it is shared by every instance; Monitor locks are re-entrant,
			// so the flag is what stops a nested call on the same thread from recalculating again.
			lock (_locker)
			{
				if (_isRecalculateLocked)
					return;
				_isRecalculateLocked = true;
				try
				{
					ICriterionViewModelWeightInfo[] allCriteria =
						this.Criteria.ToArray();
					// Each criterion is passed as its weight interface, with sender naming the
					// criterion that started the change, or null.
					CriteriaUtils.RecalculateWeights(allCriteria, sender);
				}
				catch (Exception)
				{
					// ignore this exception, since recalculation can be disturbed by collection update that is expected
				}

				_isRecalculateLocked = false;
			}
		}

		#region Reset/Calculate commands

		public RelayCommand ResetWeightsCommand
		{
			get
			{
				return _resetWeightsCommand ??
					   (_resetWeightsCommand =
						   new RelayCommand(
							   async () => await ResetWeights(),
							   () => RootModel != null && Criteria.Any(), raiseCanExecuteChangedDependencies: true, raiseCanExecuteChangedOnExecutionBegin: true));
			}
		}

		private async Task ResetWeights()
		{
			// The model is fetched before any weight changes so it can be updated later.
			ISuitabilityModel model = await RootModel.ValueAsync;

			double remainWeight = 0;
			int remainCount = 0;

			// Only unlocked criteria count: with unlocked weights 30 and 50 and one locked at 20,
			// remainCount is 2 and remainWeight is 80.
			foreach (CriterionViewModel criterionModel in this.Criteria)
			{
				if (!criterionModel.IsLocked)
				{
					remainCount++;
					remainWeight += criterionModel.Weight;
				}
			}

			// If every criterion is locked, nothing changes and AreCriteriaChanged stays as it
			// was.
			if (remainCount > 0)
			{
				// Continuing the example, newWeight is 80 / 2 = 40, assigned to each unlocked
				// criterion while locked ones keep theirs.
				double newWeight = remainWeight / remainCount;

				lock (_locker)
				{
					foreach (CriterionViewModel criterionModel in this.Criteria)
					{
						if (!criterionModel.IsLocked)
						{
							((ICriterionViewModelWeightInfo)criterionModel).WeightInPercents = newWeight;
						}
					}
				}

				// In automatic mode the delayed rescore pushes the weights into the model;
				// otherwise the model is updated directly on the CIM thread without scoring.
				if (this.IsRecalculateScoreAutomatically)
					CriterionChanged();
				else
					await ThreadTools.RunInCIMThreadAsync(() => model.UpdateCriteria());

				AreCriteriaChanged = false;
			}
		}

		public RelayCommand CalculateScoreCommand
		{
			get
			{
				return _calculateScoreCommand ??
					   (_calculateScoreCommand =
						   new RelayCommand(
							   async () => await CalculateScore(),
							   () => RootModel != null && Criteria.Any(), raiseCanExecuteChangedDependencies: true, raiseCanExecuteChangedOnExecutionBegin: true));
			}
		}

		private async Task CalculateScore()
		{
			ISuitabilityModel model = await RootModel.ValueAsync;

			// store criterion expansion state so it can be reloaded
			foreach (var critVm in this.Criteria)
				_isCriterionExpanded[GetCriterionKey(critVm.Name)] = critVm.IsAdditionalPropertiesExpanded;

			await ThreadTools.RunInCIMThreadAsync(() =>
			{
				model.UpdateCriteria();
			});

			// The tool runs only after UpdateCriteria has finished, so it scores the criteria as
			// they stand now.
			await QueuedTask.Run(ExecuteCalculateSuitabilityScoreTool);

			AreCriteriaChanged = false;
		}

		#endregion

		public bool AreCriteriaChanged { get; set; }
		
		bool _isRecalculateLocked = false;

		private static readonly object _locker = new object();
		private RelayCommand _resetWeightsCommand;
		private RelayCommand _calculateScoreCommand;

		#region Calculate Suitability Scores

		private async Task ExecuteCalculateSuitabilityScoreTool()
		{
			using (var dialog = new ProgressDialog(PaneRes.ProgressDialogCaption, false))
			{
				dialog.Show();

				using (var cancellationToken = new CancelableProgressorSource(dialog))
				{
					try
					{
						// if there is a suitability definition query applied, remove it whilst calculating scores.
						var layer = MapView.Active.Map.FindLayer(_source.LayerUri) as FeatureLayer;
						if (layer == null)
							return;

						var defQuery = layer.ActiveDefinitionQuery;

						// The query is saved and removed so the tool scores every feature, not
						// only the filtered ones.
						if (defQuery != null)
							await QueuedTask.Run(() => layer.RemoveActiveDefinitionQuery());

						var flags = GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems;
						// The tool takes a single parameter, the suitability layer's URI.
						var parameters = new List<object>
						{
							_source.LayerUri
						};
						var environments = Geoprocessing.MakeEnvironmentArray();

						// the new result that contains all the output from the GP tool and more
						var gpResult = await Geoprocessing.ExecuteToolAsync(
							"ba.CalculateSuitabilityScore",
							parameters.Select(Geoprocessing.MakeValueString),
							environments,
							cancellationToken.Progressor,
							flags);

						if (gpResult.ErrorCode > 0)
						{
							// A message box appears only when the result has a positive error code
							// and is also marked as failed.
							if (gpResult.IsFailed)
								Geoprocessing.ShowMessageBox(gpResult.Messages, PaneRes.ProgressDialogCaption, GPMessageBoxStyle.Error);
						}

						// ...and replace it if we must
						if (defQuery != null)
							await QueuedTask.Run(() => ((BasicFeatureLayer)layer).InsertDefinitionQuery(defQuery, true));
					}
					finally
					{
						// hide progress dialog
						dialog.Hide();
					}
				}
			}
		}
		#endregion

        /// <summary>
        /// Builds the name, project ID and layer URI into one key, for example "Income:7:uri", so
        /// the same criterion name in another layer keeps its own expansion state; with no source,
        /// the key is just the name.
        /// </summary>
        private string GetCriterionKey(string criterionName)
        {
            var key = criterionName;
            if (_source == null)
            {
                return key;
            }
            key += ":" + _source.ProjectID.ToString();
            if (_source.LayerUri != null)
            {
                key += ":" + _source.LayerUri;
            }
            return key;
        }

        private bool GetExpandedState(ICriterionModel model)
        {
            // An unknown key leaves result false, so new criteria start collapsed.
            _isCriterionExpanded.TryGetValue(GetCriterionKey(model.Name), out var result);
            return result;
        }

        private CriterionViewModel CreateCriteriaViewModel(ICriterionModel model)
        {
            return new CriterionViewModel(this, model, GetExpandedState(model));
        }
	}
}
