/*
 * Manages the project's locator connections as a catalog container and turns a name, a path and
 * optional property XML into locator project items. Outside test mode, a container built with no
 * items gets a placeholder item, and the first real item created through CreateItem removes it.
 * CreateItemPrototype finds the locator's find provider in one of two ways: it asks the
 * geodatabase module's find manager when no XML is given, or it converts the saved XML in the
 * upgrade case. It shows a message box for invalid or unsupported providers and returns null for
 * them. Copy and paste accept only locator_file items.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Catalog
{
  public sealed class LocatorsConnectionContainer :
        ProjectItemContainer<LocatorsConnectionProjectItem>, IProjectItemContainerLoad
  {
    private const string _containerType = "LocatorsConnection";

    private GeoDatabaseModule _gdbModule;
    private string DummyItem = @"DummyItem";

    /// <summary>
    /// A reload notification is published when Summary is null or empty, or when it is anything
    /// other than "NO_NOTIFICATION" in any letter case.
    /// </summary>
    protected internal override void Fetch(BrowseConcerns concerns)
    {
      LocatorUtil.LogMsg(0, "Fetch");

      if (String.IsNullOrEmpty(Summary) || String.Compare(Summary, "NO_NOTIFICATION", true) != 0)
      {
        LocatorUtil.LogMsg(1, "Fetch", LocatorUtil.ToParams("this.Summary", Summary));

        ProjectNotificationEvent.Publish(
          new ProjectNotificationTextEventArgs($"Reload find providers"));
      }

      base.Fetch(concerns);

      LocatorUtil.LogMsg(100, "Fetch");
    }

    /// <summary>
    /// Runs Fetch synchronously and returns a task that has already completed.
    /// </summary>
    Task IProjectItemContainerLoad.OnLoadChildrenAsync()
    {
      Fetch(BrowseConcerns.Default);
      return Task.FromResult(0);
    }

    internal LocatorsConnectionContainer() : base(_containerType)
    {
      AddDummyItem();
    }

    ~LocatorsConnectionContainer() { }

    public sealed override void Dispose()
    {
      base.Dispose();
    }

    /// <summary>
    /// The prototype can be null when the locator is rejected. Only a LocatorsConnectionProjectItem
    /// removes the placeholder and is added. Any other result is returned without being added.
    /// </summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      Item item = CreateItemPrototype(name, path, containerType, data);
      if (item is LocatorsConnectionProjectItem databaseProjectItem)
      {
        RemoveDummyItem();
        Add(databaseProjectItem);
      }

      return item;
    }

    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      LocatorUtil.LogMsg(0, "CreateItemPrototype", LocatorUtil.ToParams(
        "name", name, "path", path, "data", data));

      // Reuses the index info already stored for the path, or starts from an empty one.
      var iiv = ItemInfoHelper.GetItemInfoValue(path, string.Empty) ?? new ItemInfoValue();
      // The check is case-sensitive, so "Streets.loc" becomes "Streets" but "Streets.LOC" stays as
      // it is. The provider's display name replaces this value later whenever a provider is found.
      iiv.name = name.EndsWith(".loc") ?
         name.Substring(0, name.Length - 4) : name;
      iiv.catalogPath = path;

      string propertiesXml = data;
      FindProvider findProvider = null;

      if (string.IsNullOrEmpty(propertiesXml))
      {
        // Blocks the caller until the find manager answers. An id of -1 is passed when no project
        // is open.
        string findProviderInfo = Task.Run(() => GeoDatabaseModule.Current.CatalogFindManager.GetFindProviderInfoAsync(
          Project.Current?.GetID() ?? -1, path, name, true)).ConfigureAwait(false).GetAwaiter().GetResult();
        if (!string.IsNullOrEmpty(findProviderInfo))
        {
          findProvider = FindProvider.Deserialize(findProviderInfo);
          //Not throw exceptions if loading this item failed, temporalily use ErrorDescription to determine if finding provider is valid
          if (findProvider == null || (!findProvider.IsValidEx && findProvider.ProviderType != MapFindProviderType.RoutingLocator))
          {
            // Routing locators get past the validity check above even when they are not valid. All
            // other rejected providers show either their own error text or a generic message.
            string errorMessage = findProvider == null
                ? Resources.InvalidLocatorMessage
                : findProvider.ErrorDescription;
            DialogManager.ShowMessageBox(errorMessage, Resources.InvalidLocator_Caption,
              MessageBoxButton.OK, MessageBoxImage.Question);

            return null;
          }

          // The provider's serialized form becomes the property XML stored on the item.
          propertiesXml =  FindProvider.ToPropertyXml(findProvider);
        }
      }
      else
      {
        // Upgrade case, no ItemInfoValue was saved.
        findProvider = LocatorConfigurationsManager.PropertySet2FindProvider(path, name, propertiesXml);
      }
      // Reached with null when the find manager returned no info, or when the upgrade conversion
      // produced no provider.
      if (findProvider == null)
      {
        return null;
      }

      // Once find providers have been loaded, a provider typed "locator_general" is refused.
      if (FrameworkApplication.State.Contains("esri_mapping_findproviders_loaded") &&
           !string.IsNullOrEmpty(findProvider.ProviderTypeString) &&
           findProvider.ProviderTypeString == "locator_general")
      {
        DialogManager.ShowMessageBox(
           Resources.LocatorNotSupported_Message, Resources.InvalidLocator_Caption,
           MessageBoxButton.OK, MessageBoxImage.Question);
        return null;
      }

      if (findProvider.ProviderType == MapFindProviderType.LocalLocator)
      {
        //needs to pass the detail typeID to IIV. A Better way is set ProviderTypeString when deserialize the findprovider
        var detailType = CatalogFindManager.GetLocalLocatorType(path);//Sync call for the moment
        // An empty detail type leaves the provider's existing type string unchanged.
        if (!string.IsNullOrEmpty(detailType))
        {
          findProvider.ProviderTypeString = detailType;
        }
      }

      iiv.name = findProvider.DisplayName;
      iiv.title = findProvider.DisplayName;
      // Local locators are indexed with the detail type found above, or as "locator_general" when
      // no type is known.
      iiv.typeID = findProvider.ProviderType == MapFindProviderType.LocalLocator && string.IsNullOrEmpty(findProvider.ProviderTypeString) ? "locator_general" : findProvider.ProviderTypeString;
      // Logs every field of the item info before the item is built.
      LocatorUtil.LogMsg(1, "CreateItemPrototype", LocatorUtil.ToParams(
        "iiv.accessConstraints", iiv.accessConstraints, "iiv.browseDialogOnly", iiv.browseDialogOnly,
        "iiv.catalogPath", iiv.catalogPath, "iiv.credits", iiv.credits, "iiv.culture", iiv.culture,
        "iiv.description", iiv.description, "iiv.guid", iiv.guid, "iiv.isContainer", iiv.isContainer,
        "iiv.lastModifiedTime", iiv.lastModifiedTime, "iiv.maxScale", iiv.maxScale,
        "iiv.minScale", iiv.minScale, "iiv.name", iiv.name, "iiv.physicalPath", iiv.physicalPath,
        "iiv.propertyNames", iiv.propertyNames, "iiv.propertyValues", iiv.propertyValues,
        "iiv.snippet", iiv.snippet, "iiv.spatialReference", iiv.spatialReference, "iiv.tags", iiv.tags,
        "iiv.thumbnailPath", iiv.thumbnailPath, "iiv.title", iiv.title, "iiv.type", iiv.type,
        "iiv.typeID", iiv.typeID, "iiv.typeInfo", iiv.typeInfo, "iiv.typeKeywords", iiv.typeKeywords,
        "iiv.url", iiv.url, "iiv.workspaceFactoryID", iiv.workspaceFactoryID, "iiv.xMax", iiv.xMax,
        "iiv.xMin", iiv.xMin, "iiv.yMax", iiv.yMax, "iiv.yMin", iiv.yMin));

      var item = new LocatorsConnectionProjectItem(iiv);
      ((IItemInternal)item).PropertiesXml = propertiesXml;
      // The comparisons ignore letter case. Portal, portal item, client view and public service
      // locators keep their paths as stored. Every other type, such as locator_file, is saved with
      // a path relative to the project.
      if (string.Compare(iiv.typeID, "locator_portal", true) != 0 &&
          string.Compare(iiv.typeID, "locator_portal_item", true) != 0 &&
          string.Compare(iiv.typeID, "locator_client_view", true) != 0 &&
          string.Compare(iiv.typeID, "locator_public_service", true) != 0)
      {
        ((IProjectItemConsolidation)item).SetPathSaveRelative(true);
      }

      if (item != null)
      {
        item.ContainerType = containerType;
      }

      return item;
    }

    /// <summary>
    /// Returns true only when the target is the project container and at least one clipboard item
    /// has the exact typeID "locator_file". This check is case-sensitive, unlike the one in
    /// CanCopy.
    /// </summary>
    public override bool CanPaste(IEnumerable<ClipboardItem> clipboardItems, Item targetItem)
    {
      if (targetItem.TypeID == "esri_project_container")
      {
        foreach (ClipboardItem ci in clipboardItems)
        {
          if (ci.ItemInfoValue.typeID == "locator_file")
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// The placeholder uses the container type as its typeID and the same string for its name and
    /// path. It is skipped in test mode or when project items already exist.
    /// </summary>
    private void AddDummyItem()
    {
      if (!FrameworkApplication.TestMode)
      {
        if (!HasProjectItems)
        {
          var item = new LocatorsConnectionProjectItem(
            new ESRI.ArcGIS.ItemIndex.ItemInfoValue
            {
              name = DummyItem,
              catalogPath = DummyItem, //required for the treeview
              typeID = _containerType
            });
          Add(item);
        }
      }
    }

    /// <summary>
    /// Removes by the placeholder's name and does not first check that the placeholder is there.
    /// </summary>
    private void RemoveDummyItem()
    {
      if (!FrameworkApplication.TestMode)
      {
        Remove(DummyItem);
      }
    }

    /// <summary>
    /// Looked up by module id on first use and cached. When the module is not found, the lookup is
    /// tried again on the next access.
    /// </summary>
    internal GeoDatabaseModule GeoDatabaseModule
    {
      get
      {
        if (_gdbModule == null)
        {
          _gdbModule = FrameworkApplication.FindModule("esri_geodatabase_module") as GeoDatabaseModule;
        }

        return _gdbModule;
      }
    }

    /// <summary>
    /// An empty set returns false, and any item that is not "locator_file" (compared in lower case)
    /// makes the result false. Two locator_file items return true.
    /// </summary>
    public override bool CanCopy(IEnumerable<ClipboardItem> items)
    {
      bool bCanCopy = false;
      foreach (ClipboardItem ci in items)
      {
        if (ci.ItemInfoValue.typeID.ToLower() != "locator_file")
          return false;

        bCanCopy = true;
      }
      return bCanCopy;
    }

    /// <summary>
    /// Only the first item updates the geodatabase clipboard state, and the result is always true.
    /// </summary>
    public override Task<bool> CopyAsync(IEnumerable<Item> items, IEnumerable<ClipboardItem> clipboardItems)
    {
      var item = items.FirstOrDefault();
      if (item != null)
      {
        DatabaseModule.Current.UpdateGDBClipboardStateForCopy(item, true);
      }
      
      return Task.FromResult(true);
    }

    /// <summary>
    /// Keeps this container out of search.
    /// </summary>
    protected override bool IsSearchable => false;
  }
}
