/*
 * Backs the editor for a Data Reviewer table-to-table check, in which features of a selected
 * primary layer are compared with one secondary layer or table. The constructor restores the
 * check's settings from CheckParameters, and an asynchronous initialization then fills the
 * secondary layer list and reselects the saved secondary layer. A secondary query filter and a
 * field-comparison filter are each held in a QueryBuilderExpression. Whenever the layer, a
 * filter's applied text or the inversion flag changes, SetCheckParameters writes all four values
 * back. HasError, Error and the indexer validate the layer and both filters, and MapViewChanged
 * keeps a message about filtered or selected feature counts current.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Mapping;
using AttributeRuleReviewerUtils = ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.ReviewerUtils;
using MappingUtilities = ArcGIS.Desktop.Internal.Mapping.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    /// <summary>
    /// Implements the secondary-layer contract on top of the shared check editor behaviour; the
    /// primary layer itself (SelectedMapLayer) is handled by the base class.
    /// </summary>
    internal class TableToTableCheckViewModel: BaseCheckViewModel, IReviewerDependentCheckViewModel
    {
        #region Initialization

        /// <summary>
        /// A single filter instance is shared by every instance; it is handed to the base class
        /// through RuleResourceFilter and is also added to the workspace filter used to list
        /// secondary layers.
        /// </summary>
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            return new RunDataCheckBasicFilter();
        }

        private string _secondaryLayerMsg = string.Empty;
        /// <summary>
        /// Remembers, per secondary layer URI, whether the user chose to use only selected
        /// features; a URI with no entry counts as true.
        /// </summary>
        private readonly Dictionary<string, bool> _useSelectionMapping = new Dictionary<string, bool>();

        public TableToTableCheckViewModel(RunDataCheckRule rule, MapViewInternal sourceMapView)
            : base(rule, ReviewerRuleType.TableToTable, sourceMapView)
        {
            // Shared by both filters' Errors collections, so any added or removed error re-raises
            // validation for both filter bindings and for HasError.
            _hadnler_FilterErrors_CollectionChanged = (_, _) =>
                                                      {
                                                          NotifyPropertyChanged(() => SecondaryFilter);
                                                          NotifyPropertyChanged(() => AttributeFilter);
                                                          NotifyPropertyChanged(() => HasError);
                                                      };

            // The secondary query builder shows only an Apply button; loading, saving, SQL
            // toggling and file-based expressions are turned off.
            SecondaryFilterOptions = new QueryBuilderControlInternalOptions
            {
                AlternateQueryName = ReviewerRulesRes.TableToTableSecondaryFeatureQueryBuilderAlternateName,
                KeepNormalModeOnNullSource = true,
                ShowApplyButton = true,
                ShowSQLToggleButton = false,
                ShowLoadButton = false,
                ShowSaveButton = false,
                ShowCreateNewExpressionInSQLMenuItem = false,
                ShowAddExpressionFromFileMenuItem = false
            };

            // Forwards each query builder action to the shared handler; the callback stores the
            // applied expression text, which then reaches CheckParameters through the
            // SecondaryFilterText setter.
            SecondaryFilterActionCommand = new RelayCommand(
                action
                    => ProcessQueryBuilderAction(
                        action, SecondaryFilter, v =>
                        {
                            SecondaryFilterText = v;
                        }, nameof(SecondaryFilter)),
                _ => true, true, true);

            AttributeFilterOptions = new QueryBuilderControlInternalOptions
            {
                AlternateQueryName = ReviewerRulesRes.AttributeComparisonQueryBuilderAlternateName,
                KeepNormalModeOnNullSource = true,
                ShowApplyButton = true,
                ShowSQLToggleButton = false,
                ShowLoadButton = false,
                ShowSaveButton = false,
                ShowCreateNewExpressionInSQLMenuItem = false,
                ShowAddExpressionFromFileMenuItem = false
            };

            // Works like the secondary command, but the applied text is stored as the attribute
            // comparison expression.
            AttributeFilterActionCommand = new RelayCommand(
                action
                    => ProcessQueryBuilderAction(
                        action, AttributeFilter, v =>
                        {
                            AttributeFilterText = v;
                        }, nameof(AttributeFilter)),
                _ => true, true, true);

            // A missing or unparsable invertRelation value falls back to false, so a new check
            // starts without inverted results.
            if (!bool.TryParse(CheckParameters.GetValueOrDefault("invertRelation"), out _notQuery))
            {
                _notQuery = false;
            }

            // A missing key is added with a null value so that the dictionary always holds the key
            // and the text field starts as null.
            if (!CheckParameters.TryGetValue("comparefilters", out _secondaryFilterText))
            {
                CheckParameters["comparefilters"] = _secondaryFilterText = null;
            }

            if (!CheckParameters.TryGetValue("attributecomparison", out _attributeFilterText))
            {
                CheckParameters["attributecomparison"] = _attributeFilterText = null;
            }

            // Runs without being awaited, so the constructor returns before the secondary layers
            // are listed; the work ends with SetInitialized.
            InitializeAsync(rule).SafeNotAwait();
        }

        #endregion

        #region IReviewerDependentCheckViewModel implementation

        private IEnumerable<MapMember> _secondaryMapLayers;

        /// <summary>
        /// Gets or sets all of the eligible features to compare to the
        /// <see cref="BaseCheckViewModel.SelectedMapLayers"/>.
        /// </summary>
        public IEnumerable<MapMember> SecondaryMapLayers
        {
            // Filled by PopulateSecondaryLayers; it is empty when there is no primary layer.
            get => _secondaryMapLayers;
            set
            {
                // The previous URI is captured before the list is replaced so the same layer can
                // be picked again from the new list.
                var oldSecondaryMapLayer = SelectedSecondaryLayer?.URI;

                SetProperty(ref _secondaryMapLayers, value);

                if (value is {} && value.Any())
                {
                    // URIs are matched with an ordinal, culture-invariant comparison. For example,
                    // if layer "A" was selected and the new list also holds "A", "A" stays
                    // selected; if it is missing, FirstOrDefault yields null and the selection
                    // clears.
                    SelectedSecondaryLayer = value.FirstOrDefault(x => StringComparer.InvariantCulture.Equals(x.URI, oldSecondaryMapLayer));
                }
                else
                {
                    SelectedSecondaryLayer = null;
                }
            }
        }

        /// <summary>
        /// Always holds zero or one item, mirroring SelectedSecondaryLayer for bindings that expect
        /// a list.
        /// </summary>
        public IReadOnlyList<MapMember> SelectedSecondaryMapLayers { get; private set; }

        private MapMember _selectedSecondaryLayer;

        /// <summary>
        /// Gets or sets the destination layer which will be compared to
        /// the selected layers.
        /// </summary>
        public MapMember SelectedSecondaryLayer
        {
            get
            {
                return _selectedSecondaryLayer;
            }
            set
            {
                // Everything below runs even when the value is unchanged, so assigning the same
                // layer still re-initializes filters and rewrites the parameters.
                SetProperty(ref _selectedSecondaryLayer, value);

                if(value != null)
                {
                    SelectedSecondaryMapLayers = new []
                                                 {
                                                     value
                                                 };
                }
                else
                {
                    SelectedSecondaryMapLayers = Array.Empty<MapMember>();
                }
                        
                                
                if (value != null)
                {
                    // Only filters that already exist are re-initialized; a filter created later
                    // picks up the current layer in its lazy getter.
                    _secondaryFilter?.InitializeAsync(new CIMDataConnection[] { ReviewerUtils.GetDataConnectionFromSource(value) },
                                                      SecondaryFilterText,
                                                      Progressor.None,
                                                      false).SafeNotAwait();
                    // The comparison filter needs both data connections, the primary layer's as
                    // its source and the secondary layer's as the compare target, so it can offer
                    // fields from both.
                    _attributeFilter?.InitializeAsync(new CIMDataConnection[] { ReviewerUtils.GetDataConnectionFromSource(SelectedMapLayer) },
                                                      ReviewerUtils.GetDataConnectionFromSource(value),
                                                      Progressor.None,
                                                      false,
                                                      AttributeFilterText).SafeNotAwait();
                }
                

                // Refreshes the secondary selection and filter message for the new layer without
                // waiting for the count.
                MapViewChanged().SafeNotAwait();
                // Keeps featurestocompare in step with the selection; a null layer writes a null
                // URI.
                SetCheckParameters();

                NotifyPropertyChanged(() => SecondaryIsUseSelection);
                NotifyPropertyChanged(() => SelectedSecondaryMapLayers);
                NotifyPropertyChanged(() => HasError);
            }
        }

        /// <summary>
        /// Gets whether or not to use the selected features as the
        /// destination layers.
        /// </summary>
        public IReadOnlyList<bool> IsUseSelectionSecondaryMapLayers => new[]
                                                                       {
                                                                           (SecondaryIsUseSelection && ShowSecondarySelectionInfo)
                                                                       };

        private bool _showSecondarySelectionInfo;

        /// <summary>
        /// Controls whether the selection/filter count message is shown; MapViewChanged sets it.
        /// </summary>
        public bool ShowSecondarySelectionInfo
        {
            get => _showSecondarySelectionInfo;
            set => SetProperty(ref _showSecondarySelectionInfo, value);
        }

        public bool SecondaryIsUseSelection
        {
            // With no secondary layer or an empty URI this is always true; otherwise the stored
            // per-layer choice applies, with true as the default.
            get => string.IsNullOrEmpty(SelectedSecondaryLayer?.URI) || _useSelectionMapping.GetValueOrDefault(SelectedSecondaryLayer?.URI, true);
            set
            {
                // A change is recorded only for a layer with a URI, so setting false while no
                // layer is selected is ignored and the getter keeps returning true.
                if (SecondaryIsUseSelection != value)
                {
                    if (string.IsNullOrEmpty(SelectedSecondaryLayer?.URI) == false)
                    {
                        _useSelectionMapping[SelectedSecondaryLayer.URI] = value;
                        NotifyPropertyChanged(nameof(SecondaryIsUseSelection));
                    }
                }
            }
        }

        /// <summary>
        /// Holds the text shown next to the secondary layer, such as a highlighted, selected or
        /// filtered count.
        /// </summary>
        public string SecondaryLayerSelectionMsg
        {
            get => _secondaryLayerMsg;
            set => SetProperty(ref _secondaryLayerMsg, value);
        }

        private QueryBuilderExpression _secondaryFilter;

        public QueryBuilderExpression SecondaryFilter
        {
            get
            {
                // Created lazily on first read. The error handler is attached at once, and the
                // expression is initialized against the secondary layer only if one is already
                // selected.
                if (_secondaryFilter == null)
                {
                    _secondaryFilter = new QueryBuilderExpression();
                    _secondaryFilter.Errors.CollectionChanged += _hadnler_FilterErrors_CollectionChanged;
                    if (SelectedSecondaryLayer != null)
                    {
                        Util.NonAwaitCall(async () => await _secondaryFilter.InitializeAsync(new CIMDataConnection[] { ReviewerUtils.GetDataConnectionFromSource(SelectedSecondaryLayer) }, SecondaryFilterText, Progressor.None, false));
                    }
                }
                return _secondaryFilter;
            }
            set
            {
                // The error handler is moved from the old expression to the new one so that only
                // the current expression drives validation.
                if (value != _secondaryFilter)
                {
                    if (_secondaryFilter != null)
                    {
                        _secondaryFilter.Errors.CollectionChanged -= _hadnler_FilterErrors_CollectionChanged;
                    }
                    if (value != null)
                    {
                        value.Errors.CollectionChanged += _hadnler_FilterErrors_CollectionChanged;
                    }
                }
                if (SetProperty(ref _secondaryFilter, value))
                {
                    // An expression whose comparison form is in error does not replace the stored
                    // applied text.
                    if (!_secondaryFilter.IsComparisonExpressionError)
                    {
                        SecondaryFilterText = _secondaryFilter.Text;
                    }
                }
                NotifyPropertyChanged(nameof(Error));
            }
        }

        /// <summary>
        /// Holds the last applied secondary expression text, which goes to comparefilters. HasError
        /// compares it with the live expression text to detect edits that have not been applied.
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

        private readonly NotifyCollectionChangedEventHandler _hadnler_FilterErrors_CollectionChanged;

        /// <summary>
        /// Created lazily as a field-comparison expression. It is initialized only when both the
        /// primary and secondary layers are set, because it needs both data connections.
        /// </summary>
        public QueryBuilderExpression AttributeFilter
        {
            get
            {
                if (_attributeFilter == null)
                {
                    _attributeFilter = new QueryBuilderExpression { IsFieldComparisonExpression = true };
                    _attributeFilter.Errors.CollectionChanged += _hadnler_FilterErrors_CollectionChanged;
                    if (SelectedSecondaryLayer != null && SelectedMapLayer != null)
                    {
                        _attributeFilter.InitializeAsync(new CIMDataConnection[] { ReviewerUtils.GetDataConnectionFromSource(SelectedMapLayer) }, ReviewerUtils.GetDataConnectionFromSource(SelectedSecondaryLayer), Progressor.None, false, AttributeFilterText).SafeNotAwait();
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
                        _attributeFilter.Errors.CollectionChanged -= _hadnler_FilterErrors_CollectionChanged;
                    }
                    if (value != null)
                    {
                        value.Errors.CollectionChanged += _hadnler_FilterErrors_CollectionChanged;
                    }
                }
                // Uses the SetProperty overload that also takes a property expression, unlike the
                // secondary filter setter.
                if (SetProperty(ref _attributeFilter, value, () => Filter))
                {
                    if (!_attributeFilter.IsComparisonExpressionError)
                    {
                        AttributeFilterText = _attributeFilter.Text;
                    }
                }
                NotifyPropertyChanged(nameof(Error));
            }
        }

        private string _attributeFilterText;

        /// <summary>
        /// Holds the last applied attribute comparison text, which goes to attributecomparison.
        /// Unlike the secondary text, it must not be empty for the check to be valid.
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

        private bool _notQuery;

        /// <summary>
        /// Inverts the relation between the two layers; every change is written at once to
        /// invertRelation.
        /// </summary>
        public bool NotQuery
        {
            get => _notQuery;
            set
            {
                SetProperty(ref _notQuery, value);

                SetCheckParameters();
            }
        }

        #endregion

        #region BaseCheckViewModel partial class implementation

        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

        /// <summary>
        /// Used as a 0/1 flag with Interlocked so that a second count request is not queued while
        /// one is already waiting.
        /// </summary>
        private int _getcount_in_progress;

        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            // Read before anything runs, because populating the layer list assigns
            // SelectedSecondaryLayer, and its setter rewrites featurestocompare (to null when
            // nothing matches).
            var secondaryLayerURI = CheckParameters.GetValueOrDefault("featurestocompare");

            await base.InitializeAsync(rule);

            // When a primary layer was restored, the secondary list is filled here and filled
            // again below before the saved secondary layer is selected by its stored URI.
            if (SelectedMapLayer != null)
            {
                await SelectedMapLayerUpdated();
            }

            if (SelectedMapLayer != null)
            {
                await PopulateSecondaryLayers();

                // Uses plain string equality on URIs; if the saved layer is no longer in the map,
                // nothing is selected and HasError stays true.
                SelectedSecondaryLayer = SecondaryMapLayers?.FirstOrDefault(x => x.URI == secondaryLayerURI);
            }

            // Registered only after the initial load, so later changes to SelectedMapLayer rebuild
            // the secondary list, which also clears or keeps the secondary selection through the
            // SecondaryMapLayers setter.
            PropertyChanged += async (sender, e) =>
            {
                if (e.PropertyName.Equals(MappingUtilities.GetPropertyName(() => SelectedMapLayer)))
                {
                    await SelectedMapLayerUpdated();
                }
            };

            SetInitialized();

            // Exceptions are traced rather than rethrown, because this also runs from an async
            // event handler where an escaping exception could not be observed.
            async Task SelectedMapLayerUpdated()
            {
                try
                {
                    await PopulateSecondaryLayers();

                    NotifyPropertyChanged(() => HasError);
                }
                catch (Exception ex)
                {
                    Utilities.Utilities.TraceException(ex, nameof(SelectedMapLayerUpdated));
                }
            }
        }

        public override async Task MapViewChanged()
        {
            await base.MapViewChanged();

            // The secondary source counts as filtered if it has a definition query, or is
            // time-enabled while the active map view has a time value, or is range-enabled. The
            // time and range checks run inside QueuedTask.Run.
            var isFiltered = !string.IsNullOrEmpty((SelectedSecondaryLayer as BasicFeatureLayer)?.DefinitionQuery)
                          || !string.IsNullOrEmpty((SelectedSecondaryLayer as StandaloneTable)?.DefinitionQuery)
                          || await QueuedTask.Run(() => (ArcGIS.Desktop.Mapping.MapView.Active?.Time != null && MapMemberFilters.IsTimeEnabled(SelectedSecondaryLayer))
                                                         || MapMemberFilters.IsRangeEnabled(SelectedSecondaryLayer));

            if (isFiltered)
            {
                // Only the caller that turns the flag from 0 to 1 shows a placeholder and queues a
                // count; other callers do nothing.
                if (Interlocked.CompareExchange(ref _getcount_in_progress, 1, 0) == 0)
                {
                    if (string.IsNullOrEmpty(SecondaryLayerSelectionMsg))
                    {
                        // A placeholder count is shown only when no message exists yet, so an
                        // earlier count stays visible until the new one arrives.
                        SecondaryLayerSelectionMsg = string.Format(ReviewerRulesRes.Filtered_FilteredCount, "•••");
                    }

                    ShowSecondarySelectionInfo = true;

                    Framework.FrameworkApplication.QueueIdleAction(async () =>
                    {
                        try
                        {
                            // The flag is cleared as soon as the idle action starts, so a map view
                            // change during the tool run can queue another count.
                            Volatile.Write(ref _getcount_in_progress, 0);

                            // Runs the GetCount geoprocessing tool on the secondary layer's URI,
                            // which yields the number of rows the layer's filters allow.
                            var results = await Geoprocessing.ExecuteToolAsync("management.GetCount", new[] { SelectedSecondaryLayer.URI });

                            if (!results.IsFailed)
                            {
                                var (selectedCount, highlightCount) = MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);

                                // Priority is highlighted count, then selected count, then the
                                // tool's total. For example, with 0 highlighted, 0 selected and a
                                // ReturnValue of "12345", the message shows 12,345 under a culture
                                // that uses commas.
                                SecondaryLayerSelectionMsg = 0 < highlightCount
                                    ? string.Format(ReviewerRulesRes.Filtered_HighlighteCount, highlightCount)
                                    : 0 < selectedCount
                                        ? string.Format(ReviewerRulesRes.Filtered_SelectedCount, selectedCount)
                                        : string.Format(ReviewerRulesRes.Filtered_FilteredCount, int.Parse(results.ReturnValue).ToString("N0"));

                                ShowSecondarySelectionInfo = true;
                            }
                            else
                            {
                                ShowSecondarySelectionInfo = false;
                            }
                        }
                        catch
                        {
                            // Any failure, including a ReturnValue that cannot be parsed, hides
                            // the message rather than showing a stale or partial count.
                            ShowSecondarySelectionInfo = false;
                        }
                    });
                }
                // else -- label is already blanked and we don't need to check count again
            }
            else
            {
                // Without a filter, a message appears only when features are selected; highlighted
                // count takes priority over selected count.
                if (SelectedSecondaryLayer is { })
                {
                    var (selectedCount, highlightCount) = MapUtilities.GetMapMemberSelectionCount(SelectedSecondaryLayer);

                    if (0 < selectedCount)
                    {
                        ShowSecondarySelectionInfo = true;

                        SecondaryLayerSelectionMsg = 0 < highlightCount
                            ? string.Format(ReviewerRulesRes.Filtered_HighlighteCount, highlightCount)
                            : string.Format(ReviewerRulesRes.Filtered_SelectedCount, selectedCount);

                        return;
                    }
                }

                // Reached when there is no secondary layer or nothing is selected in it.
                ShowSecondarySelectionInfo = false;
            }
        }

        public override async Task SourceMapChanged()
        {
            await base.SourceMapChanged();

            // The secondary candidates depend on the source map, so they are listed again after
            // the base class has handled the map change.
            await PopulateSecondaryLayers();
        }

        public override string Error
        {
            get
            {
                // Query errors trump filter errors
                if (AttributeRuleReviewerUtils.InputFilterHasInvalidFieldType(_secondaryFilter, out var invalidField) ||
                    AttributeRuleReviewerUtils.InputFilterHasInvalidFieldType(_attributeFilter, out invalidField))
                {
                    // The message names the offending field returned by the check, from whichever
                    // filter was tested first.
                    return ReviewerRulesRes.InvalidFieldTypesError + " " + invalidField;
                }

                return base.Error;
            }
        }

        public override bool HasError
        {
            get
            {
                if (base.HasError)
                {
                    return true;
                }
                // A secondary layer is required; without one the check can never be valid.
                if (SelectedSecondaryLayer == null)
                {
                    return true;
                }
                if (_secondaryFilter?.Errors.Count > 0)
                {
                    return true;
                }

                // A null stored text and an empty expression text are treated as equal. Any other
                // difference means the user edited the secondary expression without applying it.
                var secondaryFilterTextFixedValue = SecondaryFilterText ?? string.Empty;
                var secondaryFilterTextActualValue = _secondaryFilter?.Text ?? string.Empty;
                if (secondaryFilterTextFixedValue != secondaryFilterTextActualValue)
                {
                    return true;
                }

                if (_attributeFilter?.Errors.Count > 0)
                {
                    return true;
                }

                // An attribute comparison is required: if both the applied text and the expression
                // text are empty, the check is in error. If either has text, they must match.
                if(!string.IsNullOrEmpty(AttributeFilterText) || !string.IsNullOrEmpty(_attributeFilter?.Text))
                {
                    var attributeFilterTextFixedValue = AttributeFilterText ?? string.Empty;
                    var attributeFilterTextActualValue = _attributeFilter?.Text ?? string.Empty;
                    if (attributeFilterTextFixedValue != attributeFilterTextActualValue)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }

                // Don't require the QueryBuilder be initialized for this.
                
                if (AttributeRuleReviewerUtils.InputFilterHasInvalidFieldType(_secondaryFilter, false))
                {
                    return true;
                }

                if (AttributeRuleReviewerUtils.InputFilterHasInvalidFieldType(_attributeFilter, false))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gives per-field validation messages to the bound controls; columns not handled here fall
        /// through to the base class.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == MappingUtilities.GetPropertyName(() => SecondaryFilter))
                {
                    if (_secondaryFilter?.Errors.Count > 0)
                    {
                        // The first error text is shown when present; the fixed message is used
                        // only if that text is null.
                        return _secondaryFilter?.Errors[0]?.Text ?? "Secondary filter has an error";
                    }

                    // Query errors trump other errors
                    if (AttributeRuleReviewerUtils.InputFilterHasInvalidFieldType(SecondaryFilter, out var invalidField))
                    {
                        return ReviewerRulesRes.InvalidFieldTypesError + " " + invalidField;
                    }

                    var secondaryFilterTextFixedValue = SecondaryFilterText ?? string.Empty;
                    var secondaryFilterTextActualValue = _secondaryFilter?.Text ?? string.Empty;
                    if (secondaryFilterTextFixedValue != secondaryFilterTextActualValue)
                    {
                        return "Secondary filter is not applied";
                    }

                    // Don't require  the QueryBuilder be initialized for this.
                    return base[columnName];
                }

                if (columnName == MappingUtilities.GetPropertyName(() => AttributeFilter))
                {
                    if (_attributeFilter?.Errors.Count > 0)
                    {
                        return _attributeFilter?.Errors[0]?.Text ?? "Attribute filter has an error";
                    }

                    // As in HasError, the attribute comparison is reported as Required only when
                    // both its applied and live texts are empty.
                    if(!string.IsNullOrEmpty(AttributeFilterText) || !string.IsNullOrEmpty(_attributeFilter?.Text))
                    {
                        // Query errors trump other errors
                        if (AttributeRuleReviewerUtils.InputFilterHasInvalidFieldType(AttributeFilter, out var invalidField))
                        {
                            return ReviewerRulesRes.InvalidFieldTypesError + " " + invalidField;
                        }

                        var attributeFilterTextFixedValue = AttributeFilterText ?? string.Empty;
                        var attributeFilterTextActualValue = _attributeFilter?.Text ?? string.Empty;
                        if (attributeFilterTextFixedValue != attributeFilterTextActualValue)
                        {
                            return "Attribute filter is not applied";
                        }

                        // Don't require  the QueryBuilder be initialized for this.
                        return base[columnName];
                    }

                    return "Required";
                }

                // Mirrors the HasError rule that a secondary layer is mandatory.
                if (columnName == MappingUtilities.GetPropertyName(() => SelectedSecondaryLayer))
                {
                    if (SelectedSecondaryLayer != null)
                    {
                        return base[columnName];
                    }

                    return "Required";
                }

                return base[columnName];
            }
        }
        #endregion

        #region Private Members

        private async Task PopulateSecondaryLayers()
        {
            var mapLayer = SelectedMapLayer;

            // Without a primary layer there is nothing to compare against, so the list is cleared.
            // Through the SecondaryMapLayers setter this also clears the secondary selection.
            if (mapLayer is null)
            {
                SecondaryMapLayers = Array.Empty<MapMember>();
                return;
            }

            // The collection initializer adds the shared rule resource filter to a workspace
            // filter built around the primary layer, so both sets of criteria limit the
            // candidates.
            var filter = new SecondaryWorkspaceFilter(mapLayer)
                         {
                             _ruleResourceFilter
                         };

            // Assigning through the property, not the field, keeps the current secondary layer
            // when its URI is still among the results.
            SecondaryMapLayers =
                await ReviewerRulesUtilities.GetSupportedMapMembers(SourceMap, filter, null);
        }

        /// <summary>
        /// Writes all four parameters together, so every caller leaves CheckParameters consistent
        /// with the view model's current state.
        /// </summary>
        private void SetCheckParameters()
        {
            CheckParameters["featurestocompare"] = SelectedSecondaryLayer?.URI;
            CheckParameters["comparefilters"] = SecondaryFilterText;
            CheckParameters["attributecomparison"] = AttributeFilterText;
            // Stored as lowercase "true" or "false", which the constructor reads back with
            // bool.TryParse.
            CheckParameters["invertRelation"] = _notQuery.ToString().ToLower();
        }

        private QueryBuilderExpression _attributeFilter;
        private string _secondaryFilterText;

        #endregion
    }
}
