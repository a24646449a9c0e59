/*
 * Declares creating a report from a name and a data source, optionally with page, statistics,
 * template and styling, or from a custom template definition, and copying a report.
 */
using ArcGIS.Core.CIM;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Reports
{
    public interface IReportFactory
    {
        Report CreateReport(string name, ReportDataSource reportDataSource, CIMPage page, IEnumerable<ReportFieldStatistic> statistics, ReportTemplate template, string styling);

        Report CreateReport(string name, ReportDataSource reportDataSource);

        Report CreateReport(string name, ReportCustomTemplateDefinition templateDataDef);

        Report CopyReport(Report report);
    }
}
