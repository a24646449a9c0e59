using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A scene layer that draws an integrated mesh (a textured surface of a scene service or scene layer package).</summary>
  public sealed class IntegratedMeshSceneLayer : Layer
  {
    private bool _modificationEnabled;
    private string _modificationLayerURI = string.Empty;

    internal IntegratedMeshSceneLayer() { }

    /// <summary>The mesh is modified (flattened, clipped or replaced) by the polygons of its modification layer.</summary>
    public bool ModificationEnabled => _modificationEnabled;

    /// <summary>The path of the mesh's modification layer (its definition's ModificationLayerURI), empty when it has none.</summary>
    internal string ModificationLayerURI => _modificationLayerURI;

    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
      TrySetProperty(properties, LayerProperty.IntegratedMeshModificationEnabled, ref _modificationEnabled, !creating);
      TrySetProperty(properties, LayerProperty.ModificationLayerURI, ref _modificationLayerURI, !creating);
    }
  }
}
