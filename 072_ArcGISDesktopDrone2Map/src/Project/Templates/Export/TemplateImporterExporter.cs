/*
 * Turns a project into an ImportTemplateResponse and writes it as indented JSON, and reads such a
 * file back through one private reader. Both the validity check and the loader use that reader. A
 * file counts as a template only when it parses and its version equals
 * Drone2MapSettings.ImportExportTemplateVersion, so a file written under another version is
 * rejected as a whole and never partly applied.
 */
using System;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Templates.Export.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Drone2Map.Project.Templates.Export
{
    /// <summary>
    /// Writes a project's settings to a template file and reads them back; a file of another
    /// template format version is no template (Drone2MapSettings.ImportExportTemplateVersion).
    /// </summary>
    internal class TemplateImporterExporter : ITemplateImporterExporter
    {
        public bool ExportToFile(IDroneProject project, string outputPath)
        {
            // A null project or a blank path gives false before any file is touched.
            if (project == null || string.IsNullOrWhiteSpace(outputPath))
                return false;
            try
            {
                // Each collection is copied, so later changes to the project do not alter what is
                // written. A missing collection is written as an empty one and a missing template
                // as a null id. Output setting keys are stored as their ToString text, and options
                // are written only for ortho mapping projects that have them.
                var export = new ImportTemplateResponse()
                {
                    Version = Drone2MapSettings.ImportExportTemplateVersion,
                    TemplateId = project.Template?.Id,
                    EnabledOutputProductTypes = project.EnabledOutputProductTypes?.ToList() ?? new(),
                    OutputSettings = project.ReadonlyOutputProductSettings?.ToDictionary(x => x.Key.ToString(), x => x.Value.ToDictionary(y => y.Key, y => y.Value)) ?? new(),
                    ProcessingOptions = project is IOMDroneProject omProject && omProject.ProcessingOptions != null ? JObject.FromObject(omProject.ProcessingOptions) : null
                };
                File.WriteAllText(outputPath, JsonConvert.SerializeObject(export, Formatting.Indented));
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, such as an unwritable path, is logged and reported as false instead
                // of being thrown.
                Drone2MapLogger.Error(ex, nameof(TemplateImporterExporter), nameof(ExportToFile));
                return false;
            }
        }

        /// <summary>
        /// Parses the whole file, so a caller that checks and then loads reads and parses it twice.
        /// </summary>
        public bool IsValidTemplate(string templatePath) => Read(templatePath) != null;

        public ImportTemplateResponse LoadTemplate(string templatePath) => Read(templatePath);

        private static ImportTemplateResponse Read(string templatePath)
        {
            if (string.IsNullOrWhiteSpace(templatePath) || !File.Exists(templatePath))
                return null;
            try
            {
                var template = JsonConvert.DeserializeObject<ImportTemplateResponse>(File.ReadAllText(templatePath));
                // A file holding only null deserializes to null and is rejected here, the same way
                // as a version mismatch.
                return template?.Version == Drone2MapSettings.ImportExportTemplateVersion ? template : null;
            }
            catch (JsonException ex)
            {
                // Only JSON errors are caught, and they are logged under LoadTemplate even when
                // IsValidTemplate called. A file system error while reading reaches the caller.
                Drone2MapLogger.Warn(ex, nameof(TemplateImporterExporter), nameof(LoadTemplate));
                return null;
            }
        }
    }
}
