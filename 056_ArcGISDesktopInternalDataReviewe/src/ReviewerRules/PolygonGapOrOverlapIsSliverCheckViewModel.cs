/*
 * Edits the settings of a reviewer check that compares polygons in the chosen map layer with a
 * second "features to compare" layer, using a thinness ratio, a maximum area and an area unit. The
 * constructor reads the stored check parameters into fields and then starts an initialization that
 * it does not wait for. That initialization fills the candidate list of secondary layers and
 * restores the stored choice. The setters for the layer, filter text, ratio, area and unit write
 * the values back through SetCheckParameters and re-raise HasError. MapViewChanged and GetCount
 * keep a message about the filtered or selected feature count of the secondary layer current.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;
using ArcGIS.Desktop.Internal.Models;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal class PolygonGapOrOverlapIsSliverCheckViewModel : BaseCheckViewModel, IReviewerDependentCheckViewModel
	{
		/// <summary>
		/// Built once and shared by all instances; PopulateSecondaryLayers also uses it as the
		/// innermost filter for secondary candidates, so those candidates must pass the polygon
		/// filter too.
		/// </summary>
		private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();
		private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

		internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
		{
			// The basic data-check filter, extended with a polygon restriction.
			var dataCheckFilter = new RunDataCheckBasicFilter(); //Base filter
			dataCheckFilter.AddRuleResourceFilter(new PolygonFilter());
			return dataCheckFilter;
		}

		private IEnumerable<MapMember> _secondaryMapLayers;
		private MapMember _selectedSecondaryLayer;
		private object _selectedSecondaryLayerConnection;

		private QueryBuilderExpression _secondaryFilter;
		private string _secondaryLayerMsg = String.Empty;
		private string _secondaryFilterText;
		/// <summary>
		/// Kept in a field so the same delegate can be unsubscribed from the old expression's
		/// Errors collection when SecondaryFilter is replaced.
		/// </summary>
		private readonly NotifyCollectionChangedEventHandler _handler_FilterErrors_CollectionChanged;
		private bool _showSecondarySelectionInfo;
		/// <summary>
		/// 0 means no count is queued and 1 means one is queued; it is switched with Interlocked so
		/// only one GetCount is queued at a time.
		/// </summary>
		private int _getcount_in_progress;
		/// <summary>
		/// Per-layer-URI choice of whether to use the selection; a missing key reads as true.
		/// </summary>
		private readonly Dictionary<string, bool> _useSelectionMapping = new Dictionary<string, bool>();

		private bool _isApply;
		private double _thinnesRatio;
		private double _maximumArea;
		private UnitVM _selectedAreaUnit;
		private bool _hasValidationErrors;

		public PolygonGapOrOverlapIsSliverCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
			: base(rule, rule.RuleType, mapView)
		{
			{
				// Secondary Filter initialization.
				_handler_FilterErrors_CollectionChanged = (_, _) =>
				{
					NotifyPropertyChanged(() => SecondaryFilter);
					NotifyPropertyChanged(() => HasError);
				};
				SecondaryFilterOptions = new QueryBuilderControlInternalOptions
				{
					AlternateQueryName = ReviewerRulesRes.FeatureToCompareQueryBuilderAlternateName,
					KeepNormalModeOnNullSource = true,
					ShowApplyButton = true,
					ShowSQLToggleButton = false,
					ShowLoadButton = false,
					ShowSaveButton = false,
					ShowCreateNewExpressionInSQLMenuItem = false,
					ShowAddExpressionFromFileMenuItem = false
				};
				// The callback given to ProcessQueryBuilderAction writes SecondaryFilterText,
				// which is how an applied expression reaches the stored parameters.
				SecondaryFilterActionCommand =
					new RelayCommand(action => ProcessQueryBuilderAction(action, SecondaryFilter,
						(v => SecondaryFilterText = v),
						nameof(SecondaryFilter)), _ => true, true, true);

				// A missing key is added with a null value, so the parameter always exists
				// afterwards.
				if (!CheckParameters.TryGetValue("comparefilters", out _secondaryFilterText))
				{
					_secondaryFilterText = CheckParameters["comparefilters"] = null;
				}

				// Commas become dots before an invariant-culture parse, so a stored "0,25" yields
				// 0.25; a missing key gives "", which fails to parse and leaves 0.
				if (!double.TryParse((CheckParameters.GetValueOrDefault("thinnessratio")?.Replace(",", ".") ?? ""), NumberStyles.Any, CultureInfo.InvariantCulture, out _thinnesRatio))
				{
					_thinnesRatio = default;
				}

				if (!double.TryParse((CheckParameters.GetValueOrDefault("maxpolygonarea")?.Replace(",", ".") ?? ""), NumberStyles.Any, CultureInfo.InvariantCulture, out _maximumArea))
				{
					_maximumArea = default;
				}

				var areaUnit = CheckParameters.GetValueOrDefault("areaunit") ?? "";
				// Matches the unit key without regard to case; an unknown or empty key leaves no
				// unit selected.
				_selectedAreaUnit = ReviewerRulesUtilities.AreaUnits.FirstOrDefault(x => string.Compare(areaUnit, x?.Key, true) == 0);
			}
			// Not awaited, so the constructor returns before the layer lists are filled.
			Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
			NotifyPropertyChanged(() => HasError);
		}

		private protected override async Task InitializeAsync(RunDataCheckRule rule)
		{
			// Read before any layer list is filled, because filling SecondaryMapLayers sets
			// SelectedSecondaryLayer, and its setter rewrites "featurestocompare" from the
			// current, still empty, selection.
			var secondaryLayerURI = CheckParameters.GetValueOrDefault("featurestocompare");
			await base.InitializeAsync(rule);

			if (SelectedMapLayer is not null)
			{
				await PopulateSecondaryLayers();
				// Restores the stored layer by URI; if it is no longer a candidate, the selection
				// becomes null.
				SelectedSecondaryLayer = SecondaryMapLayers?.FirstOrDefault(x => x.URI == secondaryLayerURI);
			}

			// Set the initialized after PopulateLayers is finished.
			PropertyChanged += async (sender, e) =>
			{
				// Subscribed only after the first fill, so the candidates reload on later changes
				// of the primary layer; exceptions are traced because nothing awaits this handler.
				try
				{
					if (e.PropertyName.Equals(ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => SelectedMapLayer)))
					{
						await PopulateSecondaryLayers();
						NotifyPropertyChanged(() => HasError);
					}
				}
				catch (Exception ex)
				{
					Utilities.Utilities.TraceException(ex);
				}
			};
			// Marked initialized only once the secondary layers and the restored selection are in
			// place.
			SetInitialized();
		}

		public override async Task MapViewChanged()
		{
			await base.MapViewChanged();

			// A definition query on either a feature layer or a standalone table means the
			// secondary layer is filtered.
			var isUseFilter = !string.IsNullOrEmpty((SelectedSecondaryLayer as BasicFeatureLayer)?.DefinitionQuery) || !string.IsNullOrEmpty((SelectedSecondaryLayer as StandaloneTable)?.DefinitionQuery);

			if (!isUseFilter)
			{
				// Time and range state are read on the queued worker thread.
				isUseFilter = await QueuedTask.Run(IsTimeEnabled);
			}
			if (isUseFilter)
			{
				//Synchronized access only provide one time execution.
				if (System.Threading.Interlocked.CompareExchange(ref _getcount_in_progress, 1, 0) == 0)
				{
					if (String.IsNullOrEmpty(SecondaryLayerSelectionMsg))
					{
						// Shows a placeholder count until GetCount fills in the real number; an
						// existing message is left in place.
						SecondaryLayerSelectionMsg = string.Format(ReviewerRulesRes.Filtered_FilteredCount, "•••");
					}
					ShowSecondarySelectionInfo = true;
					ArcGIS.Desktop.Internal.Framework.FrameworkApplication.QueueIdleAction(GetCount);
				}
				return;
			}

			//Reset the currently set value so it does not remain stale.
			if (SelectedSecondaryLayer != null)
			{
				//Check to see if there if there's a current selection on the map.
				(var layerFeatureSelectionCount, var highlightedCount) = MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);
				// Without a filter, the message appears only when features are selected, and a
				// highlighted count takes priority over the selection count.
				if (layerFeatureSelectionCount > 0)
				{
					ShowSecondarySelectionInfo = true;
					var msg = highlightedCount > 0 ? string.Format(ReviewerRulesRes.Filtered_HighlighteCount, highlightedCount) : string.Format(ReviewerRulesRes.Filtered_SelectedCount, layerFeatureSelectionCount);
					SecondaryLayerSelectionMsg = msg;
					return;
				}
			}
			//Nothing selected -> no need to show that control for both Features to Compare layer
			ShowSecondarySelectionInfo = false;
			return;
		}

		/// <summary>
		/// Runs as a queued idle action; it catches every exception and then hides the info.
		/// </summary>
		private async void GetCount()
		{
			try
			{
				//Reset in progress immediately so the running thread doesn't block future running of the thread.  
				System.Threading.Volatile.Write(ref _getcount_in_progress, 0);
				// Counts the rows of the secondary layer with the GetCount geoprocessing tool.
				var result = await Geoprocessing.ExecuteToolAsync("management.GetCount", new[] { SelectedSecondaryLayer.URI });
				if (!result.IsFailed)
				{
					(var layerFeatureSelectionCount, var highlightedCount) = MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);
					// Priority is highlighted count, then selected count, then the tool's row
					// count; a returned "12345" is shown with group separators, such as 12,345.
					var msg = highlightedCount > 0 ? string.Format(ReviewerRulesRes.Filtered_HighlighteCount, highlightedCount) : (layerFeatureSelectionCount > 0 ? string.Format(ReviewerRulesRes.Filtered_SelectedCount, layerFeatureSelectionCount) : string.Format(ReviewerRulesRes.Filtered_FilteredCount, (int.Parse(result.ReturnValue)).ToString("N0")));

					SecondaryLayerSelectionMsg = msg;
					ShowSecondarySelectionInfo = true;
					return;
				}
				ShowSecondarySelectionInfo = false;
			}
			catch
			{
				ShowSecondarySelectionInfo = false;
			}
		}

		public override async Task SourceMapChanged()
		{
			await base.SourceMapChanged();
			// The candidate layers depend on the source map, so they are rebuilt.
			await PopulateSecondaryLayers();
		}

		public IEnumerable<MapMember> SecondaryMapLayers
		{
			get => _secondaryMapLayers;
			set
			{
				//When the Layer was selected, then the map changed, it would set the SelectedSecondaryLayer to be null.
				//This then will not go into the dropdown to re-populate the SelectedSecondaryLayer. So we need to re-select back the item
				var oldSecondaryMapLayer = SelectedSecondaryLayer?.URI;
				SetProperty(ref _secondaryMapLayers, value);
				if (value is not null && value.Any())
				{
					SelectedSecondaryLayer = value.FirstOrDefault(x => StringComparer.InvariantCulture.Equals(x.URI, oldSecondaryMapLayer));
				}
			}
		}

		/// <summary>
		/// Holds zero or one layer, to match the setter below.
		/// </summary>
		public IReadOnlyList<MapMember> SelectedSecondaryMapLayers { get; private set; }

		public MapMember SelectedSecondaryLayer
		{
			get => _selectedSecondaryLayer;
			set
			{
				SetProperty(ref _selectedSecondaryLayer, value);

				SelectedSecondaryMapLayers = value != null
					? new[] { value }
					: Array.Empty<MapMember>();

				if (value != null)
				{
					// The connection is kept for the lazy filter creation in the SecondaryFilter
					// getter.
					_selectedSecondaryLayerConnection = ReviewerUtils.GetDataConnectionFromSource(value);
					_secondaryFilter?.InitializeAsync(new[] { _selectedSecondaryLayerConnection }, SecondaryFilterText);
				}
				// Reset when is use selection is changed or layer changed.
				Utilities.Utilities.SafeNotAwait(MapViewChanged());
				SetCheckParameters();
				NotifyPropertyChanged(() => SecondaryIsUseSelection);
				NotifyPropertyChanged(() => SelectedSecondaryMapLayers);
				NotifyPropertyChanged(() => HasError);
			}
		}

		/// <summary>
		/// One element: use selection only while the selection info is shown.
		/// </summary>
		public IReadOnlyList<bool> IsUseSelectionSecondaryMapLayers => (new[] { SecondaryIsUseSelection && ShowSecondarySelectionInfo });

		public bool ShowSecondarySelectionInfo
		{
			get => _showSecondarySelectionInfo;
			set => SetProperty(ref _showSecondarySelectionInfo, value);
		}

		public bool SecondaryIsUseSelection
		{
			get
			{
				//Default to true when not explicitly set
				return string.IsNullOrEmpty(SelectedSecondaryLayer?.URI) || _useSelectionMapping.GetValueOrDefault(SelectedSecondaryLayer?.URI, true);
			}
			set
			{
				if (SecondaryIsUseSelection != value)
				{
					// Without a layer URI the value cannot be stored, so the getter keeps
					// returning true.
					if (!string.IsNullOrEmpty(SelectedSecondaryLayer?.URI))
					{
						_useSelectionMapping[SelectedSecondaryLayer.URI] = value;
						NotifyPropertyChanged();
					}
				}
			}
		}

		public string SecondaryLayerSelectionMsg
		{
			get => _secondaryLayerMsg;
			set => SetProperty(ref _secondaryLayerMsg, value);
		}

		public QueryBuilderExpression SecondaryFilter
		{
			get
			{
				// Created on first read; it is only initialized here if a layer is already chosen,
				// and otherwise the SelectedSecondaryLayer setter initializes it.
				if (_secondaryFilter == null)
				{
					_secondaryFilter = new QueryBuilderExpression();
					_secondaryFilter.Errors.CollectionChanged += _handler_FilterErrors_CollectionChanged;
					if (SelectedSecondaryLayer != null)
					{
						Util.NonAwaitCall(async () => await _secondaryFilter.InitializeAsync(new[] { _selectedSecondaryLayerConnection }, SecondaryFilterText));
					}
				}
				return _secondaryFilter;
			}
			set
			{
				// The error handler moves from the old expression to the new one only when the
				// instance changes, so the same expression is never subscribed twice.
				if (!ReferenceEquals(value, _secondaryFilter))
				{
					if (_secondaryFilter != null)
					{
						_secondaryFilter.Errors.CollectionChanged -= _handler_FilterErrors_CollectionChanged;
					}
					if (value != null)
					{
						value.Errors.CollectionChanged += _handler_FilterErrors_CollectionChanged;
					}
				}
				if (SetProperty(ref _secondaryFilter, value))
				{
					// Only an expression without a comparison error becomes the applied filter
					// text.
					if(!_secondaryFilter.IsComparisonExpressionError)
                    {
						SecondaryFilterText = _secondaryFilter.Text;
					}
				}
				NotifyPropertyChanged(nameof(Error));
			}
		}

		/// <summary>
		/// The applied filter text, which can differ from SecondaryFilter.Text until it is applied;
		/// HasError and the indexer compare the two.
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

		public double ThinnessRatio
		{
			get => _thinnesRatio;
			set
			{
				SetProperty(ref _thinnesRatio, value);
				SetCheckParameters();
				NotifyPropertyChanged(() => HasError);
			}
		}

		public double MaximumArea
		{
			get => _maximumArea;
			set
			{
				SetProperty(ref _maximumArea, value);
				SetCheckParameters();
				NotifyPropertyChanged(() => HasError);
			}
		}

		public UnitVM SelectedAreaUnit
		{
			get => _selectedAreaUnit;
			set
			{
				SetProperty(ref _selectedAreaUnit, value);
				SetCheckParameters();
				NotifyPropertyChanged(() => HasError);
			}
		}

		public bool HasValidationErrors { get => _hasValidationErrors; set { SetProperty(ref _hasValidationErrors, value); NotifyPropertyChanged(() => HasError); } }

		/// <summary>
		/// Reports an error unless the base is valid, a secondary layer is chosen, the filter text
		/// is applied, the expression has no errors and no invalid field types; after that,
		/// HasValidationErrors decides.
		/// </summary>
		public override bool HasError
		{
			get
			{
				if (!base.HasError && SelectedSecondaryLayer is not null)
				{
					if ((SecondaryFilter?.Text ?? string.Empty) == (SecondaryFilterText ?? string.Empty) &&
						!(SecondaryFilter?.Errors.Count > 0) &&
						!ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(SecondaryFilter, false))
					{
						return HasValidationErrors;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// For SecondaryFilter the checks run in order: the first expression error, then invalid
		/// field types, then an unapplied text. SelectedSecondaryLayer is "Required" while it is
		/// null.
		/// </summary>
		public override string this[string columnName]
		{
			get
			{
				if (columnName == ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => SecondaryFilter))
				{
					if ((_secondaryFilter?.Errors.Count > 0))
					{
						return _secondaryFilter?.Errors[0]?.Text ?? "Secondary filter has an error";
					}

					var isInvalid = ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(SecondaryFilter, out var invalidFieldTypes);

					if (isInvalid)
					{
						return $"{ReviewerRulesRes.InvalidFieldTypesError} {invalidFieldTypes}";
					}

					return (SecondaryFilter?.Text ?? string.Empty) != (SecondaryFilterText ?? string.Empty)
						? "Secondary filter is not applied"
						: base[columnName];
				}

				if (columnName != ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => SelectedSecondaryLayer))
				{
					return base[columnName];
				}

				if (SelectedSecondaryLayer is not null)
				{
					return base[columnName];
				}

				return "Required";
			}
		}

		private async Task PopulateSecondaryLayers()
		{
			// A primary member that is not a Layer gets no candidates.
			if (SelectedMapLayer is not Layer layer)
			{
				SecondaryMapLayers = Array.Empty<MapMember>();
				return;
			}

			// The filters are nested as a chain: workspace, spatial reference, shape type, then
			// the shared polygon filter.
			var filters = new SecondaryWorkspaceFilter(layer)
			{
				new SecondarySpatialReferenceFilter(layer)
				{
					new SecondaryShapeTypeFilter(layer)
					{
						_ruleResourceFilter
					}
				}
			};

			// The datum name of the primary layer is passed in with the filters.
			SecondaryMapLayers = await ReviewerRulesUtilities.GetSupportedMapMembers(
				SourceMap,
				filters,
				await ReviewerRulesUtilities.GetDatumName(layer));
		}

		private bool IsTimeEnabled()
		{
			// Time counts only when the active view has a time setting and the layer is
			// time-enabled; a range-enabled layer counts on its own.
			return (MapView.Active?.Time != null && MapMemberFilters.IsTimeEnabled(SelectedSecondaryLayer)) || MapMemberFilters.IsRangeEnabled(SelectedSecondaryLayer);
		}

		/// <summary>
		/// Writes all five parameters together. Numbers use the invariant culture so the
		/// constructor can parse them back, for example 0.25 becomes "0.25". A missing unit is
		/// stored as "".
		/// </summary>
		private void SetCheckParameters()
		{
			CheckParameters["featurestocompare"] = SelectedSecondaryLayer?.URI;
			CheckParameters["comparefilters"] = SecondaryFilterText;
			CheckParameters["areaunit"] = _selectedAreaUnit?.Key ?? "";
			CheckParameters["thinnessratio"] = _thinnesRatio.ToString(CultureInfo.InvariantCulture);
			CheckParameters["maxpolygonarea"] = _maximumArea.ToString(CultureInfo.InvariantCulture);
		}
	}
}
