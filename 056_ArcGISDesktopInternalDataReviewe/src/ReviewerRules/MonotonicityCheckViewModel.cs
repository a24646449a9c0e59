/*
 * View model for the monotonicity check. Its evaluation type, direction and error options are
 * bindable properties that copy each change into CheckParameters as a lowercase string. The
 * constructor reads those parameters back and writes defaults for any that are missing or
 * unparsable. Initialization then inspects the selected layer for Z, M and LRS route info, caching
 * the results per layer. It picks an evaluation type when only one of Z or M is present and
 * repeats this whenever SelectedMapLayer changes. Validation fails when no search goal is chosen
 * or the evaluation type has value 0.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal class MonotonicityCheckViewModel : BaseCheckViewModel
    {
        // We cache state for a layer in the level of zm configuration, lrs settings, etc
        // This is updated when the UI updates when the user changes the layer
        private readonly Dictionary<MapMember, LayerCacheInfo> _layersCache = new Dictionary<MapMember, LayerCacheInfo>();

        private bool _enableZOption;
        private bool _enableMOption;
        private ReviewerMonotonicityEvaluationType _evaluationType;
        private ReviewerMonotonicityDirection _monotonicityDirection;
        private bool _nonMonotonicAsError;
        private bool _levelValuesAsError;
        private bool _ignoreDuplicateMeasure;

        public ReviewerMonotonicityEvaluationType EvaluationType
        {
            get => _evaluationType;
            set
            {
                // Writes only when SetProperty reports a change. The enum name is stored
                // lowercased, so FromM becomes "fromm". EnableIgnoreDuplicateMeasure is
                // re-notified because its getter depends on this value.
                if (SetProperty(ref _evaluationType, value))
                {
                    CheckParameters["monotonicityevaluationtype"] = _evaluationType.ToString().ToLower();
                    NotifyPropertyChanged("EnableIgnoreDuplicateMeasure");
                }
            }
        }

        public ReviewerMonotonicityDirection MonotonicityDirection
        {
            get => _monotonicityDirection;
            set
            {
                if (SetProperty(ref _monotonicityDirection, value))
                {
                    CheckParameters["monotonicitydirection"] = _monotonicityDirection.ToString().ToLower();
                    // Direction feeds IsSearchGoalEmpty, so validation bound to that name must
                    // refresh.
                    NotifyPropertyChanged("IsSearchGoalEmpty");
                }
            }
        }

        public bool NonMonotonicAsError
        {
            get => _nonMonotonicAsError;
            set
            {
                if (SetProperty(ref _nonMonotonicAsError, value))
                {
                    // Stored as "true" or "false". Both dependent properties read this flag.
                    CheckParameters["nonmonotonicaserror"] = _nonMonotonicAsError.ToString().ToLower();
                    NotifyPropertyChanged("IsSearchGoalEmpty");
                    NotifyPropertyChanged("EnableIgnoreDuplicateMeasure");
                }
            }
        }

        public bool LevelValuesAsError
        {
            get => _levelValuesAsError;
            set
            {
                if (SetProperty(ref _levelValuesAsError, value))
                {
                    CheckParameters["levelvaluesaserror"] = _levelValuesAsError.ToString().ToLower();
                    NotifyPropertyChanged("IsSearchGoalEmpty");
                }
            }
        }

        public bool IgnoreDuplicateMeasure
        {
            get => _ignoreDuplicateMeasure;
            set
            {
                if (SetProperty(ref _ignoreDuplicateMeasure, value))
                {
                    CheckParameters["ignoreduplicatemeasure"] = _ignoreDuplicateMeasure.ToString().ToLower();
                }
            }
        }

        public bool EnableZOption
        {
            get => _enableZOption;
            set => SetProperty(ref _enableZOption, value);
        }
        
        public bool EnableMOption
        {
            get => _enableMOption;
            set => SetProperty(ref _enableMOption, value);
        }

        public bool EnableIgnoreDuplicateMeasure
        {
            get
            {
                // Reading this getter has a side effect. When it is disabled, it clears
                // IgnoreDuplicateMeasure, which also writes "false" to CheckParameters. For
                // example, FromZ with NonMonotonicAsError true gives false and resets the option.
                bool IsEnabled = EvaluationType == ReviewerMonotonicityEvaluationType.FromM && NonMonotonicAsError;
                if (!IsEnabled)
                {
                    IgnoreDuplicateMeasure = false;
                }
                return IsEnabled;
            }           
        }
        /// <summary>
        /// The goal is empty only when both error flags are off and the direction has enum value 0,
        /// which is the value the constructor falls back to.
        /// </summary>
        public bool IsSearchGoalEmpty => !NonMonotonicAsError && !LevelValuesAsError && MonotonicityDirection == 0;
        private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;
        internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
        {
            var filter = new RunDataCheckBasicFilter();
            var filter1 = new LineFilter();
            // The Z-aware and M-aware filters are nested under the line filter, and that combined
            // filter is added to the basic filter.
            filter1.AddRuleResourceFilter(new ZAwareFilter());
            filter1.AddRuleResourceFilter(new MAwareFilter());
            filter.AddRuleResourceFilter(filter1);
            return filter;
        }
        private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

        public MonotonicityCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
            : base(rule, ReviewerRuleType.MonotonicCheck, mapView)
        {
            // Fields are assigned directly, not through the properties, so construction raises no
            // change notifications. Parsing ignores case, so a stored "fromm" reads back as FromM.
            // A missing key gives null, TryParse fails, and the fallback is written back into
            // CheckParameters.
            if (!Enum.TryParse(CheckParameters.GetValueOrDefault("monotonicityevaluationtype"), true, out _evaluationType))
            {
                _evaluationType = ReviewerMonotonicityEvaluationType.Invalid;
                CheckParameters["monotonicityevaluationtype"] = _evaluationType.ToString().ToLower();
            }

            if (!Enum.TryParse(CheckParameters.GetValueOrDefault("monotonicitydirection"), true, out _monotonicityDirection))
            {
                // default is enum value 0, which IsSearchGoalEmpty treats as no direction
                // selected.
                _monotonicityDirection = default;
                CheckParameters["monotonicitydirection"] = _monotonicityDirection.ToString().ToLower();
            }

            // bool.TryParse ignores case, so the lowercase "true" and "false" written by the
            // setters parse back.
            if (!bool.TryParse(CheckParameters.GetValueOrDefault("nonmonotonicaserror"), out _nonMonotonicAsError))
            {
                _nonMonotonicAsError = false;
                CheckParameters["nonmonotonicaserror"] = _nonMonotonicAsError.ToString().ToLower();
            }

            if (!bool.TryParse(CheckParameters.GetValueOrDefault("levelvaluesaserror"), out _levelValuesAsError))
            {
                _levelValuesAsError = false;
                CheckParameters["levelvaluesaserror"] = _levelValuesAsError.ToString().ToLower();
            }

            if (!bool.TryParse(CheckParameters.GetValueOrDefault("ignoreduplicatemeasure"), out _ignoreDuplicateMeasure))
            {
                _ignoreDuplicateMeasure = false;
                CheckParameters["ignoreduplicatemeasure"] = _ignoreDuplicateMeasure.ToString().ToLower();
            }

            Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
        }

        private protected override async Task InitializeAsync(RunDataCheckRule rule)
        {
            await base.InitializeAsync(rule);
            // Passing true keeps the evaluation type parsed from the rule, instead of resetting it
            // from the layer's Z/M flags. The handler is attached only after this first update, so
            // layer changes during base initialization do not trigger it.
            await SelectedMapLayerUpdated(true);
            PropertyChanged += MonotonicityCheckViewModelPropertyChanged;
            SetInitialized();
        }

        /// <summary>
        /// Adds the search-goal and evaluation-type checks to the base error state.
        /// </summary>
        public override bool HasError => base.HasError || IsSearchGoalEmpty || EvaluationType == 0;
        /// <summary>
        /// Supplies error text for two property names and defers every other name to the base
        /// indexer.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "IsSearchGoalEmpty")
                {
                    return IsSearchGoalEmpty ? ("Search goal must have at least one option selected") : base[columnName];
                }
                if (columnName == "EvaluationType")
                {
                    return EvaluationType == 0 ? ("Must select evluation type") : base[columnName];
                }
                return base[columnName];
            }
        }

        /// <summary>
        /// Called with the default false, so picking another layer re-derives the evaluation type.
        /// Exceptions are caught inside SelectedMapLayerUpdated.
        /// </summary>
        private async void MonotonicityCheckViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("SelectedMapLayer"))
            {
                await SelectedMapLayerUpdated();
            }
        }

        /// <summary>
        /// This checks if the selected check layer has M or Z values to initializa the evaluation 
        /// type and to gray out some options. If this method is called only to refresh the Lrs
        /// Info then useCurrentEvaluationType must be set to true  
        /// </summary>
        private async Task SelectedMapLayerUpdated(bool useCurrentEvaluationType = false)
        {
            // With no selected layer, the options and CheckParameters are left unchanged.
            var layer = SelectedMapLayer;
            if (layer is null)
            {
                return;
            }

            try
            {
                LRSRouteTableInfo lrsInfo;
                // On a cache hit, the stored flags and LRS info are reused without querying the
                // layer again.
                if (_layersCache.TryGetValue(layer, out var cacheInfo))
                {
                    EnableZOption = cacheInfo.EnableZ;
                    EnableMOption = cacheInfo.EnableM;
                    lrsInfo = cacheInfo.LrsInfo;
                }
                else
                {
                    // The Z query runs inside QueuedTask.Run. The M and LRS helpers already return
                    // tasks and are awaited directly.
                    EnableZOption = await QueuedTask.Run(() =>
                    {
                        return ReviewerUtils.HasZFromObject(layer);
                    });
                    EnableMOption = await ReviewerUtils.HasMFromObject(layer);
                    lrsInfo = await ReviewerUtils.GetLRSInfoFromObject(layer);
                    // The cache is written only after all three lookups succeed, so a failed layer
                    // is queried again on its next selection.
                    _layersCache[layer] = new LayerCacheInfo { LrsInfo = lrsInfo, EnableM = EnableMOption, EnableZ = EnableZOption };
                }

                if (!useCurrentEvaluationType)
                {
                    // Reset to Invalid, then auto-selected only when exactly one of Z or M is
                    // available. A layer with both, or with neither, stays Invalid until the user
                    // chooses.
                    EvaluationType = ReviewerMonotonicityEvaluationType.Invalid;
                    if (EnableZOption && !EnableMOption)
                    {
                        EvaluationType = ReviewerMonotonicityEvaluationType.FromZ;
                    }
                    if (!EnableZOption && EnableMOption)
                    {
                        EvaluationType = ReviewerMonotonicityEvaluationType.FromM;
                    }
                }

                // The layer counts as an LRS route when the route ID field name is non-empty.
                bool IsLrsRoute = !string.IsNullOrEmpty(lrsInfo.RouteIDFieldName);
                CheckParameters["islrsroute"] = IsLrsRoute.ToString().ToLower();
                // Null calibration values are stored as empty strings rather than left out.
                CheckParameters["calibratingmethod"] = lrsInfo.GapCalibrationType?.ToString().ToLower() ?? "";
                CheckParameters["calibrationoffset"] = lrsInfo.GapCalibrationOffset?.ToString().ToLower() ?? "";
            }
            catch (Exception ex)
            {
                // Exceptions are traced and swallowed. EnableZOption may already hold the new
                // layer's value while EnableMOption still holds the previous one.
                Utilities.Utilities.TraceException(ex);
            }
        }

        /// <summary>
        /// This is a value type, so TryGetValue returns a copy and changing it would not update the
        /// cache.
        /// </summary>
        private struct LayerCacheInfo
        {
            public bool EnableZ { get; set; }
            public bool EnableM { get; set; }
            public LRSRouteTableInfo LrsInfo { get; set; }
        }
    }

}
