using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// Base for the network dataset property pages whose content is a set of sub-pages (tabs), one
  /// for each item type T. The pages of one sheet share the schema properties that the update
  /// manager holds: the first page that initializes reads them from the item; each page writes its
  /// own changes into the commit property set, and the schema is updated once per commit.
  /// </summary>
  internal abstract class NetworkDatasetTabbedProjectItemPropertyPageBase<T> : ProjectItemPropertyPage where T : struct, Enum
  {
    private T _itemTypeOfActiveSubPage;

    protected NetworkDatasetTabbedProjectItemPropertyPageBase()
    {
    }

    #region Properties

    /// <summary>
    /// The schema properties of the network dataset that the page shows; null before the page is
    /// initialized and after it is uninitialized.
    /// </summary>
    internal NetworkDatasetSchemaProps NetworkDatasetSchemaProps { get; set; }

    /// <summary>
    /// True while the page writes its changes into the commit property set.
    /// </summary>
    internal bool IsUpdating { get; private set; }

    /// <summary>
    /// The item types whose sub-pages were modified since the page was read or last committed.
    /// </summary>
    internal HashSet<T> ModifiedItemTypes { get; } = new HashSet<T>();

    /// <summary>
    /// True when the schema could not be read, so no sub-page can show it.
    /// </summary>
    public bool IsUnsupported => NetworkDatasetSchemaProps == null
                                 || NetworkDatasetSchemaProps.PrivilegeStatusEnumFlag.HasFlag(NetworkPrivilegeStatusEnumFlag.UnknownSchema);

    /// <summary>
    /// The item type of the sub-page (tab) that is shown.
    /// </summary>
    public T ItemTypeOfActiveSubPage
    {
      get => _itemTypeOfActiveSubPage;
      set
      {
        if (SetProperty(ref _itemTypeOfActiveSubPage, value, () => ItemTypeOfActiveSubPage) && IsInitialized)
          GetGenericSubPage(value)?.ActivatedSubPage();
      }
    }

    #endregion

    #region Overridables

    protected abstract IEnumerable<GenericSubPageBase<T>> GenericSubPages { get; }

    public abstract GenericSubPageBase<T> GetGenericSubPage(T itemType);

    /// <summary>
    /// Fills the page's own collections from the schema properties, before the sub-pages initialize.
    /// </summary>
    protected abstract Task PreInitializeSubPagesAsync();

    /// <summary>
    /// Links the sub-pages to each other, after they have initialized.
    /// </summary>
    protected abstract void PostInitializeSubPages();

    public abstract T FindItemType(ViewModelBase item);

    internal abstract void HookEvents();

    internal abstract void UnhookEvents();

    /// <summary>
    /// Writes the page's changes into the commit property set; true when it wrote any.
    /// </summary>
    internal abstract bool UpdateCommitDataPropSet(INativePropertySet commitDataPropSet);

    #endregion

    #region Page overrides

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      if (ProjectItem == null)
        return;

      try
      {
        NetworkDatasetSchemaProps = NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps
                                    ?? await ReadNetworkDatasetSchemaPropsAsync(ProjectItem);
        NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps = NetworkDatasetSchemaProps;
        NetworkDatasetSchemaPropertiesUpdateManager.ResetSchemaEditStatusOfLoadedPagesRequested += OnResetSchemaEditStatusRequested;
        HookEvents();

        await PreInitializeSubPagesAsync();
        foreach (var subPage in GenericSubPages)
          subPage.InitializeSubPage();
        PostInitializeSubPages();

        ModifiedItemTypes.Clear();
        IsModified = false;
        IsInitialized = true;
        UpdateStatus();
      }
      catch (Exception e)
      {
        ExceptionLogger.Log(e);
        PushErrorMessage(e.Message);
      }
      IsEnabled = true;
    }

    protected override async Task CommitAsync()
    {
      if (!IsInitialized || IsUnsupported || !ModifiedItemTypes.Any())
        return;

      var commitDataPropSet = GeoDatabaseModule.ItemInfoService.CreateNativePropertySet();
      IsUpdating = true;
      try
      {
        if (UpdateCommitDataPropSet(commitDataPropSet))
          await ItemInfoHelper.UpdateNetworkDatasetSchemaFromItemInfoAsync(ProjectItem.ItemInfoValue, Project.Current?.GetID() ?? -1, commitDataPropSet);
        ModifiedItemTypes.Clear();
      }
      finally
      {
        IsUpdating = false;
      }
    }

    protected override void Uninitialize()
    {
      NetworkDatasetSchemaPropertiesUpdateManager.ResetSchemaEditStatusOfLoadedPagesRequested -= OnResetSchemaEditStatusRequested;
      if (IsInitialized)
      {
        UnhookEvents();
        foreach (var subPage in GenericSubPages)
          subPage.UninitializeSubPage();
      }
      ModifiedItemTypes.Clear();
      // The first page that closes releases the shared schema, so the next sheet reads it anew.
      NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps = null;
      base.Uninitialize();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Marks the sub-page of the item type modified, and so the page.
    /// </summary>
    internal void SetModified(T itemType)
    {
      SetModified(new[] { itemType });
    }

    internal void SetModified(IEnumerable<T> itemTypes)
    {
      // Changes made while the page loads are what it read, not edits.
      if (!IsInitialized)
        return;
      foreach (var itemType in itemTypes)
        ModifiedItemTypes.Add(itemType);
      IsModified = ModifiedItemTypes.Any();
    }

    /// <summary>
    /// Updates every sub-page's status, and then the page's validity.
    /// </summary>
    internal void UpdateStatus()
    {
      UpdateStatusOfSubPages();
      ValidateSubPages();
    }

    internal void UpdateStatusOfSubPages()
    {
      foreach (var subPage in GenericSubPages)
        subPage?.UpdateStatus();
    }

    /// <summary>
    /// The page is valid only while each of its sub-pages is.
    /// </summary>
    internal void ValidateSubPages()
    {
      IsValid = GenericSubPages.All(subPage => subPage == null || subPage.IsValid);
    }

    private void OnResetSchemaEditStatusRequested(object sender, EventArgs e)
    {
      if (!IsInitialized)
        return;
      foreach (var subPage in GenericSubPages)
        subPage.ResetSubPageSchemaEditStatus();
    }

    /// <summary>
    /// Reads the network dataset's schema and display properties from the item. A dataset whose
    /// schema can't be read gives schema properties flagged as unknown.
    /// </summary>
    internal static async Task<NetworkDatasetSchemaProps> ReadNetworkDatasetSchemaPropsAsync(Item projectItem)
    {
      var itemInfoValue = projectItem.ItemInfoValue;
      var schema = await ItemInfoHelper.GetDENetworkDatasetFromItemInfoAsync(itemInfoValue, Project.Current?.GetID() ?? -1);
      var displayProperties = await ItemInfoHelper.GetNetworkDatasetDisplayPropertiesFromItemInfoAsync(itemInfoValue);
      var deNetworkDataset = schema?.Item1;
      return new NetworkDatasetSchemaProps(itemInfoValue, deNetworkDataset, displayProperties,
                                           ndsPrivilegeStatusEnumFlag: deNetworkDataset != null ? NetworkPrivilegeStatusEnumFlag.None : NetworkPrivilegeStatusEnumFlag.UnknownSchema);
    }

    #endregion
  }
}
