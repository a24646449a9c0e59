/*
 * Declares a COM contract, bound by its GUID through IUnknown, for creating, editing, exporting
 * and querying reports and report templates. Most calls name their target by an integer project or
 * repository ID plus a report path, and pass CIM definitions as XML or JSON strings or as payload
 * objects. Because the interface derives from IUnknown, its members map to vtable slots in
 * declaration order, so inserting, removing or reordering a member shifts every later slot.
 * Without PreserveSig, a failing HRESULT surfaces as an exception, and a non-void result comes
 * back as the return value.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace ServiceContracts
{
  /// <summary>
  /// Hidden from IntelliSense; casting a COM object to this interface queries for this GUID, so a
  /// GUID that does not match makes the cast fail.
  /// </summary>
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  [ComImport(), Guid("0DA2879A-C55E-4243-92CE-821EA0BEC4EC"), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IReportService
  {
    /// <summary>
    /// The section is named by its element name, not by an index.
    /// </summary>
    void SetActiveReportSection(int projectID, string reportPath, string sectionElementName);

    /// <summary>
    /// The data source, page, statistics and styling all arrive as serialized strings, and the
    /// template arrives as a file path.
    /// </summary>
    string CreateReport(int projectID, string name, string reportDataSourceXml,
                     string pageXml, string statPropertiesXml, string templatePath, string styling);

    string CopyReport(int projectID, string sourceReportPath);

    void RemoveReport(int projectID, string reportPath, bool removeMaps);

    void SetName(int projectID, string reportPath, string name);

    void SetDataSource(int projectID, string reportPath, string mapMemberURI, string dataConnectionXml);

    /// <summary>
    /// Unlike SetDataSource, which takes a map member URI and a connection XML, this takes a whole
    /// CIM data source XML and a section name.
    /// </summary>
    void ApplyDataSource(int projectID, string reportPath, string cimDataSourceXml, string reportSectionName);

    int OpenReport(int projectID, string reportPath);

    /// <summary>
    /// It takes no arguments, so it cannot single out one report's export over another.
    /// </summary>
    void CancelExportReport();

    /// <summary>
    /// ExportParameters and the analysis properties go by reference, and the callback receives
    /// export events. The trailing defaults are filled in by the C# compiler at each call site, so
    /// changing them affects only callers that are recompiled.
    /// </summary>
    void Export(int projectID, string reportPath, AdvancedExportFormat format, [In, MarshalAs(UnmanagedType.Struct)] ref ExportParameters parameters, ref esriBGLExploratoryAnalysisProps analysisProps,
                IExportEventsCallback exportEventsCallback, long startingPageNumberLabelOffset, long totalPageNumberOverride, ExportPageOptions pageRangeOption = ExportPageOptions.ExportAllPages, string selectedPageRanges = "", bool useSelection = false, string appendQuery = "");

    string[] AddGroup(int projectID, string reportPath, string fieldName, bool sortAscending,
                        bool caseSensitiveSort, string parentGroupFieldName, string containerSectionName, bool addToTemplate);

    /// <summary>
    /// Field names and parent section names travel as two separate arrays.
    /// </summary>
    void RemoveGroup(int projectID, string reportPath, string[] groupFieldNames, string[] parentSectionNames, bool syncReport);

    /// <summary>
    /// The section and page go as payloads, together with the names of the elements added or
    /// removed and a flag for whether any were.
    /// </summary>
    void UpdateReportSection(int projectID, string reportPath, string reportSectionName, ICIMPayload sectionPayload, ICIMPayload pagePayload, String[] elementNamesAddedOrRemoved, bool elementAddedOrRemoved);

    /// <summary>
    /// This needs no project or report, only the connection XML.
    /// </summary>
    bool IsConnectionValid(string connectionXML);

    void SetReportSectionFields(int projectID, string reportPath, string mainReportSectionName, string reportFieldsXml, string[] sectionNames, string[] sectionElementFieldPropertiesXmls);

    /// <summary>
    /// Each array goes in and out by reference as a SAFEARRAY. The bool arrays use VT_BOOL
    /// elements, the two-byte COM boolean in which true is -1, so they must keep that subtype to be
    /// read correctly.
    /// </summary>
    void GetReportTemplates([In, Out, MarshalAs(UnmanagedType.SafeArray)] ref string[] templatePaths,
             [In, Out, MarshalAs(UnmanagedType.SafeArray)] ref string[] templateNames,
             [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL)] ref bool[] templateGrouping,
             [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL)] ref bool[] templateRelated,
             [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL)] ref bool[] templateLabel,
             [In, Out, MarshalAs(UnmanagedType.SafeArray)] ref string[] templateDocJsons);

    /// <summary>
    /// This has the same shape as GetReportTemplates for a given template location, but it has no
    /// label array.
    /// </summary>
    void GetReportCustomTemplates(string templateLocation, [In, Out, MarshalAs(UnmanagedType.SafeArray)] ref string[] templatePaths,
                 [In, Out, MarshalAs(UnmanagedType.SafeArray)] ref string[] templateNames,
                 [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL)] ref bool[] templateGrouping,
                 [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL)] ref bool[] templateRelated,
                 [In, Out, MarshalAs(UnmanagedType.SafeArray)] ref string[] templateDocJsons);

    /// <summary>
    /// This is the single-template form: plain values by reference instead of arrays.
    /// </summary>
    void GetReportCustomTemplateInfo(string templateLocation,
         [In, Out] ref string templatePath,
         [In, Out] ref string templateName,
         [In, Out] ref bool templateGrouping,
         [In, Out] ref bool templateRelated,
         [In, Out] ref string templateDocJson);

    void SetDefinitionQuery(int projectID, string reportPath, string defQuery, string sectionName);

    void SetDataSourceFields(int projectID, string reportPath, string fieldsXml, string sectionName);

    void SetPageHeight(int projectID, string reportPath, double pageHeight);

    /// <summary>
    /// The hint is a PageUpdateHint value sent along with the page XML.
    /// </summary>
    void SetExternalPage(int projectID, string reportPath, string pageXML, PageUpdateHint hint);

    void RestoreReport(int projectID, string reportPath, string reportSectionName, ICIMPayload sectionPayload, ICIMPayload pagePayload);

    void SetSectionHeight(int projectID, string reportPath, string sectionName, double height, int interactiveToken);

    /// <summary>
    /// GetReport and SetReport pass the whole report as one ICIMPayload.
    /// </summary>
    ICIMPayload GetReport(int projectID, string reportPath);

    void SetReport(int projectID, string reportPath, ICIMPayload reportPayload);

    string[] AddRelatedReport(int projectID, string reportPath, string relateName, string relateTitle, string insertSectionName,
      string reportDataSourceXml, string statPropertiesXml, string templatePath, string styling);

    void RemoveRelatedReport(int projectID, string reportPath, string relatedReportName, bool syncReport);

    void SetRelatedDataSourceFields(int projectID, string reportPath, string fieldsXml, string relatedReportElementName);

    void SetRelatedDataSource(int projectID, string reportPath, string relatedReportSectionName, string cimDataSourceXml, string relateName);

    /// <summary>
    /// This call and ImportReportJSON are addressed by repository ID rather than project ID, and
    /// the report travels as JSON.
    /// </summary>
    string QueryReportJSON(int repositoryID, string reportUri);

    string ImportReportJSON(int repositoryID, string reportJSON, bool markDatasetsTransient, bool importLayoutMaps, bool isClone);

    /// <summary>
    /// These are two separate queries, one on attachments and one on an attachment table, each for
    /// a named section.
    /// </summary>
    bool DataSourceHasAttachments(int projectID, string reportPath, string reportSectionName);

    bool DataSourceHasAttachmentTable(int projectID, string reportPath, string reportSectionName);

    /// <summary>
    /// Both return a string; this one takes a layout path, and the next one takes a layout file
    /// path.
    /// </summary>
    string AddLayoutPage(int projectID, string reportPath, string layoutPath, string layoutPageElementName, string insertSectionName);
    string AddLayoutPageFromFile(int projectID, string reportPath, string layoutFilePath, string layoutPageElementName, string insertSectionName);

    string LoadLayoutFromFile(int projectID, string layoutFilePath);

    int RemoveSupplementalPage(int projectID, string reportPath, string pageName);

    /// <summary>
    /// The insert and move calls use a repository ID; insert takes a payload and a position, while
    /// move takes an element name and a new index and returns an int.
    /// </summary>
    void InsertReportSectionElement(int repositoryID, string reportPath, ICIMPayload sectionPayload, int index);
    int MoveReportSectionElement(int repositoryID, string reportPath, string elementName, int newIndex);

    /// <summary>
    /// The return is marshaled explicitly as a BSTR, which is also the default for string returns
    /// on COM interfaces.
    /// </summary>
    [return: MarshalAs(UnmanagedType.BStr)] string GetWorkspacePathFromDataConnection(string connectionXml);

    string[] AddSubReport(int projectID, string reportPath, string reportXml, int insertIndex, bool adjustPageSize);
    /// <summary>
    /// This is the file form of AddSubReport; it adds the newTemplate flag.
    /// </summary>
    string[] AddSubReportFromFile(int projectID, string reportPath, string subReportFilePath, int insertIndex, bool adjustPageSize, bool newTemplate);

    int RemoveReportSectionElement(int projectID, string reportPath, string reportSectionElementName);

    void UpdateReportSectionElementProperties(int projectID, string reportPath, string reportSectionName, string elementPropsXml);
    /// <summary>
    /// These two read from a file by path alone, with no project ID.
    /// </summary>
    string GetReportDocumentJSONFromFile(string reportPath);
    string GetLayoutDocumentJSONFromFile(string layoutPath);

    void OpenReportView(int projectID, string reportPath);

    /// <summary>
    /// Template calls: create needs only a project ID, and save-as takes both template paths plus
    /// isNewFile.
    /// </summary>
    string ConvertReportToTemplate(int projectID, string reportPath, string templateFileName);
    string CreateReportTemplate(int projectID);
    string OpenReportTemplate(int projectID, string templatePath);
    void SaveAsReportTemplate(int projectID, string templatePath, string newTemplateFile, bool isNewFile);
    void RemoveReportTemplate(int projectID, string templatePath);

    string[] AddTemplateRelatedReport(int projectID, string reportPath, string insertSectionName, string templatePath);

    void UpdateGroupField(int projectID, string reportPath, string oldFieldName, string newFieldXml, string dataSourceSectionName);

    void MoveGroupSection(int projectID, string reportPath, string groupFieldName, bool moveUp, string dataSourceSectionName);

    void MoveRelateSection(int projectID, string reportPath, string relateSectionName, bool moveUp);

    /// <summary>
    /// This takes a page count and the same callback type as Export.
    /// </summary>
    string[] GetReportPreviewPages(int projectID, string reportPath, int numPages, IExportEventsCallback exportEventsCallback);

    /// <summary>
    /// It returns raw bytes for one preview page, named by its page path.
    /// </summary>
    byte[] GetPreviewPageThumbnailData(int projectID, string pagePath);

    void SetReportExpressions(int projectID, string reportPath, string expressionsXml, string sectionName);

    /// <summary>
    /// Column count, spacing, direction and honorColumns are all set in one call.
    /// </summary>
    void SetReportColumns(int projectID, string reportPath, string sectionName, int columns, double spacing, ColumnDirection direction, bool honorColumns);
    /// <summary>
    /// This takes a data source XML rather than a report path.
    /// </summary>
    string GetAttachmentTablePath(int projectID, string reportDataSourceXml);
  }
}
