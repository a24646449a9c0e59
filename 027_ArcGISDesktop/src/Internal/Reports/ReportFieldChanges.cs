/*
 * Collects pending report field edits as serialized XML and sends them to the report service in
 * one call. An edit can be a single report section's full field list, or element field properties
 * for any number of sections. Callers fill an instance with the Add methods, then call
 * ApplyChanges on the worker thread or ApplyChangesAsync from anywhere else. Nothing is sent
 * unless HasChanges is true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports
{
  internal class ReportFieldChanges
  {
    public string ReportSectionName { get; set; }
    public string ReportFieldsXml { get; set; }

    public List<string> SectionNames { get; set; }
    public List<string> SectionFieldPropertiesXml { get; set; }

    /// <summary>
    /// Example: two section names paired with one XML string give false, unless the report section
    /// pair is also set.
    /// </summary>
    public bool HasChanges
    {
      get
      {
        // Section lists are only dereferenced when the report field pair is missing; they are null
        // until a section change is added.
        return (!string.IsNullOrEmpty(ReportSectionName) && !string.IsNullOrEmpty(ReportFieldsXml)) ||
          (SectionNames != null && SectionFieldPropertiesXml != null &&
           SectionNames.Count > 0 && SectionNames.Count == SectionFieldPropertiesXml.Count);
      }
    }

    public void AddReportSectionChange(string reportSectionName, string reportFieldsXml)
    {
      ReportSectionName = reportSectionName;
      ReportFieldsXml = reportFieldsXml;
    }

    public void AddSectionChange(string sectionName, string sectionFieldPropertiesXml)
    {
      // Both lists are created together so that their entries stay paired by index.
      if (SectionNames == null || SectionFieldPropertiesXml == null)
      {
        SectionNames = new List<string>();
        SectionFieldPropertiesXml = new List<string>();
      }

      SectionNames.Add(sectionName);
      SectionFieldPropertiesXml.Add(sectionFieldPropertiesXml);
    }

    public void ApplyChanges(int projectID, string reportUri)
    {
      // This must run on the worker thread; ApplyChangesAsync queues it there. Section arrays are
      // passed as null when no section change was added.
      Interop.ThrowOnWrongThread();
      if(HasChanges == false)
        return;
      ReportUtilities.BlindCatchHandler(
        () => ReportsModule.ReportService.SetReportSectionFields(
          projectID, reportUri, ReportSectionName, ReportFieldsXml, SectionNames?.ToArray(), SectionFieldPropertiesXml?.ToArray()));
    }

    public async Task ApplyChangesAsync(int projectID, string reportUri)
    {
      if (HasChanges == false)
        return;
      await QueuedTask.Run(() => ApplyChanges(projectID, reportUri));
    }
  }
}
