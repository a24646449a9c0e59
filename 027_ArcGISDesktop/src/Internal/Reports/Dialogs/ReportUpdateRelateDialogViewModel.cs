/*
 * Backs a dialog that lists the relates reachable from a report section's data source and records
 * the user's choice. Initialize takes the data source from a ReportSection or ReportRelateSection
 * and awaits LoadRelateList. That method queries the popup service on the queued worker thread and
 * resolves each relate's destination into a map member or a CIMDataConnection. OnOk and OnCancel
 * set DialogResult, and SelectedRelate holds the chosen item.
 */
using ArcGIS.Core.CIM;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;

using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
	/// <summary>
	/// Pairs a relate name with its resolved destination: a map member, a CIMDataConnection, or
	/// null when no path was found.
	/// </summary>
	internal class RelateItem : ViewModelBase
	{
		public RelateItem(object source, string relateName)
		{
			Source = source;
			RelateName = relateName;
		}

		public object Source { get; set; }

		public string RelateName { get; set; }
	}

	internal class ReportUpdateRelateDialogViewModel : ViewModelBase
	{
		#region Fields

		readonly ObservableCollection<RelateItem> _relateList = new ObservableCollection<RelateItem>();
		private bool? _dialogResult = null;

		ReportSectionElement _reportSectionElement;
		ReportDataSource _parentDataSource;
		RelateItem _selectedRelate;
		#endregion Fields

		#region Constructors

		public ReportUpdateRelateDialogViewModel()
		{
		}

		#endregion Constructors

		#region Public and Protected Methods

		public ObservableCollection<RelateItem> RelateList => _relateList;
		public RelateItem SelectedRelate { get => _selectedRelate; set => SetProperty(ref _selectedRelate, value, () => SelectedRelate); }

		public bool? DialogResult
		{
			get
			{
				return _dialogResult;
			}
			set
			{
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		public bool IsOkEnabled
		{
			get
			{
				// OK stays enabled whether or not a relate is selected.
				return true;
			}
		}

		/// <summary>
		/// Returns early and leaves the list untouched when the element is null, is neither section
		/// type, or has no data source.
		/// </summary>
		public async Task Initialize(ReportSectionElement reportSectionElement)
		{
			_reportSectionElement = reportSectionElement;
			if (_reportSectionElement == null)
				return;

			if (reportSectionElement is ReportSection section)
			{
				_parentDataSource = section.DataSource;
			}

			if (reportSectionElement is ReportRelateSection reportRelateSection)
			{
				_parentDataSource = reportRelateSection.DataSource; ;
			}

			if (_parentDataSource == null)
				return;

			await LoadRelateList();

			// An empty property name signals that every property changed, so all bindings refresh
			// once the list is loaded.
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

		#endregion Public and Protected Methods

		#region Private Methods

		async Task LoadRelateList()
		{
			RelateList.Clear();
			var mapMember = _parentDataSource?.MapMember;
			var cimDataConnection = _parentDataSource?.DataConnection;
			// With neither a map member nor a connection, the list stays empty after the Clear
			// above.
			if (mapMember == null && cimDataConnection == null)
				return;

			try
			{
				// Items are gathered in a local list inside the worker task and copied into
				// RelateList only after the await, so the bound collection is not changed on the
				// worker thread.
				IPopupRelateInfoInterop[] relateInfos = null;
				var relateList = new List<RelateItem>();

				await QueuedTask.Run(() =>
				{
					var popupService = ServiceManager.Find<IPopupService>();
					// A map member takes precedence over a data connection when both are present.
					if (mapMember != null)
						relateInfos = popupService.GetRelateInfo(Project.Current.GetID(), ((IInternalMapMember)mapMember).ID, mapMember.Map.URI, Internal.Mapping.RelateRole.Destination, true);
					else
						relateInfos = popupService.GetDBRelateInfo(Project.Current.GetID(), string.Empty, XmlUtil.ToXml(cimDataConnection), Internal.Mapping.RelateRole.Destination, true);

					if (relateInfos != null && relateInfos.Count() > 0)
					{

						foreach (var relateInfo in relateInfos)
						{
							object source = null;
							var dataSourceString = relateInfo.GetDestinationCIMPath();
							if (string.IsNullOrEmpty(dataSourceString))
							{
								// mapMember may be null here, so the ID falls back to -1 and the
								// map URI to an empty string.
								var mapUri = mapMember?.Map.URI ?? string.Empty;
								string cimDataConn = XmlUtil.ToXml(cimDataConnection);
								dataSourceString = popupService.GetRelatedDatapath(Project.Current.GetID(), ((IInternalMapMember)mapMember)?.ID ?? -1, mapUri, relateInfo.GetName(), relateInfo.GetTableName(), cimDataConn);
							}

							// A path starting with "CIMPATH=" names a map member; any other
							// non-empty string is parsed as data connection XML.
							if (!string.IsNullOrEmpty(dataSourceString) && dataSourceString.StartsWith("CIMPATH="))
							{
								source = LayoutsModule.MappingInternal.GetMapMember(dataSourceString);
							}
							else if (!string.IsNullOrEmpty(dataSourceString))
							{
								source = XmlUtil.DeserializeXML<CIMDataConnection>(dataSourceString, false);
							}

							// The item is added even when its source stayed null.
							relateList.Add(new RelateItem(source, relateInfo.GetName()));
						}
					}
				}, Progressor.None, TaskCreationOptions.None);

				foreach (var item in relateList)
					RelateList.Add(item);
			}
			catch (System.Exception ex)
			{
				// Any failure in the query or parsing is shown to the user, and RelateList stays
				// empty because it was cleared first.
				ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
			}
		}
		#endregion Private Methods
	}
}
