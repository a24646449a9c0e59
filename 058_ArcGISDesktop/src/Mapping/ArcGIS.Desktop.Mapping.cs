using System;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{

  public abstract class PresetLayerDefinition
  {
    protected PresetLayerDefinition() { }
  }


  /// <summary>
  /// Names of the creation settings. Callers look values up by these exact strings, so renaming one
  /// changes which setting is read.
  /// </summary>
  internal static class CreationParamConstants
  {
    internal static string maxScale = "maxScale";
    internal static string minScale = "minScale";
    internal static string isVisible = "isVisible";
    internal static string isExpanded = "isExpanded";
    internal static string definitionFilter = "definitionFilter";
    internal static string rendererDefinition = "rendererDefinition";
    internal static string colorizerDefinition = "colorizerDefinition";

    // For subtype layers, so we serialize the CompositeRelationshipType CIM Composite Relation type properly for grouping.
    internal static string subTypeGroupLayerCreationHint = "compositeSubtypeLayer";
    internal static string subTypeGroupTableCreationHint = "compositeSubtypeTable";

    // A dictionary containing renderers for individual subtype layers (keyed by the subtype name)
    internal static string subTypeLayerRenderers = "subTypeLayerRenderers";

    internal static string includeAssociatedLayers = "includeAssociatedLayers";

    // When creating a feature table layer that represents a collection of related tables, creates multiple layers all in the same collection
    internal static string rendererDefinitionDictionary = "rendererDefinitionDictionary";
    
    // Sublayer visibility mode
    internal static string sublayerVisibilityMode = "sublayerVisibilityMode";
  }

  /// <summary>
  /// This is an internal helper class used to extract the relevant info from the passed
  /// in Map or Layer (Used in CreateLayerAsync, CreateGroupLayerAsync, CreateStandaloneTableAsync).
  /// </summary>
  internal class ContainerInfo
  {
    public Map Map { get; private set; }
    /// <summary>
    /// These stay -1 and empty when the container is the map itself. They are set only for a group
    /// layer.
    /// </summary>
    public int GroupLayerID { get; private set; } = -1;
    public string GroupLayerURI { get; private set; } = string.Empty;

    internal ContainerInfo(ILayerContainerEdit mapOrGroupLayer)
    {
      this.Map = mapOrGroupLayer as Map;
      if (this.Map == null)
      {
        var groupLayer = mapOrGroupLayer as MapMember;
        this.Map = groupLayer.Map;
        GroupLayerID = (mapOrGroupLayer as IInternalMapMember).ID;
        GroupLayerURI = (mapOrGroupLayer as Layer).URI;
      }
    }

    internal ContainerInfo(IStandaloneTableContainerEdit mapOrGroupLayer)
    {
      this.Map = mapOrGroupLayer as Map;
      if (this.Map == null)
      {
        var groupLayer = mapOrGroupLayer as MapMember;
        this.Map = groupLayer.Map;
        GroupLayerID = (mapOrGroupLayer as IInternalMapMember).ID;
        GroupLayerURI = (mapOrGroupLayer as Layer).URI;
      }
    }

    /// <summary>
    /// Finds the layer within the map corresponding with the specified layer URI. If not found within the regular list of layers
    /// attempts to find the layer within the elevation source layer container.
    /// </summary>
    /// <param name="layerUri">the URI corresponding with the layer to be found</param>
    /// <returns>the Layer object</returns>
    internal Layer FindLayerOrElevationSourceLayer(string layerUri)
    {
      var lyr = this.Map.FindLayer(layerUri, true);
      // Regular layers are searched first, so they win over an elevation source layer with the
      // same URI. The result is null if neither lookup finds it.
      if (lyr is null)
        lyr = this.Map.ElevationSurfaceLayerContainer.FindElevationSourceLayer(layerUri);
      return lyr;
    }

    internal static int GetContainerIndex(ILayerContainer container, MapMemberPosition position, int customIndex)
    {
      // A null container or snapshot yields -1. AddToBottom and out-of-range Index then also
      // return -1, the same as auto-arrange.
      int containerCount = container?.GetSnapshot()?.Count ?? -1;

      return GetContainerIndex(position, customIndex, -1, containerCount, -1);
    }

    internal static int GetContainerIndex(IStandaloneTableContainer container, MapMemberPosition position, int customIndex)
    {
      int containerCount = container?.GetSnapshot()?.Count ?? -1;

      return GetContainerIndex(position, customIndex, -1, containerCount, -1);
    }

    /// <summary>
    /// All callers pass -1 for the initial and auto-arrange indexes, so -1 means "let the container
    /// choose". For example, with 5 items, Index with 7 gives 5, Index with -3 gives 5, and
    /// AutoArrange gives -1.
    /// </summary>
    private static int GetContainerIndex(MapMemberPosition position, int customIndex, int initialIndex, int countainerCount, int autoArrangeDefaultIndex)
    {
      int index = initialIndex;
      switch (position)
      {
        case MapMemberPosition.AutoArrange:
          index = autoArrangeDefaultIndex;
          break;
        case MapMemberPosition.AddToTop:
          index = 0;
          break;
        case MapMemberPosition.AddToBottom:
          index = countainerCount;
          break;
        case MapMemberPosition.Below:
        case MapMemberPosition.Index:
          // Int32.MinValue marks an unset custom index and falls back to auto-arrange. Any other
          // negative value appends at the bottom instead.
          if (customIndex == Int32.MinValue)
          {
            index = autoArrangeDefaultIndex;
          }
          else if (customIndex <= -1 || customIndex >= countainerCount)
          {
            index = countainerCount;
          }
          else
          {
            index = customIndex;
          }
          break;
      }

      return index;
    }
  }


}
