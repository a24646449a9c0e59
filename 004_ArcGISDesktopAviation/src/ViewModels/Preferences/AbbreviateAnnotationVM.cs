using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
    /// <summary>
    /// Provide the options for abbreviating the Annotation.  
    /// The abbreviate annotation relies on various named feature classes and attribute values
    /// </summary>
    internal class AbbreviateAnnotationVM : PreferenceViewModel
    {
        public AbbreviateAnnotationVM(AbbreviateAnnotationPreference model, AviationWorkspace aviationWorkspace)
            : base(model)
        {
            this._workspace = aviationWorkspace;
            NameEnabled = true;
            SelectedAnnoFeatureClassValid = false;
        }

        private ArcGIS.Desktop.Aviation.Utilities.AviationWorkspace _workspace;
        private bool _modelPropertiesLoaded = false;

        private AbbreviateAnnotationPreference _model { get { return Model as AbbreviateAnnotationPreference; } }

        #region Destructo
        /// <summary>
        /// Handlers are detached in the finalizer. If InitializeAsync never ran, _AbbreviationRules
        /// is null here.
        /// </summary>
        ~AbbreviateAnnotationVM()
        {

            this.PropertyChanged -= OnPropertyChanged;
            if (_AbbreviationRules != null)
                _AbbreviationRules.CollectionChanged -= OnAbbrevRulesCollectionChanged;
        }
        #endregion

        public async Task InitializeAsync()
        {
            // all feature classes with field name of TXT_ABBREV..
            _AllAnnotationFeatureClassNames = new List<string>(_workspace.GetAnnotationFeatureClassNames());
            // The collection is created here and not in the constructor, so InitializeAsync must
            // run before SetModelProperties or any rule command touches AbbreviationRules.
            _AbbreviationRules = new ObservableCollection<AbbreviateRulePair>();
            _LinkedTable = string.Empty;
            SetModelProperties();
            // The handler is attached only after the model's rules are loaded, so loading them
            // does not write straight back to the model and mark it edited.
            _AbbreviationRules.CollectionChanged += OnAbbrevRulesCollectionChanged;
        }

        #region properties 
        private string _AnnotationTable;

        /// <summary>
        /// The Annotation table 
        /// </summary>
        public string AnnotationTable
        {
            get { return _AnnotationTable; }
            set { SetProperty(ref _AnnotationTable, value, () => AnnotationTable); }
        }

        private ObservableCollection<AbbreviateRulePair> _AbbreviationRules;
        /// <summary>
        /// A list of abbreviation rules, as key-value pairs (annoClassName, Abbreviation field name).
        /// </summary>
        public ObservableCollection<AbbreviateRulePair> AbbreviationRules
        {
            get { return _AbbreviationRules; }
            set { SetProperty(ref _AbbreviationRules, value, () => AbbreviationRules); }
        }

        private string _LinkedTable;

        /// <summary>
        /// The linked table is the Obstructions or Designated Point feature class that maps the Annotation fields to the Obstructions
        /// </summary>
        public string LinkedTable
        {
            get { return _LinkedTable; }
            set { SetProperty(ref _LinkedTable, value, () => LinkedTable); }
        }

        private bool _SelectedAnnoFeatureClassValid;
        /// <summary>
        /// True if the selected Annotation feature class is valid.
        /// </summary>
        public bool SelectedAnnoFeatureClassValid
        {
            get { return _SelectedAnnoFeatureClassValid; }
            set { SetProperty(ref _SelectedAnnoFeatureClassValid, value, () => SelectedAnnoFeatureClassValid); }
        }

        private AbbreviateRulePair _SelectedRule;
        public AbbreviateRulePair SelectedRule
        {
            get { return _SelectedRule; }
            set { SetProperty(ref _SelectedRule, value); }
        }

        private List<string> _AllAnnotationFeatureClassNames;
        /// <summary>
        /// All annotation feature classes containing TXT_ABBREV fields in this workspace, regardless or whether or not they are 'valid'.
        /// This list gets the contents of the Annotation drop down.
        /// </summary>
        public List<string> AllAnnotationFeatureClassNames
        {
            get { return _AllAnnotationFeatureClassNames; }
            set { SetProperty(ref _AllAnnotationFeatureClassNames, value, () => AllAnnotationFeatureClassNames); }
        }

        private ObservableCollection<string> _CurrentAnnotationClassNames;
        /// <summary>
        /// All annotation classes associated with the current Annotation Feature Class
        /// </summary>
        public ObservableCollection<string> CurrentAnnotationClassNames
        {
            get { return _CurrentAnnotationClassNames; }
            set { SetProperty(ref _CurrentAnnotationClassNames, value, () => CurrentAnnotationClassNames); }
        }

        private ObservableCollection<string> _CurrentAbbrevFieldNames;
        /// <summary>
        /// All abbreviation fields of the current Annotation Feature Class
        /// </summary>
        public ObservableCollection<string> CurrentAbbrevFieldNames
        {
            get { return _CurrentAbbrevFieldNames; }
            set { SetProperty(ref _CurrentAbbrevFieldNames, value, () => CurrentAbbrevFieldNames); }
        }

        #endregion properties

        protected override void SetModelProperties()
        {
            // While false, this marks that model values are still being copied into the view
            // model.
            _modelPropertiesLoaded = false;
            base.SetModelProperties();

            AnnotationTable = _model.AnnotationTable;
            LinkedTable = _model.LinkedTable;

            // Add all the abbreviation rules in the model to a list of key,value pairs we can display and edit in the UI.
            Dictionary<string, string> abbrevRules = _model.GetOriginalValue("AbbreviationRules") as Dictionary<string, string>;
            // Existing rows are always removed, then refilled from the model's original rules if
            // it has any.
            _AbbreviationRules.Clear();
            if (abbrevRules != null
                && abbrevRules.Count() > 0)
            {
                foreach (KeyValuePair<string, string> annoClassNameAndFieldName in abbrevRules)
                {
                    string annoClassName = annoClassNameAndFieldName.Key;
                    string abbrevFieldName = annoClassNameAndFieldName.Value;
                    var rulePair = new AbbreviateRulePair(annoClassName, abbrevFieldName);
                    // Every pair in the list must be subscribed, or edits to it would not be
                    // written to the model.
                    rulePair.PropertyChanged += OnAbbrevRuleChanged;
                    _AbbreviationRules.Add(rulePair);
                }

                NotifyPropertyChanged("AbbreviationRules");
            }

            // Modified and Complete are read from the model last, after all properties have been
            // set from it.
            Modified = _model.IsEdited;
            Complete = _model.IsComplete;

            _modelPropertiesLoaded = true;
        }

        protected override void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);
            // This is fire-and-forget. The async void handler runs without being awaited, so an
            // exception in it will not reach this caller.
            OnPropertyChangedAsync(e);
        }

        private async void OnPropertyChangedAsync(PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AnnotationTable")
            {
                // An empty or null table name clears validity and leaves the class and field lists
                // as they were.
                SelectedAnnoFeatureClassValid = !string.IsNullOrEmpty(AnnotationTable);
                if (SelectedAnnoFeatureClassValid)
                {
                    // The current set of Annotation classes AND fields with field name matching "TXT_ABBREV*" based the anno FC selection.
                    List<string> currentAnnotationClassNames = _workspace.GetAnnotationClassNames(AnnotationTable);
                    List<string> currentAbbrevFieldNames = _workspace.GetAbbreviationFieldsFromAnnoFeatureClass(AnnotationTable);

                    // An anno class may or may not be linked to an obstruction class.
                    _LinkedTable = _workspace.GetLinkedCartoFeatureClassName(AnnotationTable);

                    CurrentAnnotationClassNames = new ObservableCollection<string>(currentAnnotationClassNames);
                    CurrentAbbrevFieldNames = new ObservableCollection<string>(currentAbbrevFieldNames);

                    // Whenever Anno FC is changed, throw out all the old rules.
                    AbbreviationRules.Clear();
                    NotifyPropertyChanged("LinkedTable");
                }
            }
        }

        #region event handlers

        /// <summary>
        /// Handle the whole collection changed event
        /// </summary>
        private void OnAbbrevRulesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or clear of the collection rebuilds the model's rules from the whole
            // list, so the model stays in step with the grid.
            WriteRulesTo_model();
        }

        /// <summary>
        /// Handle the change of an single AbbrevRulePair element in the AbbrevRules Collection
        /// </summary>
        private void OnAbbrevRuleChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Editing the class or field of one existing pair also rebuilds the model's rules and
            // updates each pair's Valid flag.
            WriteRulesTo_model();
        }

        /// <summary>
        /// Update the Model's version of the Abbreviation set so the backend code can use it to create Annotation 
        /// </summary>
        private void WriteRulesTo_model()
        {
            var compiledRules = new Dictionary<string, string>();
            bool AllRulesAreValid = true;
            // Count how many rules share each annotation class name, so a class that appears more
            // than once can be flagged; for example two rules for the same class both get a count
            // of 2 and are both marked invalid.
            List<Grouping<string, int>> annoClassNameGroupsWithCount = (from rule in AbbreviationRules
                                                                        group rule by rule.AnnoClassName into ruleGroup
                                                                        select new Grouping<string, int>(ruleGroup.Key, ruleGroup.Count())).ToList();

            foreach (AbbreviateRulePair curAbbrevRule in AbbreviationRules)
            {
                int numAnnoEntries = annoClassNameGroupsWithCount.Find(groupEntry => groupEntry.Key == curAbbrevRule.AnnoClassName)?.GroupCount ?? 0;

                // A rule is valid only if its annotation class appears exactly once and the pair
                // passes its own check. This also keeps duplicate keys from reaching
                // compiledRules.Add, which would throw.
                curAbbrevRule.Valid = (numAnnoEntries == 1) && curAbbrevRule.isRuleValid();
                if (curAbbrevRule.Valid == false)
                {
                    AllRulesAreValid = false;
                    continue;
                }

                compiledRules.Add(curAbbrevRule.AnnoClassName, curAbbrevRule.TargetAbbrevField);
            }

            if (AllRulesAreValid == false)
            {
                // The model gets all the rules or none. One invalid or duplicate rule leaves the
                // model with an empty set instead of a partial one.
                compiledRules.Clear();//If there are any invalid rules, clear the model.
            }
            _model.AbbreviationRules = compiledRules;

            Complete = _model.IsComplete;
            Modified = _model.IsEdited;
            NotifyPropertyChanged("Modified");
        }
        #endregion

        #region commands
        private void DoAddAbbreviationRule()
        {
            // Only one blank rule may exist at a time. While any rule has an empty annotation
            // class name, adding does nothing.
            if (AbbreviationRules.Any(r => string.IsNullOrWhiteSpace(r.AnnoClassName))) return;

            // The new pair is subscribed before it is added, so edits to it reach the model.
            // Adding it raises CollectionChanged, which validates it at once; with an empty class
            // name it is expected to come out invalid and clear the model's rules until it is
            // filled in.
            var rulePair = new AbbreviateRulePair(string.Empty, string.Empty);
            rulePair.PropertyChanged += OnAbbrevRuleChanged;
            AbbreviationRules.Add(rulePair);
        }

        private void DoDeleteAbbreviationRule()
        {
            if (SelectedRule == null) return;

            // Unsubscribe before removing, so a removed pair no longer triggers writes to the
            // model.
            SelectedRule.PropertyChanged -= OnAbbrevRuleChanged;
            AbbreviationRules.Remove(SelectedRule);
        }

        protected override void UndoAllChanges()
        {
            base.UndoAllChanges();
            SetModelProperties();
        }

        private RelayCommand _AddNewRuleCommand;
        /// <summary>
        /// Add a new rule to the AbbreviationRules dictionary and the list
        /// </summary>
        public ICommand AddNewRuleCommand
        {
            get
            {
                if (_AddNewRuleCommand == null)
                {
                    _AddNewRuleCommand = new RelayCommand(
                        () =>
                        {
                            DoAddAbbreviationRule();
                        },
                        () => { return true; }, true, true);
                }
                return _AddNewRuleCommand;
            }
        }


        private RelayCommand _DeleteRuleCommand;
        /// <summary>
        /// Delete the selected rule from the AbbreviationRules dictionary and the list
        /// </summary>
        public ICommand DeleteRuleCommand
        {
            get
            {
                if (_DeleteRuleCommand == null)
                {
                    _DeleteRuleCommand = new RelayCommand(
                        () =>
                        {
                            DoDeleteAbbreviationRule();
                        },
                        () => { return true; }, true, true);
                }
                return _DeleteRuleCommand;
            }
        }
        #endregion
    }
}
