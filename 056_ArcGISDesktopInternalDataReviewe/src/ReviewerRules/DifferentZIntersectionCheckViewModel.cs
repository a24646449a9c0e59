/*
 * Configures a check that pairs the primary line layer with a second map layer, a spatial relation
 * (crosses or touches), a pair of tolerance bounds in a chosen linear unit, and an optional query
 * filter on the second layer. The constructor reads each setting from the CheckParameters
 * dictionary, falls back to defaults, and writes some defaults back. Later edits are persisted
 * through SetCheckParameters. InitializeAsync fills the candidate second layers once the base view
 * model has loaded, and refills them whenever SelectedMapLayer changes. MapViewChanged keeps a
 * selection or filtered-count message for the second layer up to date, sometimes by queuing a
 * GetCount geoprocessing run. HasError and the indexer combine these settings into validation
 * state.
 */
#nullable enable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using BasicFeatureLayer = ArcGIS.Desktop.Mapping.BasicFeatureLayer;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;

internal class DifferentZIntersectionCheckViewModel : BaseCheckViewModel, IReviewerDependentCheckViewModel
{
    /// <summary>
    /// One filter instance is shared by every view model of this type. It is returned by
    /// RuleResourceFilter and also nested inside the second-layer filter chain in
    /// PopulateSecondaryLayers.
    /// </summary>
    private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

    /// <summary>
    /// Builds a two-level tree: a RunDataCheckBasicFilter holding a HasVcsAndZMapMemberFilter,
    /// which in turn wraps a LineFilter.
    /// </summary>
    internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
    {
        var filter = new RunDataCheckBasicFilter();
        var lineFilter = new HasVcsAndZMapMemberFilter();
        lineFilter.AddRuleResourceFilter(new LineFilter());
        filter.Add(lineFilter);

        return filter;
    }

    /// <summary>
    /// Stays null until PopulateSecondaryLayers first assigns it, which is why InitializeAsync
    /// reads it with a null-conditional.
    /// </summary>
    private IEnumerable<MapMember> _secondaryMapLayers;
    private MapMember? _selectedSecondaryLayer;
    private object? _selectedSecondaryLayerConnection;

    private string _secondaryLayerMsg = string.Empty;
    private QueryBuilderExpression? _secondaryFilter;
    private string? _secondaryFilterText;
    private readonly NotifyCollectionChangedEventHandler _handler_FilterErrors_CollectionChanged;
    private bool _showSecondarySelectionInfo;
    /// <summary>
    /// Holds 0 or 1. MapViewChanged sets it to 1 with CompareExchange before queuing GetCount, and
    /// GetCount resets it to 0 when it starts, so at most one count waits in the idle queue at a
    /// time.
    /// </summary>
    private int _getcount_in_progress;
    private bool _isApply;
    /// <summary>
    /// Keyed by second-layer URI; a URI with no entry counts as true in SecondaryIsUseSelection.
    /// </summary>
    private readonly Dictionary<string, bool> _useSelectionMapping = new();
    private double _toleranceUpperBound;
    private double _toleranceLowerBound;
    /// <summary>
    /// Fixed at this default: the constructor never reads it from CheckParameters and
    /// SetCheckParameters never writes it.
    /// </summary>
    private EvaluateCheckParameterViewModel _selectedCompareOperator = new(ReviewerRulesRes.EvaluateCheckParametersView_Operator_Equal, "is between (including bounds)", false);
    private esriSpatialRelEnum _selectedSpatialRelation;
    private UnitVM? _selectedLinearUnit;
    private bool _hasValidationErrors;

    /// <summary>
    /// HasError and the indexer accept only these two relations.
    /// </summary>
    public static readonly IReadOnlyCollection<esriSpatialRelEnum> SpatialRelations =
        new[] { esriSpatialRelEnum.esriSpatialRelCrosses, esriSpatialRelEnum.esriSpatialRelTouches }.AsReadOnly();
    /// <summary>
    /// The null entry after meter is why the constructor lookups use x?.Key. The foot factors are
    /// taken from LinearUnit well-known IDs rather than written as literals.
    /// </summary>
    public static IEnumerable<UnitVM> LinearUnits { get; } =
        new[]
        {
            new UnitVM(ReviewerRulesRes.UnitMeter, "meter", 1), null,
            new(ReviewerRulesRes.UnitFeet, "foot", LinearUnit.CreateLinearUnit(9002).ConversionFactor),
            new(ReviewerRulesRes.UnitUSFeet, "foot_us", LinearUnit.CreateLinearUnit(9003).ConversionFactor)
        }.AsReadOnly();

