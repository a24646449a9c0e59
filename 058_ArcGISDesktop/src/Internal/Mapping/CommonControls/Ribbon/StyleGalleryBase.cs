using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon
{
  /// <summary>
  /// A ribbon gallery of the style items of one kind in the project's styles (those that match its
  /// search filter): it shows the style that QueryAsync reads as its current item and picture, and
  /// hands an item chosen to ApplyAsync.
  /// </summary>
  public abstract class StyleGalleryBase : Gallery
  {
    protected readonly StyleItemType _styleType;
    protected readonly string _searchFilter;
    protected readonly bool _isInLine;
    protected readonly bool _isNew;
    protected readonly bool _showRecent;
    /// <summary>Reads the styles with the color settings outside any map.</summary>
    protected bool _forceNonMapContext;
    /// <summary>Set while the gallery shows the current style, so that showing it is not taken for a choice.</summary>
    protected bool _ignoreApply;
    /// <summary>The gallery keeps its own picture instead of the current style's.</summary>
    protected bool _staticImage;
    /// <summary>A refresh selects the current style's item.</summary>
    protected bool _selectOnRefresh = true;
    /// <summary>The size, in pixels, of the items' previews.</summary>
    protected int _patchSize = 32;
    private bool _initialized;

    protected StyleGalleryBase(StyleItemType type, string searchFilter = "", bool isInLine = false, bool isNew = false, bool showRecent = true)
    {
      _styleType = type;
      _searchFilter = searchFilter ?? "";
      _isInLine = isInLine;
      _isNew = isNew;
      _showRecent = showRecent;
    }

    /// <summary>The style (XML) of what is selected; none when it has no single one.</summary>
    public abstract Task<string> QueryAsync();

    /// <summary>Applies a chosen item; the base does nothing more.</summary>
    public virtual Task ApplyAsync(StyleItemInternal item) => Task.CompletedTask;

    public virtual bool IsEnabled() => true;

    /// <summary>Orders (and may filter) the items found before the gallery lists them.</summary>
    public virtual void SortItems(ref List<StyleItemInternal> items)
    {
    }

    /// <summary>Text previews are drawn to fit the symbol.</summary>
    protected virtual bool FitSizeForSymbol => false;

    /// <summary>Lists the items of the kind that the project's styles hold, sorted, then shows the current style.</summary>
    public virtual async Task Initialize()
    {
      _initialized = true;
      var settings = Utilities.GetColorManagementSettingsFromActiveView(_forceNonMapContext);
      var items = await QueuedTask.Run(() => StyleHelper.SearchItems(null, _styleType, _searchFilter, settings));
      SortItems(ref items);
      CopyFrom(items ?? new List<StyleItemInternal>());
      IsInitialized = true;
      await RefreshAsync();
    }

    public async Task RefreshAsync()
    {
      Enabled = IsEnabled();
      var styleXml = await QueryAsync();
      if (_selectOnRefresh)
        await SelectItemAsync(styleXml);
    }

    /// <summary>Selects the item of the style (none for no style) without applying it, and shows its picture.</summary>
    protected virtual async Task SelectItemAsync(string styleXml)
    {
      _ignoreApply = true;
      var item = string.IsNullOrEmpty(styleXml) ? null
        : ItemCollection.OfType<StyleItemInternal>().FirstOrDefault(i => i.ItemXml == styleXml);
      SelectedItem = item;
      if (!_staticImage)
        await ShowImageAsync(item, styleXml);
      _ignoreApply = false;
    }

    /// <summary>Shows the picture of the item, else of the style.</summary>
    private async Task ShowImageAsync(StyleItemInternal item, string styleXml) =>
      SmallImage = LargeImage = string.IsNullOrEmpty(styleXml) ? null : item?.GetImage() ?? await InitImageAsync(styleXml);

    /// <summary>The preview of a style given as XML.</summary>
    protected async Task<ImageSource> InitImageAsync(string styleXml)
    {
      var item = new StyleItemInternal(_styleType, styleXml);
      var built = new TaskCompletionSource<ImageSource>();
      item.PropertyChanged += (s, e) => built.TrySetResult(item.GetImage());
      item.BuildImage();
      return await built.Task;
    }

    /// <summary>Shows an item's preview once it is drawn.</summary>
    protected void OnItemImageUpdated(object sender, PropertyChangedEventArgs e)
    {
      if (!(sender is StyleItemInternal item))
        return;
      item.PropertyChanged -= OnItemImageUpdated;
      if (!_staticImage && SelectedItem == item)
        SmallImage = LargeImage = item.GetImage();
    }

    /// <summary>True when the XML holds a CIM object of the kind T.</summary>
    protected static bool IsSymbol<T>(string xml)
    {
      if (string.IsNullOrEmpty(xml))
        return false;
      try
      {
        return XmlUtil.GetRootElementName(xml) == typeof(T).Name;
      }
      catch
      {
        return false;
      }
    }

    protected override async void OnUpdate()
    {
      if (!_initialized)
        await Initialize();
      Enabled = IsEnabled();
    }

    protected override async void OnClick(object item)
    {
      if (_ignoreApply)
        return;
      await ApplyAsync(item as StyleItemInternal);
    }
  }

  /// <summary>
  /// A ribbon button that applies a style of one kind: QueryAsync reads the style of what is
  /// selected, ApplyAsync applies one.
  /// </summary>
  public abstract class StyleButtonBase : Button
  {
    protected readonly StyleItemType _styleType;
    /// <summary>Reads the styles with the color settings outside any map.</summary>
    protected bool _forceNonMapContext;

    protected StyleButtonBase(StyleItemType type)
    {
      _styleType = type;
    }

    public abstract Task<string> QueryAsync();

    public abstract Task ApplyAsync(string styleXml);
  }
}
