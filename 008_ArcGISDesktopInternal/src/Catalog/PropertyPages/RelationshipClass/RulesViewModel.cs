/*
 * Reads a relationship class's rules from a native property set into rule view models, keeps them
 * sorted for display, and on apply turns the user's edits into geoprocessing operations.
 * InitializeAsync fetches the property set for the selected item, LoadRules fills and sorts Rules,
 * and a PropertyChanged handler on each rule marks the page modified. On commit,
 * CommitAsyncInternal sorts modified rules into remove, remove-all and add lists.
 * GetEditOperations turns these lists into operations in that order, and the handler's XML runs
 * through UpdateSchema_management. The tool's returned XML is fed back so rules can report
 * per-item commit errors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.DesktopService;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using ArcGIS.Desktop.Framework;
using static ArcGIS.Desktop.Internal.Catalog.LocalResources.PropertyPagesRes;
using ArcGIS.Desktop.Internal.Catalog.Geodatabase.RelationshipRules;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.RelationshipClass {
    /// <summary>
    /// Property page view model for the rules of a single relationship class. The three
    /// pending-change collections exist only after InitializeAsync gets as far as loading rules.
    /// </summary>
    internal class RulesViewModel : ProjectItemPropertyPage {


        /// <summary>
        /// SortingOption Enum
        /// </summary>
        internal enum SortingOption {
            /// <summary>
            /// Sorts primarily by destination subtype, with origin subtype breaking ties (see
            /// OnSortingOptionChanged).
            /// </summary>
            DestinationThenOriginSubtype = 0,
            /// <summary>
            /// Sorts primarily by origin subtype, with destination subtype breaking ties; LoadRules
            /// selects this option after every load.
            /// </summary>
            OriginThenDestinationSubtype = 1
        };

        /// <summary>
        /// EditState Enum
        /// </summary>
        internal enum EditState {
            /// <summary>
            /// Of these states, commit only looks at Modified; DataSource_PropertyChanged treats
            /// Unchanged specially.
            /// </summary>
            Unchanged = 0,
            Modified = 1,
            New = 2,
            Deleted = 3
        };

        private bool _sourceIsLoaded = false;
        private ArcGIS.Desktop.Core.Item _projectItem = null;
        private SortingOption _selectedSortingOption;
        /// <summary>
        /// Null until InitializeAsync creates them after a successful load; CommitAsyncInternal
        /// adds to these three collections without checking for null, so commit needs
        /// initialization to have reached that point.
        /// </summary>
        private ObservableCollection<RelationshipRuleViewModel> _removeRelationshipRules = null;
        private ObservableCollection<RelationshipRuleViewModel> _removeAllRelationshipRules = null;
        private ObservableCollection<RelationshipRuleViewModel> _addRelationshipRules = null;
        /// <summary>
        /// Starts as an empty collection, so Rules can be enumerated before any load.
        /// </summary>
        private ObservableCollection<RelationshipRuleViewModel> _rules = new ObservableCollection<RelationshipRuleViewModel>();

        #region Constructors

        public RulesViewModel() { }

        #endregion

        #region Destructor
        ~RulesViewModel() { }
        #endregion

        #region Properties

        public bool SourceIsLoaded {
            get { return _sourceIsLoaded; }
            set { this.SetProperty(ref _sourceIsLoaded, value, () => SourceIsLoaded); }
        }

        /// <summary>
        /// Dictionary for the different options for sorting rules
        /// </summary>
        public Dictionary<SortingOption, string> SortingOptions {
            // A new dictionary is built on every read, pairing each sorting option with its
            // localized display text.
            get {
                return new Dictionary<SortingOption, string> {
                        { SortingOption.DestinationThenOriginSubtype, ArcGIS.Desktop.Internal.Catalog.Properties.Resources.DestinationThenOriginSubtype },
                        { SortingOption.OriginThenDestinationSubtype, ArcGIS.Desktop.Internal.Catalog.Properties.Resources.OriginThenDestinationSubtype }
                    };
            }
        }

        /// <summary>
        /// Keep track of the selected sorting option from dropdown, apply changes.
        /// </summary>
        public SortingOption SelectedSortingOption {
            get { return _selectedSortingOption; }
            set {
                // Re-sorting happens only when SetProperty reports that the value changed, so
                // picking the option already selected leaves the order as it is.
                if (SetProperty(ref _selectedSortingOption, value, () => SelectedSortingOption)) {
                    OnSortingOptionChanged();
                }
            }
        }

        public ObservableCollection<RelationshipRuleViewModel> Rules {
            get { return _rules; }
            // Replacing the collection raises a change notification but attaches no item handlers;
            // InitializeAsync subscribes to each rule separately.
            set { SetProperty(ref _rules, value, () => Rules); }
        }

        /// <summary>
        /// Plain setter with no change notification; these three lists only gather pending edits
        /// for commit.
        /// </summary>
        public ObservableCollection<RelationshipRuleViewModel> RemoveRelationshipRules {
            get { return _removeRelationshipRules; }
            set { _removeRelationshipRules = value; }
        }

        public ObservableCollection<RelationshipRuleViewModel> RemoveAllRelationshipRules {
            get { return _removeAllRelationshipRules; }
            set { _removeAllRelationshipRules = value; }
        }

        public ObservableCollection<RelationshipRuleViewModel> AddRelationshipRules {
            get { return _addRelationshipRules; }
            set { _addRelationshipRules = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initialize the relationship rules
        /// </summary>
        /// <param name="propertySet"></param>
        internal void LoadRules(INativePropertySet propertySet) {
            // Assigning Rules does not sort; the next line does. The field defaults to
            // DestinationThenOriginSubtype (0), so on the first load, setting option 1 changes the
            // value and triggers the sort. A later load with option 1 still selected would leave
            // the new rules unsorted.
            Rules = GetRules(propertySet);
            SelectedSortingOption = SortingOption.OriginThenDestinationSubtype;
        }

        /// <summary>
        /// Returns the live collection, not a copy, so callers see later sorts and edits.
        /// </summary>
        internal ObservableCollection<RelationshipRuleViewModel> GetRules() {
            return Rules;
        }

        /// <summary>
        /// Format and return object properties from INativePropertySet into ObservableCollection of RelationshipRuleViewModels
        /// </summary>
        /// <param name="propertySet"></param>
        /// <returns></returns>
        internal ObservableCollection<RelationshipRuleViewModel> GetRules(INativePropertySet propertySet) {
            // A null property set yields null rather than an empty collection; InitializeAsync
            // checks for null before calling LoadRules.
            if (propertySet == null)
                return null;

            ObservableCollection<RelationshipRuleViewModel> rules = new ObservableCollection<RelationshipRuleViewModel>();
            // Entries are read by index. Only entries with a non-empty key whose value is itself a
            // property set become rules; every other entry is skipped silently.
            for (int i = 0; i < propertySet.Count(); i++) {
                string key = string.Empty;
                object objValue;
                propertySet.GetKeyValue(i, out key, out objValue);
                if (!string.IsNullOrEmpty(key) && objValue != null) {
                    var ps = objValue as INativePropertySet;
                    if (ps != null) {
                        RelationshipRuleViewModel ruleViewModel = new RelationshipRuleViewModel();
                        // InitialLoad is set true here and false again once all properties are
                        // assigned, bracketing the fill.
                        ruleViewModel.InitialLoad = true;

                        objValue = ps.GetValue("ORIGIN_NAME");
                        if (objValue != null)
                            ruleViewModel.OriginName = Convert.ToString(objValue);

                        // A missing subtype becomes an empty string, not null, so sorting and the
                        // remove and add operations receive "".
                        objValue = ps.GetValue("ORIGIN_SUBTYPE");
                        if (objValue != null) {
                            ruleViewModel.OriginSubtype = Convert.ToString(objValue);
                        }
                        else {
                            ruleViewModel.OriginSubtype = string.Empty;
                        }

                        objValue = ps.GetValue("ORIGIN_MIN");
                        // Only boxed Int32 values are read; a value of any other type leaves the
                        // field unset. A negative count is shown as an empty string. AddRule is
                        // false for negatives other than -2: for example, -1 gives "" and false,
                        // -2 gives "" and true, and 3 gives "3" and true.
                        if (objValue != null && objValue is Int32) {
                            Int32 min = Convert.ToInt32(objValue);
                            ruleViewModel.OriginMin = (min < 0) ? string.Empty : Convert.ToString(min);
                            ruleViewModel.AddRule = (min < 0 && min != -2) ? false : true;
                        }

                        // Each of the four count blocks overwrites AddRule, so the last Int32
                        // count present decides it. If DESTINATION_MAX is present, it alone sets
                        // the final AddRule.
                        objValue = ps.GetValue("ORIGIN_MAX");
                        if (objValue != null && objValue is Int32) {
                            Int32 max = Convert.ToInt32(objValue);
                            ruleViewModel.OriginMax = (max < 0) ? string.Empty : Convert.ToString(max);
                            ruleViewModel.AddRule = (max < 0 && max != -2) ? false : true;
                        }

                        objValue = ps.GetValue("DESTINATION_NAME");
                        if (objValue != null)
                            ruleViewModel.DestinationName = Convert.ToString(objValue);

                        objValue = ps.GetValue("DESTINATION_SUBTYPE");
                        if (objValue != null) {
                            ruleViewModel.DestinationSubtype = Convert.ToString(objValue);
                        }
                        else {
                            ruleViewModel.DestinationSubtype = string.Empty;
                        }

                        objValue = ps.GetValue("DESTINATION_MIN");
                        if (objValue != null && objValue is Int32) {
                            Int32 min = Convert.ToInt32(objValue);
                            ruleViewModel.DestinationMin = (min < 0) ? string.Empty : Convert.ToString(min);
                            ruleViewModel.AddRule = (min < 0 && min != -2) ? false : true;
                        }

                        objValue = ps.GetValue("DESTINATION_MAX");
                        if (objValue != null && objValue is Int32) {
                            Int32 max = Convert.ToInt32(objValue);
                            ruleViewModel.DestinationMax = (max < 0) ? string.Empty : Convert.ToString(max);
                            ruleViewModel.AddRule = (max < 0 && max != -2) ? false : true;
                        }

                        objValue = ps.GetValue("INFO_CARDINALITY");
                        if (objValue != null)
                            ruleViewModel.Cardinality = Convert.ToString(objValue);

                        // Cleared before the rule is added to the collection; no PropertyChanged
                        // handler is attached yet at this point.
                        ruleViewModel.InitialLoad = false;

                        rules.Add(ruleViewModel);
                    }
                }
            }
            return rules;
        }

        internal void OnSortingOptionChanged() {
            switch (_selectedSortingOption) {
                case SortingOption.DestinationThenOriginSubtype:
                    // The second OrderBy re-sorts the whole list, and because LINQ's OrderBy is
                    // stable, the first key becomes the tie-breaker. For example, rules with
                    // (origin, destination) of (B,A), (A,B) and (A,A) come out as (A,A), (B,A),
                    // (A,B).
                    List<RelationshipRuleViewModel> rules1 = Rules.OrderBy(r => r.OriginSubtype).OrderBy(r => r.DestinationSubtype).ToList();
                    // The list is cleared and refilled in place so that bindings and the per-rule
                    // handlers keep pointing at the same collection instance.
                    Rules.Clear();
                    foreach (RelationshipRuleViewModel rule in rules1) {
                        Rules.Add(rule);
                    }
                    break;
                case SortingOption.OriginThenDestinationSubtype:
                    List<RelationshipRuleViewModel> rules2 = Rules.OrderBy(r => r.DestinationSubtype).OrderBy(r => r.OriginSubtype).ToList();
                    Rules.Clear();
                    foreach (RelationshipRuleViewModel rule in rules2) {
                        Rules.Add(rule);
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs a chain of guards that stop at the first failure. An early return inside the try
        /// skips the final IsEnabled assignment, but an exception caught by the outer catch still
        /// reaches it.
        /// </summary>
        protected override async Task InitializeAsync() {
            try {
                await base.InitializeAsync();

                if (!CanShowProperties)
                    return;

                // If the Layer's connection fails then the database connection is null so don't attempt to show 
                // tabs because they need a valid database connection
                if (DataConnection == null) {
                    PushErrorMessage(ArcGIS.Desktop.Internal.Catalog.Properties.Resources.Error_CannotConnectToDatabase, true);
                    return;
                }

                if ((ProjectItemManager == null) || (IsSingleProjectItem == false)) {
                    Trace.WriteLine("--------> RulesViewModel : Initialize failed, select one item only");
                    return;
                }

                // Null is valid for the current application
                if ((ProjectItemManager.ProjectItems == null) || (IsProjectItemSelected == false)) {
                    Trace.WriteLine("--------> RulesViewModel : Initialize failed, nothing is selected");
                    return;
                }

                // Only the first project item is used; IsSingleProjectItem has already been
                // checked above.
                _projectItem = ProjectItemManager.ProjectItems[0];
                if (_projectItem == null) {
                    Trace.WriteLine("--------> RulesViewModel : Initialize failed, selected item is null");
                    return;
                }

                // This logic works in conjunction with the call to Rules in AbstractTabFeatClassView
                // to control whether to display the Rules Tab in AbstractTabFeatClassView
                INativePropertySet propertySet;
                try {
                    propertySet = await ItemInfoHelper.GetRelationshipRulesPropertiesFromItemInfoAsync(ProjectItem.ItemInfoValue);
                }
                catch (Exception ex) {
                    // Hides the rules view when rules cannot be retrieved, so an empty grid is
                    // never shown; the exception is traced and not rethrown.
                    this.ShowView = false;
                    PushErrorMessage(ArcGIS.Desktop.Internal.Catalog.Properties.Resources.Exception_RetrievingRules, true);

                    System.Diagnostics.Trace.WriteLine("--- RulesViewModel : begin ---");
                    System.Diagnostics.Trace.WriteLine("--------> RulesViewModel : Initialize failed, and exception occured while retrieving rules: \n");
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    System.Diagnostics.Trace.WriteLine("--- RulesViewModel : end ---");
                    return;
                }

                if (propertySet == null) {
                    this.ShowView = false;
                    PushErrorMessage(ArcGIS.Desktop.Internal.Catalog.Properties.Resources.Error_CannotRetrieveRules, true);
                    return;
                }

                LoadRules(propertySet);
                // The pending-change lists are created only after a successful load, which makes a
                // successful initialization a precondition for CommitAsyncInternal.
                RemoveRelationshipRules = new ObservableCollection<RelationshipRuleViewModel>();
                RemoveAllRelationshipRules = new ObservableCollection<RelationshipRuleViewModel>();
                AddRelationshipRules = new ObservableCollection<RelationshipRuleViewModel>();

                IsEnabled = true;
                NotifyPropertyChanged("Rules");

                // Subscribing after LoadRules means the property assignments made while building
                // the rules do not mark the page as modified.
                foreach (var v in Rules)
                    v.PropertyChanged += DataSource_PropertyChanged;
                this.ShowView = true;
            }
            catch (Exception ex) {
                System.Diagnostics.Trace.WriteLine("--- RulesViewModel : begin ---");
                System.Diagnostics.Trace.WriteLine("--------> RulesViewModel : Initialize failed, and exception occurred while initializing: \n");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("--- RulesViewModel : end ---");
            }

            IsEnabled = true;
        }

        /// <summary>
        /// Applies the edits against the current item's info and path, then completes the base
        /// commit.
        /// </summary>
        protected override async Task CommitAsync() {
            await CommitAsyncInternal(ProjectItem.ItemInfoValue, ProjectItem.Path);
            await base.CommitAsync();
        }

        /// <summary>
        /// A caller may pass its own operation sequence handler so that these operations are
        /// batched with others, and may override the progress dialog text. HasError is reset at the
        /// start of each call.
        /// </summary>
        internal async Task CommitAsyncInternal(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv, string path, ArcGIS.Desktop.Internal.Core.Geoprocessing.IGPOperationSequenceHandler opHandler = null, string progressMessage = null) {
            HasError = false;

            #region Removes
            // Only remove rules from EditState.Modified items. Cannot apply changes using the tools if adding and removing within
            //   the same session. The code below always performs remove before add.
            int totalRuleCount = Rules.Count();
            // Counts the rules marked both for removal and as modified. If that count equals the
            // total number of rules, one null entry goes into the remove-all list instead of
            // per-rule removes. With three rules all removed and modified, 3 equals 3 and a single
            // remove-all runs. With zero rules, 0 equals 0, so the remove-all branch is taken as
            // well.
            int totalModifiedRemoveCount = 0;
            bool removeAll = false;
            foreach (RelationshipRuleViewModel rule in Rules) {
                if ((rule.AddRule == false) && (rule.EditState == EditState.Modified))
                    totalModifiedRemoveCount++;
            }

            if (totalModifiedRemoveCount == totalRuleCount) {
                RemoveAllRelationshipRules.Add(null);
                removeAll = true;
            }
            else {
                // Rules whose EditState is not Modified are skipped, whatever their AddRule value.
                foreach (RelationshipRuleViewModel rule in Rules) {
                    if ((rule.AddRule == true) && (rule.EditState == EditState.Modified))   // User wants to add rule and selected modified
                        AddRelationshipRules.Add(rule);
                    else if ((rule.AddRule == false) && (rule.EditState == EditState.Modified) && (removeAll == false)) // User wants to remove rule and selected modified
                        RemoveRelationshipRules.Add(rule);
                }
            }
            #endregion

            // A fresh handler is used when the caller supplies none.
            opHandler = opHandler ?? new GPOperationSequenceHandler();

            // Operations are queued as removes, then remove-all, then adds, so removals always
            // come before additions.
            var arr = GetEditOperations();
            if (arr != null) {
                opHandler.AddWorkflows(arr);
            }

            // If the handler produces no XML, no tool runs, but the base commit is still awaited
            // below.
            string xmlArray = opHandler.GenerateXml();
            if (!string.IsNullOrWhiteSpace(xmlArray)) {
                var args = new List<string> {
                    path,   // must be a feature class or table in a geodatabase.
                    xmlArray
                };

                // An opt-in current-user registry value above zero writes the generated XML to a
                // file for inspection. Any failure to write that file is ignored, so it never
                // blocks the commit.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\Settings");
                if (key != null) {
                    Object vxml = key.GetValue("OutputBulkOperationsEnabled");
                    key.Close();
                    if (vxml != null && Convert.ToInt32(vxml) > 0) {
                        // Dump the xml when the key has been enabled.
                        try {
                            Directory.CreateDirectory(@"C:\Temp\XmlDump\");
                            File.WriteAllText(@"C:\Temp\XmlDump\RelationshipRuleOperations.xml", xmlArray);
                        }
                        catch (Exception) { }
                    }
                }

                using (var progDlg = new ProgressDialog(progressMessage ?? LocalResources.PropertyPagesRes.ApplyingChanges, false)) {
                    progDlg.Show();
                    // Runs UpdateSchema_management with the dataset path and the operation XML,
                    // refreshing project items afterward; the dialog passed in as a progressor
                    // source reports progress.
                    var toolResult = await Geoprocessing.ExecuteToolAsync("UpdateSchema_management",
                                                                        args.ToArray(), null,
                                                                        new CancelableProgressorSource(progDlg).Progressor,
                                                                        GPExecuteToolFlags.RefreshProjectItems);
                    // A failed result or a positive error code marks HasError and shows the tool's
                    // messages. Processing still continues and parses whatever return value came
                    // back.
                    if (toolResult.IsFailed || toolResult.ErrorCode > 0) {
                        HasError = true;
                        Geoprocessing.ShowMessageBox(toolResult.ErrorMessages, ArcGIS.Desktop.Internal.Catalog.Properties.Resources.Error, GPMessageBoxStyle.Error, ArcGIS.Desktop.Internal.Catalog.Properties.Resources.Error);
                    }

                    // Twenty is the length of "</operationSequence>", so the substring keeps
                    // everything up to and including the closing tag and drops any trailing text.
                    // For example, a tag found at index 100 keeps characters 0 to 119. A missing
                    // tag gives -1, and an index of 0 is also rejected by the check below.
                    int targetIndex = toolResult.ReturnValue?.IndexOf("</operationSequence>") ?? -1;
                    if (targetIndex > 0) {
                        targetIndex += 20;
                        // Removes literal backslash-n sequences from the text before it is handed
                        // to the handler.
                        string xmlResults = toolResult.ReturnValue.Substring(0, targetIndex).Replace("\\n", "");
                        opHandler.ProcessResult(xmlResults);

                        // After processing the result, any rule that reports HasCommitError marks
                        // the whole commit as failed and shows one general error message.
                        if (Rules.Any(item => item.HasCommitError)) {
                            HasError = true;
                            PushErrorMessage(Properties.Resources.UpdateRelationshipClassRulesError, false);
                        }
                    }
                }
            }

            await base.CommitAsync();
        }

        /// <summary>
        /// Each entry pairs exactly one rule, acting as the operation item, with exactly one
        /// operation. The remove-all entry pairs the null placeholder with the remove-all
        /// operation.
        /// </summary>
        private IEnumerable<Tuple<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>> GetEditOperations() {
            List<Tuple<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>> ret =
                new List<Tuple<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>>();

            if (RemoveRelationshipRules != null) {
                foreach (RelationshipRuleViewModel rule in RemoveRelationshipRules) {
                    IGPOperation operation = GetRemoveRuleOperation(rule);
                    if (operation != null)
                        ret.Add(new Tuple<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>(new List<IGPOperationItem>() { rule }, new List<IGPOperation>() { operation }));
                }
            }

            if (RemoveAllRelationshipRules != null) {
                foreach (RelationshipRuleViewModel rule in RemoveAllRelationshipRules) {
                    IGPOperation operation = GetRemoveAllRulesOperation();
                    if (operation != null)
                        ret.Add(new Tuple<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>(new List<IGPOperationItem>() { rule }, new List<IGPOperation>() { operation }));
                }
            }

            if (AddRelationshipRules != null) {
                foreach (RelationshipRuleViewModel rule in AddRelationshipRules) {
                    IGPOperation operation = GetAddRuleOperation(rule);
                    if (operation != null)
                        ret.Add(new Tuple<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>(new List<IGPOperationItem>() { rule }, new List<IGPOperation>() { operation }));
                }
            }

            return ret;
        }

        private IGPOperation GetRemoveRuleOperation(RelationshipRuleViewModel rule) {
            if (rule == null)
                return null;

            // Differs from GetRemoveAllRulesOperation only in passing this rule's subtypes and
            // "FALSE", instead of nulls and "TRUE".
            return new RemoveRuleFromRelationshipClassOperation(rule.OriginSubtype, rule.DestinationSubtype, "FALSE");
        }

        private IGPOperation GetRemoveAllRulesOperation() {
            return new RemoveRuleFromRelationshipClassOperation(null, null, "TRUE");
        }

        private IGPOperation GetAddRuleOperation(RelationshipRuleViewModel rule) {
            if (rule == null)
                return null;

            // Passes the display strings as they are, so a count that was negative when loaded
            // reaches the operation as an empty string.
            return new AddRuleToRelationshipClassOperation(rule.OriginSubtype, rule.OriginMin, rule.OriginMax, rule.DestinationSubtype, rule.DestinationMin, rule.DestinationMax);
        }

        /// <summary>
        /// Whenever a field within the row is changed, control goes here.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DataSource_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // Events from senders that are not rules are ignored.
            RelationshipRuleViewModel ruleModel = sender as RelationshipRuleViewModel;
            if (ruleModel == null) return;

            // This handler never clears IsModified. Once IsModified is true, changes from rules
            // still marked Unchanged return early, and any other change sets it to true again.
            if (IsModified == true && ruleModel.EditState == EditState.Unchanged) return;
            IsModified = true;
        }

        #endregion
    }
}