    public DifferentZIntersectionCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
        : base(rule, ReviewerRuleType.DifferentZIntersectionCheck, mapView)
    {
        // Kept in a field so that the SecondaryFilter setter can detach this same delegate from an
        // expression it replaces.
        _handler_FilterErrors_CollectionChanged = (_, _) =>
        {
            NotifyPropertyChanged("SecondaryFilter");
            NotifyPropertyChanged("HasError");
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

        // Passes toolbar actions to the shared query-builder handler; the callback stores the
        // resulting text in SecondaryFilterText, which also persists it.
        SecondaryFilterActionCommand = new RelayCommand((object action) =>
        {
            ProcessQueryBuilderAction(action, SecondaryFilter, v => SecondaryFilterText = v, "SecondaryFilter");
        }, (object _) => true, true, true);

        // TryGetValue leaves the out value null when the key is absent, so a missing key is added
        // with a null value and is present from then on.
        if (!CheckParameters.TryGetValue("comparefilters", out _secondaryFilterText))
            CheckParameters["comparefilters"] = _secondaryFilterText = null;

        // Commas become dots before an invariant-culture parse, so a stored "1,25" reads as 1.25.
        // A missing or unparsable value becomes 0 and is written back as "0".
        if (!double.TryParse(CheckParameters.GetValueOrDefault("lowertolerancebounds")?.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out _toleranceLowerBound))
        {
            _toleranceLowerBound = 0;
            CheckParameters["lowertolerancebounds"] = _toleranceLowerBound.ToString(CultureInfo.InvariantCulture);
        }

        if (!double.TryParse(CheckParameters.GetValueOrDefault("uppertolerancebounds")?.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out _toleranceUpperBound))
        {
            _toleranceUpperBound = 0;
            CheckParameters["uppertolerancebounds"] = _toleranceUpperBound.ToString(CultureInfo.InvariantCulture);
        }

        // The key match is a case-sensitive ordinal Equals, so a stored "Meter" or an unknown key
        // falls back to the meter entry.
        var linearUnit = CheckParameters.GetValueOrDefault("unit", "meter");
        _selectedLinearUnit = LinearUnits.FirstOrDefault(x => x?.Key?.Equals(linearUnit) == true)
                              ?? LinearUnits.FirstOrDefault(x => x?.Key?.Equals("meter") == true);

        // A missing or unrecognized value yields Undefined, which HasError and the indexer report
        // as an error until a relation is picked.
        _selectedSpatialRelation = CheckParameters.GetValueOrDefault("spatialrelation") switch
        {
            "crosses" => esriSpatialRelEnum.esriSpatialRelCrosses,
            "touches" => esriSpatialRelEnum.esriSpatialRelTouches,
            _ => esriSpatialRelEnum.esriSpatialRelUndefined
        };

        // Not awaited, so the constructor returns, and the notifications below fire, before the
        // second layers are populated.
        Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));

