/*
 * Loads a template from a path into a response, exports a project to a template file and reports
 * success, and checks whether a path holds a valid template.
 */
using ArcGIS.Desktop.Drone2Map.Project.Templates.Export.Model;

namespace ArcGIS.Desktop.Drone2Map.Project.Templates
{
  internal interface ITemplateImporterExporter
  {
    ImportTemplateResponse LoadTemplate(string templatePath);

    bool ExportToFile(IDroneProject project, string outputPath);

    bool IsValidTemplate(string templatePath);
  }
}
