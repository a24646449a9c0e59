/*
 * Wraps a CIM elevation source as a read-only snapshot owned by an elevation surface, copying its
 * values when constructed. SetVisible, Rename and UpdateDataConnection do not change these values
 * directly: each builds an UpdateElevationSourcePropertyOperation on a queued task and runs it
 * through the parent map's operation manager. Each of the three returns early when the parent has
 * no map. UpdateProperty sets the local values keyed by the same property enum that
 * GetElevationProperty reads them back by. UpdateAllProperties refreshes them from a newer CIM
 * source.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Operations;

namespace ArcGIS.Desktop.Mapping
{
  ///<summary>
  /// Presents a read-only view of an existing Elevation Source that belongs to an <see cref="ElevationSurface"/></summary>
  public sealed class ElevationSource
  {
    /// <summary>
    /// Source is dereferenced without a check, so it must not be null; isValid is kept as
    /// HasValidConnection.
    /// </summary>
    internal ElevationSource(CIMElevationSource source, ElevationSurface parent, bool isValid)
    {
      Parent = parent;
      DataConnection = source.DataConnection;
      Name = source.Name;
      IsVisible = source.Visibility;
      VerticalUnit = source.VerticalUnit;
      ElevationSourceID = source.ElevationSourceID;
      HasValidConnection = isValid;
    }

    /// <summary>
    /// Gets the ElevationSource ID.
    /// </summary>
    public string ElevationSourceID { get; private set; }

    /// <summary>
    /// Gets or sets the ElevationSource name.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Gets or sets the ElevationSource data connection.
    /// </summary>
    public CIMDataConnection DataConnection { get; private set; }

    internal ElevationSurface Parent { get; private set; }

    internal ArcGIS.Core.Geometry.Unit VerticalUnit { get; private set; }

    internal bool IsVisible { get; private set; }

    internal bool HasValidConnection { get; set; }

    /// <summary>
    /// One operation covers every source in the list, with the value repeated once per source so
    /// both arrays have equal length, e.g. three sources give three copies of value.
    /// </summary>
    internal async Task SetVisible(List<ElevationSource> elevationSources, bool value)
    {
      if (Parent.Map == null)
        return;

      await QueuedTask.Run(() =>
      {
        string description = string.Empty;

        if (value)
          description = string.Format(OperationsRes.MakeLayerVisible, this.Name);
        else
          description = string.Format(OperationsRes.MakeLayerInvisible, this.Name);

        UpdateElevationSourcePropertyOperation op = new UpdateElevationSourcePropertyOperation(this.Parent.Map,
            elevationSources.ToArray(), ElevationSurfaceProperty.Visibility, Enumerable.Repeat<object>(value, elevationSources.Count<ElevationSource>()).ToArray<object>());

        this.Parent.Map.OperationManager.Do(op);
      });
    }

    /// <summary>
    /// The queued task is not awaited, so Rename returns before the operation has run.
    /// </summary>
    internal void Rename(string name)
    {
      if (Parent.Map == null)
        return;

      QueuedTask.Run(() =>
      {
        UpdateElevationSourcePropertyOperation op = new UpdateElevationSourcePropertyOperation(this.Parent.Map,
            new ElevationSource[] { this }, ElevationSurfaceProperty.Name, new object[] { name });

        this.Parent.Map.OperationManager.Do(op);
      });
    }

    /// <summary>
    /// The XML is passed on as a raw string inside a one-element array that pairs with this source.
    /// </summary>
    internal async Task UpdateDataConnection(string dataConnectionXML)
    {
      if (Parent.Map == null)
        return;

      await QueuedTask.Run(() =>
      {
        var description = string.Format(OperationsRes.UpdateElevationSourceDataConnection, this.Name);

        UpdateElevationSourcePropertyOperation op = new UpdateElevationSourcePropertyOperation(this.Parent.Map,
            new ElevationSource[] { this }, ElevationSurfaceProperty.DataConnection, new object[] { dataConnectionXML });

        this.Parent.Map.OperationManager.Do(op);
      });
    }

    /// <summary>
    /// Returns null for any property other than name, visibility or data connection.
    /// </summary>
    internal object GetElevationProperty(ElevationSurfaceProperty prop)
    {
      switch (prop)
      {
        case ElevationSurfaceProperty.Name:
          return Name;
        case ElevationSurfaceProperty.Visibility:
          return IsVisible;
        case ElevationSurfaceProperty.DataConnection:
          return DataConnection;
      }
      return null;
    }

    /// <summary>
    /// Visibility needs value to be a bool or the cast throws. The data connection is deserialized
    /// on a queued task that is not awaited, so DataConnection changes only after this method
    /// returns. Other enum values are ignored.
    /// </summary>
    internal void UpdateProperty(object value, ElevationSurfaceProperty prop)
    {
      switch (prop)
      {
        case ElevationSurfaceProperty.Name:
          Name = value.ToString();
          break;
        case ElevationSurfaceProperty.Visibility:
          IsVisible = (bool)(value);
          break;
        case ElevationSurfaceProperty.DataConnection:
        QueuedTask.Run(() =>
        {
          DataConnection = (XmlUtil.DeserializeCIMObject(value.ToString()) as CIMDataConnection);
        });
        break;
      }
    }

    /// <summary>
    /// A null source leaves everything unchanged; visibility and the ID are never refreshed here.
    /// </summary>
    internal void UpdateAllProperties(CIMElevationSource source)
    {
      if (source == null)
        return;

      Name = source.Name;
      DataConnection = source.DataConnection;
      VerticalUnit = source.VerticalUnit;
    }
  }
}
