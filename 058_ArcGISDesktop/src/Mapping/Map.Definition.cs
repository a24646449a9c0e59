using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The map's CIM definition as the engine holds it, and the properties read from it.</summary>
  public sealed partial class Map
  {
    private MapType? _mapType;

    /// <summary>The map's CIM definition as the engine holds it now.</summary>
    public CIMMap GetDefinition()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return QueryDefinition();
    }

    /// <summary>The kind of map (a map, a scene, a link chart...); it stays what the map was made as.</summary>
    public MapType MapType => (_mapType ??= QueryDefinition()?.MapType) ?? default;

    /// <summary>Whether the map is a scene.</summary>
    public bool IsScene => MapType == MapType.Scene;

    /// <summary>Whether the map is a link chart.</summary>
    public bool IsLinkChart => MapType == MapType.LinkChart;

    /// <summary>The map's spatial reference.</summary>
    public SpatialReference SpatialReference => QueryDefinition()?.SpatialReference;

    /// <summary>How the map is viewed by default (as a map, or a global or local scene).</summary>
    public MapViewingMode DefaultViewingMode => QueryDefinition()?.DefaultViewingMode ?? default;

    /// <summary>The map's location and elevation display units as unit formats; null when the map names none.</summary>
    public ArcGIS.Desktop.Core.UnitFormats.DisplayUnitFormat GetLocationUnitFormat() => UnitFormatOf(GetDefinition()?.LocationDisplayUnit, DisplayUnitType.Location, ArcGIS.Desktop.Core.UnitFormats.UnitFormatType.Location);

    public ArcGIS.Desktop.Core.UnitFormats.DisplayUnitFormat GetElevationUnitFormat() => UnitFormatOf(GetDefinition()?.ElevationDisplayUnit, DisplayUnitType.Linear, ArcGIS.Desktop.Core.UnitFormats.UnitFormatType.Distance);

    private static ArcGIS.Desktop.Core.UnitFormats.DisplayUnitFormat UnitFormatOf(int? peCode, DisplayUnitType type, ArcGIS.Desktop.Core.UnitFormats.UnitFormatType format) =>
      peCode > 0 && DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(peCode.Value, type) is DisplayUnit unit ? ArcGIS.Desktop.Core.UnitFormats.DisplayUnitExtensions.ToUnitFormat(unit, format) : null;

    /// <summary>Hands the engine a new CIM definition of the map.</summary>
    public void SetDefinition(CIMMap definition) => SetDefinition(definition, MapUpdateHint.None);

    /// <summary>
    /// Hands the engine a new CIM definition of the map; the hint tells which of its aspects
    /// changed, so the engine refreshes only those.
    /// </summary>
    internal void SetDefinition(CIMMap definition, MapUpdateHint updateHint)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (definition == null)
        throw new System.ArgumentNullException(nameof(definition));
      MappingModule.Current.MapAuthoringService.UpdateMapDefinitions(Project.Current.GetID(), new[] { URI },
        MappingModule.MakePayloads(definition, CIMPayloadFormat.XML), new[] { updateHint });
    }

    internal CIMMap QueryDefinition()
    {
      ICIMPayload[] payloads = MappingModule.Current.MapAuthoringService.QueryMapDefinitions(Project.Current.GetID(), new[] { URI }, CIMPayloadFormat.XML);
      string xml = payloads?.FirstOrDefault()?.GetXMLString();
      return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMObject(xml) as CIMMap;
    }

    /// <summary>The base source of the ID among the definition's elevation surfaces; null when none has it.</summary>
    internal static CIMElevationSource FindCIMElevationSource(CIMMap mapDefinition, string elevationSourceID) =>
      mapDefinition?.ElevationSurfaces?.Where(surface => surface?.BaseSources != null).SelectMany(surface => surface.BaseSources)
        .FirstOrDefault(source => source != null && source.ElevationSourceID == elevationSourceID);
  }
}
