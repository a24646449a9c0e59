/*
 * Holds static lookup tables that pair profile enumeration values with display strings from
 * AviationRes, covering terrain display, obstacle marker location, obstacle ground display, frame
 * type, frame style and obstacle symbol substitution. Each item array is wrapped by the EnumList
 * declared right after it. Static fields initialize in textual order, so each array must stay
 * above its EnumList; moving a list above its array would hand the EnumList constructor a null
 * array.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Aviation.LocalResources;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  class ProfileFrameEnumItems
  {
    /// <summary>
    /// Items are passed to the EnumList in this order, with None placed last.
    /// </summary>
    internal static EnumListItem<ProfileTerrainDisplayOption>[] _terrainDisplayItems = new[]
    { new EnumListItem<ProfileTerrainDisplayOption>(ProfileTerrainDisplayOption.All,AviationRes.All),
      new EnumListItem<ProfileTerrainDisplayOption>(ProfileTerrainDisplayOption.PenetratingOnly,AviationRes.PenetratingOnly),
      new EnumListItem<ProfileTerrainDisplayOption>(ProfileTerrainDisplayOption.Highlight,AviationRes.Highlight),
      new EnumListItem<ProfileTerrainDisplayOption>(ProfileTerrainDisplayOption.None,AviationRes.None)};
    internal static EnumList<ProfileTerrainDisplayOption> _terrainDisplayEnums = new EnumList<ProfileTerrainDisplayOption>(_terrainDisplayItems);

    /// <summary>
    /// The obstacle tables take strings from resources prefixed with their option group name,
    /// unlike the terrain and frame tables.
    /// </summary>
    internal static EnumListItem<ProfileObstacleMarkerLocation>[] _obstacleMarkerLocationItems = new[]
    { new EnumListItem<ProfileObstacleMarkerLocation>(ProfileObstacleMarkerLocation.Surface,AviationRes.ObstacleMarkerLocation_Surface),
      new EnumListItem<ProfileObstacleMarkerLocation>(ProfileObstacleMarkerLocation.Top,AviationRes.ObstacleMarkerLocation_Top),
      new EnumListItem<ProfileObstacleMarkerLocation>(ProfileObstacleMarkerLocation.Base,AviationRes.ObstacleMarkerLocation_Base)};
    internal static EnumList<ProfileObstacleMarkerLocation> _obstacleMarkerLocationEnums = new EnumList<ProfileObstacleMarkerLocation>(_obstacleMarkerLocationItems);

    internal static EnumListItem<ProfileObstacleGroundDisplayOption>[] _obstacleGroundDisplayItems = new[]
    {  new EnumListItem<ProfileObstacleGroundDisplayOption>(ProfileObstacleGroundDisplayOption.Actual,AviationRes.ObstacleGroundDisplayOption_Actual),
       new EnumListItem<ProfileObstacleGroundDisplayOption>(ProfileObstacleGroundDisplayOption.Max,AviationRes.ObstacleGroundDisplayOption_Max),
       new EnumListItem<ProfileObstacleGroundDisplayOption>(ProfileObstacleGroundDisplayOption.Min,AviationRes.ObstacleGroundDisplayOption_Min),
       new EnumListItem<ProfileObstacleGroundDisplayOption>(ProfileObstacleGroundDisplayOption.Average,AviationRes.ObstacleGroundDisplayOption_Average)};
    internal static EnumList<ProfileObstacleGroundDisplayOption> _obstacleGroundDisplayEnums = new EnumList<ProfileObstacleGroundDisplayOption>(_obstacleGroundDisplayItems);

    /// <summary>
    /// The trailing comma after the last item is legal in a C# array initializer and adds no
    /// element, so this array holds two items.
    /// </summary>
    internal static EnumListItem<ProfileFrameType>[] _profileFrameTypeItems = new[]
    { new EnumListItem<ProfileFrameType>(ProfileFrameType.Straight,AviationRes.Straight),
      new EnumListItem<ProfileFrameType>(ProfileFrameType.Curved,AviationRes.Curved),
    };
    internal static EnumList<ProfileFrameType> _profileFrameTypeEnums = new EnumList<ProfileFrameType>(_profileFrameTypeItems);

    /// <summary>
    /// The two frame style values are used as they stand, each paired with the resource of the same
    /// name.
    /// </summary>
    internal static EnumListItem<ProfileFrameStyle>[] _profileFrameStyleItems = new[]
    { new EnumListItem<ProfileFrameStyle>(ProfileFrameStyle.AOC,AviationRes.AOC),
      new EnumListItem<ProfileFrameStyle>(ProfileFrameStyle.PATC,AviationRes.PATC),
    };
    internal static EnumList<ProfileFrameStyle> _profileFrameStyleEnums = new EnumList<ProfileFrameStyle>(_profileFrameStyleItems);

    /// <summary>
    /// Unlike the terrain table, this one puts None first, so the two None options sit at opposite
    /// ends of their arrays.
    /// </summary>
    internal static EnumListItem<ProfileObstacleSymbolSubstitutionType>[] _obstacleSymbolSubstitutionTypeDisplayItems = new[]
    { new EnumListItem<ProfileObstacleSymbolSubstitutionType>(ProfileObstacleSymbolSubstitutionType.None,AviationRes.SymbolSubstitutionNone),
      new EnumListItem<ProfileObstacleSymbolSubstitutionType>(ProfileObstacleSymbolSubstitutionType.Penetrating,AviationRes.SymbolSubstitutionPenetrating),
      new EnumListItem<ProfileObstacleSymbolSubstitutionType>(ProfileObstacleSymbolSubstitutionType.Protruding,AviationRes.SymbolSubstitutionProtruding),
    };
    internal static EnumList<ProfileObstacleSymbolSubstitutionType> _obstacleSymbolSubstitutionTypeEnums = new EnumList<ProfileObstacleSymbolSubstitutionType>(_obstacleSymbolSubstitutionTypeDisplayItems);
  }
}
