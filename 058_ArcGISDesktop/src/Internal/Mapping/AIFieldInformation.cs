using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>A layer's field as the assistant is told of it: its name, alias and type.</summary>
  [Description("Class containing information about a field of a layer.")]
  public class AIFieldInformation
  {
    [Description("Name of the field.")]
    public string Name { get; set; }

    [Description("Alias of the field.")]
    public string Alias { get; set; }

    [Description("Type of the field.")]
    public FieldType Type { get; set; }

    /// <summary>Whether the field holds numbers (integers or floating point numbers).</summary>
    public bool IsNumeric => Type is FieldType.SmallInteger or FieldType.Integer or FieldType.BigInteger or FieldType.Single or FieldType.Double;

    /// <summary>The layer's fields, read on the worker thread.</summary>
    public static Task<AIFieldInformation[]> QueryFromLayer(FeatureLayer layer) => QueuedTask.Run(() =>
      layer.QueryLayerFieldInfo().Select(field => new AIFieldInformation { Name = field.Name, Alias = field.Alias, Type = field.Type }).ToArray());
  }
}
