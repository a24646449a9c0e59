/*
 * Backs the editor for a feature-on-feature check. It loads the rule's string parameters into
 * typed state, lets the user pick a secondary map member, a spatial relation, an optional
 * tolerance, Z evaluation and two query-builder filters, and writes edits back into
 * CheckParameters through SetCheckParameters. The constructor parses the stored strings and then
 * starts InitializeAsync without awaiting it; that method resolves the layers, fills the secondary
 * list and only then hooks changes of the primary layer. Facts about both layers are cached in two
 * LayerProperties objects by UpdateLayerProperties, and UpdateSpatialRelationship and
 * UpdateZOptionEnabled derive the offered relations and the Z option from them, while HasError,
 * Error and the indexer report validation to the view.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.Common;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	/// <summary>
	/// Most setters end with SetCheckParameters, so CheckParameters mirrors the current state after
	/// each edit; HasError, Error and the indexer are recomputed on every read and never cached.
	/// </summary>
	internal class FeatureOnFeatureCheckViewModel : BaseCheckViewModel, IReviewerDependentCheckViewModel
	{
		#region Static Fields

		/// <summary>
		/// The seven relations the editor can offer, in display order; UpdateSpatialRelationship
		/// narrows this list per geometry pair while keeping this order, and
		/// SpatialRelationshipDisplay looks entries up here.
		/// </summary>
		private static readonly IReadOnlyCollection<DisplayValueT<esriSpatialRelEnum>> _filteredSpatialRelationshipEnum = Array.AsReadOnly(new[]
		{
			new DisplayValueT<esriSpatialRelEnum>(
				LocalResources.ReviewerRulesRes.SpatialRelationshipIntersects,
				esriSpatialRelEnum.esriSpatialRelIntersects),
			new DisplayValueT<esriSpatialRelEnum>(
				LocalResources.ReviewerRulesRes.SpatialRelationshipTouches,
				esriSpatialRelEnum.esriSpatialRelTouches),
			new DisplayValueT<esriSpatialRelEnum>(
				LocalResources.ReviewerRulesRes.SpatialRelationshipOverlaps,
				esriSpatialRelEnum.esriSpatialRelOverlaps),
			new DisplayValueT<esriSpatialRelEnum>(
				LocalResources.ReviewerRulesRes.SpatialRelationshipCrosses,
				esriSpatialRelEnum.esriSpatialRelCrosses),
			new DisplayValueT<esriSpatialRelEnum>(
				LocalResources.ReviewerRulesRes.SpatialRelationshipWithin,
				esriSpatialRelEnum.esriSpatialRelWithin),
			new DisplayValueT<esriSpatialRelEnum>(
				LocalResources.ReviewerRulesRes.SpatialRelationshipContains,
				esriSpatialRelEnum.esriSpatialRelContains),
			new DisplayValueT<esriSpatialRelEnum>(
				LocalResources.ReviewerRulesRes.SpatialRelationshipRelation,
				esriSpatialRelEnum.esriSpatialRelRelation)
		});

		/// <summary>
		/// Shared by all instances; built once by StaticInitResourceFilter and also added to the
		/// SecondaryWorkspaceFilter when the secondary candidates are populated.
		/// </summary>
		private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

		#endregion Static Fields

		#region Fields

		/// <summary>
		/// Kept in a field so the same delegate instance can be detached from a filter's Errors
		/// collection when that filter is replaced; a fresh lambda would not match on removal.
		/// </summary>
		private readonly NotifyCollectionChangedEventHandler _handler_FilterErrors_CollectionChanged;
		/// <summary>
		/// Use-selection choice keyed by secondary layer URI; a URI with no entry reads as true.
		/// </summary>
		private readonly Dictionary<string, bool> _useSelectionMapping = new Dictionary<string, bool>();

		/// <summary>
		/// Cached facts about the primary and the secondary layer, refreshed by
		/// UpdateLayerProperties and read by UpdateSpatialRelationship and UpdateZOptionEnabled.
		/// </summary>
		private LayerProperties _primaryLayerProperties = new LayerProperties();
		private LayerProperties _secondaryLayerProperties = new LayerProperties();
		private string _secondaryLayerMsg = string.Empty;

		private IEnumerable<MapMember> _secondaryMapLayers;
		private IEnumerable<DisplayValueT<esriSpatialRelEnum>> _spatialRelationshipCollection = _filteredSpatialRelationshipEnum;
		/// <summary>
		/// Holds 0 or 1; set with Interlocked.CompareExchange so only one row-count request is
		/// queued at a time, and reset when the queued action starts.
		/// </summary>
		private int _getcount_in_progress;
		private MapMember _selectedSecondaryLayer;
		private QueryBuilderExpression _secondaryFilter;
		private string _secondaryFilterText;
		private esriSpatialRelEnum _spatialRelationship;
		private string _de9IMText;
		private UnitVM _selectedUnit;
		private double? _tolerance;
		private double _primaryToleranceInMeter;
		private QueryBuilderExpression _attributeFilter;
		private string _attributeFilterText;
		private bool _invertRelation;
		private bool _showSecondarySelectionInfo;
		private string _evaluateZDisabledText;
		private bool _evaluateZOptionVisible;
		private bool _evaluateZOptionEnabled;
		private bool _evaluateZ;
		private double? _zTolerance;
		private double _zMinTolerance;
		private string _zUnitName;

		#endregion Fields

		#region Initializers

		/// <summary>
		/// Accepts line, point and polygon resources by combining the three geometry filters in one
		/// basic filter.
		/// </summary>
		internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
		{
			var resourceFilter = new RunDataCheckBasicFilter();
			resourceFilter.AddRuleResourceFilter(new LineFilter());
			resourceFilter.AddRuleResourceFilter(new PointFilter());
			resourceFilter.AddRuleResourceFilter(new PolygonFilter());
			return resourceFilter;
		}

		#endregion Initializers

		#region Constructors

		/// <summary>
		/// Assigns parsed values to the fields rather than through the setters, so nothing here
		/// calls SetCheckParameters; layer-dependent work is left to InitializeAsync, started last.
		/// </summary>
		public FeatureOnFeatureCheckViewModel(RunDataCheckRule rule, MapViewInternal sourceMapView)
			: base(rule, ReviewerRuleType.FeatureOnFeature, sourceMapView)
		{
			// Any change in a filter's error list refreshes both filter bindings and HasError,
			// since all of these read those lists.
			_handler_FilterErrors_CollectionChanged = (_, _) =>
			{
				NotifyPropertyChanged(nameof(SecondaryFilter));
				NotifyPropertyChanged(nameof(AttributeFilter));
				NotifyPropertyChanged(nameof(HasError));
			};

			// Query builder for the secondary layer's own filter; only the apply button is shown,
			// while loading, saving and SQL toggling are hidden.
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

			SecondaryFilterActionCommand = new RelayCommand(
				action =>
				{
					// The callback sets SecondaryFilterText, whose setter stores the text under
					// comparefilters.
					ProcessQueryBuilderAction(action, SecondaryFilter, v => SecondaryFilterText = v, 
						nameof(SecondaryFilter));
				},
				_ => true);

			AttributeFilterOptions = new QueryBuilderControlInternalOptions
			{
				AlternateQueryName = LocalResources.ReviewerRulesRes.AttributeComparisonQueryBuilderAlternateName,
				KeepNormalModeOnNullSource = true,
				ShowApplyButton = true,
				ShowSQLToggleButton = false,
				ShowLoadButton = false,
				ShowSaveButton = false,
				ShowCreateNewExpressionInSQLMenuItem = false,
				ShowAddExpressionFromFileMenuItem = false
			};
			// Same pattern for the field-comparison filter; its text ends up under
			// attributecomparison.
			AttributeFilterActionCommand = new RelayCommand(
				action =>
				{
					ProcessQueryBuilderAction(action, AttributeFilter, v => AttributeFilterText = v,
						nameof(AttributeFilter));
				},
				_ => true);

			// Runs before any layer is read, so the Z option starts from empty LayerProperties and
			// the default relation.
			UpdateZOptionEnabled();
			// A missing key leaves the DE-9IM text null, which validation rejects once Relation is
			// chosen.
			CheckParameters.TryGetValue("customrelation", out _de9IMText);
			if (double.TryParse(CheckParameters.GetValueOrDefault("tolerance"), out double d))
			{
				// A negative parsed value, including -1, loads as no tolerance. Any other value,
				// including 0, is kept here; the Intersects-with-0 case is cleared further down.
				_tolerance = d < 0 ? null : d;
			}

			// An unknown or missing unit key falls back to the first linear unit in the list.
			string unit = CheckParameters.GetValueOrDefault("unit");
			_selectedUnit = ReviewerRulesUtilities.LinearUnits.FirstOrDefault(
				x => x?.Key?.Equals(unit) == true, ReviewerRulesUtilities.LinearUnits.First());

			// A missing or unparsable value loads as false; bool.TryParse ignores case, so the
			// lowercase strings written by SetCheckParameters read back.
			if (!bool.TryParse(CheckParameters.GetValueOrDefault("invertRelation"), out _invertRelation))
			{
				_invertRelation = false;
			}

			// Maps the lowercase names written by SetCheckParameters back to the enum; anything
			// else, a missing key included, becomes Undefined, which HasError and the indexer
			// treat as not chosen.
			esriSpatialRelEnum spatialRelationship = CheckParameters.GetValueOrDefault("spatialrelation") switch
			{
				"contains" => esriSpatialRelEnum.esriSpatialRelContains,
				"crosses" => esriSpatialRelEnum.esriSpatialRelCrosses,
				"intersects" => esriSpatialRelEnum.esriSpatialRelIntersects,
				"overlaps" => esriSpatialRelEnum.esriSpatialRelOverlaps,
				"touches" => esriSpatialRelEnum.esriSpatialRelTouches,
				"within" => esriSpatialRelEnum.esriSpatialRelWithin,
				"relation" => esriSpatialRelEnum.esriSpatialRelRelation,
				_ => esriSpatialRelEnum.esriSpatialRelUndefined,
			};

			_spatialRelationship = spatialRelationship;
			// SetCheckParameters writes 0 for Intersects without a tolerance, so a stored 0 with
			// Intersects reads back as no tolerance and no unit. Example: intersects with 0 gives
			// null and null; intersects with 2.5 keeps 2.5 in the stored unit.
			if (_spatialRelationship == esriSpatialRelEnum.esriSpatialRelIntersects && _tolerance == 0)
			{
				_tolerance = null;
				_selectedUnit = null;
			}

			// Makes sure the key exists, holding null, when the rule had no filter text.
			if (!CheckParameters.TryGetValue("comparefilters", out _secondaryFilterText))
			{
				CheckParameters["comparefilters"] = _secondaryFilterText = null;
			}

			if (!CheckParameters.TryGetValue("attributecomparison", out _attributeFilterText))
			{
				CheckParameters["attributecomparison"] = _attributeFilterText = null;
			}

			// always set to false
			CheckParameters.TryAdd("primaryissecondary", "false");

			// Loaded as stored; the EvaluateZ getter still reports false until the Z option is
			// enabled.
			if (!bool.TryParse(CheckParameters.GetValueOrDefault("evaluatez"), out _evaluateZ))
			{
				_evaluateZ = false;
			}

			// Negative values, including the -1 written when there is no Z tolerance, load as
			// null.
			if (double.TryParse(CheckParameters.GetValueOrDefault("ztolerance"), out double zt))
			{
				_zTolerance = zt < 0 ? null : zt;
			}

			// Not awaited, so construction finishes before the layers are resolved; SetInitialized
			// marks the end of that work.
			Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Order: base initialization, refresh for the primary layer, secondary candidates and the
		/// stored choice by URI, then the primary-layer hook, then SetInitialized.
		/// </summary>
		private protected override async Task InitializeAsync(RunDataCheckRule rule)
		{
			// Read first because the calls below can reach the SelectedSecondaryLayer setter,
			// whose SetCheckParameters overwrites featurestocompare with whatever layer is
			// selected at that moment.
			var secondaryLayerURI = CheckParameters.GetValueOrDefault("featurestocompare");

			await base.InitializeAsync(rule);

			if (SelectedMapLayer != null)
			{
				await SelectedMapLayerUpdated();
			}

			if (SelectedMapLayer != null)
			{
				await PopulateSecondaryLayers();

				// When the stored URI is not among the candidates the secondary layer becomes
				// null, and HasError stays true until one is chosen.
				SelectedSecondaryLayer = SecondaryMapLayers?.FirstOrDefault(x => x.URI == secondaryLayerURI);
			}

			// Attached after the initial load; later primary-layer changes repeat the same
			// refresh.
			PropertyChanged += async (sender, e) =>
			{
				if (e.PropertyName.Equals(nameof(SelectedMapLayer)))
				{
					await SelectedMapLayerUpdated();
				}
			};

			SetInitialized();

			// Refreshes the primary layer facts, then the relations offered for the pair, then the
			// secondary candidates; exceptions are traced rather than thrown because this runs
			// from an async event handler.
			async Task SelectedMapLayerUpdated()
			{
				try
				{
					await UpdateLayerProperties(true);
					UpdateSpatialRelationship();
					await PopulateSecondaryLayers();

					NotifyPropertyChanged(nameof(HasError));
				}
				catch (Exception ex)
				{
					Utilities.Utilities.TraceException(ex);
				}
			}
		}

		/// <summary>
		/// After the base handling the secondary candidates are rebuilt against the new map; the
		/// SecondaryMapLayers setter keeps the current choice if its URI is still present.
		/// </summary>
		public override async Task SourceMapChanged()
		{
			await base.SourceMapChanged();

			await PopulateSecondaryLayers();
		}

		/// <summary>
		/// Decides whether to show a note about the secondary layer's rows: layers with a
		/// definition query, or with time or range filtering, get a count from the GetCount tool,
		/// and other layers only report selection counts.
		/// </summary>
		public override async Task MapViewChanged()
		{
			await base.MapViewChanged();

			// isTable is true only for a standalone table that has a definition query; hasDefQuery
			// also covers feature layers that have one.
			var isTable = SelectedSecondaryLayer is StandaloneTable st && !string.IsNullOrEmpty(st.DefinitionQuery);
			var hasDefQuery = isTable || (SelectedSecondaryLayer is BasicFeatureLayer fl && !string.IsNullOrEmpty(fl.DefinitionQuery));
			// The time and range check runs on the QueuedTask only when no definition query was
			// found.
			bool hasTimeOrRange = hasDefQuery ? false : await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				// checks if time aware or classified ranges such as elevation
				return MapView.Active?.Time != null && MapMemberFilters.IsTimeEnabled(SelectedSecondaryLayer)
				|| MapMemberFilters.IsRangeEnabled(SelectedSecondaryLayer);
			});
			if (hasDefQuery || hasTimeOrRange)
			{
				// Only the caller that moves the flag from 0 to 1 queues a count; other callers
				// skip, leaving the pending request to update the message.
				if (System.Threading.Interlocked.CompareExchange(ref _getcount_in_progress, 1, 0) == 0)
				{
					if (string.IsNullOrEmpty(SecondaryLayerSelectionMsg))
					{ // During initial opening, this will flash briefly, but avoids delay in showing the message
						SecondaryLayerSelectionMsg = string.Format(LocalResources.ReviewerRulesRes.Filtered_FilteredCount, "•••");
					}
					ShowSecondarySelectionInfo = true;
					ArcGIS.Desktop.Internal.Framework.FrameworkApplication.QueueIdleAction(async () => // don't block mapview_changed with executetool, causes wait message
					{
						try
						{
							// Cleared before the tool runs, so a map view change during the count
							// can queue another one.
							System.Threading.Volatile.Write(ref _getcount_in_progress, 0);
							IGPResult result = await Geoprocessing.ExecuteToolAsync("management.GetCount",
								new List<string>() { SelectedSecondaryLayer.URI });

							if (result.IsFailed == false)
							{
								// Precedence is the selected count, then the highlighted count,
								// then the tool's row count. Example: selected 0 and highlighted 5
								// gives the Filtered_SelectedCount text with 5; both 0 and a
								// return value of 1234 give the filtered text with 1234 formatted
								// by N0 in the current culture.
								var (highlighted, selected) = MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);
								var msg = selected > 0
									? string.Format(LocalResources.ReviewerRulesRes.Filtered_HighlighteCount, selected)
									: highlighted > 0
										? string.Format(LocalResources.ReviewerRulesRes.Filtered_SelectedCount, highlighted)
										: string.Format(LocalResources.ReviewerRulesRes.Filtered_FilteredCount, int.Parse(result.ReturnValue).ToString("N0"));
								SecondaryLayerSelectionMsg = msg;
								ShowSecondarySelectionInfo = true;
							}
							else
							{
								ShowSecondarySelectionInfo = false;
							}
						}
						catch
						{
							// Any failure, including a return value that does not parse as an
							// integer, hides the note.
							ShowSecondarySelectionInfo = false;
						}
					});
				}
			}
			else if (SelectedSecondaryLayer != null)
			{
				// Without filtering the note appears only when something is highlighted; a
				// selected count above zero takes precedence in the text.
				var selection = MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);
				if (selection.highlighted > 0)
				{
					ShowSecondarySelectionInfo = true;
					var selCount = selection.selected;
					SecondaryLayerSelectionMsg = selCount > 0
						? string.Format(LocalResources.ReviewerRulesRes.Filtered_HighlighteCount, selCount)
						: string.Format(LocalResources.ReviewerRulesRes.Filtered_SelectedCount, selection.highlighted);
				}
				else
				{
					ShowSecondarySelectionInfo = false;
				}
			}
			else
			{
				ShowSecondarySelectionInfo = false;
			}
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// A new list keeps the current secondary layer if an item with the same URI exists, and
		/// otherwise sets it to null; a null or empty list leaves the current choice untouched.
		/// </summary>
		public IEnumerable<MapMember> SecondaryMapLayers
		{
			get => _secondaryMapLayers;
			set
			{
				// Captured before the list is replaced so the choice can be matched by URI
				// afterwards.
				string oldSecondaryMapLayer = SelectedSecondaryLayer?.URI;
				SetProperty(ref _secondaryMapLayers, value);
				if (value?.Any() == true)
				{
					SelectedSecondaryLayer = value.FirstOrDefault(x => StringComparer.InvariantCulture.Equals(x.URI, oldSecondaryMapLayer));
				}
			}
		}

		/// <summary>
		/// Zero or one element, rebuilt by the SelectedSecondaryLayer setter for bindings that
		/// expect a list.
		/// </summary>
		public IReadOnlyList<MapMember> SelectedSecondaryMapLayers { get; private set; }

		public MapMember SelectedSecondaryLayer
		{
			get => _selectedSecondaryLayer;
			set
			{
				SetProperty(ref _selectedSecondaryLayer, value);
				SelectedSecondaryMapLayers = value == null ? Array.Empty<MapMember>() : new[] {value };

				// Queued on the WPF dispatcher and not awaited: the secondary layer facts and the
				// offered relations are refreshed after the setter returns, so right after the
				// assignment they still describe the previous layer.
				Application.Current.Dispatcher.BeginInvoke(new Func<Task>(async () =>
				{
					await UpdateLayerProperties(false);
					UpdateSpatialRelationship();
				}));

				// Update underlying filters
				if (value != null)
				{
					// Filters already created are re-initialized against the new layer with their
					// current text; filters not yet created are initialized by their getters on
					// first read.
					_ = _secondaryFilter?.InitializeAsync(new object[] { value }, SecondaryFilterText,
						ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);

					// The attribute filter compares fields of the primary layer with those of the
					// secondary layer, so it is given both.
					_ = _attributeFilter?.InitializeAsync(new object[] { SelectedMapLayer }, SelectedSecondaryLayer, 
						ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None, false, AttributeFilterText);
				}

				// Fire-and-forget refresh of the row-count note for the new layer.
				_ = MapViewChanged();
				
				SetCheckParameters();

				NotifyPropertyChanged(nameof(SecondaryIsUseSelection));
				NotifyPropertyChanged(nameof(SelectedSecondaryMapLayers));
				NotifyPropertyChanged(nameof(HasError));
			}
		}

		/// <summary>
		/// One entry matching SelectedSecondaryMapLayers: true only when use-selection is on and
		/// the selection note is visible.
		/// </summary>
		public IReadOnlyList<bool> IsUseSelectionSecondaryMapLayers => new[] { SecondaryIsUseSelection && ShowSecondarySelectionInfo };

		public bool ShowSecondarySelectionInfo { get => _showSecondarySelectionInfo; set => SetProperty(ref _showSecondarySelectionInfo, value); }

		/// <inheritdoc cref="PrimaryIsUseSelection"/>
		public bool SecondaryIsUseSelection
		{
			// Without a secondary layer URI the value is true and the setter stores nothing;
			// otherwise the per-URI choice is returned, defaulting to true.
			get
			{
				if (string.IsNullOrEmpty(SelectedSecondaryLayer?.URI))
				{
					return true;
				}

				return _useSelectionMapping.GetValueOrDefault(SelectedSecondaryLayer?.URI, true);
			}
			set
			{
				// Compared with the effective value, so setting true on a layer with no entry adds
				// nothing and raises no change.
				if (SecondaryIsUseSelection == value)
				{
					return;
				}

				if (!string.IsNullOrEmpty(SelectedSecondaryLayer?.URI))
				{
					_useSelectionMapping[SelectedSecondaryLayer.URI] = value;
					NotifyPropertyChanged(nameof(SecondaryIsUseSelection));
				}
			}
		}

		public string SecondaryLayerSelectionMsg { get => _secondaryLayerMsg; set => SetProperty(ref _secondaryLayerMsg, value); }

		public QueryBuilderExpression SecondaryFilter
		{
			get
			{
				// Created on first read with the shared error handler attached; when a secondary
				// layer exists it is initialized asynchronously with the stored text, without
				// waiting.
				if (_secondaryFilter == null)
				{
					_secondaryFilter = new QueryBuilderExpression();
					_secondaryFilter.Errors.CollectionChanged += _handler_FilterErrors_CollectionChanged;
					if (SelectedSecondaryLayer != null)
					{
						Util.NonAwaitCall(
							async () =>
								await _secondaryFilter.InitializeAsync(new object[] { SelectedSecondaryLayer }, SecondaryFilterText,
									ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None),
							nameof(SecondaryFilter));
					}
				}

				return _secondaryFilter;
			}
			set
			{
				// Moves the error handler from the old filter to the new one; assigning the same
				// instance leaves the subscriptions alone.
				if (value != _secondaryFilter)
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

				// The filter's text is taken over only when the value actually changed and it
				// reports no comparison-expression error; Error is raised in every case.
				if (SetProperty(ref _secondaryFilter, value) && _secondaryFilter.IsComparisonExpressionError == false)
				{
					SecondaryFilterText = _secondaryFilter.Text;
				}
				NotifyPropertyChanged(nameof(Error));
			}
		}

		/// <summary>
		/// Not bound by the view; setting it stores the text under comparefilters. HasError and the
		/// indexer compare it with the filter's Text, treating null and empty as equal, to tell
		/// whether typed text has been applied.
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

		public IEnumerable<DisplayValueT<esriSpatialRelEnum>> SpatialRelationshipCollection
		{
			get => _spatialRelationshipCollection;
			private set
			{
				SetProperty(ref _spatialRelationshipCollection, value);
			}
		}

		/// <summary>
		/// Returns the entry for the current relation; if the relation is not in the fixed list,
		/// such as Undefined, a display value with null text is built so the binding still has an
		/// item. The setter converts the item back to the enum.
		/// </summary>
		public DisplayValueT<esriSpatialRelEnum> SpatialRelationshipDisplay
		{
			get => _filteredSpatialRelationshipEnum.FirstOrDefault(x => x == SpatialRelationship) ??
						 new DisplayValueT<esriSpatialRelEnum>(null, SpatialRelationship);
			set => SpatialRelationship = value;
		}

		public esriSpatialRelEnum SpatialRelationship
		{
			get => _spatialRelationship;
			set
			{
				if (SetProperty(ref _spatialRelationship, value))
				{
					NotifyPropertyChanged(nameof(SpatialRelationshipDisplay));
				}

				// Any relation other than Intersects clears the tolerance and unit, matching
				// SetCheckParameters, which then writes -1 for the tolerance.
				if (value != esriSpatialRelEnum.esriSpatialRelIntersects)
				{
					Tolerance = null;
					SelectedUnit = null;
				}

				// The Z option depends on the relation, so it is re-evaluated on every assignment.
				UpdateZOptionEnabled();

				SetCheckParameters();

				NotifyPropertyChanged(nameof(HasError));
			}
		}

		/// <summary>
		/// The DE-9IM pattern used with the Relation choice; it is stored under customrelation
		/// whatever relation is chosen.
		/// </summary>
		public string DE9IMText
		{
			get => _de9IMText;
			set
			{
				SetProperty(ref _de9IMText, value);
				SetCheckParameters();
			}
		}

		/// <summary>
		/// Used only with Intersects, where null is stored as 0; HasError rejects a value below
		/// MinTolerance when a unit is set.
		/// </summary>
		public double? Tolerance
		{
			get => _tolerance;
			set
			{
				SetProperty(ref _tolerance, value);
				SetCheckParameters();
				NotifyPropertyChanged(nameof(HasError));
			}
		}

		/// <summary>
		/// The primary layer's XY tolerance expressed in the selected unit; ConvertFromBase turns
		/// the stored base-unit value into that unit.
		/// </summary>
		public double MinTolerance => SelectedUnit.ConvertFromBase(_primaryToleranceInMeter);

		private double PrimaryToleranceInMeter
		{
			// Raises MinTolerance rather than its own name, since nothing reads this property.
			set => SetProperty(ref _primaryToleranceInMeter, value, nameof(MinTolerance));
		}

		public UnitVM SelectedUnit
		{
			get => _selectedUnit;
			set
			{
				UnitVM oldUnit = _selectedUnit;
				bool isSetProperty = SetProperty(ref _selectedUnit, value);

				if (isSetProperty)
				{
					if (_tolerance != null && oldUnit != null)
					{
						// Converts an existing tolerance so it keeps the same length, from the old
						// unit to the base unit and then into the new one. Example: old unit worth
						// 1000 base units, new unit worth 1, tolerance 2 becomes 2000. No
						// conversion happens when either the tolerance or the old unit is null.
						_tolerance = _selectedUnit.ConvertFromBase(oldUnit.ConvertToBase(_tolerance.Value));
					}

					NotifyPropertyChanged(nameof(MinTolerance));
					NotifyPropertyChanged(nameof(Tolerance));
					NotifyPropertyChanged(nameof(HasError));

					SetCheckParameters();
				}
			}
		}

		public QueryBuilderExpression AttributeFilter
		{
			get
			{
				// Created as a field-comparison expression and initialized only when both layers
				// are known, because it compares primary fields with secondary fields.
				if (_attributeFilter == null)
				{
					_attributeFilter = new QueryBuilderExpression { IsFieldComparisonExpression = true };
					_attributeFilter.Errors.CollectionChanged += _handler_FilterErrors_CollectionChanged;
					if (SelectedSecondaryLayer != null && SelectedMapLayer != null)
					{
						Utilities.Utilities.SafeNotAwait(_attributeFilter.InitializeAsync(new object[] { SelectedMapLayer }, SelectedSecondaryLayer,
							ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None, false, 
							AttributeFilterText));
					}
				}

				return _attributeFilter;
			}
			set
			{
				if (value != _attributeFilter)
				{
					if (_attributeFilter != null)
					{
						_attributeFilter.Errors.CollectionChanged -= _handler_FilterErrors_CollectionChanged;
					}

					if (value != null)
					{
						value.Errors.CollectionChanged += _handler_FilterErrors_CollectionChanged;
					}
				}

				// The change is raised under the name AttributeFilter.
				if (SetProperty(ref _attributeFilter, value, nameof(AttributeFilter)) && _attributeFilter.IsComparisonExpressionError == false)
				{
					AttributeFilterText = _attributeFilter.Text;
				}
				NotifyPropertyChanged(nameof(Error));
			}
		}

		/// <summary>
		/// Stores the applied comparison text under attributecomparison; HasError compares it with
		/// the filter's Text.
		/// </summary>
		private string AttributeFilterText
		{
			get => _attributeFilterText;
			set
			{
				SetProperty(ref _attributeFilterText, value);
				SetCheckParameters();
				NotifyPropertyChanged(nameof(Error));
			}
		}
		public RelayCommand AttributeFilterActionCommand { get; }
		public QueryBuilderControlInternalOptions AttributeFilterOptions { get; }
		public bool InvertRelation
		{
			get => _invertRelation;
			set
			{
				SetProperty(ref _invertRelation, value);
				SetCheckParameters();
			}
		}

		/// <summary>
		/// Visible when a primary layer is set and has Z with a vertical coordinate system;
		/// EvaluateZOptionEnabled reads false while this is false.
		/// </summary>
		public bool EvaluateZOptionVisible
		{
			get => _evaluateZOptionVisible;
			private set => SetProperty(ref _evaluateZOptionVisible, value);
		}

		public bool EvaluateZOptionEnabled
		{
			get => EvaluateZOptionVisible && _evaluateZOptionEnabled;
			set
			{
				// EvaluateZ is raised too because its getter depends on this value.
				if (SetProperty(ref _evaluateZOptionEnabled, value))
				{
					NotifyPropertyChanged(nameof(EvaluateZ));
					SetCheckParameters();
				}
			}
		}

		/// <summary>
		/// The stored flag is reported only while the option is enabled, and the setter stores it
		/// already combined with that state; example: with the option disabled, setting true stores
		/// false. Turning it off clears the Z tolerance.
		/// </summary>
		public bool EvaluateZ
		{
			get => EvaluateZOptionEnabled && _evaluateZ;
			set
			{
				if (SetProperty(ref _evaluateZ, EvaluateZOptionEnabled && value))
				{
					if (!EvaluateZ)
					{
						ZTolerance = null;
					}

					SetCheckParameters();
				}
			}
		}

		public double? ZTolerance
		{
			// A stored value at or below the layer's Z tolerance reads as null, and so does a null
			// value. Example: ZMinTolerance 0.001 and a stored 0.0005 read as null; 0.5 is kept.
			get => _zTolerance <= ZMinTolerance ? null : _zTolerance;
			set
			{
				if (SetProperty(ref _zTolerance, value))
				{
					SetCheckParameters();
				}
			}
		}

		/// <summary>
		/// Set from the primary layer's spatial reference by UpdateLayerProperties.
		/// </summary>
		public double ZMinTolerance
		{
			get => _zMinTolerance;
			set => SetProperty(ref _zMinTolerance, value);
		}

		public string ZUnitName
		{
			get => _zUnitName;
			set => SetProperty(ref _zUnitName, value);
		}

		public string EvaluateZDisabledText
		{
			get => _evaluateZDisabledText;
			private set => SetProperty(ref _evaluateZDisabledText, value);
		}

		#endregion Properties

		#region Overrides

		/// <summary>
		/// Restricts candidate resources to line, point and polygon sources through the shared
		/// filter.
		/// </summary>
		private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

		public override string Error
		{
			get
			{
				// An invalid field type in the secondary filter is reported first, and the
				// attribute filter is checked only if the secondary one passes; otherwise the base
				// error applies.
				if (ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(_secondaryFilter, out var errorMsg)
						|| ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(_attributeFilter, out errorMsg))
				{
					return $"{LocalResources.ReviewerRulesRes.InvalidFieldTypesError} {errorMsg}";
				}

				return base.Error;
			}
		}

		/// <summary>
		/// True unless the base check passes and all of these hold: a secondary layer, a chosen
		/// relation offered for the current geometry pair, for Relation a pattern of 1 to 9
		/// characters from t, f, *, 0, 1, 2 in either case, no filter errors, filter texts equal to
		/// their applied texts, and valid field types. Example: Relation with T*F**F*** passes; TFX
		/// fails on X.
		/// </summary>
		public override bool HasError
		{
			get
			{
				if(!base.HasError &&
						SelectedSecondaryLayer != null &&
						SpatialRelationship != esriSpatialRelEnum.esriSpatialRelUndefined &&
						SpatialRelationshipCollection.Any(x => x == SpatialRelationship) &&
						(SpatialRelationship != esriSpatialRelEnum.esriSpatialRelRelation ||
						 (!string.IsNullOrEmpty(DE9IMText) && DE9IMText.Length < 10 &&
						  DE9IMText.ToLower().All(x => "tf*012".Contains(x)))) &&
						!(_secondaryFilter?.Errors.Count > 0) &&
						(SecondaryFilterText ?? string.Empty) == (_secondaryFilter?.Text ?? string.Empty) &&
						!(_attributeFilter?.Errors.Count > 0) &&
						(AttributeFilterText ?? string.Empty) == (_attributeFilter?.Text ?? string.Empty) &&
						!ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(_secondaryFilter, false) &&
						!ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(_attributeFilter, false))
				{
					// For Intersects, a tolerance is optional, but one that is set with a unit must
					// not be below the layer's XY tolerance.
					if (SpatialRelationship == esriSpatialRelEnum.esriSpatialRelIntersects)
					{
						if (Tolerance != null && SelectedUnit != null)
						{
							return Tolerance.Value < MinTolerance;
						}
					}

					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Per-field messages for the view; each branch returns the base message once its own check
		/// passes.
		/// </summary>
		public override string this[string columnName]
		{
			get
			{
				if (columnName == nameof(SpatialRelationship))
				{
					if (SpatialRelationship != esriSpatialRelEnum.esriSpatialRelUndefined)
					{
						return base[columnName];
					}

					return "Required";
				}

				if (columnName == nameof(SecondaryFilter))
				{
					// Order of checks: the first builder error text, then invalid field types,
					// then an applied text that differs from the builder's text. This branch reads
					// SecondaryFilter, so asking for this column creates the filter if it does not
					// exist yet.
					if (!(_secondaryFilter?.Errors.Count > 0))
					{
						if (!ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(SecondaryFilter, out var errorMsg))
						{
							if ((SecondaryFilterText ?? string.Empty) == (_secondaryFilter?.Text ?? string.Empty))
							{
								return base[columnName];
							}

							return "Secondary filter is not applied";
						}

						return $"{LocalResources.ReviewerRulesRes.InvalidFieldTypesError} {errorMsg}";
					}

					return _secondaryFilter?.Errors[0]?.Text ?? "Secondary filter has an error";
				}

				if (columnName == nameof(AttributeFilter))
				{
					if (!(_attributeFilter?.Errors.Count > 0))
					{
						if (!ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(AttributeFilter, out var errorMsg))
						{
							if ((AttributeFilterText ?? string.Empty) == (_attributeFilter?.Text ?? string.Empty))
							{
								return base[columnName];
							}

							return "Attribute filter is not applied";
						}

						return $"{LocalResources.ReviewerRulesRes.InvalidFieldTypesError} {errorMsg}";
					}

					return _attributeFilter?.Errors[0]?.Text ?? "Attribute filter has an error";
				}

				if (columnName == nameof(SelectedSecondaryLayer))
				{
					if (SelectedSecondaryLayer != null)
					{
						return base[columnName];
					}

					return "Required";
				}

				// Same pattern rule as HasError, but checked whatever the relation, so the message
				// can appear when Relation is not chosen.
				if (columnName == nameof(DE9IMText))
				{
					if (!string.IsNullOrEmpty(DE9IMText) && DE9IMText.Length < 10 &&
						DE9IMText.ToLower().All(x => "tf*012".Contains(x)))
					{
						return base[columnName];
					}

					return LocalResources.ReviewerRulesRes.FeatureOnFeatureDE9IMTextErrorMessage;
				}

				// Applies only to Intersects with both tolerance and unit set; the message shows
				// MinTolerance in the selected unit.
				if (columnName == nameof(Tolerance))
				{
					if (SpatialRelationship == esriSpatialRelEnum.esriSpatialRelIntersects && 
						Tolerance != null && SelectedUnit != null &&
						Tolerance.Value < MinTolerance)
					{
						return string.Format(LocalResources.ReviewerRulesRes.AdjacentVertexElevationChangeToleranceControlMessage, MinTolerance);
					}

					return base[columnName];
				}

				return base[columnName];
			}
		}

		#endregion Overrides

		#region Private Methods

		/// <summary>
		/// Runs on the QueuedTask. For either layer it records geometry type, Z with VCS and the
		/// VCS identifiers; for the primary layer it also sets the Z tolerance, Z unit name and XY
		/// tolerance. Without a spatial reference only HasZAndVCS is reset, so the VCS fields keep
		/// earlier values. The Z option is re-evaluated after the queued work.
		/// </summary>
		private async Task UpdateLayerProperties(bool isPrimary)
		{
			var layer = isPrimary ? SelectedMapLayer : SelectedSecondaryLayer;
			var layerProperties = isPrimary ? _primaryLayerProperties : _secondaryLayerProperties;

			await QueuedTask.Run(async () =>
			{
				// get shape type and z availability
				{
					layerProperties.GeometryType = ReviewerUtils.GetShapeTypeFromObject(layer);
					var spatialReference = (layer as Layer)?.GetSpatialReference();
					if (spatialReference == null)
					{
						layerProperties.HasZAndVCS = false;
					}
					else
					{
						layerProperties.HasZAndVCS = ReviewerUtils.HasZFromObject(layer) && spatialReference.HasVcs;
						layerProperties.VcsWkid = spatialReference.VcsWkid;
						layerProperties.VcsWkt = spatialReference.VcsWkt;

						if (isPrimary)
						{
							ZMinTolerance = spatialReference.ZTolerance;
							ZUnitName = ReviewerRulesUtilities.GetUnitPluralString(spatialReference.ZUnit);

							var tolerance = await ReviewerRulesUtilities.GetToleranceXYInMeters(SelectedMapLayer as Layer);
							PrimaryToleranceInMeter = tolerance;
						}
					}
				}
			});

			UpdateZOptionEnabled();
		}

		/// <summary>
		/// Without a primary member that is a Layer the list is emptied. Otherwise candidates come
		/// from the source map, filtered by a workspace filter built on the primary layer plus the
		/// shared resource filter, and given the primary layer's datum name.
		/// </summary>
		private async Task PopulateSecondaryLayers()
		{
			if (SelectedMapLayer is not Layer selectedMapLayer)
			{
				SecondaryMapLayers = Array.Empty<MapMember>();
				return;
			}

			SecondaryWorkspaceFilter filter = new SecondaryWorkspaceFilter(selectedMapLayer) { _ruleResourceFilter };
			SecondaryMapLayers = await ReviewerRulesUtilities.GetSupportedMapMembers(
				SourceMap, filter,
				await ReviewerRulesUtilities.GetDatumName(selectedMapLayer));
		}

		/// <summary>
		/// Keeps the entries of the fixed list whose relation is reported compatible for the two
		/// geometry types, in the fixed order; a null or empty answer restores the full list.
		/// HasError then fails if the current relation is not in the new list.
		/// </summary>
		private void UpdateSpatialRelationship()
		{
			var types = ReviewerRulesUtilities.GetCompatibleSpatialRelationTypes(_primaryLayerProperties.GeometryType, _secondaryLayerProperties.GeometryType);
			if (types is not null && types.Count > 0)
			{
				List<DisplayValueT<esriSpatialRelEnum>> supportedRelationships = new();
				supportedRelationships.AddRange(
					_filteredSpatialRelationshipEnum.IntersectBy(types, x => (esriSpatialRelEnum)x));

				SpatialRelationshipCollection = new List<DisplayValueT<esriSpatialRelEnum>>(supportedRelationships);
			}
			else
			{
				SpatialRelationshipCollection = _filteredSpatialRelationshipEnum;
			}
		}

		/// <summary>
		/// Gathers four conditions for Z evaluation and publishes visibility, enabled state and a
		/// tooltip for the first unmet one.
		/// </summary>
		private void UpdateZOptionEnabled()
		{
			var primaryLayerHasValue = SelectedMapLayer != null;
			var secondaryLayerHasValue = SelectedSecondaryLayer != null;
			var spatialRelationshipHasValue = SpatialRelationship != esriSpatialRelEnum.esriSpatialRelUndefined;
			var relationHasValue = primaryLayerHasValue && secondaryLayerHasValue && spatialRelationshipHasValue;

			var layersHaveZ = _primaryLayerProperties.HasZAndVCS && _secondaryLayerProperties.HasZAndVCS;

			// True when both WKIDs are positive and equal; otherwise decided by comparing the WKT
			// strings, where two nulls compare equal.
			var haveDifferentVCS =
				_primaryLayerProperties.VcsWkid > 0 && _secondaryLayerProperties.VcsWkid > 0
					? _primaryLayerProperties.VcsWkid == _secondaryLayerProperties.VcsWkid
					: _primaryLayerProperties.VcsWkt == _secondaryLayerProperties.VcsWkt;

			bool areGeometryCombinationsSupportedForZ;
			// Supported relations per geometry pair; pairs not listed get false. The polyline pair
			// accepts Intersects and any relation whose enum value lies between Touches and Within
			// inclusive.
			switch (
				_primaryLayerProperties.GeometryType,
				_secondaryLayerProperties.GeometryType
			)
			{
				case (GeometryType.Polyline, GeometryType.Point):
				case (GeometryType.Point, GeometryType.Polyline):
					areGeometryCombinationsSupportedForZ = 
						SpatialRelationship == esriSpatialRelEnum.esriSpatialRelIntersects ||
						SpatialRelationship == esriSpatialRelEnum.esriSpatialRelTouches;
					break;

				case (GeometryType.Polyline, GeometryType.Polyline):
					areGeometryCombinationsSupportedForZ = 
						SpatialRelationship == esriSpatialRelEnum.esriSpatialRelIntersects ||
						(SpatialRelationship >= esriSpatialRelEnum.esriSpatialRelTouches &&
						 SpatialRelationship <= esriSpatialRelEnum.esriSpatialRelWithin);
					break;

				case (GeometryType.Polyline, GeometryType.Polygon):
					areGeometryCombinationsSupportedForZ =
						SpatialRelationship == esriSpatialRelEnum.esriSpatialRelWithin;
					break;

				case (GeometryType.Point, GeometryType.Polygon):
				case (GeometryType.Polygon, GeometryType.Point):
					areGeometryCombinationsSupportedForZ =
						SpatialRelationship == esriSpatialRelEnum.esriSpatialRelIntersects;
					break;

				case (GeometryType.Polygon, GeometryType.Polygon):
					areGeometryCombinationsSupportedForZ = 
						SpatialRelationship == esriSpatialRelEnum.esriSpatialRelIntersects ||
						SpatialRelationship == esriSpatialRelEnum.esriSpatialRelWithin;
					break;

				default:
					areGeometryCombinationsSupportedForZ = false;
					break;
			}

			EvaluateZOptionVisible = SelectedMapLayer != null && _primaryLayerProperties.HasZAndVCS;
			EvaluateZOptionEnabled =
				relationHasValue &&
				layersHaveZ &&
				haveDifferentVCS &&
				areGeometryCombinationsSupportedForZ;

			// Only the first unmet condition is shown, in this order; null when the option is
			// enabled.
			EvaluateZDisabledText = !relationHasValue
				// no complete relation defined
				? LocalResources.ReviewerRulesRes.FeatureOnFeatureEvaluateZNoRelationDisabledTooltip
				: !layersHaveZ
					// at least one layer has no Z
					? LocalResources.ReviewerRulesRes.FeatureOnFeatureEvaluateZHasZDisabledTooltip
					: !haveDifferentVCS
						// both have different VCS (NULL counts as VCS)
						? LocalResources.ReviewerRulesRes.FeatureOnFeatureEvaluateZHaveDifferentVCSDisabledTooltip
						: !areGeometryCombinationsSupportedForZ
							// the type of spatial relation is not supported
							? LocalResources.ReviewerRulesRes.FeatureOnFeatureEvaluateZNotSupportedDisabledTooltip
							: null;
		}

		/// <summary>
		/// Rewrites every key it owns from the current state on each call, so the order of earlier
		/// edits does not matter.
		/// </summary>
		private void SetCheckParameters()
		{
			CheckParameters["featurestocompare"] = SelectedSecondaryLayer?.URI;
			CheckParameters["comparefilters"] = SecondaryFilterText;
			CheckParameters["attributecomparison"] = AttributeFilterText;
			CheckParameters["spatialrelation"] = _spatialRelationship switch
			{
				esriSpatialRelEnum.esriSpatialRelContains => "contains",
				esriSpatialRelEnum.esriSpatialRelCrosses => "crosses",
				esriSpatialRelEnum.esriSpatialRelIntersects => "intersects",
				esriSpatialRelEnum.esriSpatialRelOverlaps => "overlaps",
				esriSpatialRelEnum.esriSpatialRelTouches => "touches",
				esriSpatialRelEnum.esriSpatialRelWithin => "within",
				esriSpatialRelEnum.esriSpatialRelRelation => "relation",
				_ => "",
			};
			CheckParameters["customrelation"] = DE9IMText;
			// Example: Touches writes -1; Intersects without tolerance writes 0; Intersects with
			// 2.5 writes 2.5. The constructor reverses this, loading negatives and Intersects with
			// 0 as null.
			CheckParameters["tolerance"] = SpatialRelationship != esriSpatialRelEnum.esriSpatialRelIntersects 
				? "-1"     
				: (Tolerance?.ToString().ToLower() ?? "0");
			CheckParameters["unit"] = _selectedUnit?.Key ?? "";
			CheckParameters["invertRelation"] = _invertRelation.ToString().ToLower();
			CheckParameters["evaluatez"] = EvaluateZ.ToString().ToLower();
			// Null, including a value at or below ZMinTolerance, is written as -1.
			CheckParameters["ztolerance"] = ((double)(ZTolerance ?? -1)).ToString();
		}

		#endregion Private Methods

		/// <summary>
		/// Filled by UpdateLayerProperties; holds false, 0, null and the enum default until a layer
		/// is read.
		/// </summary>
		private class LayerProperties
		{
			public bool HasZAndVCS;
			public int VcsWkid; // either VcsWkid is larger than zero, or VcsWkt exists
			public string VcsWkt;
			public GeometryType GeometryType;
		}
	}
}
