/*
 * Wraps a CIMMonotonicityRule in a view model and keeps the two in step in both directions by
 * reflection. The constructor builds the resource filter tree and copies every CIM property that
 * has a same-named property here. Only after that does it subscribe to its own PropertyChanged.
 * From then on, each change to a property the CIM type also has is written back to the CIM object
 * and pushed through ReviewerRulesUtilities.UpdateCIM. That step is followed by a duplicate
 * refresh and an IsRuleValid notification. A change of ParticipatingLayers also recomputes which
 * of the Z and M evaluation options are enabled and which evaluation type is chosen.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using System;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Core.Data;
using System.Reflection;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    #region MonotonicityRuleVM
    internal class MonotonicityRuleVM : BaseReviewerValidationRuleVM
    {
        #region Private Variables
        private CIMMonotonicityRule _cimRule;
        private ReviewerMonotonicityEvaluationType _evaluationType;
        private ReviewerMonotonicityDirection _monotonicityDirection;
        private bool _evaluateZValue;
        private bool _evaluateMValue;
        private bool _decreasingValuesAreError;
        private bool _increasingValueAreError;
        private bool _levelValuesAreError;
        private bool _nonMonotonicValuesAreError;
        /// <summary>
        /// Both options start enabled, which matches the state UpdateEvaluateOption restores when
        /// no layers are set.
        /// </summary>
        private bool _enableZOption = true;
        private bool _enableMOption = true;
        private ReviewerRuleResourceFilter _ruleResourceFilter = new AllTrueRuleFilter();
        #endregion Private Variables

        #region Public Constructor
        /// <summary>
        /// Handler Monotonicity Constructor
        /// </summary>
        /// <param name="cimRule">Monotonicity Rule Object</param>
        public MonotonicityRuleVM(CIMMonotonicityRule cimRule)
        {

            // Initialize Rule Filter
            var zawareFilter = new ZAwareFilter();
            // The same LineFilter instance is attached under both the Z-aware and the M-aware
            // filter, and those two are added to the root AllTrueRuleFilter returned by
            // RuleResourceFilter.
            var maawareFilter = new MAwareFilter();
            var lineFilter = new LineFilter();
            zawareFilter.AddRuleResourceFilter(lineFilter);
            maawareFilter.AddRuleResourceFilter(lineFilter);
            _ruleResourceFilter.AddRuleResourceFilter(zawareFilter);
            _ruleResourceFilter.AddRuleResourceFilter(maawareFilter);

            // _cimRule must be set before the subscription below, because the handler reads it on
            // every notification.
            _cimRule = cimRule;

            // Update VM rule reference from CIM object
            Type cimType = cimRule.GetType();
            PropertyInfo[] PropertyList = cimType.GetProperties();
            foreach (PropertyInfo item in PropertyList)
            {
                // CIM properties with no same-named property here are skipped by the null check; a
                // match that is read-only here or has a different type makes SetValue throw. The
                // setters raise notifications, but the handler is not subscribed yet, so this copy
                // neither writes back to the CIM object nor calls UpdateCIM.
                this.GetType().GetProperty(item.Name)?.SetValue(this, item.GetValue(cimRule, null), null);
            }

            PropertyChanged += MonotonicityRuleVM_PropertyChanged;

        }

        //Destructor
        ~MonotonicityRuleVM()
        {
            PropertyChanged -= MonotonicityRuleVM_PropertyChanged;
        }
        #endregion Public Constructor

        #region Event handlers and Pro related update handlers

        /// <summary>
        /// Update property change event for save changes in CIM and notify other objects
        /// </summary>
        private async void MonotonicityRuleVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string strPropName = e.PropertyName;

            // Only names that also exist on the CIM type are copied back; any other name goes
            // straight to the ParticipatingLayers check.
            Type cimType = _cimRule.GetType();
            if (cimType.GetProperty(strPropName) != null)
            {
                PropertyInfo propInfo = cimType.GetProperty(strPropName);
                PropertyInfo sourcePropInfo = this.GetType().GetProperty(strPropName);
                // The CIM object receives the new value before UpdateCIM is awaited, so the update
                // sees it; the duplicate refresh and the IsRuleValid notification run only after
                // that call completes.
                _cimRule.GetType().GetProperty(propInfo.Name)?.SetValue(_cimRule, sourcePropInfo.GetValue(this, null), null);
                await ReviewerRulesUtilities.UpdateCIM(this);
                ReviewerRulesUtilities.ExecuteDuplicateUIUpdate();
                NotifyPropertyChanged("IsRuleValid");
            }
            // This is not an else, so ParticipatingLayers can take the write-back branch and then
            // this one. The option and evaluation-type setters called by UpdateEvaluateOption
            // raise PropertyChanged and re-enter this handler.
            if (strPropName == "ParticipatingLayers")
            {
                NotifyPropertyChanged("IsLayerSelected");
                // Update Evaluate Option
                await UpdateEvaluateOption();
            }

        }

        #endregion Event handlers and Pro related update handlers

        #region Public Properties

        /// <summary>
        /// Evaluate Z Value
        /// </summary>
        public bool EvaluateZValue
        {
            get { return _evaluateZValue; }
            set
            {
                _evaluateZValue = value;
                NotifyPropertyChanged("EvaluateZValue");
            }
        }

        /// <summary>
        /// Evaluate M Value
        /// </summary>
        public bool EvaluateMValue
        {
            get { return _evaluateMValue; }
            set
            {
                _evaluateMValue = value;
                NotifyPropertyChanged("EvaluateMValue");
            }
        }

        /// <summary>
        /// Decreasing Values Are Error
        /// </summary>
        public bool DecreasingValuesAreError
        {
            get { return _decreasingValuesAreError; }
            set
            {
                _decreasingValuesAreError = value;
                NotifyPropertyChanged("DecreasingValuesAreError");
            }
        }

        /// <summary>
        /// Increasing Values Are Error
        /// </summary>
        public bool IncreasingValueAreError
        {
            get { return _increasingValueAreError; }
            set
            {
                _increasingValueAreError = value;
                NotifyPropertyChanged("IncreasingValueAreError");
            }
        }

        /// <summary>
        /// Level Values Are Error
        /// </summary>
        public bool LevelValuesAreError
        {
            get { return _levelValuesAreError; }
            set
            {
                _levelValuesAreError = value;
                NotifyPropertyChanged("LevelValuesAreError");
            }
        }

        /// <summary>
        /// Non Monotonic Values Are Error
        /// </summary>
        public bool NonMonotonicValuesAreError
        {
            get { return _nonMonotonicValuesAreError; }
            set
            {
                _nonMonotonicValuesAreError = value;
                NotifyPropertyChanged("NonMonotonicValuesAreError");
            }
        }

        /// <summary>
        /// Monotonicity Rule Evaluation Type
        /// </summary>
        public ReviewerMonotonicityEvaluationType EvaluationType
        {
            get { return _evaluationType; }
            set
            {
                _evaluationType = value;
                NotifyPropertyChanged("EvaluationType");
            }
        }

        /// <summary>
        /// Monotonicity Direction
        /// </summary>
        public ReviewerMonotonicityDirection MonotonicityDirection
        {
            get { return _monotonicityDirection; }
            set
            {
                _monotonicityDirection = value;
                NotifyPropertyChanged("MonotonicityDirection");
            }
        }

        /// <summary>
        /// Enable Z Option
        /// </summary>
        public bool EnableZOption
        {
            get { return _enableZOption; }
            set
            {
                _enableZOption = value;
                NotifyPropertyChanged("EnableZOption");
            }
        }

        /// <summary>
        /// Enable M Option
        /// </summary>
        public bool EnableMOption
        {
            get { return _enableMOption; }
            set
            {
                _enableMOption = value;
                NotifyPropertyChanged("EnableMOption");
            }
        }

        /// <summary>
        /// Info text for tooltip
        /// </summary>
        public override string InfoText
        {
            get { return ReviewerRulesRes.LayerSourceMonotonicityTooltip; }
        }

        /// <summary>
        /// CIM Rule Object
        /// </summary>
        public override object CIMRule
        {
            get { return _cimRule; }
        }

        /// <summary>
        /// Rule Type
        /// </summary>
        public override RevRuleType RevRuleType
        {
            get { return RevRuleType.MonotonicityCheck; }
        }
        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// Rule Resource Filter Class
        /// </summary>
        public override ReviewerRuleResourceFilter RuleResourceFilter
        {
            // Returns the filter tree assembled in the constructor; the field is never replaced
            // after construction.
            get { return _ruleResourceFilter; }
        }

        public override bool IsRuleValid
        {
            get
            {
                // If participating layer is not selected, the GP Tool fails. So we need to validate this too
                if (ParticipatingLayers == null || ParticipatingLayers.Count() == 0)
                {
                    return false;
                }

                // Example: with layers set and EvaluationType Z, leaving
                // NonMonotonicValuesAreError and LevelValuesAreError false with direction
                // Undefined gives false, and turning LevelValuesAreError on gives true. An
                // Undefined evaluation type fails in every case, and the decreasing and increasing
                // flags take no part in this check.
                if ((NonMonotonicValuesAreError == false && LevelValuesAreError == false && MonotonicityDirection == ReviewerMonotonicityDirection.Undefined) || EvaluationType == ReviewerMonotonicityEvaluationType.Undefined)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion Private Properties

        #region Public Methods

        /// <summary>
        /// CompareTo Method
        /// </summary>
        /// <param name="other">Monotonicity Object</param>
        /// <returns>Integer</returns>
        public override int CompareTo(object other)
        {
            // Returns 0 only for another MonotonicityRuleVM whose compared fields are equal and
            // whose layers CompareParticipatingLayers reports as 0; every other case gives 1,
            // never a negative value.
            if (!(other is MonotonicityRuleVM))
            {
                return 1;
            }
            // RuleID is not compared, which lets IsDuplicate and ShowDuplicateSelection match
            // copies under different IDs; MonotonicityDirection, EvaluateZValue and EvaluateMValue
            // are not compared either. String fields use ordinal equality, and two nulls count as
            // equal.
            if (this.Title == (other as MonotonicityRuleVM).Title &&
               this.Notes == (other as MonotonicityRuleVM).Notes &&
               this.Severity == (other as MonotonicityRuleVM).Severity &&
               this.Tags == (other as MonotonicityRuleVM).Tags &&
               this.DecreasingValuesAreError == (other as MonotonicityRuleVM).DecreasingValuesAreError &&
               this.EvaluationType == (other as MonotonicityRuleVM).EvaluationType &&
               this.IncreasingValueAreError == (other as MonotonicityRuleVM).IncreasingValueAreError &&
               this.LevelValuesAreError == (other as MonotonicityRuleVM).LevelValuesAreError &&
               this.NonMonotonicValuesAreError == (other as MonotonicityRuleVM).NonMonotonicValuesAreError &&
               this.RuleDefinitionExpression == (other as MonotonicityRuleVM).RuleDefinitionExpression)
            {
                return ReviewerRulesUtilities.CompareParticipatingLayers(this.ParticipatingLayers, (other as MonotonicityRuleVM).ParticipatingLayers);
            }
            return 1;

        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Check whether Monotonic Rule supports M and Z Aware layer
        /// </summary>
        internal async System.Threading.Tasks.Task UpdateEvaluateOption()
        {
            try
            {
                // With no layers, both options are enabled again and the evaluation type is reset,
                // which also makes IsRuleValid false.
                if (this.ParticipatingLayers == null || this.ParticipatingLayers.Count() < 1)
                {
                    EvaluationType = ReviewerMonotonicityEvaluationType.Undefined;
                    EnableMOption = true;
                    EnableZOption = true;
                    return;
                }

                bool onlyZFound = false;
                bool ZMAwareType = false;
                //Check Z only
                foreach (var layer in ParticipatingLayers)
                {
                    // The first pass stops at the first Z-only layer, disabling the M option and
                    // choosing Z; ZM-aware layers seen before that point set ZMAwareType.
                    LayerAwareType type = await ReviewerRulesUtilities.GetLayerAwareType(layer);
                    if (type == LayerAwareType.ZAwareOnly)
                    {
                        EnableMOption = false;
                        EvaluationType = ReviewerMonotonicityEvaluationType.Z;
                        onlyZFound = true;
                        break;
                    }
                    else if (type == LayerAwareType.ZMAware)
                    {
                        ZMAwareType = true;
                    }
                }

                // Restores the M option that an earlier run may have disabled, when no Z-only
                // layer is present now.
                if (!onlyZFound)
                {
                    EnableMOption = true;
                }

                bool onlyMFound = false;
                //Check M only
                foreach (var layer in ParticipatingLayers)
                {
                    // The second pass asks GetLayerAwareType again for each layer and mirrors the
                    // first pass for M-only layers. So with both kinds present, M overwrites the Z
                    // choice and both options end disabled.
                    LayerAwareType type = await ReviewerRulesUtilities.GetLayerAwareType(layer);
                    if (type == LayerAwareType.MAwareOnly)
                    {
                        EnableZOption = false;
                        EvaluationType = ReviewerMonotonicityEvaluationType.M;
                        onlyMFound = true;
                        break;
                    }
                    else if (type == LayerAwareType.ZMAware)
                    {
                        ZMAwareType = true;
                    }
                }

                if (!onlyMFound)
                {
                    EnableZOption = true;
                }

                // Traces: [ZMAware, ZAwareOnly] keeps Z with the Z option enabled, while
                // [ZAwareOnly, MAwareOnly] finds both kinds, so the type becomes Undefined. Layers
                // of none of these kinds also give Undefined. If the only aware layers are
                // ZM-aware, the previous evaluation type is kept.
                if ((!onlyMFound && !onlyZFound && !ZMAwareType) || (onlyMFound && onlyZFound == true))
                {
                    EvaluationType = ReviewerMonotonicityEvaluationType.Undefined;
                }

            }
            catch (Exception ex)
            {
                // A failure in any awaited lookup is only traced; the options and evaluation type
                // keep whatever was set before the exception.
                System.Diagnostics.Trace.WriteLine("--------> DataReviewer : UpdateMonotonicityEvaluateOption method failed. Error : " + ex.Message);
            }

        }

        #endregion Private Methods
    }
    #endregion MonotonicityRuleVM
}
