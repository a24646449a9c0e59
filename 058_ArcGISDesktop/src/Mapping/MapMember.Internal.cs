/*
 * Keeps a copy of selected engine-reported properties for each member and serves them to other
 * mapping code through the explicit IInternalMapMember members. Initialize hands the whole
 * property set to KeepInternalProperties, and SyncProperty's default case passes later single
 * changes to KeepInternalProperty. Getters read the stored values back through
 * InternalProperty<T>, which converts them to the requested type. The selection count and field
 * descriptions go to the engine instead, and both need the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The member as the other mapping classes and parts see it through IInternalMapMember: the
  /// properties of its data source the engine reports (table flags, workspace, user, versioning,
  /// charts), its selection count, renaming and field descriptions.
  /// </summary>
  public abstract partial class MapMember : IInternalMapMember
  {
    /// <summary>
    /// Only properties in this list are stored; KeepInternalProperty ignores any other property it
    /// is given, and GetProperty returns null for it.
    /// </summary>
    private static readonly LayerProperty[] InternalProperties =
    {
      LayerProperty.TableFlags, LayerProperty.WorkspaceName, LayerProperty.DatabasePlatform, LayerProperty.DBUserName,
      LayerProperty.OrthoWorkspaceItemCategory, LayerProperty.CanExportData, LayerProperty.Versioned, LayerProperty.ChartCount,
      LayerProperty.ServiceSubLayer_SourceLayerType, LayerProperty.CurrentRepresentationClassName, LayerProperty.RepresentationClassNames,
      LayerProperty.TrackIdFieldName, LayerProperty.HasNonSpatialTracks,
      LayerProperty.LabelVisibility, LayerProperty.ShowPopups,
      LayerProperty.HasTable, LayerProperty.MinDistance, LayerProperty.MaxDistance, LayerProperty.Capabilities, LayerProperty.SupportsDynamicLegends,
      LayerProperty.FeatureCacheType, LayerProperty.FeatureCacheMgrSupported, LayerProperty.Selectability,
      LayerProperty.SourceServiceHasCache, LayerProperty.SourceServiceIsTilesOnly, LayerProperty.IsRenderingRuleApplied,
    };

    /// <summary>
    /// Holds the last value reported for each listed property. A missing key means the engine never
    /// reported that property, which IsServiceSubLayer relies on.
    /// </summary>
    private readonly Dictionary<LayerProperty, object> _internalProperties = new Dictionary<LayerProperty, object>();

    private void KeepInternalProperties(ILayerPropertySet properties)
    {
      if (properties == null)
        return;
      // Only keys the set holds are copied, so properties absent from a later set keep their
      // earlier values rather than being cleared.
      foreach (LayerProperty prop in InternalProperties.Where(properties.ContainsKey))
        _internalProperties[prop] = properties.GetValue(prop);
    }

    private void KeepInternalProperty(LayerProperty prop, object value)
    {
      if (Array.IndexOf(InternalProperties, prop) >= 0)
        _internalProperties[prop] = value;
    }

    private T InternalProperty<T>(LayerProperty prop)
    {
      // A missing or null value yields default(T), so false, 0, null or the enumeration's zero
      // value.
      if (!_internalProperties.TryGetValue(prop, out object value) || value == null)
        return default;
      if (value is T typed)
        return typed;
      // For example, a boxed long 3 stored for TableFlags becomes the enumeration value 3 through
      // Convert.ToInt32, and a long 2 for ChartCount becomes the int 2. A value that cannot be
      // converted throws.
      return typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), Convert.ToInt32(value)) : (T)Convert.ChangeType(value, typeof(T));
    }

    /// <summary>Whether the member is a sublayer of a service layer: the engine reports the source layer type of those alone.</summary>
    internal bool IsServiceSubLayer => _internalProperties.ContainsKey(LayerProperty.ServiceSubLayer_SourceLayerType);

    /// <summary>The flags of the member's table: joined, related, selectable, with object IDs.</summary>
    internal TableFlags TableFlags => InternalProperty<TableFlags>(LayerProperty.TableFlags);

    TableFlags IInternalMapMember.TableFlags => TableFlags;

    string IInternalMapMember.WorkspaceName
    {
      get => InternalProperty<string>(LayerProperty.WorkspaceName);
      // The setter writes straight into the dictionary without the list check and announces no
      // change.
      set => _internalProperties[LayerProperty.WorkspaceName] = value;
    }

    int IInternalMapMember.DatabasePlatform
    {
      get => InternalProperty<int>(LayerProperty.DatabasePlatform);
      set => _internalProperties[LayerProperty.DatabasePlatform] = value;
    }

    int IInternalMapMember.SelectedCount
    {
      get
      {
        int count = 0;
        // RunInQuerySession opens and closes a query session around the call and throws when it
        // runs off the worker thread, so this getter is bound to that thread too.
        RunInQuerySession((service, session) => count = service.GetLayerSelectionCount(session, ID));
        return count;
      }
    }

    /// <summary>
    /// Opens a query session of its own through SelectedCount.
    /// </summary>
    bool IInternalMapMember.ZeroSelected => ((IInternalMapMember)this).SelectedCount == 0;

    string IInternalMapMember.DBUserName => InternalProperty<string>(LayerProperty.DBUserName);

    CIMDataConnection IInternalMapMember.DataConnection
    {
      get => DataConnection;
      set => DataConnection = value;
    }

    int IInternalMapMember.ID
    {
      get => ID;
      set => ID = value;
    }

    string IInternalMapMember.OrthoWorkspaceItemCategory
    {
      get => InternalProperty<string>(LayerProperty.OrthoWorkspaceItemCategory);
      set => _internalProperties[LayerProperty.OrthoWorkspaceItemCategory] = value;
    }

    /// <summary>Renames the member in the engine, which then reports the new name back.</summary>
    Task IInternalMapMember.RenameAsync(string newName, Progressor progressor) =>
      QueuedTask.Run(() => MappingModule.Current.MapAuthoringService.UpdateMapMember(ProjectID, Map?.URI, new[] { URI },
        LayerProperty.Name, new object[] { newName }), progressor);

    /// <summary>
    /// GetFieldDescriptionsFromEngine checks the thread, so the call runs on the worker thread
    /// through QueuedTask. A standalone table reads table field infos, and every other member reads
    /// layer field infos.
    /// </summary>
    Task<FieldDescription[]> IInternalMapMember.GetFieldDescriptions() =>
      QueuedTask.Run(() => GetFieldDescriptionsFromEngine(this is StandaloneTable).ToArray());

    bool IInternalMapMember.CanExportData
    {
      get => InternalProperty<bool>(LayerProperty.CanExportData);
      set => _internalProperties[LayerProperty.CanExportData] = value;
    }

    bool IInternalMapMember.Versioned => InternalProperty<bool>(LayerProperty.Versioned);

    /// <summary>
    /// When the engine never reported ChartCount, the value read is 0, so this gives false.
    /// </summary>
    bool IInternalMapMember.HasCharts => InternalProperty<int>(LayerProperty.ChartCount) > 0;

    /// <summary>
    /// Here both this member and the next return the member's own ID and URI unchanged.
    /// </summary>
    int IInternalMapMember.MemberIDHonoringServiceSubMember => ID;

    string IInternalMapMember.MemberURIHonoringServiceSubMember => URI;
  }
}
