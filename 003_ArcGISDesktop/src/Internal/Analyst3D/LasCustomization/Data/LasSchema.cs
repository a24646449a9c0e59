using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data {
  /// <summary>Custom labels and colours for the class codes of one LAS dataset, stored as JSON by LasSchemaSerializer.</summary>
  public record LasSchema {
    public int Version { get; init; }
    public string Name { get; init; }
    public IImmutableList<ClassLabel> LabelSet { get; init; }

    /// <summary>Labels keyed by class id; the first label of an id wins.</summary>
    public Dictionary<int, ClassLabel> GetLabelSetAsDictionary() =>
      (LabelSet ?? ImmutableList<ClassLabel>.Empty).DistinctBy(l => l.ClassId).ToDictionary(l => l.ClassId);
  }

  /// <summary>A saved schema kept in the user's template library.</summary>
  public record LasTemplate {
    public int Version { get; init; }
    public string Name { get; init; }
    public IImmutableList<ClassLabel> LabelSet { get; init; }
  }

  /// <summary>The label and colour (#RRGGBB, or empty for none) of one class code.</summary>
  public record ClassLabel(int ClassId, string Label, string Color) {
    [JsonIgnore]
    public System.Drawing.Color DrawingColor =>
      string.IsNullOrEmpty(Color) ? System.Drawing.Color.Empty : System.Drawing.ColorTranslator.FromHtml(Color);
  }
}
