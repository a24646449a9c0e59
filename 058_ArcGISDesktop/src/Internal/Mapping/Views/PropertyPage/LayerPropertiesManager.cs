using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage
{
  /// <summary>
  /// What the layer property pages edit together: the layers' definitions (and those of a composite
  /// layer's sub layers once asked for), written back when the sheet is applied or closed with OK.
  /// </summary>
  public class LayerPropertiesManager : MapMemberPropertiesManager<Layer>
  {
    private readonly Dictionary<Layer, CIMBaseLayer> _subLayerDefinitions = new Dictionary<Layer, CIMBaseLayer>();
    private bool _layerDrawingModified;
    private bool _layerSourceModified;

    public LayerPropertiesManager(List<Layer> layers) : base(layers) { }

    public List<Layer> Layers => MapMembers;

    /// <summary>The sub layers of the composite layers given to <see cref="InitializeSubLayers"/>.</summary>
    public List<Layer> SubLayers { get; } = new List<Layer>();

    public bool LayerDefinitionModified
    {
      get => MapMemberDefinitionModified;
      set => MapMemberDefinitionModified = value;
    }

    /// <summary>The layers are to be drawn again when the definitions are written (sticky, as the other flags).</summary>
    public bool LayerDrawingModified
    {
      get => _layerDrawingModified;
      set => _layerDrawingModified = value || _layerDrawingModified;
    }

    /// <summary>The data source of a definition changed: the definition is written, and the layer drawn again.</summary>
    public bool LayerSourceModified
    {
      get => _layerSourceModified;
      set { _layerSourceModified = value || _layerSourceModified; LayerDefinitionModified = value; LayerDrawingModified = value; }
    }

    public CIMBaseLayer GetLayerDefinitionToModify(Layer layer) =>
      layer != null && _subLayerDefinitions.TryGetValue(layer, out var subLayerDefinition)
        ? subLayerDefinition : GetMapMemberDefinitionToModify(layer) as CIMBaseLayer;

    public void UpdateLayerDefinitionToModify(Layer layer, CIMBaseLayer layerDefinition)
    {
      if (_subLayerDefinitions.ContainsKey(layer))
        _subLayerDefinitions[layer] = layerDefinition;
      else
        UpdateMapMemberDefinitionToModify(layer, layerDefinition);
    }

    /// <summary>Loads the definitions of the sub layers of a composite layer (read as the layers' own).</summary>
    public Task InitializeSubLayers(Layer layer)
    {
      if (!(layer is CompositeLayer compositeLayer))
        return Task.CompletedTask;
      var subLayers = compositeLayer.GetLayersAsFlattenedList().Where(subLayer => !SubLayers.Contains(subLayer)).ToList();
      SubLayers.AddRange(subLayers);
      return QueuedTask.Run(() =>
      {
        var payloads = QueryMapMemberDefinitions(Project.Current.GetID(), MapMember.GetMapMemberPaths(subLayers), CIMPayloadFormat.XML);
        for (int i = 0; i < subLayers.Count; i++)
          _subLayerDefinitions[subLayers[i]] = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMBaseLayer>(payloads[i]);
      });
    }

    internal override Operation CreateOKButtonOperation() => new UpdateLayerPropertiesOperation(Project.Current.GetID(), this);

    internal override Operation CreateApplyButtonOperation() => new ApplyLayerPropertiesOperation(Project.Current.GetID(), this);

    internal override ICIMPayload[] QueryMapMemberDefinitions(int projectID, string[] mapMemberPaths, CIMPayloadFormat format) =>
      MappingModule.Current.MapAuthoringService.QueryLayerDefinitions(projectID, mapMemberPaths, format);

    internal override Task UpdateMapMemberDefinitionsAsync(int repositoryID, string[] mapPaths, string[] mapMemberPaths, string[] mapMemberXMLs, Progressor progressor) =>
      MappingModule.Current.UpdateLayerDefinitionsAsync(repositoryID, mapPaths, mapMemberPaths, mapMemberXMLs, RedrawFlags(mapMemberPaths), progressor);

    internal override Task UpdateMapMemberDefinitionsAsync(int repositoryID, string[] mapPaths, string[] mapMemberPaths, CIMDefinition[] mapMemberXMLs, Progressor progressor) =>
      MappingModule.Current.UpdateLayerDefinitionsAsync(repositoryID, mapPaths, mapMemberPaths, mapMemberXMLs.Cast<CIMBaseLayer>().ToArray(), RedrawFlags(mapMemberPaths), progressor);

    private bool[] RedrawFlags(string[] layerPaths) => layerPaths.Select(_ => LayerDrawingModified).ToArray();
  }
}
