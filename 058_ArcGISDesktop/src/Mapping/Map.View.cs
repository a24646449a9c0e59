using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>What the map's views read of the map: its scale list, its time reference and its target graphics layer.</summary>
  public sealed partial class Map
  {
    private MapScales _mapScales;

    /// <summary>The map's zoom scales (or scene heights), made on first use.</summary>
    internal MapScales MapScales => _mapScales ??= new MapScales(this);

    /// <summary>The time reference of the map's time display (null when the map has none).</summary>
    internal TimeReference TimeReference => QueryDefinition()?.TimeDisplay?.TimeReference;

    /// <summary>Takes the graphics layer that new graphics go to (see <see cref="IInternalMap.InitTargetGraphicsLayer"/>).</summary>
    internal void InitTargetGraphicsLayer() => ((IInternalMap)this).InitTargetGraphicsLayer();

    /// <summary>The graphics layer that new graphics go to, as last taken or set (null for none).</summary>
    internal GraphicsLayer TargetGraphicsLayer { get => _targetGraphicsLayer as GraphicsLayer; set => _targetGraphicsLayer = value; }
  }
}
