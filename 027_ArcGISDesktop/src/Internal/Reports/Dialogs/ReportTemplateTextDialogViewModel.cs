/*
 * Drives a dialog that creates or edits a report dynamic-text token, keeping a bracketed field
 * name in a ReportDynamicText in step with the chosen field option, index, type filter and
 * statistic type. Initialize must run first with a non-null text: it reads the group and sort
 * fields already on the active data-source section, parses an existing name when editing, fills
 * the statistic and filter lists, records the selected layout elements, and only then subscribes
 * to its own PropertyChanged. The FieldOption, FieldIndex and SelectedFieldFilter setters rebuild
 * the name through UpdateFieldName, and IsValid gates OK. OnOk publishes field properties for each
 * recorded element through ReportUtilities and sets DialogResult.
 */
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Internal.Layouts.Dialogs;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Core.CIM;

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Core;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
    internal class ReportTemplateTextDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays null until OnOk or OnCancel sets it.
        /// </summary>
        private bool? _dialogResult = null;
        private ReportDynamicText _reportText = null;
        private TableTextTypeItem _selectedType = null;
        /// <summary>
        /// Holds one entry per layout element selected when Initialize ran; OnOk writes field
        /// properties into each.
        /// </summary>
        private List<ReportElementProperties> _elementReportProperties;

        /// <summary>
        /// isCreate picks the create or update titles and decides whether Initialize builds a new
        /// field name or parses the existing one; isGroup can still become true in Initialize if
        /// the parsed name has a "group" token.
        /// </summary>
        public ReportTemplateTextDialogViewModel(bool isCreate, bool isDynamicPicture = false, bool isGroup = false, bool isSortField = false)
        {
            _elementReportProperties = new List<ReportElementProperties>();
            _isCreate = isCreate;
            _isDynamicPicture = isDynamicPicture;
            _isGroup = isGroup;
            _isSortField = isSortField;
        }

        internal void Dispose()
        {

        }

        /// <summary>
        /// With no report text yet, both statistic checks yield false.
        /// </summary>
        public bool IsStatistic => _reportText?.Property.IsStatisticProperty() ?? false;
        public bool IsCountStat => _reportText?.Property == ReportTextProperties.Count;
        

        private bool _isDynamicPicture;
        public bool IsDynamicPicture => _isDynamicPicture;

        private bool _isGroup;
        public bool IsGroup => _isGroup;

        private bool _isSortField;
        public bool IsSortField => _isSortField;

        public bool ShowSortCombo => IsGroup || IsSortField;

        /// <summary>
        /// Compares against the property type captured in Initialize, not the live report text.
        /// </summary>
        public bool IsFieldName => _propertyType == ReportTextProperties.FieldName;

        /// <summary>
        /// Checks run in a fixed order, so a statistic wins over picture, group and sort; for
        /// example a create dialog with isGroup set on a statistic text shows the statistic title.
        /// The update branch tests IsFieldName where the create branch tests IsSortField.
        /// </summary>
        public string Title
        {
            get
            {
                if (_isCreate)
                {
                    if (IsStatistic)
                        return ReportRes.ReportTextDialogCreateStatisticTitle;
                    if (IsDynamicPicture)
                        return ReportRes.ReportTextDialogCreateDynamicPictureTitle;
                    if (IsGroup)
                        return ReportRes.ReportTextDialogCreateGroupTitle;
                    if (IsSortField)
                        return ReportRes.ReportTextDialogCreateSortTitle;

                    return ReportRes.ReportTextDialogCreateValueTitle;
                }
                else
                {
                    if (IsStatistic)
                        return ReportRes.ReportTextDialogUpdateStatisticTitle;
                    if (IsDynamicPicture)
                        return ReportRes.ReportTextDialogUpdateDynamicPictureTitle;
                    if (IsGroup)
                        return ReportRes.ReportTextDialogUpdateGroupTitle;
                    if (IsFieldName)
                        return ReportRes.ReportTextDialogUpdateNameTitle;

                    return ReportRes.ReportTextDialogUpdateValueTitle;
                }
            }
        }

        /// <summary>
        /// Uses the same precedence as Title so caption and title always describe the same case.
        /// </summary>
        public string Caption
        {
            get
            {
                if (_isCreate)
                {
                    if (IsStatistic)
                        return ReportRes.ReportTextDialogCreateStatisticCaption;
                    if (IsDynamicPicture)
                        return ReportRes.ReportTextDialogCreateTemplateDynamicPictureCaption;
                    if (IsGroup)
                        return ReportRes.ReportTextDialogCreateGroupCaption;
                    if (IsSortField)
                        return ReportRes.ReportTextDialogCreateSortCaption;

                    return ReportRes.ReportTextDialogCreateValueCaption;
                }
                else
                {
                    if (IsStatistic)
                        return ReportRes.ReportTextDialogUpdateStatisticCaption;
                    if (IsDynamicPicture)
                        return ReportRes.ReportTextDialogUpdateDynamicPictureCaption;
                    if (IsGroup)
                        return ReportRes.ReportTextDialogUpdateGroupCaption;
                    if (IsFieldName)
                        return ReportRes.ReportTextDialogUpdateNameCaption;

                    return ReportRes.ReportTextDialogUpdateValueCaption;
                }
            }
        }


        #region Types

        public TableTextTypeItem[] Types { get; set; }
        /// <summary>
        /// Only a real change is forwarded to the report text, and nothing is forwarded while
        /// either side is null.
        /// </summary>
        public TableTextTypeItem SelectedType
        {
            get => _selectedType;
            set
            {
                if (SetProperty(ref _selectedType, value, nameof(SelectedType)))
                {
                    if (_selectedType != null && _reportText != null)
                    {
                        _reportText.SetProperty(_selectedType.TableTextType);
                    }
                }
            }
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Both are null until Initialize stores a report text.
        /// </summary>
        public string Token => _reportText?.DynamicText;
        public string TemplateFieldName => _reportText?.FieldName;
        public bool? DialogResult
        {
            get => _dialogResult;
            set => SetProperty(ref _dialogResult, value, nameof(DialogResult));
        }

        /// <summary>
        /// A name is rejected when it is empty or, in group or sort mode, already used by the
        /// section; for example, with "Region" among the existing group fields, a group named
        /// "Region" is invalid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (_reportText == null)
                    return false;

                if (string.IsNullOrEmpty(_reportText.FieldName))
                    return false;

                if (IsGroup && _existingGroupNames.Contains(_reportText.FieldName))
                    return false;

                if (IsSortField && _existingSortFieldNames.Contains(_reportText.FieldName))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Has no backing field, so UpdateFieldName and OnPropertyChanged raise its change notice
        /// explicitly.
        /// </summary>
        public bool IsOkEnabled => IsValid;

        #endregion

        #region Field Options

        private FieldOption _fieldOption;
        /// <summary>
        /// Switching the option rebuilds the token and re-evaluates whether the type-filter combo
        /// is enabled.
        /// </summary>
        public FieldOption FieldOption
        {
            get => _fieldOption;
            set
            {
                if (SetProperty(ref _fieldOption, value, nameof(FieldOption)))
                {
                    UpdateFieldName();
                    NotifyPropertyChanged(nameof(EnableFieldTypeCombo));
                }
            }
        }

        private int _fieldIndex;
        /// <summary>
        /// An index of -1 is written into the token as "last".
        /// </summary>
        public int FieldIndex
        {
            get => _fieldIndex;
            set
            {
                if (SetProperty(ref _fieldIndex, value, nameof(FieldIndex)))
                {
                    UpdateFieldName();
                }
            }
        }

        private string _fieldName;
        /// <summary>
        /// Writes straight into the report text; once Initialize has subscribed, OnPropertyChanged
        /// then rebuilds the token in FieldName mode and refreshes IsOkEnabled.
        /// </summary>
        public string FieldName
        {
            get => _fieldName;
            set
            {
                if (SetProperty(ref _fieldName, value, nameof(FieldName)))
                {
                    _reportText.FieldName = value;
                }
            }
        }

        public string[] FieldFilters { get; set; }

        private string _selectedFilter;
        /// <summary>
        /// Clearing the selection to null leaves the current token untouched.
        /// </summary>
        public string SelectedFieldFilter
        {
            get => _selectedFilter;
            set
            {
                if (SetProperty(ref _selectedFilter, value, nameof(SelectedFieldFilter)))
                {
                    if (_selectedFilter != null)
                    {
                        UpdateFieldName();
                    }
                }
            }
        }

        /// <summary>
        /// The name as it was before editing, captured at the end of Initialize and passed to
        /// ReportUtilities together with the edited elements.
        /// </summary>
        private string _originalFieldName;

        private bool _addLabel;
        /// <summary>
        /// The value reaches the report text only when creating a statistic; otherwise it is just
        /// stored.
        /// </summary>
        public bool AddLabel
        {
            get => _addLabel;
            set
            {
                if (SetProperty(ref _addLabel, value, nameof(AddLabel)))
                {
                    if (_isCreate && IsStatistic)
                    {
                        _reportText.AddStatLabel = value;
                    }
                }
            }
        }

        public string TemplateAddFieldLabel
        {
            get
            {
                if (!IsStatistic)
                {
                    return ReportRes.TemplateAddFieldLabelToHeader;
                }
                return ReportRes.TemplateAddFieldLabelToStat;
            }
        }

        private ReportTextProperties _propertyType;
        private bool _isCreate;

        public bool ShowAddLabel
        {
            // Offered only when creating plain value or statistic text; inside a group section
            // only statistics get it.
            get => _isCreate && !IsGroup && !IsSortField && !IsDynamicPicture && ((!_isActiveSectionGroup) || IsStatistic);
        }

        public bool EnableFieldTypeCombo => this.FieldOption == FieldOption.FieldIndex && !IsDynamicPicture;

        #endregion

        #region Sort 

        /// <summary>
        /// Order is ascending, ascending case-sensitive, descending, descending case-sensitive; the
        /// two flags below compare the selected string against these entries.
        /// </summary>
        private string[] _sortItems = new string[] { ReportRes.WizardReportSortAscending, ReportRes.WizardReportSortAscendingCase, ReportRes.WizardReportSortDescending, ReportRes.WizardReportSortDescendingCase };

        public string[] SortItems
        {
            get => _sortItems;
        }

        private string _selectedSortItem = ReportRes.WizardReportSortAscending;

        public string SelectedSortItem
        {
            get => _selectedSortItem;
            set => SetProperty(ref _selectedSortItem, value, nameof(SelectedSortItem));
        }


        #endregion


        /// <summary>
        /// For example the ascending case-sensitive entry makes both flags true, while plain
        /// descending makes both false.
        /// </summary>
        public bool IsSortAscending => _selectedSortItem == ReportRes.WizardReportSortAscending || _selectedSortItem == ReportRes.WizardReportSortAscendingCase;
        public bool IsCaseSensitiveSort => _selectedSortItem == ReportRes.WizardReportSortAscendingCase || _selectedSortItem == ReportRes.WizardReportSortDescendingCase;

        /// <summary>
        /// True when the report's active section is a group element; limits ShowAddLabel.
        /// </summary>
        bool _isActiveSectionGroup = false;

        /// <summary>
        /// Filled by Initialize only in group or sort mode, which are the only modes in which
        /// IsValid reads them.
        /// </summary>
        List<string> _existingGroupNames = new List<string>();
        List<string> _existingSortFieldNames = new List<string>();

        /// <summary>
        /// Builds the report text from the property map and defers to the other overload.
        /// </summary>
        public Task Initialize(ArcGIS.Desktop.Layouts.Layout layout, Dictionary<string, string> props)
        {
            return Initialize(layout, ReportDynamicText.Create(props));
        }

        /// <summary>
        /// Runs synchronously and returns a completed task.
        /// </summary>
        public Task Initialize(ArcGIS.Desktop.Layouts.Layout layout, ReportDynamicText reportText)
        {            
            // A null text changes no state and leaves the handler unsubscribed.
            if (reportText == null)
                return System.Threading.Tasks.Task.CompletedTask;

            // Both shared slots are cleared first, so they stay null unless OnOk runs for this
            // dialog.
            ReportUtilities.SetEditingElementFieldProperties(null);
            ReportUtilities.SetNewElementFieldProperties(null);

            var activeReport = layout?.FindReport();
            _isActiveSectionGroup = (activeReport != null) ? activeReport.ActiveSection.IsGroupElement() : false;

            if (IsGroup || IsSortField)
            {                
                var section = activeReport?.ActiveDataSourceSection;
                if (section != null)
                {
                    CIMReportField[] fields = null;
                    // The two section kinds keep their data-source fields on different CIM types;
                    // any other section kind leaves fields null.
                    if (section is ReportSection mainSection)
                    {
                        fields = (mainSection.CIMElement as CIMReportSection)?.DataSource?.Fields;
                    }
                    else if (section is ReportRelateSection relateSection)
                    {
                        fields = (relateSection.CIMElement as CIMRelatedReportSection)?.DataSource?.Fields;
                    }

                    if (fields != null)
                    {
                        foreach (var cimField in fields)
                        {
                            // Grouped fields count as group names; other fields with a sort order
                            // of zero or more count as sort names, except the "[field-value]"
                            // placeholder.
                            if (cimField.Group)
                                _existingGroupNames.Add(cimField.Name);
                            else if (cimField.SortOrder > -1 && cimField.Name != "[field-value]")
                                _existingSortFieldNames.Add(cimField.Name);
                        }
                    }
                }
            }

            _reportText = reportText;
            // Snapshot used by the name builders and IsFieldName; it does not follow later type
            // changes.
            _propertyType = _reportText.Property;

            if (_isCreate)
            {
                InitializeFieldName();
            }
            else
            {
                // Editing a text with no name returns here, skipping the statistic types, filters,
                // element list and subscription.
                if (string.IsNullOrEmpty(_reportText.FieldName))
                    return System.Threading.Tasks.Task.CompletedTask;

                // For example "[numeric-stat-field-value-2]" splits into numeric, stat, field,
                // value, 2, so the index becomes 2. "[group-field-value-last]" ends in "last" and
                // becomes -1; a failed TryParse sets the index to 0 first.
                var split = _reportText.FieldName.Split(new char[] { '-', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                if (int.TryParse(split[split.Length - 1], out _fieldIndex))
                {
                    _fieldOption = FieldOption.FieldIndex;
                }
                else if (split[split.Length - 1] == "last")
                {
                    _fieldIndex = -1;
                    _fieldOption = FieldOption.FieldIndex;
                }

                // Matches only a whole "group" token, not a substring.
                if (split.Contains("group"))
                {
                    _isGroup = true;
                }

                // The fields above were set directly, bypassing the setters, so the bindings are
                // told here.
                NotifyPropertyChanged(nameof(IsGroup));
                NotifyPropertyChanged(nameof(FieldIndex));
            }

            InitializeStatTypes();
            IntializeFieldTypeFilter();

            // Each selected element gets its properties from the current field name; only the
            // second tuple item is kept.
            _elementReportProperties.Clear();
            // Get the selected report elements                  
            if (activeReport != null)
            {
                foreach (var element in activeReport.Layout.SelectedElements)
                {               
                    var report = ReportElementProperties.Create(activeReport, element, _reportText.FieldName);
                    _elementReportProperties.Add(report.Item2);
                }
            }

            // Statistics always start in index mode.
            if (IsStatistic)
            {
                _fieldOption = FieldOption.FieldIndex;
            }

            _originalFieldName = _reportText.FieldName;
            // Names without either placeholder are taken as literal field names, so "Region"
            // switches to FieldName mode with FieldName "Region", overriding the statistic default
            // just set.
            if (!_originalFieldName.Contains("field-value") && !_originalFieldName.Contains("field-name"))
            {
                _fieldName = _reportText.FieldName;
                _fieldOption = FieldOption.FieldName;
                NotifyPropertyChanged(nameof(FieldName));
            }

            NotifyPropertyChanged(nameof(FieldOption));
            NotifyPropertyChanged(nameof(IsOkEnabled));

            // Subscribing last keeps the direct writes above from triggering the handler.
            PropertyChanged += OnPropertyChanged;

            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// When IsValid is false nothing is published but DialogResult still becomes true; an
        /// exception leaves DialogResult unchanged.
        /// </summary>
        public void OnOk()
        {
            try
            {
                if (IsValid)
                {
                    if (FieldOption == FieldOption.FieldValue || FieldOption == FieldOption.FieldName)
                    {
                        // -9999 marks "no index", so in value or name mode the index attribute
                        // written below reads "-9999".
                        _fieldIndex = -9999;
                    }

                    foreach (var elementReport in _elementReportProperties)
                    {
                        elementReport.FieldProperties = CreateElementFieldProperty(elementReport.Element.Name);

                        // Store the new field name in each graphic element Attributes
                        if (!_isCreate)
                        {
                            // Only when editing, and only for graphic elements with attributes,
                            // are the token and its index upserted into the element's attributes.
                            var attribs = (elementReport.Element.CIMElement as CIMGraphicElement)?.Graphic?.Attributes;
                            if (attribs != null)
                            {
                                if (attribs.TryGetValue("ReportTemplateToken", out _))
                                    attribs["ReportTemplateToken"] = _reportText.FieldName;
                                else
                                    attribs.Add("ReportTemplateToken", _reportText.FieldName);

                                if (attribs.TryGetValue("ReportTemplateTokenFieldIndex", out _))
                                    attribs["ReportTemplateTokenFieldIndex"] = FieldIndex.ToString();
                                else
                                    attribs.Add("ReportTemplateTokenFieldIndex", FieldIndex.ToString());
                            }
                        }
                    }

                    // The edited elements are published paired with the name captured before
                    // editing.
                    ReportUtilities.SetEditingElementFieldProperties(new ReportElementEditingFieldProperties(_elementReportProperties, _originalFieldName));

                    if (_isCreate)
                    {
                        // Creating also publishes one property set keyed by a fixed identifier
                        // string rather than a real element name.
                        ReportUtilities.SetNewElementFieldProperties(CreateElementFieldProperty("37A3D19A-276F-4F66-B3EF-68939818EB3D"));
                    }
                }

                DialogResult = true;
            }
            catch (Exception)
            {
            }
        }

        public void OnCancel()
        {
            DialogResult = false;
        }

        /// <summary>
        /// Only FieldName changes matter here; in FieldName mode the literal name is copied back
        /// into the token.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FieldName))
            {
                if (FieldOption == FieldOption.FieldName)
                {
                    UpdateFieldName();
                }
                NotifyPropertyChanged(nameof(IsOkEnabled));
            }
        }

        /// <summary>
        /// On a first Initialize the filter list is not built yet, so the filter is empty and the
        /// index is 0; a new statistic therefore becomes "[stat-field-value-0]" and a new group
        /// "[group-field-value]".
        /// </summary>
        private void InitializeFieldName()
        {
            // Create the TemplateFieldName
            var filter = "";
            if (SelectedFieldFilter == ReportRes.TemplateFieldFilterText)
                filter = "text-";
            else if (SelectedFieldFilter == ReportRes.TemplateFieldFilterNumeric)
                filter = "numeric-";
            else if (SelectedFieldFilter == ReportRes.TemplateFieldFilterDate)
                filter = "date-";

            // Picture is checked before statistic and group, so a picture always gets the
            // property-plus-index form.
            if (IsDynamicPicture)
            {
                _reportText.FieldName = "[" + filter + _propertyType.ToText() + "-" + FieldIndex.ToString() + "]";
                return;
            }
            if (IsStatistic)
            {
                _reportText.FieldName = "[" + filter + "stat-field-value-" + FieldIndex.ToString() + "]";
                return;
            }
            if (IsGroup)
            {
                _reportText.FieldName = "[" + filter + "group-field-value]";
                return;
            }

            _reportText.FieldName = "[" + filter + _propertyType.ToText() + "]";
        }

        /// <summary>
        /// Value mode ignores filter and index; index mode builds, for example,
        /// "[numeric-stat-field-value-3]" for a numeric statistic at index 3, or "...-last]" at -1;
        /// any other option copies the literal FieldName.
        /// </summary>
        private void UpdateFieldName()
        {
            if (FieldOption == FieldOption.FieldValue)
            {
                if (IsGroup)
                {
                    _reportText.FieldName = "[group-field-value]";
                }
                else
                {
                    _reportText.FieldName = "[" + _propertyType.ToText() + "]";
                }
            }
            else if (FieldOption == FieldOption.FieldIndex)
            {
                var filter = "";
                if (SelectedFieldFilter == ReportRes.TemplateFieldFilterText)
                    filter = "text-";
                else if (SelectedFieldFilter == ReportRes.TemplateFieldFilterNumeric)
                    filter = "numeric-";
                else if (SelectedFieldFilter == ReportRes.TemplateFieldFilterDate)
                    filter = "date-";

                // When FieldIndex is -1 use the keyword "last" in place of the index
                var index = FieldIndex >= 0 ? FieldIndex.ToString() : "last";

                if (IsStatistic)
                {                    
                    _reportText.FieldName = "[" + filter + "stat-field-value-" + index + "]";
                }
                else if (IsGroup)
                {
                    _reportText.FieldName = "[" + filter + "group-field-value-" + index + "]";
                }
                else
                {
                    _reportText.FieldName = "[" + filter + _propertyType.ToText() + "-" + index + "]";
                }
            }
            else
            {
                _reportText.FieldName = FieldName;
            }
            NotifyPropertyChanged(nameof(IsOkEnabled));
        }

        /// <summary>
        /// Non-statistic text gets a placeholder value item and no Types list. Statistics get seven
        /// choices, preselecting the one matching the current property, else one captioned
        /// TableTextValue, else none; the selection is set directly, so nothing is pushed into the
        /// report text.
        /// </summary>
        private void InitializeStatTypes()
        {
            if (!IsStatistic)
            {
                _selectedType = new TableTextTypeItem("", "", ReportTextProperties.Value.ToText());
                return;
            }

            var list = new List<TableTextTypeItem>();
            list.Add(new TableTextTypeItem(Resources.TableTextCount, Resources.TableTextCountTip, ReportTextProperties.Count.ToText()));
            list.Add(new TableTextTypeItem(Resources.TableTextMean, Resources.TableTextMeanTip, ReportTextProperties.Mean.ToText()));
            list.Add(new TableTextTypeItem(Resources.TableTextMedian, Resources.TableTextMedianTip, ReportTextProperties.Median.ToText()));
            list.Add(new TableTextTypeItem(Resources.TableTextMax, Resources.TableTextMaxTip, ReportTextProperties.Max.ToText()));
            list.Add(new TableTextTypeItem(Resources.TableTextMin, Resources.TableTextMinTip, ReportTextProperties.Min.ToText()));
            list.Add(new TableTextTypeItem(Resources.TableTextStdDev, Resources.TableTextStdDevTip, ReportTextProperties.StdDev.ToText()));
            list.Add(new TableTextTypeItem(Resources.TableTextSum, Resources.TableTextSumTip, ReportTextProperties.Sum.ToText()));

            Types = list.ToArray();

            string selectedItemType = _reportText?.Property.ToText();
            if (!string.IsNullOrEmpty(selectedItemType))
            {
                _selectedType = Types.Where((t) => { return t.TableTextType == selectedItemType; }).FirstOrDefault();
            }

            if (_selectedType == null)
            {
                _selectedType = Types.Where((t) => { return t.Caption == Resources.TableTextValue; }).FirstOrDefault();
            }

            NotifyPropertyChanged(nameof(Types));
        }

        /// <summary>
        /// The filter order Any, Text, Numeric, Date matches the indexes used below; later
        /// substring checks win, so "[date-field-value-0]" selects Date, and pictures are always
        /// forced to Text.
        /// </summary>
        private void IntializeFieldTypeFilter()
        {
            var list = new List<string>();
            list.Add(ReportRes.TemplateFieldFilterAny);
            list.Add(ReportRes.TemplateFieldFilterText);
            list.Add(ReportRes.TemplateFieldFilterNumeric);
            list.Add(ReportRes.TemplateFieldFilterDate);
            FieldFilters = list.ToArray();

            _selectedFilter = FieldFilters[0];  // Any
            if (_reportText.FieldName.Contains("text-"))
                _selectedFilter = FieldFilters[1];  // Text
            if (_reportText.FieldName.Contains("numeric-"))
                _selectedFilter = FieldFilters[2];  // Numeric
            if (_reportText.FieldName.Contains("date-"))
                _selectedFilter = FieldFilters[3];  // Date

            if (IsDynamicPicture)
                _selectedFilter = FieldFilters[1];  // Text only for picture dynamic text

            NotifyPropertyChanged(nameof(FieldFilters));
            NotifyPropertyChanged(nameof(SelectedFieldFilter));
        }

        // Create a the item to put in the list for each <Dynamic Text> element
        private CIMReportElementFieldProperties CreateElementFieldProperty(string elementName)
        {
            // Date filters get a date format and numeric filters get rounding to 6 decimals, or 0
            // for a count statistic; Any and Text leave the format null.
            CIMNumberFormat format = null;
            if (SelectedFieldFilter == ReportRes.TemplateFieldFilterDate)
            {
                format = new CIMDateFormat();
            }
            else if (SelectedFieldFilter == ReportRes.TemplateFieldFilterNumeric)
            {
                format = new CIMNumericFormat() { RoundingOption = esriRoundingOptionEnum.esriRoundNumberOfDecimals,
                    RoundingValue = IsCountStat ? 0 : 6, ShowPlusSign = false, UseSeparator = false, ZeroPad = false };
            }

            return new CIMReportElementFieldProperties()
            {
                Element = elementName,
                Field = _reportText.FieldName,
                Format = format,
                Statistic = _reportText.Property.ToStatisticFlag()                
            };
        }
    }
}
