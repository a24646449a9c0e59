/*
 * Backs a dialog that picks a field to group a report by, plus a sort direction and whether the
 * sort is case sensitive. Initialize must be awaited after construction. It reads the report's
 * active section data source and loads field descriptions from its map member, or else from its
 * data connection. It then builds a field picker that hides fields already used for grouping or
 * invalid, and preselects the first remaining field. Caption and IsOkEnabled are derived from the
 * loaded fields, a handler on the picker re-raises IsOkEnabled on each picker change, and OnOk and
 * OnCancel only set DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using Enumerable = System.Linq.Enumerable;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
    internal class ReportGroupFieldDialogViewModel : ViewModelBase
    {
        private bool? _dialogResult;
        private FieldDescription[] _fieldDescriptions;
        private bool _hasAvailableGroupFields;
        private Report _report;
        /// <summary>
        /// Display strings for the four sort choices; IsSortAscending and IsCaseSensitiveSort
        /// compare the selection against these same resource strings, so a selection outside this
        /// list reads as descending and case insensitive.
        /// </summary>
        private string[] _sortItems = { LocalResources.ReportRes.WizardReportSortAscending, LocalResources.ReportRes.WizardReportSortAscendingCase, LocalResources.ReportRes.WizardReportSortDescending, LocalResources.ReportRes.WizardReportSortDescendingCase };
        private string _selectedSortItem = LocalResources.ReportRes.WizardReportSortAscending;

        public ReportGroupFieldDialogViewModel()
        {
        }

        public string Title => LocalResources.ReportRes.ReportGroupFieldDialogTitle;

        public string Caption
        {
            get
            {
                // The checks run in order: having no fields loaded wins over having no available
                // group field, and the normal caption appears only when both checks pass.
                if (_fieldDescriptions == null || _fieldDescriptions.Length < 1)
                    return LocalResources.ReportRes.ReportGroupFieldDialogNoFieldsCaption;

                if (!_hasAvailableGroupFields)
                    return LocalResources.ReportRes.ReportGroupFieldDialogNoAvailableGroupFieldsCaption;

                return LocalResources.ReportRes.ReportGroupFieldDialogCaption;
            }
        }

        public FieldsPickerProperties FieldProperties { get; set; }

        public string[] SortItems => _sortItems;

        public string SelectedSortItem
        {
            get
            {
                return _selectedSortItem;
            }
            set
            {
                SetProperty(ref _selectedSortItem, value, () => SelectedSortItem);
            }
        }

        /// <summary>
        /// True for either ascending entry; for example, selecting the descending case-sensitive
        /// item gives IsSortAscending false and IsCaseSensitiveSort true.
        /// </summary>
        public bool IsSortAscending => _selectedSortItem == LocalResources.ReportRes.WizardReportSortAscending ||
            _selectedSortItem == LocalResources.ReportRes.WizardReportSortAscendingCase;

        public bool IsCaseSensitiveSort => _selectedSortItem == LocalResources.ReportRes.WizardReportSortAscendingCase ||
            _selectedSortItem == LocalResources.ReportRes.WizardReportSortDescendingCase;

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        public bool HasAvailableGroupFields => _hasAvailableGroupFields;

        /// <summary>
        /// OK needs an available group field and a nonempty picker selection; a null
        /// FieldProperties counts as having no selection.
        /// </summary>
        public bool IsOkEnabled => HasAvailableGroupFields ? !String.IsNullOrEmpty(FieldProperties?.SelectedFieldName) : false;

        public async Task Initialize(Report report)
        {
            _report = report;

            // With no report or active data source, nothing is loaded and no change is raised, so
            // Caption stays on the no-fields text.
            if (_report?.ActiveSectionDataSource == null)
                return;

            await InitializeFields(_report.ActiveSectionDataSource);

            // An empty property name signals that all properties changed, refreshing every binding
            // once after the asynchronous load.
            NotifyPropertyChanged("");
        }

        public void OnOk()
        {
            DialogResult = true;
        }

        public void OnCancel()
        {
            DialogResult = false;
        }

        /// <summary>
        /// Detaches the handler from any previous picker before the picker may be replaced, so a
        /// discarded picker no longer raises IsOkEnabled.
        /// </summary>
        private async Task InitializeFields(ReportDataSource dataSource)
        {
            // unhook handler
            if (FieldProperties != null)
                FieldProperties.PropertyChanged -= OnFieldPropertiesChanged;
            
            if (dataSource != null)
            {
                FieldsPickerProperties fieldProperties = null;
                // Field descriptions come from the map member when present, otherwise from the
                // data connection.
                if (dataSource.MapMember != null || dataSource.DataConnection != null)
                {
                    //Populate the available fields with the reports active data source.
                    if (dataSource.MapMember != null)
                    {
                        _fieldDescriptions = await FieldUtilities.GetFieldDescriptionsAsync(dataSource.MapMember, true);
                    }
                    else if(dataSource.DataConnection != null)
                    {
                        _fieldDescriptions = await FieldUtilities.GetFieldDescriptionsAsync(dataSource.DataConnection);
                    }

                    // When no fields come back, the method stops before building a picker or
                    // reattaching the handler.
                    if (_fieldDescriptions == null || _fieldDescriptions.Length < 1)
                        return;

                    string initialFieldName = string.Empty;

                    ReportFieldInfo fieldInfo = new ReportFieldInfo(_fieldDescriptions.ToList<FieldDescription>(), dataSource);
                    
                    //Check if we have available fields
                    _hasAvailableGroupFields = fieldInfo.ReportFields.Count() > fieldInfo.GroupFields.Count();

                    //get the names of fields already used for grouping or not valid
                    List<string> ignore = fieldInfo.GroupFields.Concat(fieldInfo.InvalidFields).Select(f => f.Name).ToList();

                    if (ignore != null)
                    {
                        // The initial selection is the first field, in data source order, whose
                        // name is not excluded; if every field is excluded, it stays empty and OK
                        // remains disabled.
                        FieldDescription initialFieldDescription = _fieldDescriptions.FirstOrDefault(f => !ignore.Contains(f.Name));
                        if (initialFieldDescription != null)
                            initialFieldName = initialFieldDescription.Name;
                    }
                    else
                    {
                        initialFieldName = _fieldDescriptions[0].Name;
                    }

                    // The picker uses the same map member and data connection as the field load,
                    // hides the None entry and shows raster attribute table and hidden fields.
                    fieldProperties = new FieldsPickerProperties(dataSource.MapMember, true, false, dataSource.DataConnection)
                    {
                        SelectedFieldName = initialFieldName,
                        ShowNone = false,
                        ShowRasterAttributeTableFields = true,
                        ShowHiddenFields = true
                    };

                    if (ignore != null)
                        fieldProperties.FieldNamesToIgnore = ignore;
                }

                // This assignment sits outside the inner branch, so a data source with neither a
                // map member nor a data connection leaves FieldProperties null.
                FieldProperties = fieldProperties;

                // hook handler
                if (FieldProperties != null)
                    FieldProperties.PropertyChanged += OnFieldPropertiesChanged;
            }
        }

        #region Field Picker

        private void OnFieldPropertiesChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any picker property change, such as a new SelectedFieldName, makes the view
            // re-evaluate whether OK is enabled.
            NotifyPropertyChanged("IsOkEnabled");
        }
        #endregion
    }
}
