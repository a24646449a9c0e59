using System;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;

namespace ArcGIS.Desktop.Internal.Analyst3D.LasCustomization
{
  /// <summary>The user's LAS class templates (.lasTemplate files): where they are kept, reading one, and applying one to a dataset.</summary>
  internal static class TemplateLibrary
  {
    /// <summary>The templates folder in the user's documents (ArcGIS\LasTemplates), made when missing; null when it cannot be.</summary>
    internal static DirectoryInfo CreateAndGetUserDocumentsLasTemplatesDirectory()
    {
      try
      {
        var documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        return Directory.CreateDirectory(Path.Combine(documents, "ArcGIS", "LasTemplates"));
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine($"{nameof(TemplateLibrary)}: the LAS templates folder cannot be made: {ex.Message}");
        return null;
      }
    }

    /// <summary>The template a file holds; null when it holds none that reads.</summary>
    internal static async Task<LasTemplate> LoadTemplateFromFileAsync(string filePath)
    {
      try
      {
        return await LasSchemaSerializer.DeserializeLasTemplateFromFileAsync(filePath);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>The dataset schema a template gives: its name and class labels.</summary>
    internal static LasSchema CreateLasSchemaFromTemplate(TemplateFile templateFile) =>
      new LasSchema { Version = templateFile.Template.Version, Name = templateFile.Template.Name, LabelSet = templateFile.Template.LabelSet };

    /// <summary>Saves the template's schema to the dataset; whether it was saved, and the schema the dataset then has.</summary>
    internal static async Task<(bool success, LasSchema loadedSchema)> ApplyTemplateToLasDataset(TemplateFile templateFile, string lasDatasetPath)
    {
      var provider = LasSchemaService.Manager.GetSchemaProvider(lasDatasetPath);
      bool success = await provider.SaveSchemaAsync(CreateLasSchemaFromTemplate(templateFile));
      return (success, success ? provider.LasSchemaDto : null);
    }
  }

  internal static class LasSchemaProviderCallForms
  {
    /// <summary>LoadSchemaAsync in the form the general page calls it: loadClassObject reads the schema from the dataset again.</summary>
    internal static Task<LasSchema> LoadSchemaAsync(this LasSchemaProvider provider, bool loadClassObject) => provider.LoadSchemaAsync(reload: loadClassObject);
  }
}
