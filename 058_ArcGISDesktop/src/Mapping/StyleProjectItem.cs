using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A style the project references (its path is the style file): an item of the project's style container.</summary>
  public sealed partial class StyleProjectItem : Item, IProjectItem
  {
    public StyleProjectItem(ItemInfoValue iiv) : base(iiv) { }

    public ProjectItemInfo GetInfo() => new ProjectItemInfo { Name = Name, Type = Type, Path = Path, Data = string.Empty };

    public void OnAddToProject() { }

    public void OnRemoveFromProject() { }

    /// <summary>The kind of items that the style's view shows (Unknown: every kind).</summary>
    public StyleItemType ItemTypeFilter { get; set; }

    /// <summary>The kind of the style (personal, user, core, mobile or web) as the style service tells; Invalid without the service.</summary>
    internal StyleType StyleType => ServiceManager.Find<IStyleService>()?.GetStyleType(Path) ?? StyleType.Invalid;

    /// <summary>How the project holds the style, as the style service tells; None without the service.</summary>
    internal ArcGIS.Desktop.Internal.Mapping.Symbology.StyleUtil.StyleFlags StyleFlags =>
      (ArcGIS.Desktop.Internal.Mapping.Symbology.StyleUtil.StyleFlags)(ServiceManager.Find<IStyleService>()?.GetStyleFlags(Path) ?? 0);

    /// <summary>The count of the style's items of each kind, as the style service counts them; none without the service.</summary>
    public Dictionary<StyleItemType, int> GetCounts()
    {
      int[] counts = ServiceManager.Find<IStyleService>()?.ItemCounts(Path);
      if (counts == null)
        return null;
      return Enum.GetValues<StyleItemType>().ToDictionary(type => type, type => (int)type < counts.Length ? counts[(int)type] : 0);
    }
  }

  /// <summary>
  /// The project's container of styles (its key "Style"). The core makes it from the configuration's project containers.
  /// </summary>
  public sealed class StyleContainer : ProjectItemContainer<StyleProjectItem>
  {
    internal const string ContainerType = "Style";

    internal StyleContainer() : base(ContainerType) { }

    /// <summary>
    /// The style that the active project window shows: the style it browses, else (when asked) the style selected in it;
    /// none when the active window is no project window.
    /// </summary>
    public static StyleProjectItem CurrentStyleProjectItem(bool orSelected)
    {
      if (FrameworkApplication.ActiveWindow is not ArcGIS.Desktop.Internal.Core.IProjectWindow window)
        return null;
      if (window.CurrentParentItem is StyleProjectItem style)
        return style;
      return orSelected ? window.Selection?.OfType<StyleProjectItem>().FirstOrDefault() : null;
    }

    /// <summary>
    /// Shows the style in the active project window (the sharing analyzer's select style solution): selects it there under
    /// this container, expanding the path to it when asked; nothing without a project window.
    /// </summary>
    public void ShowStyleInCatalog(StyleProjectItem style, bool expand)
    {
      if (style != null)
        _ = Project.GetActiveCatalogWindow()?.SelectItemAsync(style, true, expand, this);
    }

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

    public SymbolStyleItem() : base(StyleItemType.Unknown) { }

    /// <summary>The width in pixels of the patch that PreviewImage draws in.</summary>
    public int PatchWidth { get; set; } = 50;

    /// <summary>The height in pixels of the patch that PreviewImage draws in.</summary>
    public int PatchHeight { get; set; } = 50;

    /// <summary>The symbol drawn by the style service in a patch of PatchWidth by PatchHeight; none for an empty drawing.</summary>
    public System.Windows.Media.ImageSource PreviewImage
    {
      get
      {
        var buffer = ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolUtil.GenerateStyleItemPreviewBuffer(Symbol?.ToXml(),
          new PatchShapeArgs { patchWidth = PatchWidth, patchHeight = PatchHeight });
        if (buffer == null || buffer.GetSize() == 0)
          return null;
        return BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize(), PatchHeight, PatchWidth);
      }
    }

    public CIMSymbol Symbol { get; set; }

    public override CIMObject GetObject() => Symbol;
  }

  /// <summary>Searches and reads the project's styles through the engine's style service.</summary>
  public static partial class StyleHelper
  {
    /// <summary>
    /// The symbols of the kind in the style whose names, tags or categories match the search text (all of them
    /// for an empty text); none for no style. Runs on the worker thread: the style service answers its search
    /// through the sync that it is given.
    /// </summary>
    public static IList<SymbolStyleItem> SearchSymbols(StyleProjectItem styleProjectItem, StyleItemType itemType, string searchString)
    {
      if (styleProjectItem == null)
        return new List<SymbolStyleItem>();
      return SearchItems(styleProjectItem.Path, itemType, searchString, Utilities.GetColorManagementSettingsFromActiveView(true))
        .Select(item => new SymbolStyleItem(item.ItemType) { Name = item.Name, Key = item.ID, StylePath = item.Container, Symbol = item.GetObject() as CIMSymbol }).ToList();
    }

    /// <summary>
    /// The items of the kind in the style of the path (all system styles for none) that match the search text, read with
    /// the color settings; none without the style service. The service answers through the sync that it is given.
    /// </summary>
    internal static List<StyleItemInternal> SearchItems(string stylePath, StyleItemType itemType, string searchString, ColorManagementSettings settings)
    {
      var found = new List<StyleItemInternal>();
      var service = ServiceManager.Find<IStyleService>();
      if (service == null)
        return found;
      var sync = new SearchSync(found);
      (service as IDesktopServiceRegisterSync)?.Advise(sync);
      try
      {
        sync.Cookie = service.StartSearch(stylePath, itemType, service.CreateStyleContentFilterInterop(), searchString ?? "", stylePath == null,
          StyleGroupOption.NoGrouping, true, settings?.RGBColorProfile, settings?.CMYKColorProfile, 32, false, -1);
        service.GetNextSearchResults(sync.Cookie, int.MaxValue, -1);
        service.CloseSearch(sync.Cookie);
      }
      finally
      {
        (service as IDesktopServiceRegisterSync)?.Advise(MappingModule.Current);
      }
      return found;
    }

    /// <summary>Takes the results of one search.</summary>
    private sealed class SearchSync : IStyleSync
    {
      private readonly List<StyleItemInternal> _found;

      internal SearchSync(List<StyleItemInternal> found) => _found = found;

      internal int Cookie = -1;

      void IStyleSync.OnSearchStart(int searchCookie) { }

      bool IStyleSync.OnSearchResult(int searchCookie, IStyleItemInterop[] resultItem)
      {
        if (searchCookie != Cookie)
          return false;
        foreach (var item in resultItem)
          _found.Add(new StyleItemInternal(item));
        return true;
      }

      void IStyleSync.OnSearchComplete(int searchCookie) { }
    }
  }
}
