using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A style the project references (its path is the style file): an item of the project's style container.</summary>
  public sealed class StyleProjectItem : Item, IProjectItem
  {
    public StyleProjectItem(ItemInfoValue iiv) : base(iiv) { }

    public ProjectItemInfo GetInfo() => new ProjectItemInfo { Name = Name, Type = Type, Path = Path, Data = string.Empty };

    public void OnAddToProject() { }

    public void OnRemoveFromProject() { }
  }

  /// <summary>
  /// The project's container of styles (its key "Style"). The core makes it from the configuration's project containers.
  /// </summary>
  public sealed class StyleContainer : ProjectItemContainer<StyleProjectItem>
  {
    internal const string ContainerType = "Style";

    internal StyleContainer() : base(ContainerType) { }

    /// <summary>Makes the style item of the path and adds it to the container.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      Item item = CreateItemPrototype(name, path, containerType, data);
      if (item is StyleProjectItem styleItem)
        Add(styleItem);
      return item;
    }

    /// <summary>The style item of the path as the item index knows it (else of the name and path given); it is not added.</summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      ItemInfoValue iiv = ItemInfoHelper.GetItemInfoValue(path) ?? new ItemInfoValue();
      if (iiv.name == null)
      {
        iiv.name = name;
        iiv.catalogPath = path;
      }
      var item = new StyleProjectItem(iiv);
      ((IItemInternal)item).PropertiesXml = data;
      return item;
    }
  }

  /// <summary>A style item holding a symbol (point, line, polygon, text or mesh).</summary>
  public class SymbolStyleItem : StyleItem
  {
    public SymbolStyleItem(StyleItemType itemType) : base(itemType) { }

    public CIMSymbol Symbol { get; set; }

    public override CIMObject GetObject() => Symbol;
  }

  /// <summary>Searches and reads the project's styles through the engine's style service.</summary>
  public static class StyleHelper
  {
    /// <summary>
    /// The symbols of the kind in the style whose names, tags or categories match the search text (all of them
    /// for an empty text); none for no style. Runs on the worker thread: the style service answers its search
    /// through the sync that it is given.
    /// </summary>
    public static IList<SymbolStyleItem> SearchSymbols(StyleProjectItem styleProjectItem, StyleItemType itemType, string searchString)
    {
      var found = new List<SymbolStyleItem>();
      var service = ServiceManager.Find<IStyleService>();
      if (styleProjectItem == null || service == null)
        return found;
      var sync = new SearchSync(found);
      (service as IDesktopServiceRegisterSync)?.Advise(sync);
      try
      {
        var settings = Utilities.GetColorManagementSettingsFromActiveView(true);
        sync.Cookie = service.StartSearch(styleProjectItem.Path, itemType, service.CreateStyleContentFilterInterop(), searchString ?? "", false,
          StyleGroupOption.NoGrouping, true, settings.RGBColorProfile, settings.CMYKColorProfile, 32, false, -1);
        service.GetNextSearchResults(sync.Cookie, int.MaxValue, -1);
        service.CloseSearch(sync.Cookie);
      }
      finally
      {
        (service as IDesktopServiceRegisterSync)?.Advise(MappingModule.Current);
      }
      return found;
    }

    /// <summary>Takes the results of one search as symbol style items.</summary>
    private sealed class SearchSync : IStyleSync
    {
      private readonly List<SymbolStyleItem> _found;

      internal SearchSync(List<SymbolStyleItem> found) => _found = found;

      internal int Cookie = -1;

      void IStyleSync.OnSearchStart(int searchCookie) { }

      bool IStyleSync.OnSearchResult(int searchCookie, IStyleItemInterop[] resultItem)
      {
        if (searchCookie != Cookie)
          return false;
        foreach (var item in resultItem)
          _found.Add(new SymbolStyleItem(item.GetType())
          {
            Name = item.GetName(),
            Symbol = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(item.GetXml()) as CIMSymbol
          });
        return true;
      }

      void IStyleSync.OnSearchComplete(int searchCookie) { }
    }
  }
}
