/*
 * Builds the custom-data step of a report wizard, with one ReportsDataItem for each template
 * source section that has source data. Each item holds a field map and a row-filter choice with an
 * optional query expression. ReportsWizardCustomDataPageVM reads the template list and the
 * source-data dictionary from the shared ReportsWizardData, then creates and initializes the
 * items. As the items change, it copies each item's field map, row option and query text back into
 * the matching ReportsWizardSourceData and re-raises IsValid. A template-list change rebuilds all
 * items, while a dictionary ValueChanged for one section rebuilds only that section's item in
 * place.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;


namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
    internal class ReportsDataItem  : ViewModelBase
    {
        private string _sourceSectionName = string.Empty;

        public ReportsDataItem()
        {

        }

        /// <summary>
        /// The two row choices offered for a section; IsQueryRows compares the current selection
        /// against the second one.
        /// </summary>
        private ObservableCollection<string> _reportDataRowOptions = new ObservableCollection<string>
        {
            ReportRes.ReportDataAllRows,
            ReportRes.ReportDataQueryRows
        };

        private string _selectedReportDataRowOption = string.Empty;

        private QueryBuilderControlInternalOptions _qbcOptions = new QueryBuilderControlInternalOptions(@"ReportQueryRows")
        {
            ShowFieldSettings = true
        };

        private MapMember? _mapMember;

        private CIMDataConnection? _dataConnection;

        private ReportsWizardCustomFieldMapControlVM? _fieldsMapVM;
        /// <summary>
        /// Static, so every item shares it; it holds the property name that
        /// OnQueryExpressionChanged forwards and is reassigned each time InitQuery builds an
        /// expression.
        /// </summary>
        private static string _queryExpression_Text = string.Empty;

        /// <summary>
        /// Detaches the query-expression handler when the item is finalized.
        /// </summary>
        ~ReportsDataItem()
        {
            if (QueryRowsExpression != null)
                QueryRowsExpression.PropertyChanged -= OnQueryExpressionChanged;

            QueryRowsExpression = null;
        }

        /// <summary>
        /// Async void, so callers cannot await it. FieldsMapVM is assigned before the first await
        /// and is non-null when control returns, but the merged fields are filled only after
        /// GetDataFields completes, which is announced by the FieldsMapVM notification. The query
        /// expression is built after that.
        /// </summary>
        public async void Initialize(ReportCustomTemplateDataSourceInfo templateInfo, ReportsWizardSourceData sourceData)
        {
            SourceSectionName = templateInfo.SourceSectionName;

            _mapMember = sourceData?.MapMember;

            _dataConnection = sourceData?.DataConnection;

            _fieldsMapVM = new ReportsWizardCustomFieldMapControlVM();

            List<ReportWizardFieldViewModel> dataItems = await sourceData.GetDataFields();

            // Merges the template's token lists in a fixed order: draw order elements, group
            // fields, fields, stat fields, field names, explicit fields. An entry from an earlier
            // list wins over a later duplicate. A candidate is dropped only when a matching entry
            // already in the list has a non-null ElementName; a match whose ElementName is null
            // lets the duplicate through.
            List<TemplateTokenFieldInfo> mergeFieldList = new List<TemplateTokenFieldInfo>();

            if (templateInfo.DrawOrderElements != null)
            {
                foreach (TemplateTokenFieldInfo field in templateInfo.DrawOrderElements)
                {
                    // Among draw order elements only the group-field-value token is deduplicated.
                    // For example, with two such elements where the first has ElementName set,
                    // only the first is kept; any other token is always added.
                    TemplateTokenFieldInfo _field = mergeFieldList.Find(t => t.TokenString == @"[group-field-value]" &&
                                                                        field.TokenString == @"[group-field-value]");

                    if (_field?.ElementName == null)
                        mergeFieldList.Add(field);
                }
            }

            if (templateInfo.GroupFields != null)
            {
                foreach (TemplateTokenFieldInfo field in templateInfo.GroupFields)
                {
                    // Group fields, fields, stat fields and field names match on the pair of
                    // FieldIndex and FieldCategory, so the same index in a different category is
                    // kept.
                    TemplateTokenFieldInfo _field = mergeFieldList.Find(t => t.FieldIndex == field.FieldIndex &&
                                                                        t.FieldCategory == field.FieldCategory);

                    if (_field?.ElementName == null)
                        mergeFieldList.Add(field);
                }
            }

            if (templateInfo.Fields != null)
            {
                foreach (TemplateTokenFieldInfo field in templateInfo.Fields)
                {
                    TemplateTokenFieldInfo _field = mergeFieldList.Find(t => t.FieldIndex == field.FieldIndex &&
                                                                        t.FieldCategory == field.FieldCategory);

                    if (_field?.ElementName == null)
                        mergeFieldList.Add(field);
                }
            }

            if (templateInfo.StatFields != null)
            {
                foreach (TemplateTokenFieldInfo field in templateInfo.StatFields)
                {
                    TemplateTokenFieldInfo _field = mergeFieldList.Find(t => t.FieldIndex == field.FieldIndex &&
                                                                        t.FieldCategory == field.FieldCategory);

                    if (_field?.ElementName == null)
                        mergeFieldList.Add(field);
                }
            }

            if (templateInfo.FieldNames != null)
            {
                foreach (TemplateTokenFieldInfo field in templateInfo.FieldNames)
                {
                    TemplateTokenFieldInfo _field = mergeFieldList.Find(t => t.FieldIndex == field.FieldIndex &&
                                                                        t.FieldCategory == field.FieldCategory);

                    if (_field?.ElementName == null)
                        mergeFieldList.Add(field);
                }
            }

            if (templateInfo.ExplicitFields != null)
            {
                foreach (TemplateTokenFieldInfo field in templateInfo.ExplicitFields)
                {
                    // Explicit tokens in the field-name category are skipped; the others match on
                    // the exact token string.
                    if (field.TokenCategory == @"field-name")
                        continue;

                    TemplateTokenFieldInfo _field = mergeFieldList.Find(t => t.TokenString == field.TokenString);

                    if (_field?.ElementName == null)
                        mergeFieldList.Add(field);
                }
            }

            _fieldsMapVM.Initialize(mergeFieldList, dataItems);

            // FieldItems changes are forwarded as FieldsMapVM changes, which the page uses to copy
            // the field map into the source data.
            FieldsMapVM.PropertyChanged += OnFieldsMapVMChanged;

            // Raised explicitly because the backing field was assigned directly earlier, bypassing
            // the setter's notification.
            NotifyPropertyChanged(@"FieldsMapVM");

            await LoadData();
        }

        public string SourceSectionName
        {
            get => _sourceSectionName;
            set => SetProperty(ref _sourceSectionName, value, @"SourceSectionName");
        }

        public ReportsWizardCustomFieldMapControlVM? FieldsMapVM
        {
            get => _fieldsMapVM;
            private set => SetProperty(ref _fieldsMapVM, value, @"FieldsMapVM");
        }

        /// <summary>
        /// True when all rows are chosen. With the query option selected it needs an expression
        /// that reports itself valid, so a null expression (no map member and no data connection)
        /// makes the item invalid.
        /// </summary>
        public bool IsValid => !IsQueryRows || QueryRowsExpression != null && QueryRowsExpression.IsValid;

        public bool IsQueryRows => _selectedReportDataRowOption == ReportRes.ReportDataQueryRows;

        public QueryBuilderExpression? QueryRowsExpression { get; set; }

        public ObservableCollection<string> ReportDataRowOptions => _reportDataRowOptions;

        public QueryBuilderControlInternalOptions QueryBuilderControlOptions
        {
            get => _qbcOptions;
            set => SetProperty(ref _qbcOptions, value, @"QueryBuilderControlOptions");
        }

        public string SelectedReportDataRowOption
        {
            get => _selectedReportDataRowOption;
            set
            {
                // SetProperty returns false when the value is unchanged, so the dependent
                // properties are raised only on a real change.
                if (!SetProperty(ref _selectedReportDataRowOption, value, @"SelectedReportDataRowOption"))
                    return;

                NotifyPropertyChanged(@"IsQueryRows");

                NotifyPropertyChanged(@"IsValid");
            }
        }

        /// <summary>
        /// Replaces the query expression, detaching the old one's handler first so it stops
        /// forwarding changes. With no data source the expression stays null.
        /// </summary>
        private async Task InitQuery(object? dataSource, string? defaultSql)
        {
            if (QueryRowsExpression != null)
                QueryRowsExpression.PropertyChanged -= OnQueryExpressionChanged;

            QueryRowsExpression = null;

            if (dataSource == null)
                return;

            QueryRowsExpression = new QueryBuilderExpression();

            // Initialized over the single data source with the given default SQL, no progress
            // display and the final flag false.
            await QueryRowsExpression.InitializeAsync(new object[] {dataSource}, defaultSql, Progressor.None, false);

            _queryExpression_Text = Utilities.GetPropertyName<string>(() => QueryRowsExpression.Text);

            QueryRowsExpression.PropertyChanged += OnQueryExpressionChanged;
        }

        /// <summary>
        /// Forwards only changes to the property named by _queryExpression_Text, raised as
        /// QueryRowsExpression so the page copies the new text into the source data.
        /// </summary>
        private void OnQueryExpressionChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != _queryExpression_Text)
                return;

            NotifyPropertyChanged(@"QueryRowsExpression");
        }

        private async Task LoadData()
        {
            // The map member takes priority; the data connection is used only when no map member
            // was supplied.
            object? dataSource = _mapMember != null ? _mapMember : _dataConnection;

            await InitQuery(dataSource, string.Empty);

            // Every load starts with all rows selected. Since the initial value is empty, this
            // raises SelectedReportDataRowOption, IsQueryRows and IsValid.
            SelectedReportDataRowOption = ReportRes.ReportDataAllRows;

            // Raised even when the expression stayed null, so listeners re-read it after
            // InitQuery.
            NotifyPropertyChanged("QueryRowsExpression");
        }

        private void OnFieldsMapVMChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is ReportsWizardCustomFieldMapControlVM fieldsMapVM) || e == null || string.IsNullOrEmpty(e.PropertyName))
                return;

            if (e.PropertyName == @"FieldItems")
                NotifyPropertyChanged(@"FieldsMapVM");
        }
    }

    /// <summary>
    /// Wizard page that hosts SectionDataItems; it stays hidden until the wizard data reports a
    /// custom or label template.
    /// </summary>
    internal class ReportsWizardCustomDataPageVM : WizardPage
    {
        private ObservableCollection<ReportsDataItem> _sectionDataItems = new ObservableCollection<ReportsDataItem>();

        private ReportsWizardData _wizardData;

        /// <summary>
        /// Source data keyed by section name, taken from the wizard data; its ValueChanged event
        /// triggers a single-item rebuild.
        /// </summary>
        private ExtendedDictionary<string, ReportsWizardSourceData> _customTemplateDataList;

        public ObservableCollection<ReportsDataItem> SectionDataItems => _sectionDataItems;

        /// <inheritdoc />
        protected override void Dispose()
        {        
            // Either reference may be null when OnInitialize returned early, hence the checks
            // before detaching.
            if (_wizardData != null)
                _wizardData.PropertyChanged -= WizardData_PropertyChanged;

            if (_customTemplateDataList != null)
                _customTemplateDataList.ValueChanged -= WizardSourceData_ValueChanged;

            _wizardData = null;

            ClearSectionDataItems();

            base.Dispose();
        }

        /// <inheritdoc />
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Starts hidden; WizardData_PropertyChanged sets visibility when IsCustomTemplate or
            // IsLabelTemplate changes.
            IsVisible = false;

            _wizardData = Data as ReportsWizardData;

            // Related-report mode, or data of another type, leaves the page with no items and no
            // subscriptions.
            if (_wizardData == null || _wizardData.WizardMode == ReportWizardMode.RelatedReport)
                return;

            _customTemplateDataList = _wizardData.CustomTemplateDataList;
            _customTemplateDataList.ValueChanged += WizardSourceData_ValueChanged;

            // Starts the async void load without waiting; the items arrive later and are announced
            // through SectionDataItems.
            LoadData();

            Tooltip = ReportRes.WizardReportDataPageDescription;

            InvalidTooltip = $"{ReportRes.WizardReportInvalidPage}\n{ReportRes.WizardReportDataPageInvalidTooltip}";

            _wizardData.PropertyChanged += WizardData_PropertyChanged;
        }

        /// <inheritdoc />
        public override bool IsValid
        {
            // Valid when every item is valid (All is also true for an empty collection), or when
            // the wizard uses neither a custom nor a label template, in which case the items are
            // not consulted.
            get { return SectionDataItems.All(i => i.IsValid) || !_wizardData.IsCustomTemplate && !_wizardData.IsLabelTemplate; }
        }

        /// <summary>
        /// Rebuilds all items in CustomTemplateInfoList order, awaiting one section at a time.
        /// Sections with no non-null entry in the source-data dictionary get no item.
        /// </summary>
        private async void LoadData()
        {
            ClearSectionDataItems();

            if (_wizardData.CustomTemplateInfoList?.Count > 0)
            {
                foreach (ReportCustomTemplateDataSourceInfo templateInfo in _wizardData.CustomTemplateInfoList)
                {
                    ReportsDataItem item = new ReportsDataItem();

                    if (_customTemplateDataList.TryGetValue(templateInfo.SourceSectionName, out ReportsWizardSourceData sourceData) && sourceData != null)
                    {
                        await LoadDataFields(sourceData);

                        item.Initialize(templateInfo, sourceData);

                        // Read as soon as Initialize returns. The item's later FieldsMapVM
                        // notification overwrites this value through
                        // ReportsDataItem_PropertyChanged.
                        sourceData.CustomFields = item.FieldsMapVM.GetFieldMap();

                        item.PropertyChanged += ReportsDataItem_PropertyChanged;

                        _sectionDataItems.Add(item);
                    }
                }
            }

            NotifyPropertyChanged(@"SectionDataItems");
        }

        /// <summary>
        /// Notifies CustomTemplateDataList on the wizard data even when sourceData is null and
        /// nothing was loaded.
        /// </summary>
        private async Task LoadDataFields(ReportsWizardSourceData? sourceData)
        {
            if (sourceData != null)
                await sourceData.LoadFieldsAsync(null);

            _wizardData.Notify(@"CustomTemplateDataList");
        }

        /// <summary>
        /// Rebuilds one section's item in place. It does nothing when no item exists yet for the
        /// section, the dictionary has no non-null source data for it, or the matching template
        /// info has an empty section name.
        /// </summary>
        private async void LoadDataItem(string sourceSectionName)
        {
            ReportsDataItem oldItem = _sectionDataItems.FirstOrDefault(t => t.SourceSectionName == sourceSectionName);

            if (oldItem == null)
                return;

            if (!_customTemplateDataList.TryGetValue(sourceSectionName, out ReportsWizardSourceData sourceData) || sourceData == null)
                return;

            ReportCustomTemplateDataSourceInfo templateInfo = _wizardData.CustomTemplateInfoList.FirstOrDefault(t => t.SourceSectionName == sourceSectionName);

            if (string.IsNullOrEmpty(templateInfo.SourceSectionName))
                return;

            // Any exception during the rebuild is swallowed and the old item stays in place; the
            // notifications below are raised either way.
            try
            {
                ReportsDataItem item = new ReportsDataItem();

                await LoadDataFields(sourceData);

                item.Initialize(templateInfo, sourceData);

                sourceData.CustomFields = item.FieldsMapVM.GetFieldMap();

                item.PropertyChanged += ReportsDataItem_PropertyChanged;

                // The new item replaces the old one at the same position so section order is kept;
                // the old item's handler is detached.
                oldItem.PropertyChanged -= ReportsDataItem_PropertyChanged;

                _sectionDataItems[_sectionDataItems.IndexOf(oldItem)] = item;
            }
            catch { }

            NotifyPropertyChanged(@"SectionDataItems");

            NotifyPropertyChanged(@"IsValid");
        }

        /// <summary>
        /// A template-list change rebuilds every item. A template-type change sets visibility from
        /// both flags, so the page shows when either flag is true.
        /// </summary>
        private void WizardData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is ReportsWizardData reportsWizardData) || e == null || string.IsNullOrEmpty(e.PropertyName))
                return;

            if (e.PropertyName == @"CustomTemplateInfoList")
            {
                LoadData();

                NotifyPropertyChanged(@"IsValid");
            }

            if (e.PropertyName == @"IsCustomTemplate" || e.PropertyName == @"IsLabelTemplate")
                IsVisible = reportsWizardData.IsCustomTemplate || reportsWizardData.IsLabelTemplate;
        }

        /// <summary>
        /// Copies each item change into the matching source data: the field map on FieldsMapVM, the
        /// row option on SelectedReportDataRowOption, and the query text on QueryRowsExpression
        /// when an expression exists. IsValid is raised for every change, including changes with no
        /// mapping.
        /// </summary>
        private void ReportsDataItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is ReportsDataItem reportsDataItem) || e == null || string.IsNullOrEmpty(e.PropertyName))
                return;

            if (!_customTemplateDataList.TryGetValue(reportsDataItem.SourceSectionName, out ReportsWizardSourceData sourceData) || sourceData == null)
                return;

            if (e.PropertyName == @"FieldsMapVM")
            {
                sourceData.CustomFields = reportsDataItem.FieldsMapVM.GetFieldMap();

                NotifyPropertyChanged(@"IsValid");
            }

            if (e.PropertyName == @"SelectedReportDataRowOption")
                sourceData.SetReportRows(reportsDataItem.SelectedReportDataRowOption);

            if (e.PropertyName == @"QueryRowsExpression" && reportsDataItem.QueryRowsExpression != null)
                sourceData.QueryExpression = reportsDataItem.QueryRowsExpression.Text;

            NotifyPropertyChanged(@"IsValid");
        }

        /// <summary>
        /// Only ExtendedDictionaryEventArgs that carry a section name lead to a rebuild; any other
        /// event arguments are ignored.
        /// </summary>
        private void WizardSourceData_ValueChanged(object sender, System.EventArgs e)
        {
            if (sender == null || e == null || !(e is ExtendedDictionaryEventArgs)) 
                return;

            ExtendedDictionaryEventArgs eventArgs = e as ExtendedDictionaryEventArgs;

            if (string.IsNullOrEmpty(eventArgs.SourceSectionName)) 
                return;

            LoadDataItem(eventArgs.SourceSectionName);
        }

        /// <summary>
        /// Handlers are detached before clearing so removed items no longer update the source data
        /// or page validity.
        /// </summary>
        private void ClearSectionDataItems()
        {
            if (_sectionDataItems == null)
                return;

            foreach (ReportsDataItem item in _sectionDataItems)
            {
                if (item != null)
                    item.PropertyChanged -= ReportsDataItem_PropertyChanged;
            }

            SectionDataItems.Clear();
        }

        /// <summary>
        /// A new command is created on every read; it can always execute and opens the page's help
        /// topic.
        /// </summary>
        public ICommand HelpCmd => new RelayCommand(
             () =>
             {
                FrameworkApplication.ShowHelpTopic(@"120001516");
               },
                true);
    }
}
