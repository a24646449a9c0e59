using System.IO;
using System.Text.Json;

namespace ArcGIS.Desktop.Internal.Core.Conda
{
  /// <summary>
  /// A conda package as an environment's conda-meta folder records it: one JSON file a package,
  /// named name-version-build.json.
  /// </summary>
  public class Package
  {
    public string Name { get; set; }

    public string Version { get; set; }

    public string Build { get; set; }

    public string Channel { get; set; }

    /// <summary>
    /// The package that the conda-meta record describes; null when the file holds no package name.
    /// </summary>
    internal static Package FromMetaFile(string metaFile)
    {
      using JsonDocument record = JsonDocument.Parse(File.ReadAllText(metaFile));
      JsonElement root = record.RootElement;
      string Read(string field) => root.TryGetProperty(field, out JsonElement value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
      string name = Read("name");
      if (string.IsNullOrEmpty(name))
        return null;
      return new Package { Name = name, Version = Read("version"), Build = Read("build"), Channel = Read("channel") };
    }
  }
}
