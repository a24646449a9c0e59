using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// COM vtable order follows member order, so add members only at the end.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComImport]
  [Guid("3E7DA8AA-F034-43C0-BF22-549075DFB649")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)] //CustomMarshaler interfaces must be declared as IUnknown
  public interface ILayerPropertySet
  {
#pragma warning disable CA1707, CS1591

    /// <summary>
    /// Hides object.GetType on this interface; it returns the map member type, not the runtime
    /// type.
    /// </summary>
    MapMemberType GetType();

    int Count();

    // Layer interfaces support enumerating through properties as an array of key/value pairs.
    void GetKeyValue(int p, out LayerProperty key, out object value);

    // If the value is never set must support returning (out) a NULL variant.
    object GetValue(LayerProperty Key);

    /// <summary>
    /// Use this to tell a missing property from one set to a NULL variant, since GetValue returns
    /// null for both.
    /// </summary>
    bool ContainsKey(LayerProperty key);

    /// <summary>
    /// Child sets use the same interface, so a layer tree is walked by recursing through
    /// GetSublayers.
    /// </summary>
    ILayerPropertySet[] GetSublayers();
    void SetSublayers(ILayerPropertySet[] sublayers);

    ILayerPropertySet[] GetTables();
    void SetTables(ILayerPropertySet[] tables);

    ILayerPropertySet[] GetVideos();
    void SetVideos(ILayerPropertySet[] videos);

    ILabelClassPropertySet[] GetLabelClasses();
    void SetLabelClasses(ILabelClassPropertySet[] labelClasses);

    ILinkChartPropertySet[] GetLinkCharts();
    void SetLinkCharts(ILinkChartPropertySet[] linkCharts);

    ITimelinePropertySet[] GetTimelines();
    void SetTimelines(ITimelinePropertySet[] timelines);
  }
}
