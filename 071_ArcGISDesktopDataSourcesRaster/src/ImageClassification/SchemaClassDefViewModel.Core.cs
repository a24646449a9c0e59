using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>A class of the schema tree: its class info, taken again from the schema's class after an edit.</summary>
  internal partial class SchemaClassDefViewModel : PropertyChangedBase
  {
    public SchemaClassDefViewModel(ClassificationSchemaClass schemaClass) => UpdateProperties(schemaClass);

    public SchemaClassInfo ClassInfo { get; private set; }

    public void UpdateProperties(ClassificationSchemaClass schemaClass)
    {
      ClassInfo = new SchemaClassInfo
      {
        Name = schemaClass?.name,
        Alias = schemaClass?.alias,
        Value = schemaClass?.classVal ?? 0,
        Color = schemaClass?.color,
        Description = schemaClass?.description
      };
      NotifyPropertyChanged(nameof(ClassInfo));
    }
  }

  /// <summary>What the schema tree shows of a class.</summary>
  internal class SchemaClassInfo
  {
    public string Name { get; set; }
    public string Alias { get; set; }
    public int Value { get; set; }
    /// <summary>The class colour as text (#AARRGGBB).</summary>
    public string Color { get; set; }
    public string Description { get; set; }
  }
}
