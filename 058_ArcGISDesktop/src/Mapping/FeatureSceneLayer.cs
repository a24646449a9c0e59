using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A scene layer that draws the features of a scene service or scene layer package.</summary>
  public sealed class FeatureSceneLayer : Layer
  {
    private FeatureSceneLayerType _featureSceneLayerType;
    private bool _hasAssociatedFeatureService;
    private bool _maskingEnabled;
    private string _maskingLayerURI;

    internal FeatureSceneLayer() { }

    /// <summary>The kind of features the layer draws (points or 3D objects).</summary>
    public FeatureSceneLayerType FeatureSceneLayerType => _featureSceneLayerType;

    /// <summary>The scene service has a feature service behind it (its features can be queried and edited).</summary>
    public bool HasAssociatedFeatureService => _hasAssociatedFeatureService;

    /// <summary>The layer masks (hides) parts of the scene where its features are.</summary>
    public bool MaskingEnabled => _maskingEnabled;

    /// <summary>The path of the layer that masks this one (its definition's ModificationLayerURI), empty when none does.</summary>
    internal string MaskingLayerURI => _maskingLayerURI;

    internal bool HasMaskingLayer => !string.IsNullOrEmpty(_maskingLayerURI);

    /// <summary>The descriptions of the layer's fields.</summary>
    public System.Collections.Generic.List<FieldDescription> GetFieldDescriptions() => GetFieldDescriptionsFromEngine(false);

    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
      TrySetProperty(properties, LayerProperty.SceneServiceLayerProperty_Type, ref _featureSceneLayerType, false);
      TrySetProperty(properties, LayerProperty.SceneServiceLayerProperty_HasAssociatedFeatureService, ref _hasAssociatedFeatureService, false);
      TrySetProperty(properties, LayerProperty.FSL_MaskingEnabled, ref _maskingEnabled, !creating);
      TrySetProperty(properties, LayerProperty.ModificationLayerURI, ref _maskingLayerURI, !creating);
    }
  }
}
