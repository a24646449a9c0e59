/*
 * Holds the state of the create-topology wizard and writes most of its editable values through to
 * the shared TopologyModel instance, raising a change notification only when a value actually
 * differs. InitializeAsync must run first: it takes the single selected item, loads that feature
 * dataset into the model, subscribes to each feature class's check state and records whether the
 * name is unique. Check changes keep a running count that drives HasFeatureClass, the shared
 * object ID type and which classes may still be checked. On finish, CommitAsyncInternal hands the
 * item to the model and then resets it, while Uninitialize resets it without committing.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ArcGIS.Desktop.Core;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateTopology
{
    /// <summary>
    /// Wizard pages reach this object through TopologyWizardPageBase.WizardContent, so every page
    /// reads and writes the same instance.
    /// </summary>
    internal class TopologyWizardData : ViewModelBase
    {
        #region Private Fields

        private string _statusMessage;
        /// <summary>
        /// Every write-through property below changes this shared instance, so values persist until
        /// TopologyModel.Reset is called.
        /// </summary>
        private TopologyModel _topologyModel;
        /// <summary>
        /// Updated only by WrapperOnPropertyChanged and never recounted from CheckedFeatureClasses,
        /// so it counts just the check changes made after InitializeAsync subscribes.
        /// </summary>
        private int _numCheckedFeatureClasses;
        /// <summary>
        /// Object ID type shared by the checked classes, or PropertyPagesRes.ValueNone while none
        /// are checked.
        /// </summary>
        private string _objectIDType;

        #endregion Private Fields

        #region Contructors

        public TopologyWizardData()
        {
            _topologyModel = TopologyModel.Instance;
            
            TopologyModel.AddRef();
            
            _numCheckedFeatureClasses = 0;
            _objectIDType = PropertyPagesRes.ValueNone;
        }

        #endregion Contructors

        #region Public properties

        public Item ProjectItem { get; set; }

        /// <summary>
        /// False when no manager is set; InitializeAsync refuses to run unless this is true.
        /// </summary>
        public bool IsSingleProjectItem
        {
            get
            {
                if(ProjectItemManager == null)
                    return false;

                return ProjectItemManager.ProjectItems.Count == 1;
            }
        }

        public bool IsProjectItemSelected
        {
            get
            {
                if(ProjectItemManager == null)
                    return false;

                return ProjectItemManager.ProjectItems.Count > 0;
            }
        }

        public ProjectItemManager ProjectItemManager { get; set; }

        public string FeatureDatasetTypeID { get; set; }

        public string StatusMessage
        {
            get { return _statusMessage; }
            set { SetProperty(ref _statusMessage, value, () => StatusMessage); }
        }

        public bool IsLoading { get; set; }

        public bool IsRegisteredAsVersioned { get; set; }

        /// <summary>
        /// The module sets this in an object initializer, which runs after the constructor has
        /// obtained the model, so the default name lands in the shared model.
        /// </summary>
        public string TopologyName
        {
            get { return _topologyModel.CurrentName; }
            set
            {
                if(_topologyModel.CurrentName != value)
                {
                    _topologyModel.CurrentName = value;
                    NotifyPropertyChanged("TopologyName");
                }
            }
        }

        public string XYTolerance
        {
            get { return _topologyModel.CurrentXYClusterTolerance; }
            set
            {
                if(_topologyModel.CurrentXYClusterTolerance != value)
                {
                    _topologyModel.CurrentXYClusterTolerance = value;
                    NotifyPropertyChanged("XYTolerance");
                }
            }
        }

        public string XYUnit
        {
            get { return _topologyModel.XYUnit; }
            set
            {
                if(_topologyModel.XYUnit != value)
                {
                    _topologyModel.XYUnit = value;
                    NotifyPropertyChanged("XYUnit");
                }
            }
        }

        public bool IsZAware
        {
            get { return _topologyModel.IsZAware; }
            set
            {
                if(_topologyModel.IsZAware != value)
                {
                    _topologyModel.IsZAware = value;
                    NotifyPropertyChanged("IsZAware");
                }
            }
        }

        public string ZTolerance
        {
            get { return _topologyModel.CurrentZClusterTolerance; }
            set
            {
                if(_topologyModel.CurrentZClusterTolerance != value)
                {
                    _topologyModel.CurrentZClusterTolerance = value;
                    NotifyPropertyChanged("ZTolerance");
                }
            }
        }

        public string ZUnit
        {
            get { return _topologyModel.ZUnit; }
            set
            {
                if(_topologyModel.ZUnit != value)
                {
                    _topologyModel.ZUnit = value;
                    NotifyPropertyChanged("ZUnit");
                }
            }
        }

        /// <summary>
        /// The model owns this collection; its elements are CheckWrapper items, which
        /// InitializeAsync subscribes to.
        /// </summary>
        public CheckableObservableCollection<TopologyFeatureClassViewModel> FeatureClasses
        {
            get { return _topologyModel.FeatureClasses; }
        }

        public ObservableCollection<TopologyFeatureClassViewModel> CheckedFeatureClasses
        {
            get { return FeatureClasses.CheckedItems; }
        }

        /// <summary>
        /// Kept as a string; the check handler copies it into a feature class only when it parses
        /// as an int.
        /// </summary>
        public string NumXYRanks
        {
            get { return _topologyModel.NumXYRanks; }
            set
            {
                if(_topologyModel.NumXYRanks != value)
                {
                    _topologyModel.NumXYRanks = value;
                    NotifyPropertyChanged("NumXYRanks");
                }
            }
        }

        public string NumZRanks
        {
            get { return _topologyModel.NumZRanks; }
            set
            {
                if(_topologyModel.NumZRanks != value)
                {
                    _topologyModel.NumZRanks = value;
                    NotifyPropertyChanged("NumZRanks");
                }
            }
        }

        public string ObjectIDType
        {
            get { return _objectIDType; }
            set { SetProperty(ref _objectIDType, value, "ObjectIDType"); }
        }

        public ObservableCollection<TopologyRuleViewModel> Rules
        {
            get { return _topologyModel.Rules; }
        }

        /// <summary>
        /// Rebuilt on every get. As a side effect it clears and refills InvalidRules, so read this
        /// before InvalidRules. A rule with no first class, no rule type, or an empty class or rule
        /// name goes into neither list.
        /// </summary>
        public ObservableCollection<TopologyRuleViewModel> ValidRules
        {
            get
            {
                ObservableCollection<TopologyRuleViewModel> validRules = new ObservableCollection<TopologyRuleViewModel>();

                InvalidRules.Clear();

                if(Rules != null)
                {
                    foreach(TopologyRuleViewModel rule in Rules)
                    {
                        TopologyFeatureClassViewModel fc1 = rule.FeatureClass1;
                        TopologyFeatureClassViewModel fc2 = rule.FeatureClass2;
                        var ruleType = rule.SelectedRuleType;

                        if(fc1 != null && ruleType != null)
                        {
                            string fc1Name = fc1.FeatureClassName;
                            string ruleName = ruleType.Value.Value;

                            if(fc1Name != null && ruleName != null && fc1Name.Length > 0 && ruleName.Length > 0)
                            {
                                if(CheckedFeatureClasses.Contains(fc1))
                                {
                                    // A rule is valid when its first class is checked and either
                                    // it has no second class and needs no destination classes, or
                                    // its second class is checked. For example, if the second
                                    // class is null but HasDestinationFeatureClasses is true,
                                    // Contains(null) is false unless a null is checked, so the
                                    // rule is invalid.
                                    if((fc2 == null && !rule.HasDestinationFeatureClasses) || CheckedFeatureClasses.Contains(fc2))
                                    {
                                        validRules.Add(rule);
                                        continue;
                                    }
                                }

                                InvalidRules.Add(rule);
                            }
                        }
                    }
                }

                return validRules;
            }
        }

        /// <summary>
        /// Filled only as a side effect of reading ValidRules.
        /// </summary>
        public ObservableCollection<TopologyRuleViewModel> InvalidRules { get; set; } = new ObservableCollection<TopologyRuleViewModel>();

        /// <summary>
        /// Notified only when the count moves between 0 and 1, which is the only time this result
        /// changes.
        /// </summary>
        public bool HasFeatureClass
        {
            get { return _numCheckedFeatureClasses > 0; }
        }

        /// <summary>
        /// Set once during InitializeAsync; it is not recomputed when TopologyName changes, so call
        /// IsNameUnique for a fresh answer.
        /// </summary>
        internal bool IsTopologyNameUnique { get; set; }
        
        #endregion Public properties

        #region Public Methods

        /// <summary>
        /// Returns false without loading when there is not exactly one selected item, or when that
        /// item is null. Otherwise it returns the model's load result, but it subscribes and checks
        /// name uniqueness even when the load fails.
        /// </summary>
        internal async Task<bool> InitializeAsync()
        {
            if(ProjectItemManager == null || !IsSingleProjectItem)
            {
                Trace.WriteLine("--------> CreateTopologyWizard : Initialize failed, select one item only");

                return false;
            }

            if(ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
            {
                Trace.WriteLine("--------> CreateTopologyWizard : Initialize failed, nothing is selected");

                return false;
            }

            // Replaces any ProjectItem the caller set with the manager's first item.
            ProjectItem = ProjectItemManager.ProjectItems[0];

            if(ProjectItem == null)
            {
                Trace.WriteLine("--------> CreateTopologyWizard : Initialize failed, selected item is null");

                return false;
            }

            // IsLoading raises no change notification, so bindings do not see these two
            // assignments.
            IsLoading = true;

            bool success = await _topologyModel.InitializeFromFeatureDatasetAsync(ProjectItem.ItemInfoValue);

            IsLoading = false;

            // Subscribing after the load means classes already checked at this point are not
            // counted.
            foreach(CheckWrapper<TopologyFeatureClassViewModel> wrapper in FeatureClasses)
            {
                wrapper.PropertyChanged += WrapperOnPropertyChanged;
            }

            //retrieve the unique constraint and validate the name
            IsTopologyNameUnique = await _topologyModel.IsNameUniqueFromChildrenAsync(ProjectItem.ItemInfoValue);

            // The collections belong to the model and are replaced during loading, so bindings are
            // told to read them again.
            NotifyPropertyChanged("FeatureClasses");
            NotifyPropertyChanged("CheckedFeatureClasses");
            NotifyPropertyChanged("Rules");

            return success;
        }
        
        internal async Task CommitAsyncInternal()
        {
            await CommitCreateTopologyAsync();
        }

        /// <summary>
        /// Resets the shared model without committing; this is the cancel path.
        /// </summary>
        internal void Uninitialize()
        {
            TopologyModel.Reset();
        }
        
        /// <summary>
        /// Requires ProjectItem, so call it only after InitializeAsync has set it.
        /// </summary>
        internal async Task<bool> IsNameUnique()
        {
            //retrieve the unique constraint and validate the name
            return await _topologyModel.IsNameUniqueFromChildrenAsync(ProjectItem.ItemInfoValue);
        }

        #endregion Public Methods

        #region private Helpers

        #region Observers

        private void WrapperOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "IsChecked")
            {
                if(sender is CheckWrapper<TopologyFeatureClassViewModel> wrapper)
                {
                    TopologyFeatureClassViewModel fc = wrapper.Value;
                    if(fc == null)
                        return;

                    // Unchecking clears the rank to null. A rank text that is not an int leaves
                    // the class's rank unchanged in both directions.
                    if(int.TryParse(NumXYRanks, out int result))
                        fc.XYRank = (wrapper.IsChecked) ? NumXYRanks : null;

                    // The Z rank is touched only when the model is Z-aware.
                    if(_topologyModel.IsZAware && int.TryParse(NumZRanks, out result))
                        fc.ZRank = (wrapper.IsChecked) ? NumZRanks : null;

                    // Enable ObjectID
                    if(wrapper.IsChecked)
                    {
                        // The first checked class fixes the object ID type. With classes A and B
                        // of type X and class C of type Y, checking A leaves only A and B
                        // checkable.
                        if(++_numCheckedFeatureClasses == 1)
                        {
                            foreach(CheckWrapper<TopologyFeatureClassViewModel> innerWrapper in FeatureClasses)
                            {
                                innerWrapper.CanCheck = innerWrapper.Value.ObjectIDType.Equals(fc.ObjectIDType);
                            }

                            ObjectIDType = fc.ObjectIDType;

                            NotifyPropertyChanged("HasFeatureClass");
                        }
                    }
                    else
                    {
                        // When the last class is unchecked, every class becomes checkable again
                        // and the type returns to the none value.
                        if(--_numCheckedFeatureClasses == 0)
                        {
                            foreach(CheckWrapper<TopologyFeatureClassViewModel> innerWrapper in FeatureClasses)
                            {
                                innerWrapper.CanCheck = true;
                            }

                            ObjectIDType = PropertyPagesRes.ValueNone;

                            NotifyPropertyChanged("HasFeatureClass");
                        }
                    }
                }
            }
        }

        #endregion Observers

        #region Commit

        /// <summary>
        /// The model receives the item's info and path, a null argument and the progress message.
        /// Reset runs only after the commit completes, so an exception skips it.
        /// </summary>
        private async Task CommitCreateTopologyAsync()
        {
            await _topologyModel.CommitAsyncInternal(ProjectItem.ItemInfoValue, ProjectItem.Path, null, WizardsRes.Progressor_CreatingTopology);

            TopologyModel.Reset();
        }
        #endregion Commit

        #endregion private Helpers
    }
}
