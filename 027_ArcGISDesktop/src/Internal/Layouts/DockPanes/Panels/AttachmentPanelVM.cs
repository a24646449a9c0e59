/*
 * Backs the attachment options panel of a report: sort field and order, a row filter mode with its
 * count or index, and a where clause edited through a query builder. Init finds the report of the
 * active layout view. Query then loads stored values into fields while _initializing is set, and
 * asks the report service whether the active section's data source has an attachment table. Only
 * when it does are the where clause and the attachment field names loaded. After loading, each
 * setter that changes its value writes it under its key and commits asynchronously.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using System.Linq;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class AttachmentPanelVM : GeneralPanelVM
	{
		internal const string c_fnAttachmentTableName = "ATT_NAME";
		internal const string c_fnAttachmentTableID = "ATTACHMENTID";

		/// <summary>
		/// These defaults match the ones Query falls back to when no value is stored.
		/// </summary>
		private string _sortField = c_fnAttachmentTableID;
		private ObservableCollection<string> _sortFieldList = new ObservableCollection<string>();
		private FieldSortInfo _sortOrder = FieldSortInfo.Descending;
		private ObservableCollection<Tuple<string, FieldSortInfo>> _sortOrderList = new ObservableCollection<Tuple<string, FieldSortInfo>>();

		private AttachmentFilterType _rowFilterOption;
		/// <summary>
		/// Each filter mode keeps its own value; Query overwrites only the one matching the stored
		/// filter type, so the others keep these defaults.
		/// </summary>
		private int _filterFirstNum = 1;
		private int _filterLastNum = 1;
		private int _filterIndex;

		/// <summary>
		/// While true, setters store values but skip writing and committing, so the load in Query
		/// does not trigger commits.
		/// </summary>
		private bool _initializing = false;
		private ArcGIS.Desktop.Reports.Report _report;
		/// <summary>
		/// The where clause as stored when Query ran; Cancel reloads it, and a failed Apply with
		/// errors writes it back.
		/// </summary>
		private string _originalWhereClause;

		internal override void Create()
		{
			base.Create();
			QueryRowsExpression = new QueryBuilderExpression();
			QueryBuilderControlOptions = new QueryBuilderControlInternalOptions("AttachmentQueryRows")
			{
				ShowFieldSettings = true,
				ShowApplyButton = true,
				ShowCancelButton = true,
			};
			NotifyPropertyChanged(() => QueryBuilderControlOptions);
			// The command is always executable, and the requested action arrives as its parameter.
			QueryActionCmd = new RelayCommand(o => OnQueryAction(o), () => { return true; }, true, true);
		}

		internal override void Dispose()
		{
			base.Dispose();
		}

		internal override string Caption => Resources.PictureOptions;

		#region Sort Field
		public string SortField
		{
			get
			{
				return _sortField;
			}
			set
			{
				if (SetProperty(ref _sortField, value, () => SortField) && !_initializing)
					Util.NonAwaitCall(() => CommitSortField(_sortField));
			}
		}
		internal Task CommitSortField(string field)
		{
			WriteValue("SortFieldName", field);
			return CommitAsync(Resources.OperationUpdateAttachments);
		}

		public ObservableCollection<string> SortFieldList
		{
			get
			{
				// Seeds the two standard attachment table fields only when the list is empty;
				// InitQuery replaces the list with the table's real field names, and if that list
				// is empty the next get adds these two again.
				if (_sortFieldList.Count == 0)
				{
					_sortFieldList.Add(c_fnAttachmentTableID);
					_sortFieldList.Add(c_fnAttachmentTableName);
				}
				return _sortFieldList;
			}
		}
		#endregion
		#region Sort Order
		public FieldSortInfo SortOrder
		{
			get
			{
				return _sortOrder;
			}
			set
			{
				if (SetProperty(ref _sortOrder, value, () => SortOrder) && !_initializing)
					Util.NonAwaitCall(() => CommitSortOrder(_sortOrder));
			}
		}
		internal Task CommitSortOrder(FieldSortInfo sortOrder)
		{
			WriteValue("SortOrder", sortOrder);
			return CommitAsync(Resources.OperationUpdateAttachments);
		}

		public ObservableCollection<Tuple<string, FieldSortInfo>> SortOrderList
		{
			get
			{
				if (_sortOrderList.Count == 0)
				{
					_sortOrderList.Add(new Tuple<string, FieldSortInfo>(FieldSortInfo.Ascending.ToText(), FieldSortInfo.Ascending));
					_sortOrderList.Add(new Tuple<string, FieldSortInfo>(FieldSortInfo.Descending.ToText(), FieldSortInfo.Descending));
				}
				return _sortOrderList;
			}
		}
		#endregion
		#region Row Filter Option
		public AttachmentFilterType RowFilterOption
		{
			get
			{
				return _rowFilterOption;
			}
			set
			{
				if (SetProperty(ref _rowFilterOption, value, () => RowFilterOption) && !_initializing)
					Util.NonAwaitCall(() => CommitAttachmentFilterType(_rowFilterOption));
			}
		}
		internal Task CommitAttachmentFilterType(AttachmentFilterType filterType)
		{
			// The value written goes with the mode: switching to LastRows with RowFilterLastNum 5
			// writes FilterType LastRows and FilterValue 5, while None or any other mode writes 0.
			int filterValue = 0;
			switch (_rowFilterOption)
			{
				case AttachmentFilterType.FirstRows: filterValue = _filterFirstNum; break;
				case AttachmentFilterType.LastRows: filterValue = _filterLastNum; break;
				case AttachmentFilterType.Index: filterValue = _filterIndex; break;
			}
			WriteValue("FilterType", filterType);
			WriteValue("FilterValue", filterValue);
			return CommitAsync(Resources.OperationUpdateAttachments);
		}
		#endregion

		#region Row Filter First Num
		public int RowFilterFirstNum
		{
			get
			{
				return _filterFirstNum;
			}
			set
			{
				if (SetProperty(ref _filterFirstNum, value, () => RowFilterFirstNum) && !_initializing)
					Util.NonAwaitCall(() => CommitFilterValue(_filterFirstNum));
			}
		}
		#endregion
		#region Row Filter Last Num
		public int RowFilterLastNum
		{
			get
			{
				return _filterLastNum;
			}
			set
			{
				if (SetProperty(ref _filterLastNum, value, () => RowFilterLastNum) && !_initializing)
					Util.NonAwaitCall(() => CommitFilterValue(_filterLastNum));
			}
		}
		#endregion
		#region Row Filter Index Num
		public int RowFilterIndexNum
		{
			get
			{
				return _filterIndex;
			}
			set
			{
				if (SetProperty(ref _filterIndex, value, () => RowFilterIndexNum) && !_initializing)
					Util.NonAwaitCall(() => CommitFilterValue(_filterIndex));
			}
		}
		#endregion
		/// <summary>
		/// Only FilterValue is written, and all three number setters write to this same key
		/// whichever filter mode is active.
		/// </summary>
		internal Task CommitFilterValue(int filterValue)
		{
			WriteValue("FilterValue", filterValue);
			return CommitAsync(Resources.OperationUpdateAttachments);
		}

		public bool HasAttachmentTable { get; private set; } = false;

		internal override async Task Query()
		{
			if (_elements == null || _elements.Length < 1)
				return;

			_initializing = true;
			_sortField = InitialValue("SortFieldName", c_fnAttachmentTableID);
			_sortOrder = InitialValue("SortOrder", FieldSortInfo.Descending);
			NotifyPropertyChanged(() => this.SortField);
			NotifyPropertyChanged(() => this.SortOrder);
			NotifyPropertyChanged(() => this.SortOrderList);

			// If picture attachment table is null or not well-defined, disable appropriate UI features.
			HasAttachmentTable = false;
			// With no current project the id is -1, so the attachment table check is skipped and
			// HasAttachmentTable stays false.
			int projectID = Project.Current?.GetID() ?? -1;
			if (projectID >= 0)
				HasAttachmentTable = await QueuedTask.Run(() =>
				{
					// Runs on the queued task thread; no report, no active section or no section
					// data source means no attachment table.
					if (_report == null)
						return false;
					if (_report.ActiveSection == null || _report.ActiveSectionDataSource == null)
						return false;
					string section = _report.ActiveDataSourceSection.Name;
					return ArcGIS.Desktop.Reports.ReportsModule.ReportService.DataSourceHasAttachmentTable(projectID, _report.URI, section);
				});
			NotifyPropertyChanged(() => this.HasAttachmentTable);

			// Without an attachment table, the where clause and field list are not loaded and keep
			// their previous contents.
			if (HasAttachmentTable)
			{
				_originalWhereClause = InitialValue("WhereClause", string.Empty);
				await InitQuery(_originalWhereClause);
			}

			_rowFilterOption = InitialValue("FilterType", AttachmentFilterType.None);
			NotifyPropertyChanged(() => this.RowFilterOption);
			// For example, a stored FilterType of LastRows with FilterValue 5 sets _filterLastNum
			// to 5, while the first-rows and index values stay 1 and 0.
			int filterValue = InitialValue("FilterValue", 0);
			switch (_rowFilterOption)
			{
				case AttachmentFilterType.FirstRows: _filterFirstNum = filterValue; break;
				case AttachmentFilterType.LastRows: _filterLastNum = filterValue; break;
				case AttachmentFilterType.Index: _filterIndex = filterValue; break;
			}
			NotifyPropertyChanged(() => this.RowFilterFirstNum);
			NotifyPropertyChanged(() => this.RowFilterLastNum);
			NotifyPropertyChanged(() => this.RowFilterIndexNum);

			// Cleared before base.Query so that later setter calls commit again.
			_initializing = false;
			await base.Query();
		}

		protected override void Init()
		{
			base.Init();

			LayoutViewInternal activeView = LayoutsModule.ActiveLayoutView;
			// Query depends on this report; while it is null, HasAttachmentTable stays false.
			_report = activeView?.Layout?.FindReport();
		}

		#region Row Filter Query
		public QueryBuilderExpression QueryRowsExpression { get; set; }
		public QueryBuilderControlInternalOptions QueryBuilderControlOptions { get; private set; }
		private async Task InitQuery(string defaultSql)
		{
			var reportSource = _report?.ActiveSectionDataSource;
			if (reportSource == null)
				return;
			try
			{
				object attachmentSource = null;
				await QueuedTask.Run(() =>
				{
					var cimreportsource = reportSource.ToCIMReportDataSource();
					string pathOrXml = ArcGIS.Desktop.Reports.ReportsModule.ReportService.GetAttachmentTablePath(Project.Current.GetID(), cimreportsource.ToXml());
					// The service returns either a string beginning "CIMPATH=", which is resolved
					// to a map member, or other non-empty text, which is deserialized as a
					// CIMDataConnection. An empty result leaves the source null and the lists
					// unchanged, though the notifications still fire.
					if (!string.IsNullOrEmpty(pathOrXml) && pathOrXml.StartsWith("CIMPATH="))
						attachmentSource = LayoutsModule.MappingInternal.GetMapMember(pathOrXml);
					else if (!string.IsNullOrEmpty(pathOrXml))
					{
						bool isPictureLayer = false;
						attachmentSource = XmlUtil.DeserializeXML<CIMDataConnection>(pathOrXml, isPictureLayer);
					}
				});
				if (attachmentSource != null)
				{
					// Field names from the attachment source replace the sort field list, and the
					// query builder is initialized on that source with the given where clause.
					var fieldnames = await ReportUtilities.GetTableFieldNames(attachmentSource);
					_sortFieldList = new ObservableCollection<string>(fieldnames);
					await QueryRowsExpression.InitializeAsync(new object[] { attachmentSource }, defaultSql, Progressor.None, false);
				}

				NotifyPropertyChanged(() => this.QueryBuilderControlOptions);
				NotifyPropertyChanged(() => this.SortFieldList);
				NotifyPropertyChanged(() => this.QueryRowsExpression);
			}
			catch { }
		}

		public RelayCommand QueryActionCmd { get; private set; }
		private void OnQueryAction(object o)
		{
			// The parameter's text is parsed as a QueryBuilderExpressionAction name; the button
			// and non-button variants of apply and remove share handlers, and other actions are
			// ignored.
			switch ((QueryBuilderExpressionAction)Enum.Parse(typeof(QueryBuilderExpressionAction), o.ToString()))
			{
				case QueryBuilderExpressionAction.ApplyButton:
				case QueryBuilderExpressionAction.Apply: ApplyExpression(); break;
				case QueryBuilderExpressionAction.Cancelled: CancelExpression(); break;
				case QueryBuilderExpressionAction.RemoveButton:
				case QueryBuilderExpressionAction.Removed: RemoveExpression(); break;
				default: break;
			}
		}
		async void ApplyExpression()
		{
			// only write the where clause if valid
			await QueuedTask.Run(async () =>
			{
				// A failing expression with error-type messages restores the original where
				// clause, one failing with no such messages writes nothing, and a valid one writes
				// its text; the commit runs in all three cases.
				if (await QueryRowsExpression.VerifyExpression() == false)
				{
					if (QueryRowsExpression?.Errors?.Any(e => e.MessageType == ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder.QueryBuilderMessageType.Error) == true)
						WriteValue("WhereClause", _originalWhereClause);
				}
				else
					WriteValue("WhereClause", QueryRowsExpression.Text);
				await CommitAsync(Resources.OperationUpdateAttachments);
			});
		}
		async void CancelExpression()
		{
			// re-init the query control for the selected expression item
			await InitQuery(_originalWhereClause);
		}
		async void RemoveExpression()
		{
			// clear everything out
			WriteValue("WhereClause", (string)null);
			await CommitAsync(Resources.OperationUpdateAttachments);
		}
		#endregion
	}
}
