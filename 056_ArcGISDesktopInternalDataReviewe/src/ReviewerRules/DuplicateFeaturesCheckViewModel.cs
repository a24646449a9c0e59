/*
 * Backs the settings editor for a duplicate-features check. The primary layer comes from the base
 * view model; this class adds a secondary layer to compare against, an optional query filter on
 * that layer, fields to ignore, and a Z option. Setting changes are written back into the shared
 * CheckParameters dictionary through SetCheckParameters, under the keys featurestocompare,
 * comparefilters, ignoreattributes and evaluatez, and the constructor reads the same keys to
 * restore state. InitializeAsync runs after construction without being awaited: it resolves the
 * stored secondary layer, reads both layers' vertical coordinate systems and fills the ignorable
 * field list, then subscribes to property changes so that later layer picks repeat that chain.
 * HasError and the indexer report validation state for the secondary layer and its filter.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// The secondary layer list, the field list and the Z option are all recomputed from the
    /// primary layer chosen in the base view model.
    /// </summary>
    internal class DuplicateFeaturesCheckViewModel : BaseCheckViewModel, IReviewerDependentCheckViewModel
    {
        #region Fields

        /// <summary>
        /// Shared by all instances. It accepts only line, point and polygon resources, and it is
        /// also the innermost stage of the secondary-layer filter chain built in
        /// PopulateSecondaryLayers.
        /// </summary>
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

        private IEnumerable<MapMember> _secondaryMapLayers;
        private MapMember _selectedSecondaryLayer;
        private QueryBuilderExpression _secondaryFilter;
        private string _secondaryFilterText;
        /// <summary>
        /// Kept in a field so the same delegate instance can be detached from an old filter's
        /// Errors collection when SecondaryFilter is replaced.
        /// </summary>
        private readonly NotifyCollectionChangedEventHandler _handler_FilterErrors_CollectionChanged;
        private string _secondaryLayerMsg;
        private bool _showSecondarySelectionInfo;
        /// <summary>
        /// Stores the per-layer "use selection" choice, keyed by layer URI. A URI with no entry
        /// counts as true, so the choice survives switching away from a layer and back.
        /// </summary>
        private readonly Dictionary<string, bool> _useSelectionMapping;
        /// <summary>
        /// Used as a 0/1 flag with Interlocked in MapViewChanged so that only one feature-count
        /// request is queued at a time. The queued action clears it when it starts.
        /// </summary>
        private int _getcount_in_progress;
        private IReadOnlyCollection<SelectableViewModel> _fieldsToIgnore;
        /// <summary>
        /// Holds the vertical coordinate system WKT of the primary layer and, in the next field, of
        /// the secondary layer. Either is null when its layer has no Z or no VCS;
        /// UpdateZOptionEnabled compares the two.
        /// </summary>
        private string _primaryVsc;
        private string _secondaryVsc;
        private bool _evaluateZEnabled;
        private bool _evaluateZ;
        private string _evaluateZDisabledText;

        #endregion

        #region Static Methods

        /// <summary>
        /// Builds a composite filter with three child filters, one each for line, point and polygon
        /// geometry.
        /// </summary>
        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            var comparisonFilter = new RunDataCheckBasicFilter();
            comparisonFilter.AddRuleResourceFilter(new LineFilter());
            comparisonFilter.AddRuleResourceFilter(new PointFilter());
            comparisonFilter.AddRuleResourceFilter(new PolygonFilter());

            return comparisonFilter;
        }

        #endregion

        #region Constructor

        public DuplicateFeaturesCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
            : base(rule, ReviewerRuleType.RunDataCheck, mapView)
        {
            _secondaryLayerMsg = string.Empty;
            _useSelectionMapping = new Dictionary<string, bool>();
            _fieldsToIgnore = Array.Empty<SelectableViewModel>();

            // Any change in the filter's error list re-raises SecondaryFilter and HasError, so
            // bound validation refreshes.
            _handler_FilterErrors_CollectionChanged = (_, _) =>
            {
                NotifyPropertyChanged(nameof(SecondaryFilter));
                NotifyPropertyChanged(nameof(HasError));
            };

            SecondaryFilterOptions = new QueryBuilderControlInternalOptions()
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

            // The command is always executable. Query builder actions write the resulting text
            // back through SecondaryFilterText, which persists it into CheckParameters.
            SecondaryFilterActionCommand = new RelayCommand(action =>
            {
                ProcessQueryBuilderAction(action, SecondaryFilter,
                    v => SecondaryFilterText = v, "SecondaryFilter");
            }, _ => true);

            // A missing comparefilters key is created with a null value, so later reads of the
            // dictionary find the key.
            if (!CheckParameters.TryGetValue("comparefilters", out _secondaryFilterText))
            {
                _secondaryFilterText = CheckParameters["comparefilters"] = null;
            }

            // ignoreattributes is a comma-separated list; each name is upper-cased and starts
            // selected. For example, "name,code" becomes NAME and CODE, both ticked. A missing key
            // yields an empty list. PopulateFieldsToIgnore later replaces this list and keeps only
            // the names that were selected.
            _fieldsToIgnore = CheckParameters.GetValueOrDefault("ignoreattributes")
                ?.ToUpper().Split(',')
                .Select(x => new SelectableViewModel(x, true, IgnoreFieldChanged))
                .ToArray() ?? Array.Empty<SelectableViewModel>();

            // A missing or unparsable evaluatez value leaves Z evaluation off.
            if (!bool.TryParse(CheckParameters.GetValueOrDefault("evaluatez"), out _evaluateZ))
            {
                _evaluateZ = false;
            }

            // Started without awaiting, so the constructor returns before the layers and fields
            // are resolved; SetInitialized marks the end of that work.
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
        }

        #endregion

        #region Overrides / Event Handlers

        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            // Holds the stored URI of the secondary layer. It is matched against the freshly built
            // secondary list below, so a layer that is no longer eligible resolves to null.
            var secondaryLayerURI = CheckParameters.GetValueOrDefault("featurestocompare");

            await base.InitializeAsync(rule);

            if (SelectedMapLayer != null)
            {
                // The order matters: the primary VCS and the secondary list depend on
                // SelectedMapLayer, and the field list needs both layers chosen.
                _primaryVsc = await GetVcs(SelectedMapLayer);

                await PopulateSecondaryLayers();

                SelectedSecondaryLayer = SecondaryMapLayers?.FirstOrDefault(x => x.URI == secondaryLayerURI);

                _secondaryVsc = await GetVcs(SelectedSecondaryLayer);

                await PopulateFieldsToIgnore();
            }
            // Runs even when no primary layer is chosen, so the Z option gets disabled and its
            // tooltip set.
            UpdateZOptionEnabled();

            // The handler is attached only after the setup above, so those initial assignments do
            // not pass through it. A new primary layer rebuilds the secondary list, and the
            // SecondaryMapLayers setter may then reselect the secondary layer and reach the second
            // branch. Because this is an async void lambda, exceptions are traced here.
            PropertyChanged += async (sender, e) =>
            {
                try
                {
                    if (e.PropertyName.Equals(nameof(SelectedMapLayer)))
                    {
                        _primaryVsc = await GetVcs(SelectedMapLayer);
                        UpdateZOptionEnabled();

                        await PopulateSecondaryLayers();
                        NotifyPropertyChanged(nameof(HasError));
                    }
                    else if (e.PropertyName.Equals(nameof(SelectedSecondaryLayer)))
                    {
                        _secondaryVsc = await GetVcs(SelectedSecondaryLayer);
                        UpdateZOptionEnabled();

                        await PopulateFieldsToIgnore();
                    }
                }
                catch (Exception exception)
                {
                    exception.TraceException("SelectedMapLayerUpdated");
                }
            };

            SetInitialized();
        }

        public override async Task MapViewChanged()
        {
            await base.MapViewChanged();

            // The secondary layer counts as filtered when it has a definition query, when it is
            // time-enabled while the active view has a time value, or when it is range-enabled.
            // The time and range checks run inside QueuedTask.
            var isFiltered = !string.IsNullOrEmpty((SelectedSecondaryLayer as BasicFeatureLayer)?.DefinitionQuery)
                             || !string.IsNullOrEmpty((SelectedSecondaryLayer as StandaloneTable)?.DefinitionQuery)
                             || await QueuedTask.Run(() => MapView.Active?.Time != null && MapMemberFilters.IsTimeEnabled(SelectedSecondaryLayer)
                                 || MapMemberFilters.IsRangeEnabled(SelectedSecondaryLayer));

            if (isFiltered)
            {
                // If a count request is already queued, this call returns and leaves the current
                // message in place.
                if (Interlocked.CompareExchange(ref _getcount_in_progress, 1, 0) != 0)
                {
                    return;
                }

                // Until the first count arrives, a placeholder is shown in the filtered-count
                // message.
                if (string.IsNullOrEmpty(SecondaryLayerSelectionMsg))
                {
                    SecondaryLayerSelectionMsg = string.Format(ReviewerRulesRes.Filtered_FilteredCount, "•••");
                }
                ShowSecondarySelectionInfo = true;

                Internal.Framework.FrameworkApplication.QueueIdleAction(async () =>
                {
                    try
                    {
                        // Cleared before the tool runs, so a MapViewChanged arriving during the
                        // count can queue another request.
                        Volatile.Write(ref _getcount_in_progress, 0);

                        // Runs the GetCount tool on the layer URI; its ReturnValue text is parsed
                        // as an integer below. A failed run hides the info.
                        var result = await Geoprocessing.ExecuteToolAsync("management.GetCount", new[] { SelectedSecondaryLayer.URI },
                            null, null, null, GPExecuteToolFlags.None);
                        if (result.IsFailed)
                        {
                            ShowSecondarySelectionInfo = false;
                            return;
                        }

                        var (selectCount, highlightCount) = Utilities.MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);
                        // The highlight count takes priority over the selection count. Only when
                        // neither is positive is the tool's count shown, formatted with group
                        // separators; for example, 12345 becomes 12,345 under an English culture.
                        var selectedText = highlightCount > 0
                            ? string.Format(ReviewerRulesRes.Filtered_HighlighteCount, highlightCount)
                            : selectCount > 0
                                ? string.Format(ReviewerRulesRes.Filtered_SelectedCount, selectCount)
                                : string.Format(ReviewerRulesRes.Filtered_FilteredCount, int.Parse(result.ReturnValue).ToString("N0"));
                        SecondaryLayerSelectionMsg = selectedText;
                        ShowSecondarySelectionInfo = true;
                    }
                    catch
                    {
                        ShowSecondarySelectionInfo = false;
                    }
                });
            }
            else
            {
                // For an unfiltered layer, a message appears only when features are selected,
                // again with the highlight count taking precedence. Otherwise the info is hidden.
                if (SelectedSecondaryLayer != null)
                {
                    var (selectCount, highlightCount) = Utilities.MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);
                    if (selectCount > 0)
                    {
                        ShowSecondarySelectionInfo = true;
                        SecondaryLayerSelectionMsg = highlightCount > 0
                            ? string.Format(ReviewerRulesRes.Filtered_HighlighteCount, highlightCount)
                            : string.Format(ReviewerRulesRes.Filtered_SelectedCount, selectCount);
                        return;
                    }
                }

                ShowSecondarySelectionInfo = false;
            }
        }

        /// <summary>
        /// The secondary candidates come from the source map, so they are rebuilt when the source
        /// map changes.
        /// </summary>
        public override async Task SourceMapChanged()
        {
            await base.SourceMapChanged();
            await PopulateSecondaryLayers();
        }

        #endregion

        #region Properties

        public IEnumerable<MapMember> SecondaryMapLayers
        {
            get => _secondaryMapLayers;
            set
            {
                // The previous selection is captured by URI and looked up in the new list; if the
                // old layer is absent, the selection becomes null. A null or empty list leaves the
                // current selection untouched.
                var oldSecondaryMapLayer = SelectedSecondaryLayer?.URI;
                SetProperty(ref _secondaryMapLayers, value);
                if (value is { } && value.Any())
                {
                    SelectedSecondaryLayer =
                        value.FirstOrDefault(x => StringComparer.InvariantCulture.Equals(x.URI, oldSecondaryMapLayer));
                }
            }
        }

        /// <summary>
        /// A single-element list of the selected layer, or an empty list, for bindings that expect
        /// a list.
        /// </summary>
        public IReadOnlyList<MapMember> SelectedSecondaryMapLayers { get; private set; }

        public MapMember SelectedSecondaryLayer
        {
            get => _selectedSecondaryLayer;
            set
            {
                SetProperty(ref _selectedSecondaryLayer, value);

                SelectedSecondaryMapLayers = value is not null
                    ? new[] { value }
                    : Array.Empty<MapMember>();

                // An existing filter is re-initialized against the new layer with the current
                // applied text. When none exists yet, the SecondaryFilter getter does this on
                // first access.
                if (value is not null && _secondaryFilter is { } secondaryFilter)
                {
                    Utilities.Utilities.SafeNotAwait(secondaryFilter.InitializeAsync(new[] { value }, SecondaryFilterText));
                }
                // Refreshes the selection or filtered-count message for the new layer without
                // awaiting.
                Utilities.Utilities.SafeNotAwait(MapViewChanged());

                SetCheckParameters();
                NotifyPropertyChanged(nameof(SecondaryIsUseSelection));
                NotifyPropertyChanged(nameof(SelectedSecondaryMapLayers));
                NotifyPropertyChanged(nameof(HasError));
            }
        }

        /// <summary>
        /// A one-element list that is true only when "use selection" is on and selection info is
        /// showing for the secondary layer.
        /// </summary>
        public IReadOnlyList<bool> IsUseSelectionSecondaryMapLayers => [SecondaryIsUseSelection && ShowSecondarySelectionInfo];

        public bool ShowSecondarySelectionInfo
        {
            get => _showSecondarySelectionInfo;
            set => SetProperty(ref _showSecondarySelectionInfo, value);
        }

        public bool SecondaryIsUseSelection
        {
            // With no layer, or an empty URI, the getter reports true and the setter does nothing.
            get => SelectedSecondaryLayer?.URI is { } uri && !string.IsNullOrEmpty(uri)
                       ? _useSelectionMapping.GetValueOrDefault(uri, true)
                       : true;
            set
            {
                if (SecondaryIsUseSelection != value && SelectedSecondaryLayer?.URI is { } uri && !string.IsNullOrEmpty(uri))
                {
                    _useSelectionMapping[SelectedSecondaryLayer.URI] = value;
                    NotifyPropertyChanged(nameof(SecondaryIsUseSelection));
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
                // The expression is created lazily on first read and wired to the error handler.
                // Its initialization against the secondary layer runs in the background, so it may
                // not be ready when first returned.
                if (_secondaryFilter is null)
                {
                    _secondaryFilter = new QueryBuilderExpression();
                    _secondaryFilter.Errors.CollectionChanged += _handler_FilterErrors_CollectionChanged;

                    if (SelectedSecondaryLayer != null)
                    {
                        Models.Utilities.Util.NonAwaitCall(async () =>
                        {
                            await _secondaryFilter.InitializeAsync(new[] { SelectedSecondaryLayer }, SecondaryFilterText);
                        });
                    }
                }
                return _secondaryFilter;
            }
            set
            {
                // The error handler moves from the old expression to the new one, so only the
                // current filter drives validation.
                if (!ReferenceEquals(value, _secondaryFilter))
                {
                    if (_secondaryFilter is { })
                    {
                        _secondaryFilter.Errors.CollectionChanged -= _handler_FilterErrors_CollectionChanged;
                    }
                    if (value is { })
                    {
                        value.Errors.CollectionChanged += _handler_FilterErrors_CollectionChanged;
                    }
                }

                // The text is persisted only when the value actually changed and the new
                // expression has no comparison error.
                if (SetProperty(ref _secondaryFilter, value) && !_secondaryFilter.IsComparisonExpressionError)
                {
                    SecondaryFilterText = _secondaryFilter.Text;
                }
            }
        }

        /// <summary>
        /// Holds the applied filter text, as distinct from SecondaryFilter.Text, which the user may
        /// still be editing; HasError and the indexer compare the two.
        /// </summary>
        private string SecondaryFilterText
        {
            get => _secondaryFilterText;
            set
            {
                _secondaryFilterText = value;
                SetCheckParameters();
            }
        }

        public RelayCommand SecondaryFilterActionCommand { get; }
        public QueryBuilderControlInternalOptions SecondaryFilterOptions { get; }

        public IReadOnlyCollection<SelectableViewModel> FieldsToIgnore
        {
            get => _fieldsToIgnore;
            private set
            {
                SetProperty(ref _fieldsToIgnore, value);
                SetCheckParameters();
            }
        }

        /// <summary>
        /// Each change is persisted immediately through SetCheckParameters, and
        /// UpdateZOptionEnabled also forces it to false.
        /// </summary>
        public bool EvaluateZ
        {
            get => _evaluateZ;
            set
            {
                SetProperty(ref _evaluateZ, value);
                SetCheckParameters();
            }
        }

        public bool EvaluateZOptionEnabled
        {
            get => _evaluateZEnabled;
            set => SetProperty(ref _evaluateZEnabled, value);
        }

        public string EvaluateZDisabledText
        {
            get => _evaluateZDisabledText;
            set => SetProperty(ref _evaluateZDisabledText, value);
        }
        #endregion

        #region Base Overrides / Event Handlers

        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

        public override bool HasError
        {
            get
            {
                // The checks run in order: base errors, no secondary layer, filter edited but not
                // applied, expression errors, and filter fields of invalid types. The first that
                // holds makes the result true.
                if (base.HasError)
                {
                    return true;
                }

                if (SelectedSecondaryLayer is null)
                {
                    return true;
                }

                if ((SecondaryFilter?.Text ?? string.Empty) != (SecondaryFilterText ?? string.Empty))
                {
                    return true;
                }

                if (SecondaryFilter?.Errors.Count > 0)
                {
                    return true;
                }

                return Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(SecondaryFilter, false);
            }
        }

        /// <summary>
        /// Supplies per-property validation messages for SecondaryFilter and
        /// SelectedSecondaryLayer. The filter messages are tried in priority order, the first match
        /// wins, and other columns defer to the base.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == nameof(SecondaryFilter))
                {
                    if (_secondaryFilter?.Errors.Count > 0)
                    {
                        return _secondaryFilter?.Errors[0]?.Text ?? "Secondary filter has an error";
                    }

                    if (Internal.Mapping.DesignView.AttributeRules.ReviewerUtils.InputFilterHasInvalidFieldType(SecondaryFilter, out var invalidFieldNames))
                    {
                        return $"{ReviewerRulesRes.InvalidFieldTypesError} {invalidFieldNames}";
                    }

                    if ((SecondaryFilter?.Text ?? string.Empty) != (SecondaryFilterText ?? string.Empty))
                    {
                        return "Secondary filter is not applied";
                    }

                    return base[columnName];
                }
                else if (columnName == nameof(SelectedSecondaryLayer))
                {
                    return SelectedSecondaryLayer is { } ? base[columnName] : "Required";
                }

                return base[columnName];
            }
        }

        #endregion

        #region Private Methods


        #region  Populates

        private async Task PopulateSecondaryLayers()
        {
            // A primary member that is not a Layer gets no candidates. Otherwise, candidates must
            // pass the nested workspace, spatial reference and shape type filters built from the
            // primary layer, plus the static geometry filter; the primary layer's datum name is
            // also passed.
            if (SelectedMapLayer is not Layer selectedBasicFeatureLayer)
            {
                SecondaryMapLayers = Array.Empty<MapMember>();
                return;
            }
            var filter = new SecondaryWorkspaceFilter(selectedBasicFeatureLayer)
            {
                new SecondarySpatialReferenceFilter(selectedBasicFeatureLayer)
                {
                    new SecondaryShapeTypeFilter(selectedBasicFeatureLayer)
                    {
                        _ruleResourceFilter
                    }
                }
            };

            SecondaryMapLayers = await ReviewerRulesUtilities.GetSupportedMapMembers(SourceMap, filter, await ReviewerRulesUtilities.GetDatumName(selectedBasicFeatureLayer));
        }

        /// <summary>
        /// Only a pair of feature layers offers ignorable fields. A field qualifies when, on the
        /// secondary side, it is editable, not a system field and not of an excluded type, and
        /// when, on the primary side, it is writable, not a system field, and matches a secondary
        /// field by name (case-insensitive) and type.
        /// </summary>
        private async Task PopulateFieldsToIgnore()
        {
            if (SelectedMapLayer is not FeatureLayer primaryFeatureLayer
                || SelectedSecondaryLayer is not FeatureLayer secondaryFeatureLayer)
            {
                FieldsToIgnore = Array.Empty<SelectableViewModel>();
                return;
            }

            // Captured before the await because FieldsToIgnore is replaced by the result. Names
            // carry over case-insensitively, so if NAME was ticked and still qualifies, it stays
            // ticked.
            var oldFieldsToIgnore = FieldsToIgnore
                .Where(x => x.IsSelected.GetValueOrDefault())
                .Select(x => x.Model.ToString())
                .ToArray();

            FieldsToIgnore = await QueuedTask.Run(() =>
            {
                using var secondaryTable = secondaryFeatureLayer.GetTable();
                using var secondaryDefinition = (secondaryTable as FeatureClass).GetDefinition();
                var secondarySystemFields = ReviewerRulesUtilities.GetSystemFields(secondaryDefinition);
                var secondaryFields = secondaryFeatureLayer.GetFieldDescriptions()
                    .Where(x =>
                    {
                        var field = x.GetDatabaseField();
                        if (field == null)
                        {
                            return false;
                        }

                        // OID, GlobalID, big integer, time-only, date-only and timestamp-offset
                        // fields are never offered.
                        switch (field.Type)
                        {
                            case esriFieldType.esriFieldTypeOID:
                            case esriFieldType.esriFieldTypeGlobalID:
                            case esriFieldType.esriFieldTypeBigInteger:
                            case esriFieldType.esriFieldTypeTimeOnly:
                            case esriFieldType.esriFieldTypeDateOnly:
                            case esriFieldType.esriFieldTypeTimestampOffset:
                                return false;
                            default:
                                return field.Editable &&
                                       secondarySystemFields.All(y =>
                                           !string.Equals(y, x.Name, StringComparison.CurrentCultureIgnoreCase));
                        }
                    }).ToList();
                // With no eligible secondary field, no common field can exist, so the primary
                // table is not opened.
                if (secondaryFields.Count == 0)
                {
                    return new List<SelectableViewModel>();
                }

                using var primaryTable = primaryFeatureLayer.GetTable();
                using var primaryDefinition = (primaryTable as FeatureClass).GetDefinition();
                var primarySystemFields = ReviewerRulesUtilities.GetSystemFields(primaryDefinition);
                return primaryFeatureLayer.GetFieldDescriptions()
                    .Where(x => !x.IsReadOnly &&
                                primarySystemFields.All(y =>
                                    !string.Equals(y, x.Name, StringComparison.CurrentCultureIgnoreCase)) &&
                                secondaryFields.Any(y => string.Equals(x.Name, y.Name,
                                    StringComparison.CurrentCultureIgnoreCase) && x.Type == y.Type))
                    .Select(x => new SelectableViewModel(x.Name.ToUpper(),
                        oldFieldsToIgnore.Contains(x.Name, StringComparer.CurrentCultureIgnoreCase),
                        IgnoreFieldChanged))
                    .ToList();
            });
        }

        #endregion

        #region  Helpers

        /// <summary>
        /// Z evaluation is enabled only when both layers are chosen and both VCS strings are
        /// non-empty and equal, ignoring case. Disabling it clears EvaluateZ, which is persisted.
        /// The tooltip uses one resource when a layer is missing, another when the VCS values are
        /// absent or differ, and is null when the option is enabled.
        /// </summary>
        private void UpdateZOptionEnabled()
        {
            var mapMembersIsNull = SelectedMapLayer == null || SelectedSecondaryLayer == null;
            EvaluateZOptionEnabled = !mapMembersIsNull &&
                                     !string.IsNullOrEmpty(_primaryVsc) && !string.IsNullOrEmpty(_secondaryVsc)
                                     && _primaryVsc.Equals(_secondaryVsc, StringComparison.CurrentCultureIgnoreCase);
            if (!EvaluateZOptionEnabled)
            {
                EvaluateZ = false;
            }

            EvaluateZDisabledText = mapMembersIsNull
                ? ReviewerRulesRes.DuplicateFeatureEvaluateZHasZDisabledTooltip
                : !EvaluateZOptionEnabled
                    ? ReviewerRulesRes.DuplicateFeatureEvaluateZHaveDifferentVCSDisabledTooltip
                    : null;
        }

        /// <summary>
        /// Writes all four keys every time, so each caller persists the full state.
        /// ignoreattributes joins the selected names with commas, for example NAME,CODE, and
        /// evaluatez becomes True or False.
        /// </summary>
        private void SetCheckParameters()
        {
            CheckParameters["featurestocompare"] = SelectedSecondaryLayer?.URI;
            CheckParameters["comparefilters"] = SecondaryFilterText;
            CheckParameters["ignoreattributes"] = string.Join(',', FieldsToIgnore.Where(x => x.IsSelected.GetValueOrDefault()).Select(x => x.Model));
            CheckParameters["evaluatez"] = _evaluateZ.ToString();
        }

        /// <summary>
        /// Passed to each SelectableViewModel, so ticking or unticking a field persists the list.
        /// </summary>
        internal void IgnoreFieldChanged(object sendler, EventArgs args)
        {
            SetCheckParameters();
        }

        /// <summary>
        /// Runs inside QueuedTask and returns the layer's VCS WKT only when the member has Z, is a
        /// Layer, and its spatial reference has a VCS; otherwise it returns null.
        /// </summary>
        private static Task<string> GetVcs(MapMember mapMember)
        {
            return QueuedTask.Run(() =>
            {
                return ReviewerUtils.HasZFromObject(mapMember)
                       && mapMember is Layer { } layer
                       && layer.GetSpatialReference() is { HasVcs: true } sr
                       && sr.VcsWkt is { } vcsWkt
                    ? vcsWkt
                    : null;
            });
        }

        #endregion

        #endregion
    }
}
