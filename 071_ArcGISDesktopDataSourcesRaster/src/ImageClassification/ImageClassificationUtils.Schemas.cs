using System;
using System.Collections.Generic;
using System.IO;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  internal static partial class ImageClassificationUtils
  {
    /// <summary>The classification's string properties; the configuration page names the type, no file reads a member of it.</summary>
    internal static class ClassificationStringProps
    {
    }

    /// <summary>
    /// A path in the folder of the name and extension (given with or without its dot) that no file
    /// takes yet: the name itself, else numbered (_1, _2, ...).
    /// </summary>
    internal static string GetUniqueFilePath(string folder, string name, string extension)
    {
      var ext = string.IsNullOrEmpty(extension) ? string.Empty : (extension.StartsWith(".") ? extension : "." + extension);
      folder = folder ?? string.Empty;
      name = RemoveInvalidFileNameChars(name);
      var path = Path.Combine(folder, name + ext);
      for (int i = 1; File.Exists(path) || Directory.Exists(path); i++)
        path = Path.Combine(folder, name + "_" + i + ext);
      return path;
    }

    /// <summary>
    /// The full path of a new output in the wizard's output location (the wizard names it); outside the
    /// wizard a new name in the project's home folder.
    /// </summary>
    internal static string GetFullPathInOutputLocation(IImageClassificationWizardData data, string prefix, string extension, bool includeTime)
    {
      var path = data?.GetFileInfoInOutputLocation(prefix, extension, false);
      return string.IsNullOrEmpty(path) ? GetNewFileName(prefix, extension, includeTime, true) : path;
    }
  }

  /// <summary>A class of a classification schema (as the schema file holds it).</summary>
  internal class ClassificationSchemaClass
  {
    public string name { get; set; }
    public string alias { get; set; }
    public int classVal { get; set; }
    /// <summary>The class colour as text (#AARRGGBB).</summary>
    public string color { get; set; }
    public string description { get; set; }
  }

  /// <summary>A classification schema: its name and classes, written as JSON into the schema file (.ecs).</summary>
  internal class ClassificationSchema
  {
    public string Name { get; set; }
    public List<ClassificationSchemaClass> Classes { get; set; } = new List<ClassificationSchemaClass>();

    /// <summary>The schema of the engine's class info (by class value: ClassName and Color, 0xRRGGBB).</summary>
    internal static ClassificationSchema FromClassInfo(string name, INativePropertySet classInfo)
    {
      var schema = new ClassificationSchema { Name = name };
      for (int i = 0; classInfo != null && i < classInfo.Count(); i++)
      {
        classInfo.GetKeyValue(i, out var key, out var value);
        if (!int.TryParse(key, out var classValue) || !(value is INativePropertySet cls))
          continue;
        var className = cls.GetValue("ClassName") as string ?? key;
        schema.Classes.Add(new ClassificationSchemaClass
        {
          name = className,
          alias = className,
          classVal = classValue,
          color = ImageClassificationUtils.GetColorFromValue(Convert.ToInt32(cls.GetValue("Color") ?? 0)).ToString()
        });
      }
      return schema;
    }
  }

  /// <summary>The schema being edited, its classes found by value.</summary>
  internal class ClassificationSchemaManager
  {
    public ClassificationSchemaManager(ClassificationSchema schema) => Schema = schema ?? new ClassificationSchema();

    public ClassificationSchema Schema { get; }

    public ClassificationSchemaClass FindClassByValue(int classValue) => Schema.Classes.Find(c => c.classVal == classValue);
  }

  /// <summary>The schemas the wizard offers without a file.</summary>
  internal static class BuiltInSchemas
  {
    /// <summary>The default schema: no file gives its classes, so it starts without any (the schema editor adds them).</summary>
    public static ClassificationSchema DefaultSchema => new ClassificationSchema { Name = LocalResources.ImageClassificationResources.DefaultSchemaName };
  }
}
