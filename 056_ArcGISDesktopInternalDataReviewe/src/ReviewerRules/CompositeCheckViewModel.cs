/*
 * Maintains a composite data check that groups several child checks run against one selected map
 * layer. The constructor builds a resource filter for each supported check type, then starts
 * initialization, which wraps each stored child rule in its own check view model and works out
 * which check types may be added for the current layer. When SelectedMapLayer changes, the addable
 * types are recomputed, children whose type no longer fits the layer are removed, the rest get the
 * new map view and layer, and the cached child rules are rebuilt. The Rule getter assembles one
 * rule whose child rules inherit the parent's input filters, layer, selection and extent, and the
 * check counts as valid only with at least two valid children.
 */
using ArcGIS.Core.Geometry;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class CompositeCheckViewModel : BaseCheckViewModel
    {
        private bool _hasValidationErrors;
        /// <summary>
        /// Backing field for CompositeChecks: the check types whose filter accepts the current
        /// layer, sorted by caption; it stays null until LoadAvailableChecks first runs.
        /// </summary>
        private IEnumerable<CompositeCheckItem> _compositeChecks;
        private string _selectedRule;
        /// <summary>
        /// Supplies the filter for the composite rule itself; it runs once, to set the static
        /// _ruleResourceFilter, while filters for child types come from each child view model's own
        /// static method.
        /// </summary>
        private static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            return new RunDataCheckBasicFilter();
        }

        /// <summary>
        /// Catalogue of every check type a composite may contain, paired with its caption; the
        /// order here does not reach the UI because LoadAvailableChecks sorts by Name. The array is
        /// wrapped read-only, but each item's Name remains settable.
        /// </summary>
        public IEnumerable<CompositeCheckItem> CompositeCheckItems { get; } = Array.AsReadOnly(new[]
            {
                new CompositeCheckItem(ReviewerRuleType.FeatureOnFeature, ReviewerRulesRes.FeatureOnFeatureCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.QueryAttributes, ReviewerRulesRes.QueryAttributesCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.Cutbacks, ReviewerRulesRes.CutbacksCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.CheckGeometry, ReviewerRulesRes.InvalidGeometryCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.DuplicateFeatures, ReviewerRulesRes.DuplicateGeometryCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.Domain, ReviewerRulesRes.DomainCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.Subtype, ReviewerRulesRes.SubtypeCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.TableToTable, ReviewerRulesRes.TableToTableCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.NonLinearSegment, ReviewerRulesRes.NonLinearSegmentCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.EvaluateZValues, ReviewerRulesRes.EvaluateZValuesCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.PolylineOrPathClosesOnSelf, ReviewerRulesRes.PolylineOrPathClosesOnSelfCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.DuplicateVertex, ReviewerRulesRes.DuplicateVertexCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.EvaluatePartCount, ReviewerRulesRes.EvaluatePartCountCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.EvaluatePolygonPerimeterArea, ReviewerRulesRes.EPPA_CheckCaption),
                new CompositeCheckItem(ReviewerRuleType.PolygonGapIsSliver, ReviewerRulesRes.PolygonGapIsSliverCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.PolygonOverlapIsSliver, ReviewerRulesRes.PolygonOverlapIsSliverCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.EvaluatePolylineLength, ReviewerRulesRes.EPL_CheckCaption),
                new CompositeCheckItem(ReviewerRuleType.UnnecessaryNodes, ReviewerRulesRes.UnnecessaryNodesCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.RegularExpression, ReviewerRulesRes.RegularExpressionCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.PolygonSliver, ReviewerRulesRes.PolygonSliverCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.EvaluateVertexCount, ReviewerRulesRes.EvaluateVertexCountCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.FindPolygonsWithHoles, ReviewerRulesRes.FindPolygonsWithHolesCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.EvaluateIntersectionCount, ReviewerRulesRes.EIC_CheckCaption),
                new CompositeCheckItem(ReviewerRuleType.AdjacentVertexElevationChange, ReviewerRulesRes.AdjacentVertexElevationChangeCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.UnnecessaryPolygonBoundaries, ReviewerRulesRes.UnnecessaryPolygonBoundariesCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.Monotonicity, ReviewerRulesRes.MonotonicityCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.UnclosedPolygon, ReviewerRulesRes.UnclosedPolygonCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.FindDisconnectedPolylines, ReviewerRulesRes.FindDisconnectedPolylinesCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.DifferentZIntersections, ReviewerRulesRes.DifferentZIntersectionCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.RelationshipCheck, ReviewerRulesRes.RelationshipCheckCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.FindDangles, ReviewerRulesRes.FindDanglesCheckCaption),
                new CompositeCheckItem(ReviewerRuleType.UniqueFieldValue, ReviewerRulesRes.UniqueFieldValueCheckCaption),
            });
        /// <summary>
        /// Filled once in the constructor; a type with no entry is never offered by
        /// LoadAvailableChecks, and an existing child of such a type is dropped by
        /// RemoveIncompatibleChecks.
        /// </summary>
        private readonly Dictionary<ReviewerRuleType, IReviewerRuleResourceFilter> _compositeCheckFilters = new Dictionary<ReviewerRuleType, IReviewerRuleResourceFilter>();

        public override bool IsComposite { get; } = true;
        /// <summary>
        /// The child checks shown to the user; the handler attached in the constructor raises
        /// HasValidationChecks and error notifications on every add or remove.
        /// </summary>
        private readonly ObservableCollection<ValidationCheckItem> _dataChecks = new ObservableCollection<ValidationCheckItem>();
        /// <summary>
        /// Snapshot of each child's Rule, read by the Rule getter. It is filled in InitializeAsync
        /// and rebuilt by UpdateCompositeCheckParameters; AddCheck does not touch it, so a newly
        /// added child appears in Rule only after that rebuild.
        /// </summary>
        private readonly IList<RunDataCheckRule> _compositeRules = new List<RunDataCheckRule>();

        public CompositeCheckViewModel([DisallowNull] RunDataCheckRule rule, [AllowNull] MapViewInternal mapView)
            : base(rule, ReviewerRuleType.Composite, mapView)
        {
            foreach (var check in CompositeCheckItems)
            {
                // The gap-sliver and overlap-sliver types both take the filter from
                // PolygonGapOrOverlapIsSliverCheckViewModel; any type without an arm yields null.
                IReviewerRuleResourceFilter filter = check.Type switch
                {
                    ReviewerRuleType.FeatureOnFeature => FeatureOnFeatureCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.QueryAttributes => QueryAttributesCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.Cutbacks => CutbacksCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.CheckGeometry => CheckGeometryCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.DuplicateFeatures => DuplicateFeaturesCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.Domain => DomainCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.Subtype => SubtypeCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.TableToTable => TableToTableCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.NonLinearSegment => NonLinearSegmentCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.EvaluateZValues => EvaluateZValuesCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.PolylineOrPathClosesOnSelf => PolylineOrPathClosesOnSelfCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.DuplicateVertex => DuplicateVertexCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.EvaluatePartCount => EvaluatePartCountCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.EvaluatePolygonPerimeterArea => EvaluatePolygonPerimeterAreaCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.PolygonGapIsSliver => PolygonGapOrOverlapIsSliverCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.PolygonOverlapIsSliver => PolygonGapOrOverlapIsSliverCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.EvaluatePolylineLength => EvaluatePolylineLengthCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.UnnecessaryNodes => UnnecessaryNodesCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.RegularExpression => RegularExpressionCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.PolygonSliver => PolygonSliverCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.EvaluateVertexCount => EvaluateVertexCountCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.FindPolygonsWithHoles => FindPolygonsWithHolesCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.EvaluateIntersectionCount => EvaluateIntersectionCountCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.AdjacentVertexElevationChange => AdjacentVertexElevationChangeCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.UnnecessaryPolygonBoundaries => UnnecessaryPolygonBoundariesCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.Monotonicity => MonotonicityCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.UnclosedPolygon => UnclosedPolygonCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.FindDisconnectedPolylines => FindDisconnectedPolylinesCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.DifferentZIntersections => DifferentZIntersectionCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.RelationshipCheck => RelationshipCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.FindDangles => FindDanglesCheckViewModel.StaticInitResourceFilter(),
                    ReviewerRuleType.UniqueFieldValue => UniqueFieldValueCheckViewModel.StaticInitResourceFilter(),
                    _ => null
                };
                // A null filter leaves the type out of the map, which later makes the type
                // unavailable.
                if (filter != null)
                {
                    _compositeCheckFilters[check.Type] = filter;
                }
            }

            // Subscribed before initialization starts so that children added by InitializeAsync
            // also trigger these notifications.
            DataChecks.CollectionChanged += (_, _) =>
            {
                NotifyPropertyChanged(@"HasValidationChecks");
                NotifyErrorChanged();
            };
            // The task is handed to SafeNotAwait rather than awaited, so the constructor finishes
            // before children load, and the NotifyErrorChanged below reports the state with no
            // children yet, which HasError treats as an error.
            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
            NotifyErrorChanged();
        }

        /// <summary>
        /// Static, so every composite instance shares this one filter object.
        /// </summary>
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

        /// <summary>
        /// Subscribes to its own PropertyChanged only after base initialization, so layer changes
        /// made during base setup do not trigger SelectedMapLayerUpdated. Children are created and
        /// awaited one at a time, which keeps DataChecks in the same order as rule.CompositeRules.
        /// </summary>
        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            await base.InitializeAsync(rule);
            PropertyChanged += SelectedMapLayerUpdated;
            if (rule.CompositeRules != null)
            {
                foreach (var childRule in rule.CompositeRules)
                {
                    var childCheck = ReviewerRulesUtilities.CreateNewReviewerRuleVM(childRule, SourceMapView);
                    // The parent is set before the child's initialization is awaited, so the child
                    // has it throughout setup.
                    childCheck.CompositeParent = this;
                    await childCheck.IsInitialized();
                    DataChecks.Add(new ValidationCheckItem(this, childRule.Name, childCheck));
                    _compositeRules.Add(childCheck.Rule);
                }
            }
            // Runs last so the addable types reflect the layer chosen during base initialization.
            await LoadAvailableChecks();
        }

        /// <summary>
        /// Only forwards to the base; the composite adds no handling of its own for a source map
        /// change.
        /// </summary>
        public override async Task SourceMapChanged()
        {
            await base.SourceMapChanged();
        }

        public override async Task MapViewChanged()
        {
            await base.MapViewChanged();
        }

        /// <summary>
        /// Bound list of addable types; it is replaced wholesale by LoadAvailableChecks rather than
        /// edited in place.
        /// </summary>
        public IEnumerable<CompositeCheckItem> CompositeChecks
        {
            get => _compositeChecks;
            set => SetProperty(ref _compositeChecks, value, nameof(CompositeChecks));
        }

        public string SelectedRule
        {
            get => _selectedRule;
            set => SetProperty(ref _selectedRule, value, nameof(SelectedRule));
        }
        /// <summary>
        /// Creates a child whose only parameter is its rule type, using the current layer,
        /// selection flag and map, then opens it for editing. SelectedMapLayer and SourceMapView
        /// are dereferenced directly, so both must be set. The child's initialization is not
        /// awaited, so the item is added and opened while the child may still be initializing.
        /// </summary>
        public void AddCheck(CompositeCheckItem item)
        {
            // The enum is written as its integer text, for example "3"; ToLower leaves digits
            // unchanged.
            var ruleParameters = new Dictionary<string, string>  { {@"ReviewerRuleType",  ((int)item.Type).ToString().ToLower() } };
            var rule = new RunDataCheckRule(ruleParameters, SelectedMapLayer.URI, IsUseSelection, SourceMapView.MapURI, item.Name, null, null);
            var check = ReviewerRulesUtilities.CreateNewReviewerRuleVM(rule, SourceMapView);
            check.CompositeParent = this;
            Utilities.Utilities.SafeNotAwait(check.IsInitialized());
            DataChecks.Add(new ValidationCheckItem(this, item.Name, check));
            NotifyPropertyChanged(@"DataChecks");
            DataReviewerModule.OpenCompositeCheckRule(check);
        }

        /// <summary>
        /// False when CompositeChecks is still null or the current layer accepts no check type.
        /// </summary>
        public bool CanAddCheck => CompositeChecks?.Any() == true;

        public override string Error => base.Error;

        /// <summary>
        /// A composite is in error when the base reports an error, when it has fewer than two
        /// children, or when any child is invalid; for example, a single valid child still yields
        /// true.
        /// </summary>
        public override bool HasError
        {
            get
            {
                if (base.HasError)
                {
                    return true;
                }

                return DataChecks.Count < 2 || DataChecks.Any(check => !check.IsValid);
            }
        }

        /// <summary>
        /// Reports "Required" for zero or one child, matching HasError's two-child minimum,
        /// although HasValidationChecks itself is already true with one child.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == @"HasValidationChecks")
                {
                    return DataChecks.Count <= 1 ? @"Required" : null;
                }

                return base[columnName];
            }
        }

        /// <summary>
        /// Builds a new rule on every read. The composite's own secondary layers are included only
        /// if this instance implements IReviewerDependentCheckViewModel, and each child rule comes
        /// from the cached _compositeRules.
        /// </summary>
        public override RunDataCheckRule Rule
        {
            get
            {
                var checkParams = CheckParameters;
                var mapLayerUri = SelectedMapLayer?.URI;
                var isUseSelection = ShowIsUseSelection && IsUseSelection;
                var mapUri = SourceMapView.MapURI;
                var ruleName = RunName;
                IEnumerable<string> secondaryLayers = this is IReviewerDependentCheckViewModel check ? check.SelectedSecondaryMapLayers.Select(x => x?.URI) : null;
                var secondaryMapLayerIsUseSelection = (this as IReviewerDependentCheckViewModel)?.IsUseSelectionSecondaryMapLayers;
                Envelope env = UseVisibleExtent ? SourceMapView.Extent : null;
                var childRules = new List<RunDataCheckRule>();
                childRules.AddRange(_compositeRules.Select(child =>
                {
                    // Copies the child's parameters, then overwrites three keys: the parent's
                    // InputFilters replaces the child's, iscompositerule is set to "True", and
                    // compositerulename carries the parent's RunName so each child rule names its
                    // parent.
                    var childCheckParameters = new Dictionary<string, string>(child.CheckParameters)
                    {
                        ["InputFilters"] = CheckParameters["InputFilters"],
                        ["iscompositerule"] = bool.TrueString,
                        ["compositerulename"] = RunName,
                    };
                    // The child keeps its own name, secondary layers and their selection flag, but
                    // takes the parent's layer, selection setting, map and visible extent.
                    return new RunDataCheckRule(childCheckParameters, SelectedMapLayer?.URI, ShowIsUseSelection && IsUseSelection, SourceMapView.MapURI, child.Name, child.SecondaryLayers, child.IsUseSelectionSecondaryMapLayers, UseVisibleExtent ? SourceMapView.Extent : null);
                }));
                return new RunDataCheckRule(checkParams, mapLayerUri, isUseSelection, mapUri, ruleName, secondaryLayers, secondaryMapLayerIsUseSelection, env, childRules.AsReadOnly());
            }
        }

        /// <summary>
        /// True with one or more children; the stricter two-child rule is enforced in HasError and
        /// the indexer.
        /// </summary>
        public bool HasValidationChecks => DataChecks.Count > 0;
        public ObservableCollection<ValidationCheckItem> DataChecks => _dataChecks;

        /// <summary>
        /// Re-reads Rule from every child view model so that edits made inside a child are
        /// captured; it runs after a delete and after a layer change.
        /// </summary>
        public void UpdateCompositeCheckParameters()
        {
            _compositeRules.Clear();
            foreach (var child in DataChecks)
            {
                _compositeRules.Add(child.CompositeCheckModel.Rule);
            }
        }

        /// <summary>
        /// An async void handler, so exceptions cannot reach any caller; they are caught and traced
        /// here instead. Order matters: incompatible children are removed before the others receive
        /// the new layer, and the cached rules are rebuilt only after that, so they carry the new
        /// layer.
        /// </summary>
        private async void SelectedMapLayerUpdated(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case @"SelectedMapLayer":
                        await LoadAvailableChecks();
                        await RemoveIncompatibleChecks();
                        UpdateCompositeChecks();
                        UpdateCompositeCheckParameters();
                        NotifyPropertyChanged(@"DataChecks");
                        NotifyErrorChanged();
                        break;
                }
            }
            catch (Exception ex)
            {
                Utilities.Utilities.TraceException(ex);
            }
        }

        /// <summary>
        /// With no layer selected the list comes out empty. Otherwise each catalogued type is kept
        /// only when it has a filter and that filter's CanAdd accepts the layer, with the checks
        /// awaited one after another.
        /// </summary>
        private async Task LoadAvailableChecks()
        {
            var compositeChecks = new List<CompositeCheckItem>();

            if (SelectedMapLayer != null)
            {
                foreach (var check in CompositeCheckItems)
                {
                    var found = _compositeCheckFilters.TryGetValue(check.Type, out var filter);
                    if (found && await filter.CanAdd(SelectedMapLayer))
                    {
                        compositeChecks.Add(check);
                    }
                }
            }
            // Sorting by caption uses the default string comparer, so order follows the current
            // culture; OrderBy is deferred and re-sorts the array snapshot on each enumeration.
            CompositeChecks = compositeChecks.ToArray().OrderBy(x => x.Name).AsEnumerable();
            NotifyPropertyChanged(@"CanAddCheck");
        }
        /// <summary>
        /// Walks backwards so RemoveAt does not shift indices still to be visited. A null layer
        /// removes every child; otherwise a child goes when its type has no filter or the filter
        /// rejects the layer. Its change handler is detached first so the removed child no longer
        /// notifies this parent.
        /// </summary>
        private async Task RemoveIncompatibleChecks()
        {
            for (int ind = DataChecks.Count - 1; ind >= 0; ind--)
            {
                var remove = SelectedMapLayer == null;
                if (!remove)
                {
                    var found = _compositeCheckFilters.TryGetValue(DataChecks[ind].CompositeCheckModel.RevRuleType, out var filter);
                    remove = !found || !await filter.CanAdd(SelectedMapLayer);
                }
                if (remove)
                {
                    DataChecks[ind].CompositeCheckModel.PropertyChanged -= DataChecks[ind].OnCheckErrorChanged;
                    DataChecks.RemoveAt(ind);
                }
            }
        }
        /// <summary>
        /// Pushes the parent's map view and layer into each remaining child, since children have no
        /// layer of their own in a composite.
        /// </summary>
        private void UpdateCompositeChecks()
        {
            foreach (var child in DataChecks)
            {
                child.CompositeCheckModel.SourceMapView = SourceMapView;
                child.CompositeCheckModel.SelectedMapLayer = SelectedMapLayer;
            }
        }

        /// <summary>
        /// Wraps one child check with its display name, relays the child's HasError changes as
        /// IsValid and as parent error notifications, and exposes a Delete command.
        /// </summary>
        public class ValidationCheckItem : PropertyChangedBase
        {
            private readonly CompositeCheckViewModel _parent;
            private readonly BaseCheckViewModel _checkModel;

            public ValidationCheckItem(CompositeCheckViewModel parent, string name, BaseCheckViewModel checkModel)
            {
                _parent = parent;
                Name = name;
                _checkModel = checkModel;
                checkModel.PropertyChanged += OnCheckErrorChanged;
                // Delete detaches the handler, removes this item from the parent and rebuilds the
                // parent's cached child rules; it can always execute.
                Delete = new RelayCommand(() =>
                {
                    _checkModel.PropertyChanged -= OnCheckErrorChanged;
                    _parent.DataChecks.Remove(this);
                    _parent.UpdateCompositeCheckParameters();
                }, () => true);
            }
            /// <summary>
            /// Public so the parent can detach it when RemoveIncompatibleChecks drops the item.
            /// </summary>
            public void OnCheckErrorChanged(object o, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == @"HasError")
                {
                    NotifyPropertyChanged(@"IsValid");
                    _parent.NotifyErrorChanged();
                }
            }
            public string Name { get; }
            public bool IsValid => !_checkModel.HasError;
            public ICommand Delete { get; }
            public BaseCheckViewModel CompositeCheckModel => _checkModel;
        }

        /// <summary>
        /// Pairs a rule type with its caption. Name is used for sorting, for display, and as the
        /// new rule's name in AddCheck.
        /// </summary>
        public class CompositeCheckItem
        {
            public readonly ReviewerRuleType Type;
            public string Name { get; set; }
            public CompositeCheckItem(ReviewerRuleType type, string name)
            {
                Name = name;
                Type = type;
            }
        }
    }
}
