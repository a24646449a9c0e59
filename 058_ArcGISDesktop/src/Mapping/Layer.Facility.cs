using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class Layer
  {
    /// <summary>The layer's id in its map, as the engine's services name the layer.</summary>
    public int OIDValue => ((IInternalMapMember)this).ID;

    /// <summary>How the utility network names the features that the layer draws.</summary>
    public UtilityNetworkLayerDefinition UtilityNetworkLayerDefinition => new UtilityNetworkLayerDefinition(this);
  }

  /// <summary>A feature's values read by field name (an attribute inspector's loaded row).</summary>
  public interface IFeatureFieldValues
  {
    object this[string fieldName] { get; set; }
  }

  /// <summary>
  /// The names that a utility network gives the features of a layer: a feature is named by the
  /// value of the layer's display field, else by the layer's name.
  /// </summary>
  public sealed class UtilityNetworkLayerDefinition
  {
    private readonly Layer _layer;

    internal UtilityNetworkLayerDefinition(Layer layer) => _layer = layer;

    /// <summary>The display name of the feature of the network class with the given id.</summary>
    public string GetFeatureDisplayName(int classID, IFeatureFieldValues feature)
    {
      string displayField = (_layer.GetDefinition() as CIMBasicFeatureLayer)?.FeatureTable?.DisplayField;
      object value = string.IsNullOrEmpty(displayField) || feature == null ? null : feature[displayField];
      return value?.ToString() ?? _layer.Name;
    }
  }
}
