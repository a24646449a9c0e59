
/*
 * Names which part of a report changed: its name or definition, data source and fields, query,
 * related reports, groups, supplemental pages, sections or column settings.
 */
namespace ArcGIS.Desktop.Reports.Events
{ 
    public enum ReportEventHint
    {
        ReportName,
        ReportDefinition,
        DataSource,
        DataSourceFields,
        DefinitionQuery,
        RelatedReportAdded,
        RelatedReportRemoved,
        GroupAdded,
        GroupRemoved,
        SupplementalPageAdded,
        SupplementalPageRemoved,
        SupplementalPageReplaced,
        SectionOrder,
        SectionElementAdded,
        SectionElementRemoved,
        GroupUpdated,
        ColumnSettingsChanged
    }
}
