/*
 * View model for editing a reviewer attribute rule that reports unnecessary polygon boundaries. It
 * keeps two comma-separated ignore lists in the rule's CheckParameters. Constructors either set
 * defaults for a new rule or read existing lists from an interop object or AttributeRule, then
 * start PopulateFields without awaiting it. PopulateFields loads the source table from the rules
 * pane's data connection, keeps comparable fields and pre-checks those named in IgnoreAttributes;
 * UpdateViewModelProperties then edits that string as checkboxes toggle, and each change is
 * written back through SetCheckParameters. PaneLoadedCommand runs InitializeAsync, which loads the
 * Arcade expression for new rules.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.CustomComponents;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.CustomExtensions;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using AttributeRuleType = ArcGIS.Core.Data.AttributeRuleType;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
    class UnnecessaryPolygonBoundariesRuleViewModel : BaseReviewerAttributeRuleViewModel
    {
        #region variables
        /// <summary>
        /// Set once PopulateFields builds a non-empty list or a checkbox change is handled;
        /// PopulateFields then returns at once, so the list is not rebuilt and checkbox state is
        /// not discarded.
        /// </summary>
        private bool _initializedFieldsList = false;
        /// <summary>
        /// Source table cached on the first PopulateFields run, resolved from the rules pane's data
        /// connection.
        /// </summary>
        private DETable _sourceTable;
        /// <summary>
        /// Every comparable field of the source table, one item per field, with names upper-cased.
        /// </summary>
        private ObservableCollection<ReviewerFieldItemViewModel> _fields;
        /// <summary>
        /// Subset of the field items currently checked, kept in step with the names in
        /// IgnoreAttributes.
        /// </summary>
        private ObservableCollection<ReviewerFieldItemViewModel> _selectedFields;
        /// <summary>
        /// Arcade script fetched once by InitializeAsync and reused on later pane loads.
        /// </summary>
        private string _scriptExpression;
        private bool _isInitialized = false;
        private readonly RelayCommand _paneLoadedCmd;

        //Setting check parameters
        private readonly string[] _checkParameterKeys = { "InputFilters", "ignoreattributes", "ignoresystemattributes", "ReviewerRuleType" };

        /// <summary>
        /// Comma-separated field names such as "NAME,OWNER", stored under the ignoreattributes key
        /// (key index 1) and matched case-insensitively on word boundaries.
        /// </summary>
        private string _ignoreAttributes = "";
        /// <summary>
        /// Comma-separated system field names under key index 2; written to CheckParameters only
        /// for Constraint rules.
        /// </summary>
        private string _ignoreSystemAttributes = "";

        #endregion

        #region constructors

        // Constructor for new rules
        public UnnecessaryPolygonBoundariesRuleViewModel(WorkspaceViewModel parentWorkspace, string key)
            : base(parentWorkspace, key)
        {
            EditState = DesignViewEditState.New;

            // create a PropertyChanged event to track changes
            PropertyChanged += OnPropertyChanged;

            //Set up default values
            Name = ReviewerViewRes.NewUnnecessaryPolygonBoundariesRule;
            Exclude = false;
            Batch = false;
            AttributeRuleCategory = -1; //Default for the combo box to have no value selected
            SetErrorDescriptionAndNumber();

            // Key index 3 is ReviewerRuleType; the three constructors for new rules write 18,
            // while the interop and AttributeRule constructors leave whatever value was loaded.
            CheckParameters.Parameters[_checkParameterKeys[3]] = 18;

            // The lambda discards the Task from InitializeAsync, so the command returns before the
            // script has loaded.
            _paneLoadedCmd = new RelayCommand(() => InitializeAsync(), () => true, true, true);
        }

        // Constructor for duplicating new rules
        public UnnecessaryPolygonBoundariesRuleViewModel(AttributeRuleType type, WorkspaceViewModel parentWorkspace, string key)
            : base(type, parentWorkspace, key)
        {
            // set edit state to 'new'
            EditState = DesignViewEditState.New;

            // create a PropertyChanged event to track changes
            PropertyChanged += OnPropertyChanged;

            //Set up default values
            Name = ReviewerViewRes.NewUnnecessaryPolygonBoundariesRule;
            Exclude = false;
            Batch = false;
            // Category comes from the rule type: Validation gives 9, Constraint gives 6, any other
            // type gives -1, which leaves the combo box empty.
            AttributeRuleCategory = (type == AttributeRuleType.Validation) ? 9 :
                                          (type == AttributeRuleType.Constraint) ? 6 : -1;
            
            // set the error number and description for the rule 
            SetErrorDescriptionAndNumber();

            // _ignoreAttributes still holds its "" initializer here, so a new rule starts with an
            // empty ignore list.
            CheckParameters.Parameters[_checkParameterKeys[1]] = _ignoreAttributes ?? "";

            if (Type == AttributeRuleType.Constraint)
            {
                CheckParameters.Parameters[_checkParameterKeys[2]] = _ignoreSystemAttributes ?? "";
            }

            CheckParameters.Parameters[_checkParameterKeys[3]] = 18;

            _paneLoadedCmd = new RelayCommand(() => InitializeAsync(), () => true, true, true);

        }

        public UnnecessaryPolygonBoundariesRuleViewModel(AttributeRuleType type, ReviewerRuleType reviewerRuleType, WorkspaceViewModel parentWorkspace, string key)
            : this(type, reviewerRuleType, false, "", parentWorkspace, key) { }

        /// <summary>
        /// Main constructor for new rules, also used inside composite rules; the four-argument
        /// overload calls it with isCompositeRule false and an empty name.
        /// </summary>
        public UnnecessaryPolygonBoundariesRuleViewModel(AttributeRuleType type, ReviewerRuleType reviewerRuleType, bool isCompositeRule, string compositeRuleName, WorkspaceViewModel parentWorkspace, string key)
            : base(type, isCompositeRule, compositeRuleName, parentWorkspace, key)
        {
            EditState = DesignViewEditState.New;
            ReviewerRuleType = reviewerRuleType;

            PropertyChanged += OnPropertyChanged;

            Name = ReviewerViewRes.NewUnnecessaryPolygonBoundariesRule;
            Exclude = false;
            Batch = false;
            AttributeRuleCategory = (type == AttributeRuleType.Validation) ? 9 :
                                          (type == AttributeRuleType.Constraint) ? 6 : -1;
            
            // Writes the empty ignore lists; it depends on Type, which the base constructor has
            // already set.
            SetCheckParameters();

            CheckParameters.Parameters[_checkParameterKeys[3]] = 18;

            SetErrorDescriptionAndNumber();

            // populate the fields when called from a composite rule while creating a new rule
            if (_fields == null)
            {
                // get the fields for the rule and initialize the list
                Util.NonAwaitCall(PopulateFields);
            }

            // PopulateFields was started without awaiting just above, so Fields may still be null
            // when the view first binds; it raises a Fields notification once done.
            _paneLoadedCmd = new RelayCommand(() => InitializeAsync(), () => true, true, true);
        }


        // Constructor for NEW Attribute Rules that need to be created from an AttributeRule object returned by some other function
        public UnnecessaryPolygonBoundariesRuleViewModel(IAttributeRuleInterop interop, WorkspaceViewModel parentWorkspace, string key) : base(interop, parentWorkspace, key)
        {
            // set the rule category (this is a special value for attribute rules internally)
            AttributeRuleCategory = (Type == AttributeRuleType.Constraint) ? 6 :
                                          (Type == AttributeRuleType.Validation) ? 9 : -1; //No Specific Category default

            //Handle Ignore Attributes
            var baseChecks = interop.GetCheckParameters();
            // A parameter stored under the key spelled "IgnoreAttributes" is moved to the
            // lowercase ignoreattributes key in both the source parameters and this rule's
            // CheckParameters, so the reads below find it under one spelling.
            if (baseChecks.ContainsKey("IgnoreAttributes"))
            {
                baseChecks.SetValue(_checkParameterKeys[1], baseChecks.GetValue("IgnoreAttributes"));
                CheckParameters.Parameters[_checkParameterKeys[1]] = baseChecks.GetValue("IgnoreAttributes");
                baseChecks.RemoveKey("IgnoreAttributes");
                CheckParameters.Parameters.Remove("IgnoreAttributes");
            }

            if (baseChecks != null)
            {
                if (baseChecks.ContainsKey(_checkParameterKeys[1]))
                {
                    // A null value is read as an empty list.
                    _ignoreAttributes = baseChecks.GetValue(_checkParameterKeys[1])?.ToString() ?? "";
                }
                else
                {
                    _ignoreAttributes = "";
                }

                // System attributes are read only for constraint rules; for other types
                // _ignoreSystemAttributes keeps its "" initializer.
                if (Type == AttributeRuleType.Constraint)
                {
                    if (baseChecks.ContainsKey(_checkParameterKeys[2]))
                    {
                        _ignoreSystemAttributes = baseChecks.GetValue(_checkParameterKeys[2])?.ToString() ?? "";
                    }
                    else
                    {
                        _ignoreSystemAttributes = "";
                    }
                }
            }

            // populate the fields when called from a composite rule while creating a new rule
            if (_fields == null)
            {
                // get the fields for the rule and initialize the list
                Util.NonAwaitCall(PopulateFields);
            }

            _paneLoadedCmd = new RelayCommand(() => InitializeAsync(), () => true, true, true);

            // create a PropertyChanged event to track changes
            PropertyChanged += OnPropertyChanged;
        }
        /// <summary>
        /// Same steps as the interop constructor, but parameters come from
        /// attributeRule.CheckParameters.
        /// </summary>
        public UnnecessaryPolygonBoundariesRuleViewModel(AttributeRule attributeRule, WorkspaceViewModel parentWorkspace, string key) : base(attributeRule, parentWorkspace, key)
        {
            // set the rule category (this is a special value for attribute rules internally)
            AttributeRuleCategory = (Type == AttributeRuleType.Constraint) ? 6 :
                                    (Type == AttributeRuleType.Validation) ? 9 : -1; //No Specific Category default

            //Handle Ignore Attributes
            var baseChecks = attributeRule.CheckParameters;
            if (baseChecks.ContainsKey("IgnoreAttributes"))
            {
                baseChecks.SetValue(_checkParameterKeys[1], baseChecks.GetValue("IgnoreAttributes"));
                CheckParameters.Parameters[_checkParameterKeys[1]] = baseChecks.GetValue("IgnoreAttributes");
                baseChecks.RemoveKey("IgnoreAttributes");
                CheckParameters.Parameters.Remove("IgnoreAttributes");
            }

            if (baseChecks != null)
            {
                if (baseChecks.ContainsKey(_checkParameterKeys[1]))
                {
                    _ignoreAttributes = baseChecks.GetValue(_checkParameterKeys[1])?.ToString() ?? "";
                }
                else
                {
                    _ignoreAttributes = "";
                }

                if (Type == AttributeRuleType.Constraint)
                {
                    if (baseChecks.ContainsKey(_checkParameterKeys[2]))
                    {
                        _ignoreSystemAttributes = baseChecks.GetValue(_checkParameterKeys[2])?.ToString() ?? "";
                    }
                    else
                    {
                        _ignoreSystemAttributes = "";
                    }
                }
            }

            // populate the fields when called from a composite rule while creating a new rule
            if (_fields == null)
            {
                // get the fields for the rule and initialize the list
                Util.NonAwaitCall(PopulateFields);
            }

            _paneLoadedCmd = new RelayCommand(() => InitializeAsync(), () => true, true, true);

            // create a PropertyChanged event to track changes
            PropertyChanged += OnPropertyChanged;
        }

        #endregion

        /// <summary>
        /// Set by InitializeAsync once it replaces a new rule's expression; while false, each pane
        /// load runs the check again using the cached script.
        /// </summary>
        public bool IsInitialized
        {
            get { return _isInitialized; }
            set { SetProperty(ref _isInitialized, value, () => IsInitialized); }
        }

        public ICommand PaneLoadedCommand
        {
            get { return _paneLoadedCmd; }
        }

        /// <summary>
        /// The setter acts only when the value changes; it then rewrites CheckParameters so the
        /// saved rule carries the new list.
        /// </summary>
        public string IgnoreAttributes
        {
            get { return _ignoreAttributes; }
            set
            {
                if (SetProperty(ref _ignoreAttributes, value, () => IgnoreAttributes))
                {
                    SetErrorDescriptionAndNumber();
                    SetCheckParameters();
                }
            }
        }

        public string IgnoreSystemAttributes
        {
            get { return _ignoreSystemAttributes; }
            set
            {
                if (SetProperty(ref _ignoreSystemAttributes, value, () => IgnoreSystemAttributes))
                {
                    SetErrorDescriptionAndNumber();
                    SetCheckParameters();
                }
            }
        }

        /// <summary>
        /// The setter ignores its value and only raises NameIsEmpty and IsRuleValid, letting
        /// callers force bindings to re-read both.
        /// </summary>
        public bool NameIsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(Name);
            }
            set
            {
                NotifyPropertyChanged("NameIsEmpty");
                NotifyPropertyChanged("IsRuleValid");
            }
        }

        /// <summary>
        /// Assigning a new collection rewrites CheckParameters; PopulateFields writes _fields
        /// directly and raises the Fields notification itself.
        /// </summary>
        public ObservableCollection<ReviewerFieldItemViewModel> Fields
        {
            get => _fields;
            set
            {
                if (SetProperty(ref _fields, value, () => Fields))
                {
                    SetCheckParameters();
                }
            }

        }

        public ObservableCollection<ReviewerFieldItemViewModel> SelectedFields
        {
            get
            {
                return _selectedFields;
            }
            set
            {
                SetProperty(ref _selectedFields, value, () => SelectedFields);
            }
        }

        #region private methods

        /// <summary>
        /// Base properties other than Name, Filter, Insert, Update and Delete are ignored. Name and
        /// Filter only refresh validity and return without marking the rule modified; Fields also
        /// returns. Insert, Update, Delete and any property not treated as a base property fall
        /// through, and only an Unmodified rule becomes Modified, so a New rule stays New.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string propertyName = e.PropertyName;
            if (!propertyName.Equals(nameof(Name)) && !propertyName.Equals(nameof(Filter)) && !propertyName.Equals(nameof(Insert)) &&
                !propertyName.Equals(nameof(Update)) && !propertyName.Equals(nameof(Delete)) && this.IsBaseProperty(propertyName))
            {
                return;
            }

            switch (propertyName)
            {
                case nameof(Name):
                    NotifyPropertyChanged("IsRuleValid");
                    NotifyPropertyChanged("NameIsEmpty");
                    return;
                case nameof(Filter):
                    NotifyPropertyChanged("IsRuleValid");
                    return;
                case nameof(Fields):
                    return;
                case nameof(Insert):
                case nameof(Update):
                case nameof(Delete):
                    NotifyPropertyChanged("IsRuleValid");
                    break;
            }
            // set the edit state if necessary
            if (EditState == DesignViewEditState.Unmodified)
                EditState = DesignViewEditState.Modified;
        }

        // set the error number and error description for the rule
        private void SetErrorDescriptionAndNumber()
        {
            // Error number 227 and the message are fixed values, reassigned on every ignore-list
            // change.
            ErrorNumber = 227;
            ErrorMessage = ReviewerViewRes.UnnecessaryPolygonBoundariesErrorMessage;
        }

        /// <summary>
        /// Null lists are written as "". For non-constraint rules any existing
        /// ignoresystemattributes entry is left as it is.
        /// </summary>
        private void SetCheckParameters()
        {
            CheckParameters.Parameters[_checkParameterKeys[1]] = _ignoreAttributes ?? "";

            if (Type == AttributeRuleType.Constraint)
            {
                CheckParameters.Parameters[_checkParameterKeys[2]] = _ignoreSystemAttributes ?? "";
            }
        }

        /// <summary>
        /// Only new rules get the script: when Expression differs from it, ignoring case,
        /// Expression is replaced and IsInitialized is set. Otherwise IsInitialized stays false.
        /// </summary>
        private async Task InitializeAsync()
        {
            if (IsInitialized)
            {
                return;
            }

            // Get the expression from the .arcade resource
            if (string.IsNullOrEmpty(_scriptExpression))
            {
                _scriptExpression = await DesignViewUtil.GetReviewerArcadeScriptExpressionAsync(ReviewerRuleType.UnnecessaryPolygonBoundariesRule, Type);
            }
            if (IsNewRule && !string.Equals(Expression, _scriptExpression, StringComparison.CurrentCultureIgnoreCase))
            {
                Expression = _scriptExpression;
                IsInitialized = true;
            }
        }

        /// <summary>
        /// Returns without doing anything when the list is already built or no rules pane view
        /// model matches ParentWorkspace and Key.
        /// </summary>
        private async Task PopulateFields()
        {
            if(_initializedFieldsList)
            {
                return;
            }

            AttributeRulesPaneViewModel viewModel = RevUtils.GetRulesPaneViewModel(ParentWorkspace, Key);

            if (viewModel == null)
            {
                return;
            }

            if (_sourceTable == null)
            {
                // The pane's DataConnection is serialized and the table is opened from that text.
                _sourceTable = await ItemInfoHelper.GetTableFromDataConnectionAsync(CartoXSerializer.SerializeObject(viewModel.DataConnection));
            }

            // _fields is always a new collection, while _selectedFields is reused and cleared, so
            // anything bound to it keeps the same instance.
            _fields = new ObservableCollection<ReviewerFieldItemViewModel>();

            if (_selectedFields == null)
            {
                _selectedFields = new ObservableCollection<ReviewerFieldItemViewModel>();
            }
            else
            {
                _selectedFields.Clear();
            }

            // The list starts with VALIDATIONSTATUS, is passed to GetSystemFields on the table,
            // and is then used both for the system ignore list and for filtering fields.
            List<string> systemFields = new List<string> { "VALIDATIONSTATUS" };

            _sourceTable.GetSystemFields(systemFields);

            if (Type == AttributeRuleType.Constraint)
            {
                // Goes through the setter, so CheckParameters is rewritten and a change
                // notification is raised.
                IgnoreSystemAttributes = string.Join(",", systemFields);
            }

            // Passed to IsComparableField as its area-field flag; true only for constraint rules.
            bool hasAreaField = Type == AttributeRuleType.Constraint;

            Fields fList = _sourceTable?.Fields;

            var useableFields = new ObservableCollection<Field>();

            // Only fields that RevUtils.IsComparableField accepts, given the system field list,
            // are offered in the list.
            foreach (Field field in fList.FieldArray)
            {
                if (RevUtils.IsComparableField(_sourceTable, field, true, true, hasAreaField, systemFields))
                {
                    useableFields.Add(field);
                }
            }
            var fieldNames = new ObservableCollection<string>();

            if (useableFields != null)
            {
                // Names are upper-cased, so any name later appended to IgnoreAttributes from a
                // checkbox is upper-case too.
                foreach (Field field in useableFields) { fieldNames.Add(field.Name.ToUpper()); }
            }

            fieldNames?.ToList().ForEach(i =>
            {
                ReviewerFieldItemViewModel value = new ReviewerFieldItemViewModel(this) { Name = i };
                // Word-boundary match: with IgnoreAttributes "NAME,OWNER", field OWN is not
                // checked because "OWN" is followed by the word character E, while NAME and OWNER
                // are.
                if (!string.IsNullOrEmpty(IgnoreAttributes) && Regex.IsMatch(IgnoreAttributes, $@"\b{Regex.Escape(i)}\b", RegexOptions.IgnoreCase))
                {
                    value.IsChecked = true;
                    _selectedFields.Add(value);
                }


                _fields.Add(value);
            });

            // The flag is set only when at least one field was found, so an empty result lets a
            // later call try again.
            if (_fields is { Count: > 0 })
            {
                _initializedFieldsList = true;
            }
            //Refresh fields
            NotifyPropertyChanged(nameof(Fields));
        }

        /// <summary>
        /// Receives a toggled field item and ignores any other object; it adds or removes the
        /// item's name in IgnoreAttributes and in SelectedFields.
        /// </summary>
        public override void UpdateViewModelProperties(object obj)
        {
            ReviewerFieldItemViewModel testViewModel = obj as ReviewerFieldItemViewModel;

            if (testViewModel == null)
            {
                return;
            }

            if (SelectedFields == null)
            {
                SelectedFields = new ObservableCollection<ReviewerFieldItemViewModel>();
            }

            bool nameInIgnoreAttributes = Regex.IsMatch(IgnoreAttributes, $@"\b{Regex.Escape(testViewModel.Name)}\b", RegexOptions.IgnoreCase);

            string tempStr = IgnoreAttributes;

            if (testViewModel.IsChecked)
            {
                if (!nameInIgnoreAttributes)
                {
                    // A checked name already present in IgnoreAttributes leaves both the string
                    // and SelectedFields unchanged.
                    SelectedFields.Add(testViewModel);

                    if (string.IsNullOrEmpty(tempStr))
                    {
                        // Appending: "" plus NAME gives "NAME", then adding OWNER gives
                        // "NAME,OWNER".
                        tempStr = testViewModel.Name;
                    }
                    else
                    {
                        tempStr = tempStr + "," + testViewModel.Name;
                    }
                }
            }
            else
            {
                SelectedFields.Remove(testViewModel);

                if (nameInIgnoreAttributes)
                {
                    string namePattern = $@"\b{Regex.Escape(testViewModel.Name)}\b";
                    // The name with its trailing comma is tried first, then the one with a leading
                    // comma, so the separator goes with the name. Removing OWNER from
                    // "NAME,OWNER,AREA" gives "NAME,AREA"; removing AREA from "NAME,AREA" gives
                    // "NAME"; removing NAME from "NAME" gives "".
                    if (Regex.IsMatch(tempStr, namePattern + ",", RegexOptions.IgnoreCase))
                    {
                        tempStr = Regex.Replace(tempStr, namePattern + ",", string.Empty, RegexOptions.IgnoreCase);
                    }
                    else if (Regex.IsMatch(tempStr, "," + namePattern, RegexOptions.IgnoreCase))
                    {
                        tempStr = Regex.Replace(tempStr, "," + namePattern, string.Empty, RegexOptions.IgnoreCase);
                    }
                    else
                    {
                        tempStr = Regex.Replace(tempStr, namePattern, string.Empty, RegexOptions.IgnoreCase);
                    }
                }
            }

            //Format tempStr
            tempStr = tempStr.TrimEnd(',');

            // Assigning only on a change avoids needless CheckParameters rewrites and
            // notifications.
            if (IgnoreAttributes != tempStr)
            {
                IgnoreAttributes = tempStr;
            }

            // Marks the list as in use so a later PopulateFields run does not rebuild it and drop
            // the checked state.
            _initializedFieldsList = true;
        }
        #endregion
    }
}
