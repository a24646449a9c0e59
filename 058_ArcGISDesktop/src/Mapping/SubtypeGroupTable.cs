using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A standalone table shown as a group of tables, one for each subtype value of its data source; it may be expanded in the contents.</summary>
  public sealed partial class SubtypeGroupTable : StandaloneTable
  {
    private bool _isExpanded;

    internal SubtypeGroupTable() { }

    /// <summary>Whether the table's node is expanded in the contents (kept with the map).</summary>
    public bool IsExpanded
    {
      get => _isExpanded;
      internal set => SetProperty(ref _isExpanded, value, nameof(IsExpanded));
    }

    /// <summary>The subtype value tables of the group (those its definition lists), in its order.</summary>
    internal IReadOnlyList<StandaloneTable> GetSnapshot() =>
      ((GetDefinition() as CIMSubtypeGroupTable)?.StandaloneTables ?? new string[0])
        .Select(uri => Map?.FindStandaloneTable(uri)).Where(table => table != null).ToList();

    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
      TrySetProperty(properties, LayerProperty.Expansion, ref _isExpanded, !creating, () => IsExpanded);
    }

    protected internal override void SyncProperty(LayerProperty prop, object value)
    {
      if (prop != LayerProperty.Expansion)
      {
        base.SyncProperty(prop, value);
        return;
      }
      if (value != null)
        IsExpanded = System.Convert.ToBoolean(value);
    }

    protected internal override object GetProperty(LayerProperty prop) =>
      prop == LayerProperty.Expansion ? _isExpanded : base.GetProperty(prop);
  }
}
