using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The map's general label placement properties (of its label engine), kept in its CIM definition.</summary>
  public sealed partial class Map
  {
    /// <summary>The general placement properties of the map's label engine: Maplex or standard ones.</summary>
    public CIMGeneralPlacementProperties GetGeneralPlacementProperties() => GetDefinition()?.GeneralPlacementProperties;

    /// <summary>Gives the map new general placement properties; Maplex ones make it label with Maplex.</summary>
    public void SetGeneralPlacementProperties(CIMGeneralPlacementProperties generalPlacementProperties)
    {
      var definition = GetDefinition();
      if (definition == null)
        return;
      definition.GeneralPlacementProperties = generalPlacementProperties;
      SetDefinition(definition);
    }

    /// <summary>Whether the map labels with the Maplex label engine.</summary>
    public bool UsesMaplex => QueryDefinition()?.GeneralPlacementProperties is CIMMaplexGeneralPlacementProperties;

    /// <summary>Whether the map draws the labels that could not be placed.</summary>
    public bool DrawUnplacedLabels => QueryDefinition()?.GeneralPlacementProperties?.DrawUnplacedLabels ?? false;
  }
}