        NotifyPropertyChanged("SelectedCompareOperator");
        NotifyPropertyChanged("SelectedLinearUnit");
        NotifyPropertyChanged("SelectedSpatialRelation");
        NotifyPropertyChanged("HasError");
    }

    private protected override async Task InitializeAsync(RunDataCheckRule rule)
    {
        // Read before PopulateSecondaryLayers runs. That call assigns SecondaryMapLayers, whose
        // setter reselects by the previous (still null) URI and, through SelectedSecondaryLayer,
        // calls SetCheckParameters, overwriting "featurestocompare".
        var secondaryLayerURI = CheckParameters.GetValueOrDefault("featurestocompare");
        await base.InitializeAsync(rule);
        if (SelectedMapLayer != null)
        {
            await PopulateSecondaryLayers();
            SelectedSecondaryLayer = SecondaryMapLayers?.FirstOrDefault(x => x.URI == secondaryLayerURI);
        }

        // Registered only after the initial population, so SelectedMapLayer changes made while the
        // steps above were awaited are not handled here.
        PropertyChanged += async (_, e) =>
        {
            try
            {
                if (e.PropertyName.Equals(ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => SelectedMapLayer)))
                {
                    await PopulateSecondaryLayers();
                    NotifyPropertyChanged("HasError");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced rather than rethrown, because an async void event handler
                // has no caller to receive them.
                Utilities.Utilities.TraceException(ex, "SelectedMapLayerUpdated");
            }
        };

        SetInitialized();
    }

    /// <summary>
    /// Re-queries candidates for the new map. The SecondaryMapLayers setter then keeps the current
    /// second layer if its URI is still offered.
    /// </summary>
    public override async Task SourceMapChanged()
    {
        await base.SourceMapChanged();
        await PopulateSecondaryLayers();
    }

    public IEnumerable<MapMember> SecondaryMapLayers
    {
        get => _secondaryMapLayers;
        // Remembers the current selection's URI before replacing the list, then reselects the
        // entry with the same URI using an invariant-culture comparison. If no entry matches, the
        // selection becomes null. A null or empty list leaves the selection untouched.
        set
        {

            var oldSecondaryMapLayer = SelectedSecondaryLayer?.URI;
            SetProperty(ref _secondaryMapLayers, value);

            if (value != null && value.Any())
            {
                SelectedSecondaryLayer = value.FirstOrDefault(x => System.StringComparer.InvariantCulture.Equals(x.URI, oldSecondaryMapLayer));
            }
        }
    }

    /// <summary>
    /// Holds either one element or none, mirroring SelectedSecondaryLayer for bindings that take a
    /// list.
    /// </summary>
    public IReadOnlyList<MapMember> SelectedSecondaryMapLayers { get; private set; }

    public MapMember? SelectedSecondaryLayer
    {
        get => _selectedSecondaryLayer;
        // Order matters here. The value is stored, the list mirror is refreshed, and the data
        // connection is resolved so the filter can re-initialize against the new source with its
        // current text. The selection info is then refreshed without awaiting, and finally all
        // parameters are persisted. Setting null keeps the previous connection.
        set
        {
            SetProperty(ref _selectedSecondaryLayer, value);
            SelectedSecondaryMapLayers = value is not null ? new[] { value } : Array.Empty<MapMember>();
            if (value is not null)
            {
                _selectedSecondaryLayerConnection = ReviewerUtils.GetDataConnectionFromSource(value);
                if (_secondaryFilter != null)
                    Utilities.Utilities.SafeNotAwait(_secondaryFilter.InitializeAsync(new[] { _selectedSecondaryLayerConnection }, SecondaryFilterText, Progressor.None, false));
            }

            Utilities.Utilities.SafeNotAwait(MapViewChanged());

            SetCheckParameters();
            NotifyPropertyChanged("SecondaryIsUseSelection");
            NotifyPropertyChanged("SelectedSecondaryMapLayers");
            NotifyPropertyChanged("HasError");
        }
    }

    /// <summary>
    /// Holds one element, true only when use-selection is on and the selection info is visible.
    /// </summary>
    public IReadOnlyList<bool> IsUseSelectionSecondaryMapLayers
    {
        get
        {
            return new[] { SecondaryIsUseSelection && ShowSecondarySelectionInfo };
        }
    }

    public bool ShowSecondarySelectionInfo
    {
        get => _showSecondarySelectionInfo;
        set => SetProperty(ref _showSecondarySelectionInfo, value);
    }

    public bool SecondaryIsUseSelection
    {
        // With no selected layer or an empty URI this is true, the same default the dictionary
        // lookup uses.
        get
        {
            if (!String.IsNullOrEmpty(SelectedSecondaryLayer?.URI))
                return _useSelectionMapping.GetValueOrDefault(SelectedSecondaryLayer?.URI, true);

            return true;
        }

        // Compares against the getter, so writing the value it already reports adds no entry. When
        // no layer URI is available, the value is discarded.
        set
        {
            if (SecondaryIsUseSelection != value)
            {
                if (!String.IsNullOrEmpty(SelectedSecondaryLayer?.URI))
                {
                    _useSelectionMapping[SelectedSecondaryLayer.URI] = value;
                    NotifyPropertyChanged("SecondaryIsUseSelection");
                }
            }
        }
    }

    public string SecondaryLayerSelectionMsg
    {
        get => _secondaryLayerMsg;
        set => SetProperty(ref _secondaryLayerMsg, value);
    }

    public QueryBuilderExpression? SecondaryFilter
    {
        // Created lazily on first read and subscribed to the error handler. It is initialized here
        // only when a second layer is already chosen; otherwise the SelectedSecondaryLayer setter
        // initializes it later.
        get
        {
            if (_secondaryFilter == null)
            {
                _secondaryFilter = new QueryBuilderExpression();
                _secondaryFilter.Errors.CollectionChanged += _handler_FilterErrors_CollectionChanged;

                if (SelectedSecondaryLayer != null)
                {
                    Util.NonAwaitCall(async () =>
                    {
                        await _secondaryFilter.InitializeAsync([_selectedSecondaryLayerConnection], SecondaryFilterText,
                            Progressor.None, false);
                    }, nameof(SecondaryFilter));
                }
            }
            return _secondaryFilter;
        }
        set
        {
            // Moves the error subscription from the old expression to the new one so that a
            // detached expression no longer raises notifications.
            if (!ReferenceEquals(value, _secondaryFilter))
            {
                if (_secondaryFilter != null)
                    _secondaryFilter.Errors.CollectionChanged -= _handler_FilterErrors_CollectionChanged;
                if (value != null)
                    value.Errors.CollectionChanged += _handler_FilterErrors_CollectionChanged;
            }

            // The expression text is copied into SecondaryFilterText, and so into CheckParameters,
            // only when it has no comparison-expression error.
            if (SetProperty(ref _secondaryFilter, value))
            {
                if(_secondaryFilter.IsComparisonExpressionError == false)
                    SecondaryFilterText = _secondaryFilter.Text;
            }
            NotifyPropertyChanged("Error");
        }
    }

    /// <summary>
    /// Every write persists all parameters, even when the text is unchanged.
    /// </summary>
    private string? SecondaryFilterText
    {
        get => _secondaryFilterText;
        set
        {
            _secondaryFilterText = value;
            SetCheckParameters();
            NotifyPropertyChanged("Error");
        }
    }

    public RelayCommand SecondaryFilterActionCommand { get; }
    public QueryBuilderControlInternalOptions SecondaryFilterOptions { get; }

    public esriSpatialRelEnum SelectedSpatialRelation
    {
        get => _selectedSpatialRelation;
        set
        {
            // The relation and both bounds persist and re-validate only when SetProperty reports
            // an actual change.
            if (SetProperty(ref _selectedSpatialRelation, value))
            {
                SetCheckParameters();
                NotifyPropertyChanged("HasError");
            }
        }
    }

    /// <summary>
    /// Changing the operator raises only its own notification.
    /// </summary>
    public EvaluateCheckParameterViewModel SelectedCompareOperator
    {
        get => _selectedCompareOperator;
        set => SetProperty(ref _selectedCompareOperator, value);
    }

    public double ToleranceLowerBound
    {
        get => _toleranceLowerBound;
        set
        {
            if (SetProperty(ref _toleranceLowerBound, value))
            {
                SetCheckParameters();
                NotifyPropertyChanged("HasError");
            }
        }
    }

    public double ToleranceUpperBound
    {
        get => _toleranceUpperBound;
        set
        {
            if (SetProperty(ref _toleranceUpperBound, value))
            {
                SetCheckParameters();
                NotifyPropertyChanged("HasError");
            }
        }
    }

    public UnitVM? SelectedLinearUnit
    {
        get => _selectedLinearUnit;
        // Both bounds are rescaled through the base unit so that they keep the same physical
        // length; switching from meter to foot turns a bound of 1 into the foot length of one
        // meter. The fields are written directly, so a single SetCheckParameters call and manual
        // notifications follow. If either unit is null the numbers are kept as they were, and a
        // null unit persists as an empty key.
        set
        {
            var origLinear = _selectedLinearUnit;
            if (SetProperty(ref _selectedLinearUnit, value))
            {
                if (origLinear != null && SelectedLinearUnit != null)
                {
                    _toleranceLowerBound = SelectedLinearUnit.ConvertFromBase(origLinear.ConvertToBase(_toleranceLowerBound));
                    _toleranceUpperBound = SelectedLinearUnit.ConvertFromBase(origLinear.ConvertToBase(_toleranceUpperBound));
                }
                SetCheckParameters();
                NotifyPropertyChanged("ToleranceLowerBound");
                NotifyPropertyChanged("ToleranceUpperBound");
                NotifyPropertyChanged("HasError");
            }
        }
    }

    /// <summary>
    /// Only folded into HasError, which returns it when every other condition passes.
    /// </summary>
    public bool HasValidationErrors
    {
        get => _hasValidationErrors;
        set
        {
            if (SetProperty(ref _hasValidationErrors, value))
            {
                NotifyPropertyChanged("HasError");
            }
        }
    }

    public override bool HasError
    {
        // Reading SecondaryFilter here creates the expression if it does not exist yet. An
        // unapplied edit (text that differs from the stored text), any expression error, or an
        // invalid field type makes this true regardless of HasValidationErrors.
        get
        {
            if (!base.HasError && SelectedCompareOperator != null && SelectedLinearUnit != null &&
                (SelectedSpatialRelation == esriSpatialRelEnum.esriSpatialRelCrosses || SelectedSpatialRelation == esriSpatialRelEnum.esriSpatialRelTouches) &&
                SelectedSecondaryLayer != null &&
                (SecondaryFilter?.Text ?? string.Empty) == (SecondaryFilterText ?? string.Empty) && // If the filter is being edited, the secondary filter text is not updated, so the query cannot be executed
                !(SecondaryFilter?.Errors.Count > 0) &&
                ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(SecondaryFilter, false) is false )
            {
                return HasValidationErrors;
            }

            return true;
        }
    }

    /// <summary>
    /// Gives per-property messages for the settings this type adds and defers to the base for
    /// others. For SecondaryFilter, the first expression error wins, then invalid field types, then
    /// an unapplied edit.
    /// </summary>
    public override string this[string columnName]
    {
        get
        {
            if (columnName == ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => this.SelectedLinearUnit))
            {
                return SelectedLinearUnit == null ? "No value is selected" : base[columnName];
            }
            else if (columnName == ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => this.SelectedCompareOperator))
            {
                return SelectedCompareOperator == null ? "Required" : base[columnName];
            }
            else if (columnName == ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => this.SecondaryFilter))
            {
                if (_secondaryFilter?.Errors.Count > 0)
                    return _secondaryFilter?.Errors[0]?.Text ?? "Secondary filter has an error";
                else if (ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(SecondaryFilter, out var invalidFieldNames))
                    return $"{ReviewerRulesRes.InvalidFieldTypesError} {invalidFieldNames}";
                else if ((SecondaryFilter?.Text ?? string.Empty) != (SecondaryFilterText ?? string.Empty)) // If the filter is being edited, the secondary filter text is not updated, so the query cannot be executed.
                    return "Secondary filter is not applied";
                else
                    return base[columnName];
            }
            else if (columnName == ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => this.SelectedSecondaryLayer))
            {
                return SelectedSecondaryLayer == null ? "Required" : base[columnName];
            }
            else if (columnName == ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => this.SelectedSpatialRelation))
            {
                return SelectedSpatialRelation == esriSpatialRelEnum.esriSpatialRelCrosses ||
                       SelectedSpatialRelation == esriSpatialRelEnum.esriSpatialRelTouches ? base[columnName] : "Required";
            }

            return base[columnName];
        }
    }

    /// <summary>
    /// Runs on the QueuedTask thread from MapViewChanged. It is true when the active view has a
    /// time value and the layer is time-enabled, or when the layer is range-enabled.
    /// </summary>
    private bool ActivatePrompt()
    {
        return (MapView.Active?.Time != null && MapMemberFilters.IsTimeEnabled(SelectedSecondaryLayer)) ||
               MapMemberFilters.IsRangeEnabled(SelectedSecondaryLayer);
    }

    /// <summary>
    /// Runs as an idle action. Resetting the flag first lets a later MapViewChanged queue another
    /// count. Selection and highlight counts take precedence over the tool's count, and highlights
    /// over selections. A failed tool run, or any exception including a null layer or an unparsable
    /// count, hides the info. A count of 12345 is shown as "12,345" under an en-US culture.
    /// </summary>
    private async void GetCount()
    {
        try
        {
            Volatile.Write(ref _getcount_in_progress, 0);
            IGPResult result = await Geoprocessing.ExecuteToolAsync("management.GetCount", new string[] { SelectedSecondaryLayer.URI });
            string outputCount = result.ReturnValue;
            if (result.IsFailed)
            {
                ShowSecondarySelectionInfo = false;
                return;
            }
            var (selectedCount, highlightedCount) = Utilities.MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);
            if (selectedCount > 0 || highlightedCount > 0)
            {
                SecondaryLayerSelectionMsg = highlightedCount > 0
                ? string.Format(LocalResources.ReviewerRulesRes.Filtered_HighlighteCount, highlightedCount)
                : string.Format(LocalResources.ReviewerRulesRes.Filtered_SelectedCount, selectedCount);
            }
            else
            {
                SecondaryLayerSelectionMsg = string.Format(LocalResources.ReviewerRulesRes.Filtered_FilteredCount, int.Parse(outputCount).ToString("N0"));
            }

            ShowSecondarySelectionInfo = true;
        }
        catch
        {
            ShowSecondarySelectionInfo = false;
        }
    }

    /// <summary>
    /// When a definition query exists or time or range filtering applies, the count needs a
    /// GetCount run. Otherwise the selection count is read directly, and with no second layer the
    /// info is hidden.
    /// </summary>
    public override async Task MapViewChanged()
    {
        await base.MapViewChanged();
        if (!string.IsNullOrEmpty((SelectedSecondaryLayer as BasicFeatureLayer)?.DefinitionQuery) ||
            !string.IsNullOrEmpty((SelectedSecondaryLayer as StandaloneTable)?.DefinitionQuery) ||
            await QueuedTask.Run(ActivatePrompt))
        {
            // When a count is already queued but not yet started, this returns without touching
            // the message.
            if (Interlocked.CompareExchange(ref _getcount_in_progress, 1, 0) != 0) // Process is in progress
                return;

            // The placeholder appears only when no message exists yet, so an earlier count stays
            // visible while a new one is pending.
            if (string.IsNullOrEmpty(SecondaryLayerSelectionMsg))
                SecondaryLayerSelectionMsg = string.Format(LocalResources.ReviewerRulesRes.Filtered_FilteredCount, "•••");

            ShowSecondarySelectionInfo = true;
            ArcGIS.Desktop.Internal.Framework.FrameworkApplication.QueueIdleAction(GetCount);
        }
        else if (SelectedSecondaryLayer != null)
        {
            var (selectedCount, highlightedCount) = Utilities.MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);
            // Only a nonzero selection shows the info; a highlight count alone does not.
            if (selectedCount > 0)
            {
                ShowSecondarySelectionInfo = true;
                SecondaryLayerSelectionMsg = highlightedCount > 0
                    ? string.Format(LocalResources.ReviewerRulesRes.Filtered_HighlighteCount, highlightedCount)
                    : string.Format(LocalResources.ReviewerRulesRes.Filtered_SelectedCount, selectedCount);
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

    private async Task PopulateSecondaryLayers()
    {
        // A primary member that is not a Layer, or is null, produces an empty list, and the
        // SecondaryMapLayers setter then leaves the current selection in place.
        if (SelectedMapLayer is not Layer layer)
        {
            SecondaryMapLayers = Array.Empty<MapMember>();
            return;
        }

        // Candidates must pass a workspace filter, a spatial reference filter and the shared line
        // filter, each tied to the primary layer. They are drawn from SourceMap using the primary
        // layer's datum name.
        var filter = new SecondaryWorkspaceFilter(layer);
        filter.Add(new SecondarySpatialReferenceFilter(layer)
        {
            _ruleResourceFilter
        });

        SecondaryMapLayers = await ReviewerRulesUtilities.GetSupportedMapMembers(SourceMap, filter, await ReviewerRulesUtilities.GetDatumName(layer));
    }

    private void SetCheckParameters()
    {
        // Writes all six keys on every call. A missing unit becomes "", an undefined relation
        // becomes "", and the bounds use invariant culture so the constructor's parse reads them
        // back exactly.
        CheckParameters["featurestocompare"] = SelectedSecondaryLayer?.URI;
        CheckParameters["comparefilters"] = SecondaryFilterText;
        CheckParameters["unit"] = _selectedLinearUnit?.Key ?? "";
        CheckParameters["uppertolerancebounds"] = _toleranceUpperBound.ToString(CultureInfo.InvariantCulture);
        CheckParameters["lowertolerancebounds"] = _toleranceLowerBound.ToString(CultureInfo.InvariantCulture);
        CheckParameters["spatialrelation"] = _selectedSpatialRelation switch
        {
            esriSpatialRelEnum.esriSpatialRelCrosses => "crosses",
            esriSpatialRelEnum.esriSpatialRelTouches => "touches",
            _ => ""
        };
    }

    /// <summary>
    /// Exposes the shared static filter to the base class.
    /// </summary>
    private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;
}
