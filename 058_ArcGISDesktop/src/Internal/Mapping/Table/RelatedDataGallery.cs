/*
 * Ribbon gallery that lists the relates defined for a map member. It uses the member of the active
 * table pane, or else the single member selected in the table of contents. OnUpdate enables the
 * gallery only while that member has selected records. Opening the drop-down refills the items
 * from the popup service on the QueuedTask thread. Clicking an enabled item opens a table pane
 * with the related records for the current selection. RelatedDataItem is the plain data object
 * behind each entry.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Table
{
  internal class RelatedDataGallery : Gallery
  {
    #region Public constructors

    internal RelatedDataGallery()
      : base()
    {
      // Starts disabled until OnUpdate finds a map member that has a selection.
      base.Enabled = false;
    }

    #endregion Public constructors

    #region Gallery overrides

    protected override void OnUpdate()
    {
      base.OnUpdate();

      var mm = GetSelectedMapMember(true);
      // When no member resolves, the enabled state is left as it was rather than reset.
      if (mm == null)
        return;

      base.Enabled = mm.SelectedCount > 0;
    }

    protected override void OnDropDownOpened()
    {
      base.OnDropDownOpened();

      // FillAsync is async void, so the drop-down opens at once and the items arrive after the
      // service call completes.
      FillAsync();
    }

    protected override async void OnClick(object item)
    {
      if (item == null)
        return;

      // Disabled entries are ignored, including the placeholder shown when no relates exist.
      if (!(item as RelatedDataItem).IsEnabled)
        return;

      var mapMember = GetSelectedMapMember(true);
      if (mapMember == null)
        return;

      // Any failure while opening the related pane is caught here, so it cannot escape this async
      // void handler.
      try
      {
        await TableManager.OpenRelatedTablePane(mapMember, (item as RelatedDataItem).Name,
                        (item as RelatedDataItem).TableName, (item as RelatedDataItem).DestinationCIMPath, TableViewMode.eSelectedRecords);
      }
      catch
      {
        // can happen for "no selected records"
      }
    }

    #endregion

    #region private methods

    private async void FillAsync()
    {
      // Items from the previous opening are removed first, so each drop-down reflects the current
      // member.
      Clear();

      var mapMember = GetSelectedMapMember(true);
      if (mapMember == null)
        return;

      base.LoadingMessage = Resources.Loading;

      // An entry can be clicked only if the member has selected records and object IDs, and the
      // relate itself is OID-based. For example, 3 selected records on a table without OIDs gives
      // false, so every relate shows disabled.
      bool enable = (mapMember.SelectedCount > 0) && mapMember.TableFlags.HasFlag(TableFlags.eHasOid) ? true : false;

      IPopupRelateInfoInterop[] relateInfos = null;

      try
      {
        // The popup service is queried on the QueuedTask thread. relateInfos is assigned there and
        // read only after the await.
        await QueuedTask.Run(() =>
        {
          IPopupService service = ServiceManager.Find<IPopupService>();
          relateInfos = service.GetRelateInfo(mapMember.ProjectID, (mapMember as IInternalMapMember).ID, mapMember.Map.URI, RelateRole.RelateRoleAny, true);
        });

        // we need to tell relatedData gallery what to enable and how to present relates if they exist
        if (relateInfos != null && relateInfos.Count() > 0)
        {
          foreach (var relateInfo in relateInfos)
          {
            var displayName = relateInfo.GetDisplayName();
            var modelItem = new RelatedDataItem()
            {
              Title = displayName,
              Name = relateInfo.GetName(),
              IsEnabled = enable && relateInfo.GetIsOIDRelationship(),
              TableName = relateInfo.GetTableName(),
              Tooltip = displayName,
              DestinationCIMPath = relateInfo.GetDestinationCIMPath()
            };

            //We don't group and sort here as we want to keep the order from the Popup definition - as authors intended.
            base.Add((object)modelItem);
          }
        }
        else // there are no Relates defined
        {
          // Marking the load as failed, with the NoRelates message and a disabled placeholder,
          // shows the user that the member has no relates instead of an empty list.
          base.HasFailedToLoadItems = true;
          base.LoadingMessage = Resources.NoRelates;
          var modelItem = new RelatedDataItem()
          {
            Title = Resources.NoRelates,
            IsEnabled = false,
            Tooltip = Resources.NoRelatesMsg
          };

          base.Add((object)modelItem);
        }
      }
      catch (System.Exception ex)
      {
        // An error from the service or from building items ends the fill and shows the exception
        // message as the loading text. Items already added stay in the list.
        base.HasFailedToLoadItems = true;
        base.LoadingMessage = ex.Message;
      }
    }

    /// <summary>
    /// An active table pane takes precedence. Otherwise the table of contents must be active and,
    /// when singleOnly is set, exactly one map member must be selected. Every call in this class
    /// passes true.
    /// </summary>
    private static MapMember GetSelectedMapMember(bool singleOnly = false)
    {
      if (TableManager.ActiveTablePane != null)
        return TableManager.ActiveTablePane.MapMember;

      if (MappingModule.ActiveTOC == null)
        return null;

      if (singleOnly && MappingModule.Internal.GetSelectedMapMembers().Count != 1)
        return null;

      return MappingModule.Internal.GetSelectedMapMembers()[0];
    }

    #endregion private methods
  }

  /// <summary>
  /// Plain data holder for one relate entry. TableManager.GetRelatedData fills PrimaryKey,
  /// ForeignKey and Cardinality, but the gallery leaves them at their empty defaults.
  /// </summary>
  public class RelatedDataItem
  {
    #region private variables

    private string _tooltip;
    private string _title = string.Empty;
    private string _name = string.Empty;
    /// <summary>
    /// Defaults to true, so an item built without setting IsEnabled can be clicked.
    /// </summary>
    private bool _enabled = true;
    private string _primaryKey = string.Empty;
    private string _foreignKey = string.Empty;
    private string _tableName = string.Empty;
    private string _cardinality = string.Empty;
    private string _destCIMPath = string.Empty;
    #endregion

    #region public accessors
    public RelatedDataItem()
    {

    }
    public string Title
    {
      get { return _title; }
      set { _title = value; }
    }
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public bool IsEnabled
    {
      get { return _enabled; }
      set { _enabled = value; }
    }

    public string Tooltip
    {
      get { return _tooltip; }
      set { _tooltip = value; }
    }
    public string PrimaryKey
    {
      get { return _primaryKey; }
      set { _primaryKey = value; }
    }
    public string ForeignKey
    {
      get { return _foreignKey; }
      set { _foreignKey = value; }
    }
    public string TableName
    {
      get { return _tableName; }
      set { _tableName = value; }
    }

    public string Cardinality
    {
      get { return _cardinality; }
      set { _cardinality = value; }
    }

    public string DestinationCIMPath
    {
      get { return _destCIMPath; }
      set { _destCIMPath = value; }
    }
    #endregion
  }
}
