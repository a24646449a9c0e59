/*
 * Edits the name of a report, a related report section or a report section as a property page,
 * plus a background color property. InitializeAsync takes the report from Data[0] and an optional
 * section from Data[1], then fills Name from the most specific of them. CommitAsync applies a
 * changed, non-empty name to the matching target, choosing the API according to whether the layout
 * has a URI.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Threading.Tasks;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Internal.Reports.PropertyPages
{
	#region ReportGeneralPropPage ViewModel
	internal class ReportGeneralPropPageViewModel : ArcGIS.Desktop.Internal.Layouts.PropertyPages.BasePageViewModel
	{
		private Report _report;
		private ArcGIS.Desktop.Layouts.Layout _layout;
		private ReportRelateSection _relateSection;
		private ReportSection _reportSection;
		private string _name;
		private CIMColor _backgroundColor;

		#region Properties

		/// <summary>
		/// Gets or sets the name of the report or report section
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// Marks the page modified on every assignment, even when the value is unchanged;
				// BackgroundColor does so only when SetProperty reports a change.
				_name = value;
				NotifyPropertyChanged(() => Name);
				IsModified = true;
			}
		}

		/// <summary>
		/// Property to get and set the background color of the report
		/// </summary>
		public CIMColor BackgroundColor
		{
			get
			{
				return _backgroundColor;
			}
			set
			{
				if (SetProperty(ref _backgroundColor, value))
				{
					IsModified = true;
				}
			}
		}

		#endregion

		#region Overrides

		protected override async System.Threading.Tasks.Task InitializeAsync()
		{
			await base.InitializeAsync();

			_report = Data[0] as Report;
			_layout = _report?.Layout;

			if (_report == null || _layout == null)
			{
				throw new ArgumentException();
			}

			if (Data.Length > 1)
			{
				_relateSection = Data[1] as ReportRelateSection;
				_reportSection = Data[1] as ReportSection;
			}

			// The relate section takes precedence, then the plain section, then the report itself.
			if (_relateSection != null)
			{
				Name = _relateSection.Name;
			}
			else if (_reportSection != null)
			{
				Name = _reportSection.Name;
			}
			else
			{
				Name = _report.Name;
			}
		}

		protected override async Task CommitAsync()
		{
			// Only process the commit when the name has changed and the name is not empty
			if (!IsModified || string.IsNullOrEmpty(_name))
			{
				return;
			}

			// With a non-empty layout URI the rename goes through the report's API or an
			// operation; otherwise only the report's Name property is set.
			if (!string.IsNullOrEmpty(_layout.URI))//visible in catalog
			{
				// The whole-report rename applies only when no section was supplied.
				if (Name != _report.Name && _relateSection == null && _reportSection == null)
					await QueuedTask.Run(() =>
					{
						if (_report != null)
						{
							_report.SetName(Name);
						}
					});
				else if (_relateSection != null && Name != _relateSection.Name)
				{
					await QueuedTask.Run(() =>
					{
						if (_report != null && _relateSection != null)
						{
							_report.SetRelatedReportName(_relateSection.Name, Name);
						}
					});
				}
				else if (_reportSection != null && Name != _reportSection.Name)
				{
					// The element is found by its old name, while the CIM definition passed along
					// already carries the new one.
					var selectedElementNames = new[] { _reportSection.Name };

					var props = new CIMElement[] { _reportSection.CIMElement };
					props[0].Name = Name;

					var op = new ReportUpdateElementsOperation(_report.Layout, selectedElementNames, props, Resources.OperationRenameElement, false);

					// Runs the rename through the report's operation manager rather than setting
					// the name directly.
					await _report.OperationManager.DoAsync(op);
				}
			}
			else
			{
				_report.Name = Name;
			}
			await base.CommitAsync();
		}
		#endregion
	}
	#endregion
}
