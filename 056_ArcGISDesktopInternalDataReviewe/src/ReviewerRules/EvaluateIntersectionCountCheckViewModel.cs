using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal class EvaluateIntersectionCountCheckViewModel : BaseCheckViewModel, IReviewerDependentCheckViewModel
	{

		/// <summary>
		/// This is the <see cref="IReviewerRuleResourceFilter"/> which defines what <see cref="IReviewerResource"/>s
		///  the rule can accept.
		/// </summary>
		private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

		internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
		{
			var filter = new RunDataCheckBasicFilter { new LineFilter() };
			return filter;
		}

		/// <summary>
		/// This is the <see cref="IReviewerRuleResourceFilter"/> describing what can be used as the 
		/// secondary layer in this Check.
		/// </summary>
		private static readonly IReviewerRuleResourceFilter _secondaryResourceFilter = new RunDataCheckBasicFilter { new LineFilter(), new PolygonFilter() };

		/// <summary>
		/// Creates an instance of <see cref="EvaluateIntersectionCountCheckViewModel"/>.
		/// </summary>
		/// <param name="rule">
		/// The <see cref="RunDataCheckRule"/> based on this Check's <see cref="RuleTypes"/>.
		/// </param>
		/// <param name="mapView">
		/// The <see cref="MapViewInternal"/> the check was executed on.
		/// </param>
		public EvaluateIntersectionCountCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView) :
			base(rule, ReviewerRuleType.EvaluateIntersectionCount, mapView)
		{
			_handler_FilterErrors_CollectionChanged = (_, _) =>
			{
				NotifyPropertyChanged(nameof(SecondaryFilter));

				NotifyPropertyChanged(nameof(HasError));
			};

			SecondaryFilterOptions = new QueryBuilderControlInternalOptions
			{
				AlternateQueryName = LocalResources.ReviewerRulesRes.FeatureToCompareQueryBuilderAlternateName,
				KeepNormalModeOnNullSource = true,
				ShowApplyButton = true,
				ShowSQLToggleButton = false,
				ShowLoadButton = false,
				ShowSaveButton = false,
				ShowCreateNewExpressionInSQLMenuItem = false,
				ShowAddExpressionFromFileMenuItem = false
			};

			SecondaryFilterActionCommand = new RelayCommand(action =>
				ProcessQueryBuilderAction(action, SecondaryFilter, v => SecondaryFilterText = v, nameof(SecondaryFilter)),
				canExecute: _ => true,
				useAsynchronousExecution: true,
				useSemaphore: true
			);

			if (!CheckParameters.TryGetValue("comparefilters", out _secondaryFilterText))
			{
				CheckParameters["comparefilters"] = _secondaryFilterText = null;
			}

			if (!CheckParameters.TryGetValue("evaluationgoal", out _selectedEvaluationGoalKey))
			{
				CheckParameters["evaluationgoal"] = _selectedEvaluationGoalKey = null;
			}

			// A missing or non-numeric limit falls back to 0 and is written back as "0", so the
			// parameter is always present and parseable. Parsing uses the invariant culture to
			// match what SetCheckParameters writes.
			if (!CheckParameters.TryGetValue("intersectioncountvaluelimit", out var valueLimitStr) || !int.TryParse(valueLimitStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out _valueLimit))
			{
				_valueLimit = 0;
				CheckParameters["intersectioncountvaluelimit"] = "0";
			}

			if (!CheckParameters.TryGetValue("intersectioncountupperlimit", out var upperLimitStr) || !int.TryParse(upperLimitStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out _upperLimit))
			{
				_upperLimit = 0;
				CheckParameters["intersectioncountupperlimit"] = "0";
			}

			if (!CheckParameters.TryGetValue("intersectioncountlowerlimit", out var lowerLimitStr) || !int.TryParse(lowerLimitStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out _lowerLimit))
			{
				_lowerLimit = 0;
				CheckParameters["intersectioncountlowerlimit"] = "0";
			}

			// Runs without being awaited, so the constructor returns before the layers load.
			// HasError stays true until a secondary layer is selected.
			Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));

			NotifyPropertyChanged(nameof(HasError));
		}

		/// <remarks>
		/// If you wish to override this method and call out to other services I suggest calling this
		/// implementation first. 
		/// </remarks>
		/// <inheritdoc cref="BaseCheckViewModel.InitializeAsync"/>
		private protected override async Task InitializeAsync(RunDataCheckRule rule)
		{
			// Reads the stored secondary URI before base initialization, because later steps call
			// SetCheckParameters, which overwrites "featurestocompare" from the currently selected
			// layer.
			var secondaryLayerURI = CheckParameters.GetValueOrDefault("featurestocompare");

			await base.InitializeAsync(rule);

			if (SelectedMapLayer != null)
			{
				await PopulateSecondaryLayers();
				// Restores the saved secondary layer by URI. If the layer is not among the
				// supported members, the selection becomes null and HasError reports true.
				SelectedSecondaryLayer = SecondaryMapLayers?.FirstOrDefault(x => x.URI == secondaryLayerURI);
			}

			// register to be notified of changes as the user works with the check
			PropertyChanged += (sender, e) => SelectedMapLayerUpdated(e);
			SetInitialized();
		}

		/// <summary>
		/// Refreshes the secondary layers when the selected map layer changes.
		/// </summary>
		private async void SelectedMapLayerUpdated(System.ComponentModel.PropertyChangedEventArgs e)
		{
			try
			{
				// Only a change to SelectedMapLayer refreshes the candidates. Every other property
				// change is ignored. Exceptions are traced because async void cannot propagate
				// them.
				if (e.PropertyName.Equals(nameof(SelectedMapLayer)))
				{
					await PopulateSecondaryLayers();

					// Setting HasError will cause the UI to refresh its view of all errors (which includes the secondary errors)
					NotifyPropertyChanged(nameof(HasError));
				}
			}
			catch (Exception exc)
			{
				Utilities.Utilities.TraceException(exc);
			}
		}

		/// <summary>
		/// Populates the _selectableMapLayers property with layers that can be used as the "secondary" layer.
		/// </summary>
		private async Task PopulateSecondaryLayers()
		{
			// A non-Layer map member, or no member at all, offers no secondary candidates.
			if (!(SelectedMapLayer is Layer primaryLayer))
			{
				SecondaryMapLayers = Array.Empty<MapMember>();
				return;
			}

			// Filters are nested: workspace, then spatial reference, then geometry type. A
			// secondary layer must pass all three to be offered.
			var filters = new SecondaryWorkspaceFilter(primaryLayer) { //out of workspace only
				new SecondarySpatialReferenceFilter(primaryLayer) { //in same sr only
					_secondaryResourceFilter //with allowable geometry types
				}
			};

			var supported = await ReviewerRulesUtilities.GetSupportedMapMembers(SourceMap, filters, await ReviewerRulesUtilities.GetDatumName(primaryLayer));

			SecondaryMapLayers = supported;
		}

		#region SecondaryMapLayers
		private IEnumerable<MapMember> _secondaryMapLayers;
		public IEnumerable<MapMember> SecondaryMapLayers
		{
			get => _secondaryMapLayers;
			set
			{
				// Captures the old URI before the list is replaced, so the same layer stays
				// selected across repopulation when it is still offered. If the new list is null
				// or empty, the previous selection is kept unchanged.
				var oldSecondaryMapLayer = SelectedSecondaryLayer?.URI;
				SetProperty(ref _secondaryMapLayers, value, () => SecondaryMapLayers);
				if (value != null
					&& value.Any())
				{
					SelectedSecondaryLayer = value.FirstOrDefault(x =>
						StringComparer.InvariantCulture.Equals(x.URI, oldSecondaryMapLayer));
				}
			}
		}
		#endregion

		#region SelectedSecondaryMapLayers

		public IReadOnlyList<MapMember> SelectedSecondaryMapLayers { get; private set; }
		#endregion

		public MapMember SelectedSecondaryLayer
		{
			get => _selectedSecondaryLayer;
			set
			{
				SetProperty(ref _selectedSecondaryLayer, value, () => SelectedSecondaryLayer);

				// Wraps the single selection as a list for bindings that expect many layers. A
				// null selection gives an empty list, never null.
				SelectedSecondaryMapLayers = value != null ? new[] { value } : Array.Empty<MapMember>();

				if (value != null)
				{
					_selectedSecondaryLayerConnection = ReviewerUtils.GetDataConnectionFromSource(value);
					if (_secondaryFilter != null)
					{
						// Re-initializes the existing filter against the new layer's data
						// connection, keeping the current WHERE text. This is skipped when the
						// filter has not been created yet, because the SecondaryFilter getter
						// initializes it lazily.
						Utilities.Utilities.SafeNotAwait(_secondaryFilter.InitializeAsync(new object[] { _selectedSecondaryLayerConnection }, SecondaryFilterText, Progressor.None, false));
					}

				}
				Utilities.Utilities.SafeNotAwait(MapViewChanged());

				// Setting HasError will cause the UI to refresh its view of all errors (which includes the secondary errors)
				SetCheckParameters();
				NotifyPropertyChanged(nameof(SecondaryIsUseSelection));
				NotifyPropertyChanged(nameof(SelectedSecondaryMapLayers));
				NotifyPropertyChanged(nameof(HasError));
			}
		}

		/// <summary>
		/// Gets whether the secondary layer should use it's selection (if any).
		/// </summary>
		public IReadOnlyList<bool> IsUseSelectionSecondaryMapLayers => new[] { SecondaryIsUseSelection && ShowSecondarySelectionInfo };

		/// <summary>
		/// Indicates if the rule has a selection. Used when comparing as well as
		/// running the check.
		/// </summary>
		private bool _showSecondarySelectionInfo;
		public bool ShowSecondarySelectionInfo
		{
			get => _showSecondarySelectionInfo;
			set => SetProperty(ref _showSecondarySelectionInfo, value, () => ShowSecondarySelectionInfo);
		}

		public bool SecondaryIsUseSelection
		{
			get
			{
				if (!string.IsNullOrEmpty(SelectedSecondaryLayer?.URI))
				{
					// Use-selection is tracked per layer URI and defaults to true. Without a URI
					// the value cannot be stored and reads as true.
					return _useSelectionMapping.GetValueOrDefault(SelectedSecondaryLayer?.URI, true);
				}
				return true;
			}
			set
			{
				if (SecondaryIsUseSelection != value)
				{
					if (!string.IsNullOrEmpty(SelectedSecondaryLayer?.URI))
					{
						_useSelectionMapping[SelectedSecondaryLayer.URI] = value;

						NotifyPropertyChanged(nameof(SecondaryIsUseSelection));
					}
				}
			}
		}

		private string _secondaryLayerMsg = string.Empty;

		public string SecondaryLayerSelectionMsg
		{
			get => _secondaryLayerMsg;
			set => SetProperty(ref _secondaryLayerMsg, value, () => SecondaryLayerSelectionMsg);
		}

		private readonly Dictionary<string, bool> _useSelectionMapping = new Dictionary<string, bool>();

		/// <summary>
		/// The filter to limit the features in the secondary layer.
		/// </summary>
		public QueryBuilderExpression SecondaryFilter
		{
			get
			{
				if (_secondaryFilter == null)
				{
					// Created lazily so the error handler is attached exactly once. Changes to
					// Errors then re-raise SecondaryFilter and HasError.
					_secondaryFilter = new QueryBuilderExpression();
					_secondaryFilter.Errors.CollectionChanged += _handler_FilterErrors_CollectionChanged;

					if (SelectedSecondaryLayer != null)
					{
						// ReSharper disable once PossibleNullReferenceException
						// Exception is handled in SafeNotAwait
						Utilities.Utilities.SafeNotAwait(_secondaryFilter.InitializeAsync(new object[] { _selectedSecondaryLayerConnection }, SecondaryFilterText, Progressor.None, false));
					}
				}

				return _secondaryFilter;
			}

			set
			{
				// Moves the error subscription from the old expression to the new one, so that a
				// replaced filter no longer triggers notifications.
				if (value != _secondaryFilter)
				{
					if (_secondaryFilter != null)
						_secondaryFilter.Errors.CollectionChanged -= _handler_FilterErrors_CollectionChanged;

					if (value != null)
						value.Errors.CollectionChanged += _handler_FilterErrors_CollectionChanged;
				}

				if (SetProperty(ref _secondaryFilter, value, () => SecondaryFilter))
				{
					// Text from an expression that has a comparison error is not saved to the
					// check parameters, so the last valid text is kept.
					if (!_secondaryFilter.IsComparisonExpressionError)
					{
						SecondaryFilterText = _secondaryFilter.Text;
					}
				}

				NotifyPropertyChanged(nameof(Error));
			}
		}

		/// <summary>
		/// WHERE clause used against the selected Secondary Layer in order to limit the features involved in the Check.
		/// </summary>
		private string SecondaryFilterText
		{
			get => _secondaryFilterText;
			set
			{
				_secondaryFilterText = value;
				SetCheckParameters();
				NotifyPropertyChanged(nameof(Error));
			}
		}

		public RelayCommand SecondaryFilterActionCommand { get; }

		public QueryBuilderControlInternalOptions SecondaryFilterOptions { get; }

		private readonly NotifyCollectionChangedEventHandler _handler_FilterErrors_CollectionChanged;
		private string _secondaryFilterText;
		private QueryBuilderExpression _secondaryFilter;
		private object _selectedSecondaryLayerConnection;

		private bool _isApply;

		/// <summary>
		/// Sets whether the Check is allowed to execute.
		/// </summary>
		private bool _hasValidationErrors;

		public string SelectedEvaluationGoalKey
		{
			get => _selectedEvaluationGoalKey;
			set
			{
				SetProperty(ref _selectedEvaluationGoalKey, value, () => SelectedEvaluationGoalKey);
				SetCheckParameters();
				NotifyPropertyChanged(nameof(Error));
				NotifyPropertyChanged(nameof(ValueLimit));
			}
		}

		/// <summary>
		/// Bound by UI and used for value comparison of numeric quantities
		/// </summary>
		public int ValueLimit
		{
			get => _valueLimit;
			set
			{
				SetProperty(ref _valueLimit, value, () => ValueLimit);
				SetCheckParameters();
				NotifyPropertyChanged(nameof(Error));
			}
		}

		/// <summary>
		/// Bound by UI and used for value comparison of numeric quantities
		/// </summary>
		public int UpperLimit
		{
			get => _upperLimit;
			set
			{
				SetProperty(ref _upperLimit, value, () => UpperLimit);
				SetCheckParameters();
				NotifyPropertyChanged(nameof(Error));
			}
		}

		/// <summary>
		/// Bound by UI and used for value comparison of numeric quantities
		/// </summary>
		public int LowerLimit
		{
			get => _lowerLimit;
			set
			{
				SetProperty(ref _lowerLimit, value, () => LowerLimit);
				SetCheckParameters();
				NotifyPropertyChanged(nameof(Error));
			}
		}

		public bool HasValidationErrors
		{
			get => _hasValidationErrors;
			set
			{
				SetProperty(ref _hasValidationErrors, value, () => HasValidationErrors);
				NotifyPropertyChanged(nameof(HasError));
			}
		}

		/// <inheritdoc cref="IDataErrorInfo.HasError"/>
		public override bool HasError
		{
			get
			{
				if (base.HasError) return true;
				if (SelectedSecondaryLayer == null) return true;
				// The edited text differs from the applied text until Apply runs, and the check
				// cannot run with an unapplied filter.
				if (((SecondaryFilter?.Text ?? string.Empty) != (SecondaryFilterText ?? string.Empty))) return true;

				// SecondaryFilter.Errors is always set to zero and only HasError is checked before running
				if (SecondaryFilter?.Errors.Count > 0) return true;
				if (ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(SecondaryFilter, false)) return true;
				if (HasValidationErrors) return true;
				if (SelectedEvaluationGoalKey == null) return true;
				// A count cannot be less than 0, so "is less than" with a limit of 0 can never
				// match and is treated as an error. "Is less than or equal to" with 0 is treated
				// as an error too.
				if (ValueLimit == 0 && (SelectedEvaluationGoalKey == "is less than" || SelectedEvaluationGoalKey == "is less than or equal to")) return true;

				return false;
			}
		}

		/// <inheritdoc cref="IDataErrorInfo.this" />
		public override string this[string columnName]
		{
			get
			{
				if (columnName == nameof(SecondaryFilter))
				{
					// SecondaryFilter.Errors is always set to zero and only HasError is checked before running
					if (_secondaryFilter?.Errors.Count > 0)
					{
						return _secondaryFilter?.Errors[0]?.Text ?? "Secondary filter has an error";
					}

					if (ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(SecondaryFilter, out var invalidTypes))
					{
						return LocalResources.ReviewerRulesRes.InvalidFieldTypesError + " " + invalidTypes;
					}

					if (((SecondaryFilter?.Text ?? string.Empty) != (SecondaryFilterText ?? string.Empty)))
					{
						return "Secondary filter is not applied";
					}

					return base[columnName];
				}

				if (columnName == nameof(SelectedSecondaryLayer))
				{
					return SelectedSecondaryLayer != null ? base[columnName] : "Required";
				}

				if (columnName == nameof(ValueLimit))
				{
					return ValueLimit != 0 || (SelectedEvaluationGoalKey != "is less than" && SelectedEvaluationGoalKey != "is less than or equal to") ?
						base[columnName] : LocalResources.ReviewerRulesRes.EvaluateCheckParametersView_ZeroErrorTooltip;
				}

				if (columnName == nameof(SelectedEvaluationGoalKey))
					return SelectedEvaluationGoalKey != null ? base[columnName] : "Required";

				return base[columnName];
			}
		}
		private string _selectedEvaluationGoalKey;
		#region Overriden Methods
		private int _valueLimit;
		private int _upperLimit;
		private int _lowerLimit;
		private MapMember _selectedSecondaryLayer;
		/// <summary>
		/// Overriden to repopulate the secondary layers when the source map changes.
		/// </summary>
		public override async Task SourceMapChanged()
		{
			await base.SourceMapChanged();

			await PopulateSecondaryLayers();
		}

		/// <remarks>
		/// Remember to call NotifyPropertyChanged after changing any property values.
		/// </remarks>
		/// <inheritdoc cref="BaseCheckViewModel.MapViewChanged"/>
		public override async Task MapViewChanged()
		{
			await base.MapViewChanged();

			// A definition query marks the layer as filtered. Otherwise, time and range filtering
			// are checked on the MCT through QueuedTask.
			var isFiltered = !string.IsNullOrEmpty((SelectedSecondaryLayer as BasicFeatureLayer)?.DefinitionQuery) || !string.IsNullOrEmpty((SelectedSecondaryLayer as StandaloneTable)?.DefinitionQuery);
			if (!isFiltered)
			{
				isFiltered = await QueuedTask.Run(() =>
					(MapView.Active?.Time != null && MapMemberFilters.IsTimeEnabled(SelectedSecondaryLayer)) || MapMemberFilters.IsRangeEnabled(SelectedSecondaryLayer));
			}

			if (isFiltered)
			{
				//start get count processing
				if (Interlocked.CompareExchange(ref _getcount_in_progress, 1, 0) != 0)
					return;

				//initialize or reset the selection count message to show "processing" while the tbx is running
				if (string.IsNullOrEmpty(SecondaryLayerSelectionMsg))
					SecondaryLayerSelectionMsg = string.Format(ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.Filtered_FilteredCount, "•••");

				//set to true to show the selection msg.
				ShowSecondarySelectionInfo = true;

				ArcGIS.Desktop.Internal.Framework.FrameworkApplication.QueueIdleAction(GetFilteredCountAsync);
			}
			else
			{
				if (SelectedSecondaryLayer != null)
				{
					// When the layer is unfiltered, the info is shown only if it has selected
					// features; with no selection the info is hidden.
					var (selectedCount, highlightedCount) = Utilities.MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);
					if (selectedCount > 0)
					{
						ShowSecondarySelectionInfo = true;
						SecondaryLayerSelectionMsg = highlightedCount > 0 ?
							string.Format(ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.Filtered_HighlighteCount, highlightedCount) :
							string.Format(ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.Filtered_SelectedCount, selectedCount);
						return;
					}
				}

				ShowSecondarySelectionInfo = false;
			}
		}

		/// <summary>
		/// indicates if tbx is running on idle thread, used to prevent multi requests from being processed.
		/// This is reset when GetFilteredCountAsync starts on the idle thread.
		/// </summary>
		private int _getcount_in_progress;

		private async void GetFilteredCountAsync()
		{
			try
			{
				// Clears the flag as soon as the idle action starts, not when the tool finishes. A
				// MapViewChanged that arrives while GetCount is still running can therefore queue
				// a second count, and the later result overwrites the message.
				Volatile.Write(ref _getcount_in_progress, 0);//indicates tbx is starting on idle thread, and is done when SecondaryLayerSelectionMsg is set.

				// GetCount honours the layer's definition query, time and range filters, so its
				// return value is the filtered count. It runs against the URI of whatever layer is
				// selected when the idle action fires, not when it was queued.
				var res = await Geoprocessing.ExecuteToolAsync("management.GetCount", new[] { SelectedSecondaryLayer.URI });
				if (!res.IsFailed)
				{
					//the tbx will stay processing until the name is updated on the UI
					//the return value of tbx is the filtered count
					var (selectedCount, highlightedCount) =
					   Utilities.MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);

					// A highlighted count takes priority over a selected count, and the filtered
					// total appears only when nothing is selected. The total is formatted with
					// group separators, so 12345 shows as "12,345" in an en-US culture.
					SecondaryLayerSelectionMsg =
						highlightedCount > 0 ?
						string.Format(ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.Filtered_HighlighteCount, highlightedCount) :
						selectedCount > 0 ?
						string.Format(ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.Filtered_SelectedCount, selectedCount) :
						string.Format(ArcGIS.Desktop.Internal.DataReviewer.LocalResources.ReviewerRulesRes.Filtered_FilteredCount, int.Parse(res.ReturnValue).ToString("N0"));

					ShowSecondarySelectionInfo = true;
				}
				else
				{
					ShowSecondarySelectionInfo = false;
				}
			}
			catch
			{
				ShowSecondarySelectionInfo = false;
			}
		}

		/// <summary>
		/// The filter describing which resources the rule accepts.
		/// </summary>
		private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

		private void SetCheckParameters()
		{
			// Overwrites every stored key from the current fields, so it must run after a field
			// changes, never before. Only one mode is stored: a single-value goal keeps ValueLimit
			// and writes "-1" to both range limits, and a range goal writes "-1" to ValueLimit.
			// For example, ValueLimit 3 with a single-value goal stores "3", "-1", "-1".
			CheckParameters["featurestocompare"] = SelectedSecondaryLayer?.URI;
			CheckParameters["comparefilters"] = SecondaryFilterText;
			if (ReviewerRulesUtilities.IsSingleDefaultEvaluateCheckParameter(_selectedEvaluationGoalKey))
			{
				CheckParameters["intersectioncountvaluelimit"] = _valueLimit.ToString(CultureInfo.InvariantCulture);
				CheckParameters["intersectioncountupperlimit"] = "-1";
				CheckParameters["intersectioncountlowerlimit"] = "-1";
			}
			else
			{
				CheckParameters["intersectioncountvaluelimit"] = "-1";
				CheckParameters["intersectioncountupperlimit"] = _upperLimit.ToString(CultureInfo.InvariantCulture);
				CheckParameters["intersectioncountlowerlimit"] = _lowerLimit.ToString(CultureInfo.InvariantCulture);
			}
			CheckParameters["evaluationgoal"] = _selectedEvaluationGoalKey;
		}
		#endregion Overriden Methods
	}
}
