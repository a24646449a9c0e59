/*
 * Static entry point for opening and querying table panes and for navigating to related records.
 * Pane operations forward to the internal table manager exposed by the editing module, and give
 * null or false when that module is absent. GetRelatedData turns the popup service's relate
 * descriptions for a map member into RelatedDataItem objects. OpenRelatedTablePane asks the
 * service to select the related records, resolves the returned ID to a layer or standalone table,
 * and opens its pane. GetRelatedData gets the popup service through a lazily cached static field.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Internal;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Table
{
  public static class TableManager
  {
    /// <summary>
    /// Get the currently active table pane
    /// </summary>
    public static ITablePane ActiveTablePane
    {
      // Null-conditional access reports no active pane when the internal table manager is
      // unavailable.
      get { return InternalTableManager?.ActiveTablePane; }
    }

    /// <summary>
    /// Test if the mapMember could have an open table pane
    /// </summary>
    /// <param name="mapMember">The map member, typically a Layer or StandaloneTable</param>
    /// <returns></returns>
    public static bool CanOpenTablePane(MapMember mapMember)
    {
      // Gives false when the internal table manager is unavailable.
      return InternalTableManager?.CanOpenTablePane(mapMember)??false;
    }

    /// <summary>
    /// Show the table (create new pane if it doesn't exist) for the mapMember
    /// </summary>
    /// <param name="mapMember"></param>
    public static ITablePane OpenTablePane(MapMember mapMember, TableViewMode viewMode = TableViewMode.eAllRecords)
    {
      return InternalTableManager?.OpenTablePane(mapMember, viewMode);
    }

    /// <summary>
    /// Show the table (create new pane if it doesn't exist) for the mapMember
    /// </summary>
    /// <param name="mapMember"></param>
    public static ITablePane OpenTablePane(MapMember mapMember, TablePaneState initialState)
    {
      return InternalTableManager?.OpenTablePane(mapMember, initialState);
    }

    internal static IInternalTableManager InternalTableManager
    {
      // Read again on every access instead of stored, so it follows whatever the editing module
      // currently exposes.
      get { return MappingModule.EditingExternal?.TableManager; }
    }

    private static IPopupService PopupService
    {
      get
      {
        // A null result from Find is not kept, so the lookup is tried again on the next access.
        if (_popupService == null)
        {
          _popupService = ServiceManager.Find<IPopupService>();
        }
        return _popupService;
      }
    }

    #region methods for related tables
    private static string CardinalityToString(PopupRelateCardinality cardinality)
    {
      if (cardinality == PopupRelateCardinality.ManyToMany)
        return Resources.CardinalityManyToMany;
      if (cardinality == PopupRelateCardinality.OneToMany)
        return Resources.CardinalityOneToMany;
      if (cardinality == PopupRelateCardinality.OneToOne)
        return Resources.CardinalityOneToOne;

      // Any other cardinality value maps to an empty string instead of throwing.
      return "";
    }

    public static RelatedDataItem[] GetRelatedData(MapMember mapMember, RelateRole role)
    {
      // The calling thread is checked before any service call is made.
      Interop.ThrowOnWrongThread();

      List<RelatedDataItem> retVal = null;

      // Uses the member ID that honors service sub-members, while RelatedDataGallery passes the
      // plain ID.
      int mapMemberID = (mapMember as IInternalMapMember).MemberIDHonoringServiceSubMember;
      IPopupRelateInfoInterop[] relateInfos = PopupService.GetRelateInfo(mapMember.ProjectID, mapMemberID, mapMember.Map.URI, role, true);

      // Relates can be followed when the member has object IDs, or when a service sub-layer or
      // sub-table has a backing layer or table with ID 0 or higher. For example, a sub-layer
      // without OIDs but with BackingFeatureLayerID 5 is enabled, while one with -1 stays
      // disabled.
      bool enable = mapMember.TableFlags.HasFlag(TableFlags.eHasOid) ? true : false;
      if (mapMember is ServiceSubLayer sl && sl.BackingFeatureLayerID >= 0)
        enable = true;
      if (mapMember is ServiceSubTable st && st.BackingTransientTableID >= 0)
        enable = true;

      if (relateInfos != null && relateInfos.Count() > 0)
      {
        retVal = new List<RelatedDataItem>();
        foreach (var relateInfo in relateInfos)
        {
          var displayName = relateInfo.GetDisplayName();
          RelatedDataItem modelItem = new RelatedDataItem()
          {
            Title = displayName,
            Name = relateInfo.GetName(),
            IsEnabled = enable && relateInfo.GetIsOIDRelationship(),
            Tooltip = displayName,
            PrimaryKey = relateInfo.GetPrimaryKey(),
            ForeignKey = relateInfo.GetForeignKey(),
            TableName = relateInfo.GetTableName(),
            Cardinality = CardinalityToString(relateInfo.GetCardinality()),
            DestinationCIMPath = relateInfo.GetDestinationCIMPath()
          };

          retVal.Add(modelItem);
        }
      }

      // When the service reports no relates, the result is null, not an empty array.
      if (retVal == null)
        return null;

      return retVal.ToArray();
    }

    /// <summary>
    /// Utility routine to establish a table pane with related data of the corresponind map member
    /// </summary>
    /// <param name="mapMember"></param>
    /// <param name="relateName"></param>
    /// <param name="relateTableName"></param>
    /// <param name="viewMode"></param>
    /// <returns></returns>
    public static async Task OpenRelatedTablePane(MapMember mapMember, string relateName,
                                string relateTableName, string destCIMPath,
                                TableViewMode viewMode = TableViewMode.eSelectedRecords)
    {
      // -1 means no related data. It stays -1 if the service call throws, and the method then
      // returns after logging the warning, without opening anything.
      var relatedDataID = -1;
      try
      {
        relatedDataID = await QueuedTask.Run(() =>
                                                {
                                                  IPopupService service = ServiceManager.Find<IPopupService>();
                                                  int id = (mapMember as IInternalMapMember).MemberIDHonoringServiceSubMember;
                                                  return service.SelectRelatedData(mapMember.ProjectID, id, mapMember.Map.URI,
                                                                                    relateName, relateTableName, destCIMPath);
                                                });
      }
      catch
      {
        Utilities.LogWarning("Failed to select the related records for table.", false);
      }

      if (relatedDataID == -1)
        return;

      // The returned ID is tried first as a layer and then as a standalone table. If neither
      // matches, no pane is opened.
      var relatedDataMember = GetMapMember(relatedDataID);
      if (relatedDataMember != null)
        OpenTablePane(relatedDataMember, viewMode);
    }
    #endregion

    #region Private Members
    private static IPopupService _popupService;
    private static MapMember GetMapMember(int id)
    {
      // Returns null for the -1 sentinel without doing any lookup.
      if (id == -1)
        return null;

      var layer = MappingModule.Internal.GetLayer(id);
      if (layer != null)
        return layer;

      var standaloneTable = MappingModule.Internal.GetStandaloneTable(id);
      if (standaloneTable != null)
        return standaloneTable;

      return null;
    }

    #endregion
  }
}
