/*
 * Keeps a group-field picker in step with the group header selected in a report on the active
 * layout. It also writes a changed grouping field back through the report's operation manager.
 * Selection events, and events for groups being added or removed, call Initialize. Initialize
 * reads the header's field, loads field descriptions only when the data source section differs
 * from the last one read, and rebuilds the picker's ignore list. While that read runs,
 * _ignoreUpdate makes ApplyAsync return early. A new picker selection, or a field chosen in the
 * template dialog, becomes a new grouped CIMReportField that keeps the original SortOrder, applied
 * by UpdateGroupFieldOperation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports.Dialogs;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Reports.Events;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{

	internal class ReportFormatGroupViewModel : CustomControl, IDisposable
	{
		/// <summary>
		/// True while Initialize is reading the selection. ApplyAsync and further Initialize calls
		/// return early, so the notifications Initialize raises are not written back as edits.
		/// </summary>
		private bool _ignoreUpdate = false;
		/// <summary>
		/// Name of the data source section last read; Initialize compares it with the newly
		/// selected header's section to decide whether field descriptions must be fetched again.
		/// </summary>
		private string _dataSourceSectionName;
		/// <summary>
		/// Grouped field entry that matched the header when it was read. Its name identifies the
		/// group to replace, and its sort settings carry over. While it is null, ApplyAsync and the
		/// template dialog do nothing.
		/// </summary>
		private CIMReportField _originalGroupField;
		private Report _report;
		private RelayCommand _templateGroupFieldCmd;
		private ReportFieldInfo _fieldInfo;
		private string _groupFieldName;
		/// <summary>
		/// True when the report has more fields than group fields, so at least one field is not yet
		/// used for grouping.
		/// </summary>
		private bool _hasAvailableGroupFields;

		public string GroupFieldName => _groupFieldName;

		public FieldsPickerProperties FieldProperties { get; set; }

		public bool HasAvailableGroupFields
		{
			get => _hasAvailableGroupFields;
		}

		public bool IsTemplate
		{
			get
			{
				if (_report == null)
					return false;
				return _report.IsTemplate;
			}
		}

		public ReportFormatGroupViewModel() 
        {
			ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged, false);
			// Calling the handler once after subscribing fills the control from whatever is
			// already selected.
			OnElementSelectionChanged(null);
			ReportSectionChangedEvent.Subscribe(OnReportGroupChange, false);
			this.PropertyChanged += OnPropertyChanged;
			_templateGroupFieldCmd = new RelayCommand(async () => { await ShowTemplateGroupFieldDialog(); }, true);
		}

		public void Dispose()
		{
            ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
            ReportSectionChangedEvent.Unsubscribe(OnReportGroupChange);
			this.PropertyChanged -= OnPropertyChanged;
			if( _templateGroupFieldCmd != null )
				_templateGroupFieldCmd.Disconnect();
		}

		/// <summary>
		/// Only a selection whose first element is a group header inside a report is read.
		/// Selecting anything else returns before any state changes, so _report and
		/// _originalGroupField keep the values from the last header.
		/// </summary>
		internal async void Initialize()
		{
			if (_ignoreUpdate)
				return;

			if (LayoutsModule.ActiveLayoutView == null ||
				LayoutsModule.ActiveLayoutView.Layout == null)
				return;

			var layout = LayoutsModule.ActiveLayoutView.Layout;
			var selectedElements = layout.SelectedElements;

			if (selectedElements == null || !selectedElements.Any())
				return;

			Element ele = layout.FindElement(selectedElements[0].Name);

			var cimReportSectionElement = ele?.CIMElement as CIMReportSectionElement;
			if (cimReportSectionElement == null || !(cimReportSectionElement is CIMGroupHeader))
				return;

			_report = layout.FindReport();
			if (_report == null)
				return;

			_ignoreUpdate = true;
			// The header's parent section supplies the data source; only ReportSection and
			// ReportRelateSection parents yield one, so any other parent leaves it null.
			var dataSourceSection = ele.Parent as ReportSectionElement;
			var cimGroupHeader = cimReportSectionElement as CIMGroupHeader;
			_groupFieldName = cimGroupHeader.Field;
			ReportDataSource dataSource = null;
			if (dataSourceSection is ReportSection)
				dataSource = (dataSourceSection as ReportSection).DataSource;
			if (dataSourceSection is ReportRelateSection)
				dataSource = (dataSourceSection as ReportRelateSection).DataSource;
			// Descriptions are fetched only when the section name changes, so moving between
			// headers of the same section reuses the cached field info.
			await InitializeFields(dataSource, _groupFieldName, _dataSourceSectionName != dataSourceSection.Name);
			List<CIMReportField> list = null;
			if (dataSourceSection is ReportSection)
				list = (dataSourceSection as ReportSection).GetCIMReportFields();
			if (dataSourceSection is ReportRelateSection)
				list = (dataSourceSection as ReportRelateSection).GetCIMReportFields();
			_dataSourceSectionName = dataSourceSection.Name;
			// The original field must match the header's field name and also be flagged as a
			// group; if none matches, later edits are ignored.
			_originalGroupField = list?.FirstOrDefault(f => f.Name == _groupFieldName && f.Group == true);

			// Raised while _ignoreUpdate is still true, so the resulting OnPropertyChanged calls
			// reach ApplyAsync and return without editing.
			NotifyPropertyChanged("FieldProperties");
			NotifyPropertyChanged("HasAvailableGroupFields");
			NotifyPropertyChanged("GroupFieldName");
			NotifyPropertyChanged("IsTemplate");
			_ignoreUpdate = false;
		}

		private async Task InitializeFields(ReportDataSource dataSource, string selectedField, bool getFieldDescriptions)
        {
			// The handler is detached first and reattached at the end, so the picker is never
			// subscribed twice. If no descriptions come back, the method returns with it detached.
			if (FieldProperties != null)
				FieldProperties.PropertyChanged -= OnFieldPropertiesChanged;

			if ((dataSource?.MapMember != null || dataSource?.DataConnection != null) && getFieldDescriptions)
			{
				FieldDescription[] descriptions = null;
				// A map member takes precedence over a data connection when both are present.
				if (dataSource.MapMember != null)
					descriptions = await FieldUtilities.GetFieldDescriptionsAsync(dataSource.MapMember, true);
				else if (dataSource.DataConnection != null)
					descriptions = await FieldUtilities.GetFieldDescriptionsAsync(dataSource.DataConnection);

				if (descriptions == null || descriptions.Length < 1)
					return;
				_fieldInfo = new ReportFieldInfo(descriptions.ToList(), dataSource);
				FieldProperties = new FieldsPickerProperties(dataSource.MapMember, true, false, dataSource.DataConnection)
				{
					ShowNone = false,
					ShowRasterAttributeTableFields = true,
					ShowHiddenFields = true
				};
			}
			if (FieldProperties != null)
			{
				if (_fieldInfo != null)
				{
					// Also runs for cached field info, refreshing it against the current data
					// source before the counts below are taken.
					this._fieldInfo.Update(dataSource);
					this._hasAvailableGroupFields = this._fieldInfo.ReportFields.Count<FieldDescription>() > this._fieldInfo.GroupFields.Count<FieldDescription>();
					// Fields already grouped and invalid fields are hidden, except the header's
					// own field so it stays selectable. Example: group fields {A, B}, invalid {C},
					// selected B gives the ignore list [A, C].
					FieldProperties.FieldNamesToIgnore = _fieldInfo.GroupFields.Concat(_fieldInfo.InvalidFields).Select(f => f.Name).Where(x => x != selectedField).ToList();
				}
				FieldProperties.SelectedFieldName = selectedField;
				FieldProperties.PropertyChanged += OnFieldPropertiesChanged;
			}
		}
		
		private void OnFieldPropertiesChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a picker selection change leads to an edit; it is started through NonAwaitCall
			// rather than awaited.
			if (e.PropertyName == "SelectedFieldName")
			{
				(new Func<Task>(() => { return ApplyAsync(e.PropertyName); })).NonAwaitCall("OnFieldPropertiesChanged");
			}
		}

		private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			// In test mode, selection changes do not reload the control.
			if (FrameworkApplication.TestMode)
				return;
			Initialize();
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			(new Func<Task>(() => { return ApplyAsync(e.PropertyName); })).NonAwaitCall("OnPropertyChanged");
		}

		private void OnReportGroupChange(ReportSectionChangedEventArgs args)
		{
			if (args == null)
				return;
			// Adding or removing a group changes which fields are free, so the control rereads. An
			// update only reactivates the changed section in the report.
			if (args.ReportEventHint == ReportEventHint.GroupAdded || args.ReportEventHint == ReportEventHint.GroupRemoved)
			{
				this.Initialize();
				return;
			}
			if (args.ReportEventHint == ReportEventHint.GroupUpdated && args.ReportSectionElement != null && _report != null)
			{
				_report.ActivateReportSection(args.ReportSectionElement);
			}
		}

		/// <summary>
		/// A template report keeps the header's own field name rather than the picker's choice.
		/// SortInfo and SortOrder are copied from the original group, so only the name can differ.
		/// </summary>
		internal async Task ApplyAsync(string propertyName)
		{
			if (_ignoreUpdate)
				return;

			if (_report == null || _originalGroupField == null)
				return;

			if (LayoutsModule.ActiveLayoutView == null ||
				LayoutsModule.ActiveLayoutView.Layout == null)
				return;

			if (propertyName != "SelectedFieldName")
				return;

			CIMReportField reportField = new CIMReportField()
			{
				Name = IsTemplate ? GroupFieldName : FieldProperties.SelectedFieldName,
				Group = true,
				SortInfo = _originalGroupField.SortInfo,
				IsVisible = true,
				SortOrder = _originalGroupField.SortOrder
			};

			// The edit replaces the group named by _originalGroupField.Name in the section
			// recorded by the last Initialize, and runs through the report's operation manager.
			await _report.OperationManager.DoAsync(new UpdateGroupFieldOperation(Project.Current.GetID(), _report, _dataSourceSectionName, _originalGroupField.Name, reportField));
		}

		/// <summary>
		/// The four branches cover every flag pair; for example, ascending without case sensitivity
		/// gives Asc.
		/// </summary>
		private FieldSortInfo GetSortInfo(bool ascending, bool isCaseSensitive)
		{
			if (ascending && isCaseSensitive)
				return FieldSortInfo.AscCase;
			else if (ascending && !isCaseSensitive)
				return FieldSortInfo.Asc;
			else if (!ascending && isCaseSensitive)
				return FieldSortInfo.DescCase;
			else if (!ascending && !isCaseSensitive)
				return FieldSortInfo.Desc;
			return FieldSortInfo.None;
		}

		public System.Windows.Input.ICommand TemplateGroupFieldCmd { get { return _templateGroupFieldCmd; } }

		/// <summary>
		/// For a template report, the new field comes from a dialog seeded with the current group
		/// field. Sort direction and case sensitivity come from the dialog, while SortOrder keeps
		/// the original group's position.
		/// </summary>
		internal async Task ShowTemplateGroupFieldDialog()
		{
			if (_report == null || _originalGroupField == null)
				return;

			ReportTemplateTextDialogViewModel reportTemplateTextDialogViewModel = new ReportTemplateTextDialogViewModel(false, false, true, false);

			await reportTemplateTextDialogViewModel.Initialize(_report.Layout, new ReportDynamicText(ReportTextProperties.Value, GroupFieldName));

			DialogManager.ShowDialog(reportTemplateTextDialogViewModel);
			// A null DialogResult counts as cancel through GetValueOrDefault. Picking the same
			// field also changes nothing.
			if (!reportTemplateTextDialogViewModel.DialogResult.GetValueOrDefault())
				return;

			if (reportTemplateTextDialogViewModel.TemplateFieldName == GroupFieldName)
				return;

			CIMReportField reportField = new CIMReportField()
			{
				Name = reportTemplateTextDialogViewModel.TemplateFieldName,
				Group = true,
				SortInfo = GetSortInfo(reportTemplateTextDialogViewModel.IsSortAscending, reportTemplateTextDialogViewModel.IsCaseSensitiveSort),
				IsVisible = true,
				SortOrder = _originalGroupField.SortOrder
			};
			await _report.OperationManager.DoAsync(new UpdateGroupFieldOperation(Project.Current.GetID(), _report, _dataSourceSectionName, _originalGroupField.Name, reportField));
		}
	}
}
