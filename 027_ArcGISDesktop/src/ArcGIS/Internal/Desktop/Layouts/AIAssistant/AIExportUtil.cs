using System;
using System.IO;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Export;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Internal.Desktop.Layouts.AIAssistant
{
  /// <summary>The export format of an assistant's export request: read from its preset file, else made for its export type.</summary>
  internal static class AIExportUtil
  {
    /// <summary>
    /// The format of the preset (a name or path, ".xprt" added when missing; a name alone is looked for among the user's and the
    /// system's presets) when it reads as one, with presetUsed true; else a new format of the export type (BMP, EMF, EPS, GIF, JPEG,
    /// PDF, PNG, SVG, SVGZ, TGA, TIFF, AIX). Valid is false when neither gives a format.
    /// </summary>
    internal static (bool isValid, ExportFormat exportFormat, bool presetUsed) PrepareExportFormat(string presetFile, string exportType)
    {
      var preset = ReadPreset(presetFile);
      if (preset != null)
        return (true, preset, true);

      var type = exportType?.Trim().ToUpperInvariant();
      if (string.IsNullOrEmpty(type))
        return (false, null, false);
      bool svgz = type == "SVGZ";
      var formatType = typeof(ExportFormat).Assembly.GetType("ArcGIS.Desktop.Mapping." + (svgz ? "SVG" : type) + "Format");
      if (formatType == null || formatType.IsAbstract || !typeof(ExportFormat).IsAssignableFrom(formatType))
        return (false, null, false);
      var format = (ExportFormat)Activator.CreateInstance(formatType);
      if (svgz)
        ((SVGFormat)format).DoCompressToSVGZ = true;
      return (true, format, false);
    }

    private static ExportFormat ReadPreset(string presetFile)
    {
      if (string.IsNullOrWhiteSpace(presetFile))
        return null;
      var file = string.Equals(Path.GetExtension(presetFile), ".xprt", StringComparison.OrdinalIgnoreCase) ? presetFile : presetFile + ".xprt";
      if (!Path.IsPathRooted(file))
      {
        var user = Path.Combine(Environment.ExpandEnvironmentVariables(LayoutsModule.UserExportPresetsPath ?? ""), file);
        file = File.Exists(user) ? user : Path.Combine(LayoutsModule.SystemExportPresetsPath ?? "", file);
      }
      if (!File.Exists(file))
        return null;
      var exportPreset = new ExportPreset();
      return exportPreset.ReadFromoFile(file).Code == ExportPreset.ReadResultCode.Success ? exportPreset.Format : null;
    }
  }
}
