using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using System;
using System.Collections.Generic;
using System.Linq;

using ArcGIS.Core.Internal;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Core;
using LinearUnit = ArcGIS.Core.Geometry.LinearUnit;

namespace ArcGIS.Desktop.Reports
{
	/// <summary>
	/// Singleton created in the static constructor. Its methods must run on the thread that
	/// ThrowOnWrongThread accepts.
	/// </summary>
	public class ReportFactory : IReportFactory
	{
		private static readonly ReportFactory _instance;

		static ReportFactory()
		{
			_instance = new ReportFactory();
		}
		private ReportFactory()
		{
		}

		/// <summary>
		/// invokes the Singleton instance.
		/// </summary>
		public static IReportFactory Instance
		{
			get
			{
				return _instance;
			}
		}

		/// <summary>
		/// Creates a new <see cref="Report"/> by specifying a data source, page size and associated statistics.
		/// </summary>
		/// <param name="name">Name of the report to create.</param>
		/// <param name="reportDataSource">The data source for the report.</param>
		/// <param name="page">The page size.</param>
		/// <param name="statistics">Field statistics displayed in the report.  This can be null if no statistics are wanted.</param>
		/// <param name="template">The template used for laying out the report elements.</param>
		/// <param name="styling">Predefined or custom declared text and symbol style.</param>
		/// <returns>The <see cref="Report"/></returns>
		public Report CreateReport(string name, ReportDataSource reportDataSource, CIMPage page, IEnumerable<ReportFieldStatistic> statistics, ReportTemplate template, string styling)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			var module = ReportsModule.Current;

			if (reportDataSource is null)
				throw new ArgumentNullException(@"reportDataSource");

			CIMReportDataSource cimDataSourceReport = reportDataSource.ToCIMReportDataSource();
			// With no page given, the report uses US Letter: 8.5 x 11 inches with 1-inch margins.
			// A caller's page with no units is changed in place to inches.
			if (page is null)
            {
                CIMMargin margin = new() { Bottom = 1, Top = 1, Left = 1, Right = 1 };
                page = new CIMPage() { Units = LinearUnit.Inches, Height = 11, Width = 8.5, Margin = margin };
			}
			else
			{ 
				if (page.Units is null)
					page.Units = LinearUnit.Inches;
			}
			string cimReportFieldStat = null;
			if (statistics is not null)
			{
				var stats = new List<CIMReportElementFieldProperties>();
				foreach (var fieldStat in statistics)
				{
					var stat = new CIMReportElementFieldProperties()
					{
						Field = fieldStat.Field,
						Statistic = fieldStat.Statistic
					};
					stats.Add(stat);
				}
				if (stats is not null)
					cimReportFieldStat = XmlUtil.SerializeCartoXObject(stats.ToArray());
			}
			// The first field flagged Group decides grouping, and it must agree with
			// template.IsGrouping. A null template throws NullReferenceException here.
			var groupField = cimDataSourceReport.Fields?.FirstOrDefault(f => f.Group == true);

			if (groupField is null && template.IsGrouping)
				throw new InvalidOperationException("Grouping template specified but no group field defined.");
			if (groupField is not null && !template.IsGrouping)
				throw new InvalidOperationException("Group field defined for a non-grouping template.");

			// The service creates the report. It is registered as a project item only if the
			// module can resolve the returned URI, and otherwise null is returned.
			string reportURI = ReportsModule.ReportService.CreateReport(Project.Current.GetID(), name,
				cimDataSourceReport.ToXml(),
				page.ToXml(), cimReportFieldStat, template.Path, styling);
			var report = module.GetReport(reportURI);
			if (report is not null)
				ProjectOperationHelpers.AddProjectItem(@"Report", report.URI, report.Name, @"");
			return report;
		}
		/// <summary>
		///  Create a new <see cref="Report"/> by specifying a data source. The report is 
		///  created from the most appopriate default template based on the data fields.
		/// </summary>
		/// <param name="name">Name of the report to create.</param>
		/// <param name="reportDataSource">The data source for the report.</param>
		/// <returns>The <see cref="Report"/></returns>
		public Report CreateReport(string name, ReportDataSource reportDataSource)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			if (reportDataSource is null)
				throw new ArgumentNullException(@"reportDataSource");

			string templateName;
			// Picks the grouping list template when any group field exists. If the template is not
			// found it becomes null, and the overload above then throws.
			templateName = reportDataSource.GroupFields?.Count() > 0 ? @"attribute-list-grouping.rptt" : @"attribute-list.rptt";
			var template = ReportTemplateManager.GetTemplates().FirstOrDefault(x => x.Path.EndsWith(templateName));
			return CreateReport(name, reportDataSource, null, null, template, @"Black and White");
		}
		/// <summary>
		/// Creates a new <see cref="Report"/> by specifying all the settings found in a <see cref="ReportCustomTemplateDefinition"/>.
		/// </summary>
		/// <param name="name">Name of the report.</param>
		/// <param name="templateDataDef">The custom report template definition as a <see cref="ReportCustomTemplateDefinition"/>.</param>
		public Report CreateReport(string name, ReportCustomTemplateDefinition templateDataDef)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			if (templateDataDef is null)
				throw new ArgumentException("Template data is invalid.");
			return Internal.Reports.ReportUtilities.CreateReportFromTemplate(name, templateDataDef);
		}
		/// <summary>
		/// Copies a report.
		/// </summary>
		/// <param name="report">The <see cref="Report"/> to copy.</param>
		/// <returns>The copied report.</returns>
		public Report CopyReport(Report report)
		{
			// The copy is made by the report service, and the result is added to the project the
			// same way as a new report.
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			if(report is null)
				throw new ArgumentNullException(@"Null input report");
			var module = ReportsModule.Current;
			var copiedReportUri = ReportsModule.ReportService.CopyReport(Project.Current.GetID(), report.URI);
			var copiedReport = module.GetReport(copiedReportUri);
			if (copiedReport is not null)
				ProjectOperationHelpers.AddProjectItem(@"Report", copiedReport.URI, copiedReport.Name, @"");
			return copiedReport;
		}
	}
}
