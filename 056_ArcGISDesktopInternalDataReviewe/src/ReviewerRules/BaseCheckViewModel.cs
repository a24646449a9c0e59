/*
 * Holds the editing state shared by Data Reviewer run-data-check rule forms: a copied parameter
 * dictionary, the chosen map layer, the attribute filter, the run name and the extent and
 * selection options. Each read of Rule builds a new RunDataCheckRule from that state. The
 * constructor seeds the parameters. A subclass then runs InitializeAsync to load the supported
 * layers and restore the saved layer and name, and calls SetInitialized so that callers awaiting
 * IsInitialized resume. Changing the layer refreshes the filter, the default name and, through
 * MapViewChanged, the selection or filtered-count message, which may run GetCount while an
 * interlocked flag blocks overlapping counts. UnitVM and its extensions scale values to and from a
 * base unit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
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
    /// Subclasses supply RuleResourceFilter, which decides which map members reach MapLayers, and
    /// they own the call to SetInitialized; validation is reported through HasError, Error and the
    /// IDataErrorInfo indexer.
    /// </summary>
    internal abstract class BaseCheckViewModel : ViewModelBase, IDataErrorInfo
    {
        #region private variable
        // Set default state of Visible extent to true as it will be used as default more frequently than Full Extent for large datasets
        private bool _useVisibleExtent = true;
        private IEnumerable<MapMember> _mapLayers;
        private MapMember _selectedMapLayer;
        private string _ruleDefinitionExpression;
        private QueryBuilderExpression _filter;
        private string _runName;
        private bool _useFullExtent;
        private bool _showIsUseSelection;
        private string _layerMsg = string.Empty;
        /// <summary>
        /// Keeps the use-selection choice per layer URI, so switching back to a layer restores that
        /// layer's own setting; a layer with no entry reads as true.
        /// </summary>
        private readonly Dictionary<string, bool> _useIsSelected = new Dictionary<string, bool>();
        /// <summary>
        /// Completed by SetInitialized; SetResult throws on a second call, so each instance can be
        /// marked initialized only once.
        /// </summary>
        private TaskCompletionSource _initialized = new TaskCompletionSource();
        /* whether this instance is running GetCount */
        private int _getcount_in_progress = 0; // 0 = false, 1 = true
        #endregion

        public BaseCheckViewModel(RunDataCheckRule rule, ReviewerRuleType ruleType, MapViewInternal mapView)
        {
            // Works on a copy of the rule's parameters, so edits here do not touch the passed
            // dictionary; a null rule or null parameter set starts from an empty dictionary.
            CheckParameters = rule?.CheckParameters != null ?
                                new Dictionary<string, string>(rule.CheckParameters) : new Dictionary<string, string>();
            // The rule type is stored as its integer value in text form; ToLower has no effect on
            // digits.
            CheckParameters["ReviewerRuleType"] = ((int)ruleType).ToString().ToLower();
            // Guarantees that InputFilters exists, so the read below and later writes by
            // RuleDefinitionExpression always find the key; an empty string means no filter.
            if (!CheckParameters.ContainsKey("InputFilters")) CheckParameters["InputFilters"] = "";
            _ruleDefinitionExpression = CheckParameters.GetValueOrDefault("InputFilters");
            // Routes query builder actions to the shared handler and writes the resulting text
            // into RuleDefinitionExpression; the command is always enabled.
            FilterActionCommand = new RelayCommand(action =>
            {
                ProcessQueryBuilderAction(action, Filter, v => RuleDefinitionExpression = v, nameof(Filter));
            }, _ => true);
            // Of the optional query builder controls, only the Apply button is shown; the load,
            // save and SQL toggle buttons and the expression menu items are hidden.
            FilterOptions = new QueryBuilderControlInternalOptions
            {
                AlternateQueryName = LocalResources.ReviewerRulesRes.FilterQueryBuilderAlternateName,
                KeepNormalModeOnNullSource = true,
                ShowApplyButton = true,
                ShowSQLToggleButton = false,
                ShowLoadButton = false,
                ShowSaveButton = false,
                ShowCreateNewExpressionInSQLMenuItem = false,
                ShowAddExpressionFromFileMenuItem = false,
            };

            RevRuleType = ruleType;
            SourceMapView = mapView;
        }

        /// <summary>
        /// Called by subclasses when their InitializeAsync work is done, and releases every caller
        /// awaiting IsInitialized.
        /// </summary>
        private protected void SetInitialized()
        {
            _initialized.SetResult();
        }

        /// <summary>
        /// Only waits for SetInitialized; awaiting this does not start initialization.
        /// </summary>
        public async Task IsInitialized()
        {
            await _initialized.Task;
        }

        /// <summary>
        /// Loads the members in SourceMap that pass RuleResourceFilter, then restores the saved
        /// layer by URI and the saved name. rule must be non-null here, although the constructor
        /// accepts null. The layer goes through the SelectedMapLayer setter, which generates a
        /// default name, so the saved name is applied afterwards to take precedence. If no member
        /// matches the URI, SelectedMapLayer becomes null.
        /// </summary>
        private protected virtual async Task InitializeAsync(RunDataCheckRule rule)
        {
            // Map layer settings
            MapLayers = await ReviewerRulesUtilities.GetSupportedMapMembers(SourceMap, RuleResourceFilter);
            if (!string.IsNullOrEmpty(rule.LayerURI))
            {
                SelectedMapLayer = MapLayers.FirstOrDefault(x => x.URI == rule.LayerURI);
            }
            if (!string.IsNullOrEmpty(rule.Name))
            {
                RunName = rule.Name;
            }
        }

        /// <summary>
        /// Applies one query builder action to the given expression and writes text back through
        /// setExpressionText. UpdateTextFromExpression copies the expression text. ClearExpression
        /// empties the text and starts applying the edit without waiting. ButtonEvaluateClick
        /// clears old errors, and on empty text does the same clear and apply, then returns before
        /// any notification. Other actions, and objects that are not actions, go straight to the
        /// common tail.
        /// </summary>
        protected void ProcessQueryBuilderAction(
                       object action,
                       QueryBuilderExpression expression,
                       Action<string> setExpressionText,
                       string expresionPropertyName)
        {
            if (action is QueryBuilderExpressionAction expAction)
            {
                switch (expAction)
                {
                    case QueryBuilderExpressionAction.UpdateTextFromExpression:
                        {
                            setExpressionText(expression?.Text);
                            break;
                        }
                    case QueryBuilderExpressionAction.ClearExpression:
                        {
                            setExpressionText("");
                            Util.NonAwaitCall(expression?.ApplyEdits(Progressor.None));
                            break;
                        }
                    case QueryBuilderExpressionAction.ButtonEvaluateClick:
                        {
                            expression.ClearQueryBuilderExpressionErrors();
                            /* There doesn't seem to be a way to query for a build_id and when this call is made the button is disabled.
                             * If the expression is empty the build search loop in Build tab never gets run so at this point  the IsBuilt property
                             * is wrong because TextChanged event doesn't hit because there is no change so set the property to the correct state */
                            if (string.IsNullOrEmpty(expression?.Text))
                            {
                                setExpressionText("");
                                Util.NonAwaitCall(expression?.ApplyEdits(Progressor.None));
                                return;
                            }
                            break;
                        }
                }
            }
            /* Make sure the error validators have a chance to run before getting errors */
            if (!expression.IsModified)
            {
                setExpressionText(expression?.Text);
            }
            // Raising the expression property and both error properties makes bindings re-query
            // the indexer and HasError after the text changes.
            NotifyPropertyChanged(expresionPropertyName);
            NotifyErrorChanged();
        }
        #region public properties
        /// <summary>
        /// Created in the constructor and never replaced; RuleDefinitionExpression writes
        /// InputFilters into it directly.
        /// </summary>
        public Dictionary<string, string> CheckParameters { get; }

        public ReviewerRuleType RevRuleType { get; }

        public MapViewInternal SourceMapView { get; set; }

        /// <summary>
        /// Read through SourceMapView on every access, so it follows a view replaced by
        /// MapViewChanged; SourceMapView must be non-null.
        /// </summary>
        public Map SourceMap { get { return SourceMapView.Map; } }

        /// <summary>
        /// Builds a fresh rule from the current state on each read. Use-selection is true only when
        /// the option is both shown and chosen. Secondary layer URIs and their selection flags are
        /// filled only when this instance implements IReviewerDependentCheckViewModel; otherwise
        /// both are null. The extent is taken from the view at read time, or null when the visible
        /// extent is off.
        /// </summary>
        public virtual RunDataCheckRule Rule
        {
            get
            {
                var checkParameters = CheckParameters;
                var layerURI = SelectedMapLayer?.URI;
                var useSelection = ShowIsUseSelection && IsUseSelection;
                var mapURI = SourceMapView.MapURI;
                var name = _runName;
                var secondaryLayerUris = (this as IReviewerDependentCheckViewModel)?.SelectedSecondaryMapLayers.Select(x => x?.URI);
                var useSecondSelections = (this as IReviewerDependentCheckViewModel)?.IsUseSelectionSecondaryMapLayers;
                return new RunDataCheckRule(checkParameters,
                                            layerURI,
                                            useSelection,
                                            mapURI,
                                            name,
                                            secondaryLayerUris,
                                            useSecondSelections,
                                            UseVisibleExtent ? SourceMapView.Extent : null);
            }
        }

        public IEnumerable<MapMember> MapLayers
        {
            get
            {
                return _mapLayers;
            }
            protected set
            {
                SetProperty(ref _mapLayers, value, () => MapLayers);
            }
        }

        public MapMember SelectedMapLayer
        {
            get
            {
                return _selectedMapLayer;
            }
            set
            {
                // Runs only on a real change to a non-null layer. It re-initializes the filter
                // with the layer's data connection, renames the rule unless this is a composite
                // child, and refreshes the selection message.
                if (SetProperty(ref _selectedMapLayer, value, () => SelectedMapLayer))
                {
                    if (value != null)
                    {
                        // Update _filter when Layer changes
                        _filter?.InitializeAsync(new[] { value.GetDataConnectionFromSource() }, RuleDefinitionExpression, Progressor.None).SafeNotAwait();

                        // Update the Name when Layer changes
                        if (!IsCompositeChild)
                        {
                            // Joins the layer name and the rule title, or the composite caption
                            // for composite checks; a layer named Roads with title T gives
                            // Roads_T.
                            var name = $"{value.Name}_{(this is CompositeCheckViewModel ? LocalResources.ReviewerRulesRes.CompositeCheckCaption : RevRuleType.GetTitleOfReviewerRule())}";
                            // Keeps the first 64 characters so the name passes HasError and the
                            // RunName validator; a 70-character name keeps characters 0 through
                            // 63.
                            RunName = name.Length > 64 ? name.Remove(64) : name;
                        }
                        // Hit GetCount if the filter/selection count hasn't been done
                        MapViewChanged().SafeNotAwait();
                    }
                }
                // Raised even when the layer did not change, because IsUseSelection is looked up
                // by the layer's URI.
                NotifyPropertyChanged(() => IsUseSelection);
            }
        }

        public string RuleDefinitionExpression
        {
            get
            {
                return _ruleDefinitionExpression;
            }
            set
            {
                SetProperty(ref _ruleDefinitionExpression, value, () => RuleDefinitionExpression);
                // Written on every set, even when the value is unchanged, so Rule always carries
                // the applied filter text.
                CheckParameters["InputFilters"] = value;
                // Error compares the filter text with this value, so bindings must read it again.
                NotifyPropertyChanged("Error");
            }
        }

        public QueryBuilderExpression Filter
        {
            get
            {
                // Created lazily on first read and subscribed to its error list so HasError
                // follows error changes; it is initialized with the current layer only when one is
                // selected and this is not a composite child.
                if (_filter == null)
                {
                    _filter = new QueryBuilderExpression();
                    _filter.Errors.CollectionChanged += Errors_CollectionChanged;
                    if (SelectedMapLayer != null && !IsCompositeChild)
                    {
                        Util.NonAwaitCall(() => _filter.InitializeAsync(new[] { SelectedMapLayer }, RuleDefinitionExpression, Progressor.None));
                    }
                }
                return _filter;
            }
            set
            {
                // Moves the error subscription from the old expression to the new one, so that
                // only the current expression drives HasError.
                if (!ReferenceEquals(value, _filter))
                {
                    if (_filter != null)
                    {
                        _filter.Errors.CollectionChanged -= Errors_CollectionChanged;
                    }
                    if (value != null)
                    {
                        value.Errors.CollectionChanged += Errors_CollectionChanged;
                    }
                }
                // The new text becomes RuleDefinitionExpression only when the assignment changed
                // the field and the expression has no comparison error.
                if (SetProperty(ref _filter, value, () => Filter)
                    && !_filter.IsComparisonExpressionError)
                {
                    RuleDefinitionExpression = _filter.Text;
                }
            }
        }

        public bool ShowIsUseSelection
        {
            get { return _showIsUseSelection; }
            set { SetProperty(ref _showIsUseSelection, value, () => ShowIsUseSelection); }
        }

        public bool IsUseSelection
        {
            get
            {
                // With no layer, or a layer without a URI, this always reads true.
                if (!string.IsNullOrEmpty(SelectedMapLayer?.URI))
                {
                    return _useIsSelected.GetValueOrDefault(SelectedMapLayer?.URI, true);
                }
                return true;
            }
            set
            {
                // With no layer selected the choice is stored under the empty key, and the getter
                // still returns true in that case.
                _useIsSelected[SelectedMapLayer?.URI ?? ""] = value;
                NotifyPropertyChanged("IsUseSelection");
            }
        }

        /// <summary>
        /// Filled by MapViewChanged and UpdateFilteredCountMessage with a highlighted, selected or
        /// filtered count.
        /// </summary>
        public string LayerMsg
        {
            get { return _layerMsg; }
            set { SetProperty(ref _layerMsg, value, () => LayerMsg); }
        }

        private void Errors_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only HasError is re-raised here; Error is not.
            NotifyPropertyChanged(() => HasError);
        }

        public RelayCommand FilterActionCommand { get; }

        public QueryBuilderControlInternalOptions FilterOptions { get; }

        /// <summary>
        /// Must be 1 to 64 characters long for HasError and the RunName validator to pass.
        /// </summary>
        public string RunName
        {
            get { return _runName; }
            set
            {
                SetProperty(ref _runName, value, () => RunName);
            }
        }

        public bool UseVisibleExtent
        {
            get { return _useVisibleExtent; }
            // When true, Rule sends the view's current extent; when false, it sends null.
            set { SetProperty(ref _useVisibleExtent, value, () => UseVisibleExtent); }
        }

        public bool UseFullExtent
        {
            get { return _useFullExtent; }
            set { SetProperty(ref _useFullExtent, value, () => UseFullExtent); }
        }
        #endregion

        #region public methods / functions for the UI
        /// <summary>
        /// Populate the MapLayers property based on the current _sourceMap.
        /// </summary>
        public virtual async Task SourceMapChanged()
        {
            MapLayers = await ReviewerRulesUtilities.GetSupportedMapMembers(SourceMap, RuleResourceFilter);
        }

        /// <summary>
        /// Supplied by each subclass and used both at initialization and on map changes to pick the
        /// members offered in MapLayers.
        /// </summary>
        private protected abstract IReviewerRuleResourceFilter RuleResourceFilter { get; }

        /// <summary>
        /// Occurs after the active map is subsequently changed or the geometries for the map view changed.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// If the source map has changed then this will reset the MapLayers.
        /// </remarks>
        public virtual async Task MapViewChanged()
        {
            // First, check if we need to reset the source map from the internal's active map view.
            if (MapUtilities.InternalMapping?.ActiveMapView != null &&
                !StringComparer.InvariantCulture.Equals(SourceMap?.URI, MapUtilities.InternalMapping?.ActiveMapView?.MapURI))
            {
                // Adopts the active view when it shows a different map, comparing URIs with the
                // invariant culture, and reloads MapLayers for that view.
                SourceMapView = MapUtilities.InternalMapping?.ActiveMapView;
                await SourceMapChanged();
            }

            //We need to make sure the UI has a opportunity to update the property value
            //before we query the definition query. We can ONLY set definition query
            //on the feature layer associated with the UI, not always the case from designer
            if (!string.IsNullOrEmpty((SelectedMapLayer as BasicFeatureLayer)?.DefinitionQuery) ||
                !string.IsNullOrEmpty((SelectedMapLayer as StandaloneTable)?.DefinitionQuery) ||
                 await QueuedTask.Run(IsTimeOrRangeFiltered))
            {
                /*
                 * Most all these use cases can take time to get a full count. Do the count in another task
                 * so the ui doesn't lockup while it finishes
                 */
                // There's already a task doing the GetCount - return. They can kill the task manually
                if (Interlocked.CompareExchange(ref _getcount_in_progress, 1, 0) != 0)
                    return;
                // The option appears at once, and a placeholder count is written only when no
                // message exists yet, so an earlier count stays visible until the new one arrives.
                ShowIsUseSelection = true;
                if (string.IsNullOrEmpty(LayerMsg))
                    LayerMsg = string.Format(LocalResources.ReviewerRulesRes.Filtered_FilteredCount, "•••");

                // The count runs when the application is idle; UpdateFilteredCountMessage clears
                // the flag when it ends, and until then later calls return early.
                ArcGIS.Desktop.Internal.Framework.FrameworkApplication.QueueIdleAction(UpdateFilteredCountMessage);
            }
            else
            {
                if (SelectedMapLayer != null)
                {
                    // An unfiltered layer shows the highlighted count when any features are
                    // highlighted, otherwise the selected count; 5 selected with 2 highlighted
                    // shows 2.
                    var (selectedCount, highlightedCount) = MapUtilities.GetMapMemberSelectionCount(SelectedMapLayer);
                    if (selectedCount > 0)
                    { // Priority is with selected features
                        ShowIsUseSelection = true;
                        LayerMsg = highlightedCount > 0
                                    ? string.Format(LocalResources.ReviewerRulesRes.Filtered_HighlighteCount, highlightedCount)
                                    : string.Format(LocalResources.ReviewerRulesRes.Filtered_SelectedCount, selectedCount);
                    }
                    else
                    {
                        // With nothing selected the option is hidden, and LayerMsg keeps its
                        // previous text.
                        ShowIsUseSelection = false;
                    }
                }
                else
                {
                    ShowIsUseSelection = false;
                }
            }
        }

        /// <summary>
        /// Reports no error only when all of these hold: a layer is selected, the filter has no
        /// errors, the name is 1 to 64 characters, the filter text equals RuleDefinitionExpression
        /// with null read as empty, no field has an invalid type, and the default geodatabase
        /// supports data checks. Composite children skip the text-equality and field-type
        /// conditions.
        /// </summary>
        public virtual bool HasError
        {
            get
            {
                if (SelectedMapLayer != null &&
                    Filter.Errors.Count <= 0 &&
                    !string.IsNullOrEmpty(RunName) &&
                    RunName.Length <= 64 &&
                    ((Filter?.Text ?? string.Empty) == (RuleDefinitionExpression ?? string.Empty) || IsCompositeChild) &&
                    (!Filter.InputFilterHasInvalidFieldType(false) || IsCompositeChild) &&
                    ReviewerRulesUtilities.IsRunDataCheckSupportedDefaultGeodatabase())
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns the most specific message first: an invalid field type with its column, then an
        /// unsupported default geodatabase, then a generic message if HasError still fails; null
        /// means no error.
        /// </summary>
        public virtual string Error
        {
            get
            {
                if (Filter.InputFilterHasInvalidFieldType(out var columnName))
                {
                    return LocalResources.ReviewerRulesRes.InvalidFieldTypesError + " " + columnName;
                }
                else
                {
                    if (!ReviewerRulesUtilities.IsRunDataCheckSupportedDefaultGeodatabase())
                    {
                        return LocalResources.ReviewerRulesRes.DefaultGeodatabaseIsNotSupported;
                    }
                    else
                    {
                        return HasError ? LocalResources.ReviewerRulesRes.CommonErrMsg : null;
                    }
                }
            }
        }

        /// <summary>
        /// Gives messages per property for the SelectedMapLayer, Filter and RunName names; any
        /// other name returns null.
        /// </summary>
        public virtual string this[string columnName]
        {
            get
            {
                if (columnName == "SelectedMapLayer")
                {
                    return SelectedMapLayer == null ? "Required" : null;
                }
                else if (columnName == "Filter")
                {
                    if (Filter?.Errors.Count > 0)
                    {
                        // Only the first filter error is shown; a null entry or null text falls
                        // back to the generic filter message.
                        return Filter?.Errors[0]?.Text ?? LocalResources.ReviewerRulesRes.AttributeFilterHasError;
                    }
                    else
                    {
                        if (Filter.InputFilterHasInvalidFieldType(out var fieldName))
                        {
                            return LocalResources.ReviewerRulesRes.InvalidFieldTypesError + " " + fieldName;
                        }
                        else
                        {
                            // Text typed but not yet applied differs from RuleDefinitionExpression
                            // and is reported as not applied.
                            return (Filter?.Text ?? string.Empty) != (RuleDefinitionExpression ?? string.Empty) ?
                                LocalResources.ReviewerRulesRes.AttributeFilterNotApplied : null;
                        }
                    }
                }
                else if (columnName == "RunName")
                {
                    return string.IsNullOrEmpty(RunName) ? "Required" :
                           RunName.Length > 64 ? "Name length is not within the allowed range" : null;
                }
                return null;
            }
        }

        public void NotifyErrorChanged()
        {
            NotifyPropertyChanged("HasError");
            NotifyPropertyChanged("Error");
        }
        #endregion

        #region Composite status
        /// <summary>
        /// Defaults to false; subclasses may override it.
        /// </summary>
        public virtual bool IsComposite => false;

        /// <summary>
        /// A child is any instance with a parent assigned. It skips renaming on layer change,
        /// filter initialization in the Filter getter, and two HasError conditions.
        /// </summary>
        public bool IsCompositeChild => CompositeParent != null;
        public BaseCheckViewModel CompositeParent { get; set; }
        #endregion

        private bool IsTimeOrRangeFiltered()
        {
            // Groups as (time set on the active view and layer time-enabled) or range-enabled, so
            // range filtering counts on its own; MapViewChanged runs this through QueuedTask.
            return MapView.Active?.Time != null && MapMemberFilters.IsTimeEnabled(SelectedMapLayer) ||
            MapMemberFilters.IsRangeEnabled(SelectedMapLayer);
        }

        /// <summary>
        /// Declared async void because it is queued as an idle action; the catch keeps exceptions
        /// from escaping, and finally always releases the in-progress flag.
        /// </summary>
        private async void UpdateFilteredCountMessage()
        {
            try
            {
                // GetCount returns the layer's row count as text in ReturnValue.
                var getCountResult = await Geoprocessing.ExecuteToolAsync(
                    "management.GetCount",
                    new List<string> { SelectedMapLayer.URI }
                );
                if (!getCountResult.IsFailed)
                {
                    var (selectedCount, highlightedCount) = MapUtilities.GetMapMemberSelectionCount(SelectedMapLayer);
                    // Highlighted takes priority over selected, and selected over the filtered
                    // total. The total is parsed and shown with group separators, so 12345 becomes
                    // 12,345 in an English culture; a value that fails to parse lands in the catch
                    // and hides the option.
                    LayerMsg = highlightedCount > 0
                                        ? string.Format(LocalResources.ReviewerRulesRes.Filtered_HighlighteCount, highlightedCount)
                                        : selectedCount > 0
                                            ? string.Format(LocalResources.ReviewerRulesRes.Filtered_SelectedCount, selectedCount)
                                            : string.Format(LocalResources.ReviewerRulesRes.Filtered_FilteredCount, int.Parse(getCountResult.ReturnValue).ToString("N0"));
                    ShowIsUseSelection = true;
                }
                else
                    ShowIsUseSelection = false;
            }
            catch
            {
                ShowIsUseSelection = false;
            }
            finally
            {
                // The flag is cleared once this count finishes, so a later MapViewChanged can
                // queue another count.
                Volatile.Write(ref _getcount_in_progress, 0);
            }
        }
    }

    /// <summary>
    /// A display unit with a key and a factor that converts a value in this unit to the base unit
    /// by multiplying; ToString returns Name so lists can show the unit directly.
    /// </summary>
    internal class UnitVM
    {
        public UnitVM(string name, string key, double conversionFactor = 1d)
        {
            Name = name;
            Key = key;
            ConversionFactor = conversionFactor;
        }

        public string Name { get; }

        public string Key { get; }

        public double ConversionFactor { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    internal static class ConversionExtensions
    {
        /// <summary>
        /// Multiplies by the factor and uses 1 for a null unit; a factor of zero or below leaves
        /// the value unchanged. 2 with factor 1000 gives 2000.
        /// </summary>
        public static double ConvertToBase(this UnitVM unit, double value)
        {
            var factor = unit?.ConversionFactor ?? 1d;
            return factor > 0d ? value * factor : value;
        }

        /// <summary>
        /// Inverse of ConvertToBase: 2000 with factor 1000 gives 2; a factor of zero or below
        /// returns the value as it is, so there is no division by zero.
        /// </summary>
        public static double ConvertFromBase(this UnitVM unit, double value)
        {
            var factor = unit?.ConversionFactor ?? 1d;
            return factor > 0d ? value / factor : value;
        }
    }
}
