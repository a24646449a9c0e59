using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    #region BaseReviewerValidationRuleVM
    /// <summary>
    /// Shared view model state for independent rules: tags, selection, map layers and duplicate
    /// detection against the active rules pane.
    /// </summary>
    internal abstract class BaseReviewerValidationRuleVM : BaseReviewerIndependentValidationRule, IReviewerValidationRuleVM
    {
        #region Private Variables

        private RuleSource _eRuleSource;
        private ObservableCollection<string> _ruleTags;
        private ObservableCollection<ReviewerMapMemberExtension> _mapLayers = new ObservableCollection<ReviewerMapMemberExtension>();
        /// <summary>
        /// Not used by this class; derived types return their own filter through
        /// RuleResourceFilter.
        /// </summary>
        private ReviewerRuleResourceFilter _ruleResourceFilter = new AllTrueRuleFilter();
        private bool _isRuleSelected;
        #endregion Private Variables

        #region Public Properties

        /// <summary>
        /// CIM Rule Object
        /// </summary>
        public abstract object CIMRule { get; }

        /// <summary>
        /// Rule Type
        /// </summary>
        public abstract RevRuleType RevRuleType { get; }

        /// <summary>
        /// Whether the rule properties are valid
        /// </summary>
        public abstract bool IsRuleValid { get; }

        /// <summary>
        /// Rule Resource Filter Class
        /// </summary>
        public abstract ReviewerRuleResourceFilter RuleResourceFilter { get; }

        /// <summary>
        /// Batch job primary resource
        /// </summary>
        public string BatchJobPrimaryResource { get; set; }

        public bool IsRuleSelected
        {

            get { return _isRuleSelected; }
            set
            {
                _isRuleSelected = value;
                NotifyPropertyChanged("IsRuleSelected");
            }
        }

        /// <summary>
        /// The getter merges Tags into the collection on every read, adding only missing entries;
        /// tags removed from Tags stay in the collection.
        /// </summary>
        public ObservableCollection<string> RuleTags
        {
            get
            {
                if (_ruleTags == null)
                {
                    _ruleTags = new ObservableCollection<string>();
                    // The handler is attached only to a collection created here; a collection
                    // assigned through the setter does not write back to Tags.
                    _ruleTags.CollectionChanged += RuleTags_CollectionChanged;
                }
                if (!String.IsNullOrEmpty(Tags))
                {
                    // Tags are stored as one string with "@#$@#$" between them; empty pieces are
                    // dropped, so the trailing separator adds no blank tag.
                    string[] tags = Tags.Split(new String[] { "@#$@#$" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var tag in tags)
                    {
                        if (!_ruleTags.Contains(tag))
                            _ruleTags.Add(tag);
                    }
                }
                return _ruleTags;
            }

            set { _ruleTags = value; NotifyPropertyChanged("RuleTags"); }

        }

        #endregion Public Properties

        #region Public Functions
        /// <summary>
        /// Compare rule objects ( also performing deep string properties comparison)
        /// </summary>
        public abstract int CompareTo(object other);

        /// <summary>
        /// Info text for tooltip
        /// </summary>
        public abstract string InfoText { get; }
        #endregion Public Functions

        #region Public Properties
        public RuleSource RuleSource
        {
            get { return _eRuleSource; }
            set { _eRuleSource = value; NotifyPropertyChanged("RuleSource"); }
        }

        /// <summary>
        /// True when MapLayers is null or has any checked layer; false only when there is a list
        /// and nothing in it is checked.
        /// </summary>
        public bool IsLayerSelected
        {
            get
            {
                var lst = MapLayers;
                if (lst?.Where(x => x.IsChecked).Count() == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// 1. Check if there is any duplicate rule in the view
        /// </summary>
        public bool ShowDuplicateSelection
        {
            // True only when another rule is selected in the pane, has a different RuleID, and
            // compares equal to this one.
            get
            {
                ReviewerRulesPaneViewModel revPane = ReviewerRulesUtilities.GetCurrentActiveRulesPane();

                if (revPane == null)
                {
                    return false;
                }

                if (revPane != null && revPane.SelectedRuleItem != null && revPane.SelectedRuleItem is IReviewerValidationRuleVM &&
                    ((IReviewerValidationRuleVM)revPane.SelectedRuleItem).IsRuleSelected && RuleID != revPane.SelectedRuleItem.RuleID &&
                    CompareTo(revPane.SelectedRuleItem) == 0)
                {
                    return true;
                }

                return false;
            }
        }

        public ObservableCollection<ReviewerMapMemberExtension> MapLayers
        {
            get
            {
                return _mapLayers;
            }
        }

        /// <summary>
        /// 1. Check if there is any duplicate rule in the view .
        /// We need to check all rules including the ones not available in LAYOUT view
        /// layout.ReviewerRules is only updated during Publish and Open of Layout
        /// </summary>
        public bool IsDuplicate
        {
            // Returns false if this rule is not in the pane's list at all, so rules being edited
            // elsewhere are not flagged.
            get
            {
                bool isDuplicate = false;
                ReviewerRulesPaneViewModel revPane = ReviewerRulesUtilities.GetCurrentActiveRulesPane();

                if (revPane != null && revPane.ReviewerRules != null && revPane.ReviewerRules.Count() > 0)
                {
                    if (revPane.ReviewerRules.Where(x => x.RuleID == RuleID).Count() < 1)
                    {
                        return false;
                    }
                    foreach (var item in revPane.ReviewerRules)
                    {
                        // The RuleID check stops a rule from matching itself.
                        if (RuleID != item.RuleID && CompareTo(item) == 0)
                        {
                            return true;
                        }
                    }
                }
                return isDuplicate;
            }
        }

        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Initialize supported layer objects
        /// </summary>
        public async System.Threading.Tasks.Task InitSupportedLayer(Map parentMap)
        {
            // The list is cleared only after the await, so the old layers stay shown while the new
            // ones load.
            var valuesCollection = await ReviewerRulesUtilities.GetMapMembers(parentMap, this, reviewerLayerResourceType.primary);

            MapLayers.Clear();
            if (valuesCollection != null)
            {
                foreach (var item in valuesCollection)
                {
                    MapLayers.Add(item);
                }
            }
        }

        /// <summary>
        /// Check for duplicate rules and update the duplicate flag
        /// </summary>
        public void CheckDuplicate()
        {
            // Raises a change notice so bindings reread IsDuplicate; nothing is stored.
            NotifyPropertyChanged("IsDuplicate");
        }

        /// <summary>
        /// Trigger duplicate rule to update the selection flag
        /// </summary>
        public void ExecuteDuplicateSelection()
        {
            NotifyPropertyChanged("ShowDuplicateSelection");
        }

        #endregion Public Methods

        #region Event handlers and Pro related update handlers

        /// <summary>
        /// Rebuilds Tags from the collection. Example: ["a","b"] becomes "a@#$@#$b@#$@#$"; Trim
        /// only strips whitespace, not the separator.
        /// </summary>
        private void RuleTags_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            _ruleTags = sender as ObservableCollection<string>;
            if (_ruleTags != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var item in _ruleTags)
                {
                    sb.Append(item + "@#$@#$");
                }
                Tags = sb.ToString().Trim();
            }
        }

        #endregion Event handlers and Pro related update handlers
    }

    /// <summary>
    /// BaseReviewer Depend Validation Rule ViewModel
    /// </summary>
    internal abstract class BaseReviewerDependentValidationRuleVM : BaseReviewerDependentValidationRule, IReviewerDependentValidationRuleVM
    {
        #region Private Variables

        private RuleSource _eRuleSource;
        private ObservableCollection<string> _ruleTags;
        private ObservableCollection<ReviewerMapMemberExtension> _mapLayers = new ObservableCollection<ReviewerMapMemberExtension>();
        private ReviewerRuleResourceFilter _ruleResourceFilter = new AllTrueRuleFilter();
        private bool _isRuleSelected;
        #endregion Private Variables

        #region Public Properties

        /// <summary>
        /// CIM Rule Object
        /// </summary>
        public abstract Object CIMRule { get; }

        /// <summary>
        /// Rule Type
        /// </summary>
        public abstract RevRuleType RevRuleType { get; }

        /// <summary>
        /// Whether the rule properties are valid
        /// </summary>
        public abstract bool IsRuleValid { get; }

        /// <summary>
        /// Primary Resource Rule Resource Filter Class
        /// </summary>
        public abstract ReviewerRuleResourceFilter RuleResourceFilter { get; }

        /// <summary>
        /// Secondary Resource Rule Resource Filter Class
        /// </summary>
        public abstract ReviewerRuleResourceFilter SecondaryResourceFilter { get; }

        /// <summary>
        /// Batch job primary resource
        /// </summary>
        public string BatchJobPrimaryResource { get; set; }

        public bool IsRuleSelected
        {

            get { return _isRuleSelected; }
            set
            {
                _isRuleSelected = value;
                NotifyPropertyChanged("IsRuleSelected");
            }
        }

        public ObservableCollection<string> RuleTags
        {
            get
            {
                if (_ruleTags == null)
                {
                    _ruleTags = new ObservableCollection<string>();
                    _ruleTags.CollectionChanged += RuleTags_CollectionChanged;
                }
                if (!String.IsNullOrEmpty(Tags))
                {
                    string[] tags = Tags.Split(new String[] { "@#$@#$" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var tag in tags)
                    {
                        if (!_ruleTags.Contains(tag))
                            _ruleTags.Add(tag);
                    }
                }
              
                return _ruleTags;
            }

            set { _ruleTags = value; NotifyPropertyChanged("RuleTags"); }

        }

        #endregion Public Properties

        #region Public Functions
        /// <summary>
        /// Compare rule objects ( also performing deep string properties comparison)
        /// </summary>
        public abstract int CompareTo(object other);

        /// <summary>
        /// Initialize supported layer objects
        /// </summary>
        public abstract System.Threading.Tasks.Task InitSupportedLayer(Map parentMap);

        /// <summary>
        /// Whether to filter Secondary Resources List
        /// </summary>

        public abstract bool FilterSecondaryResourcesList { get; set; }

        /// <summary>
        /// Selected Seconday Map Layer  
        /// </summary>
        public abstract ReviewerMapMemberExtension SelectedSecondaryLayer { get; set; }

        /// <summary>
        /// List of supported Secondary map Layers
        /// </summary>
        public abstract System.Collections.ObjectModel.ObservableCollection<ReviewerMapMemberExtension> SecondaryMapLayers { get; set; }
        /// <summary>
        /// Secondary Layer Info text caption for topicture
        /// </summary>
        public abstract string SecondaryLayerInfoTextHeader
        {
            get;
        }
        /// <summary>
        /// Secondary Layer Info text for tooltip info picture
        /// </summary>
        public abstract string SecondaryLayerInfoText
        {
            get;
        }

        /// <summary>
        /// Info text for Primary Resource tooltip
        /// </summary>
        public abstract string InfoText { get; }
        #endregion Public Functions

        #region Public Properties
        public RuleSource RuleSource
        {
            get { return _eRuleSource; }
            set { _eRuleSource = value; NotifyPropertyChanged("RuleSource"); }
        }

        public bool IsLayerSelected
        {
            get
            {
                var lst = MapLayers;
                // Same rule as the independent version: a null MapLayers counts as selected.
                if (lst?.Where(x => x.IsChecked).Count() == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// 1. Check if there is any duplicate rule in the view
        /// </summary>
        public bool ShowDuplicateSelection
        {
            get
            {
                ReviewerRulesPaneViewModel revPane = ReviewerRulesUtilities.GetCurrentActiveRulesPane();

                if (revPane == null)
                {
                    return false;
                }

                // Only selections that implement IReviewerValidationRuleVM are matched, so another
                // dependent rule selected in the pane never shows as duplicate here.
                if (revPane != null && revPane.SelectedRuleItem != null && revPane.SelectedRuleItem is IReviewerValidationRuleVM &&
                    ((IReviewerValidationRuleVM)revPane.SelectedRuleItem).IsRuleSelected && RuleID != revPane.SelectedRuleItem.RuleID && CompareTo(revPane.SelectedRuleItem) == 0)
                {
                    return true;
                }

                return false;
            }
        }

        public ObservableCollection<ReviewerMapMemberExtension> MapLayers
        {
            get
            {
                return _mapLayers;
            }
        }

        /// <summary>
        /// 1. Check if there is any duplicate rule in the view .
        /// We need to check all rules including the ones not available in LAYOUT view
        /// layout.ReviewerRules is only updated during Publish and Open of Layout
        /// </summary>
        public bool IsDuplicate
        {
            get
            {
                bool isDuplicate = false;
                ReviewerRulesPaneViewModel revPane = ReviewerRulesUtilities.GetCurrentActiveRulesPane();

                if (revPane != null && revPane.ReviewerRules != null && revPane.ReviewerRules.Count() > 0)
                {
                    if (revPane.ReviewerRules.Where(x => x.RuleID == RuleID).Count() < 1)
                    {
                        return false;
                    }
                    foreach (var item in revPane.ReviewerRules)
                    {
                        if (RuleID != item.RuleID && CompareTo(item) == 0)
                        {
                            return true;
                        }
                    }
                }
                return isDuplicate;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Check for duplicate rules and update the duplicate flag
        /// </summary>
        public void CheckDuplicate()
        {
            NotifyPropertyChanged("IsDuplicate");
        }

        /// <summary>
        /// Trigger duplicate rule to update the selection flag
        /// </summary>
        public void ExecuteDuplicateSelection()
        {
            NotifyPropertyChanged("ShowDuplicateSelection");
        }

        #endregion Public Methods

        #region Event handlers and Pro related update handlers

        private void RuleTags_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            _ruleTags = sender as ObservableCollection<string>;
            if (_ruleTags != null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var item in _ruleTags)
                {
                    sb.Append(item + "@#$@#$");
                }
                Tags = sb.ToString().Trim();
            }
        }

        #endregion Event handlers and Pro related update handlers

    }
    #endregion BaseReviewerValidationRuleVM
}
