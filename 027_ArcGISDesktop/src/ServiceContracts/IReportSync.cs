/*
 * Declares a COM contract, bound by its GUID through IUnknown, of notifications about reports:
 * creation, removal, renaming, section, element, data source, page height and expression changes,
 * and saving a template under a new path. It also has calls to begin opening a report view and to
 * activate an open pane. Member order defines the vtable slots, so it must stay as declared.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
namespace ServiceContracts
{
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  [ComImport(), Guid("BC547204-9F41-4791-B151-93D0DC197B5D"), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IReportSync
  {
    void OnReportCreated(int projectID, string reportPath, string reportXML, ConnectionStatus status, bool fireEvent, bool isTemplate, string templateName);

    void OnReportRemoved(int projectID, string reportPath);

    void OnReportRenamed(int projectID, string reportPath, string newName);

    /// <summary>
    /// updateHint is a ReportSectionUpdateHint flags value, so several kinds of change can arrive
    /// in one call.
    /// </summary>
    void OnReportSectionChanged(int projectID, string reportPath, string reportSectionName, ICIMPayload reportSectionPayload, ICIMPayload pagePayload, ReportSectionUpdateHint updateHint, ICIMPayload reportPayload);

    void OnElementsUpdated(int projectID, string layoutPath, string[] elementNames, ICIMPayload[] elementPayloads);

    void OnReportPageHeightChanged(int projectID, string reportPath, double newHeight);

    void OnReportDataSourceChanged(int projectID, string reportPath, string reportSectionName, string reportDataSourceXml, ConnectionStatus status);

    void OnReportRelatedDataSourceChanged(int projectID, string reportPath, string reportSectionName, string reportDataSourceXml, string relateName, ConnectionStatus status);

    void OnElementsInserted(int projectID, string containerPath, string[] elementNames, string[] elementXMLs, string groupElementName, int[] indices);

    void OnElementsDeleted(int projectID, string reportPath, string[] elementNames, bool isGroupingOperation);

    void OnReportSectionElementMoved(int projectID, string reportPath, string elementName, int newIndex);

    /// <summary>
    /// This returns a raw pointer, not a managed object.
    /// </summary>
    IntPtr BeginOpenReportView(string reportPath);

    bool ActivateOpenPane(string reportPath);

    void OnReportTemplateSavedAs(int projectID, string oldReportPath, string newReportPath);

    void OnReportExpressionsChanged(int projectID, string reportPath, string reportSectionName, string[] reportExpressionsXml);
  }
}
