using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Takes the results of one style search (the style service calls it back on the queued thread) and draws their
  /// previews; Deliver hands them to the collection that it fills.
  /// </summary>
  internal class StyleItemSearchListener : IStyleSync, IStyleSearchListener
  {
    private readonly ObservableCollection<StyleItem> _styleItems;
    private readonly ICollection<StyleItemInternal> _internalItems;
    private readonly List<StyleItem> _found = new List<StyleItem>();

    public StyleItemSearchListener(ObservableCollection<StyleItem> styleItems) => _styleItems = styleItems;

    /// <summary>A listener that fills a collection of the style items as the style service reads them.</summary>
    public StyleItemSearchListener(ICollection<StyleItemInternal> styleItems) => _internalItems = styleItems;

    /// <summary>Set when the search is given up: what it found is not delivered.</summary>
    public bool IsCancelled { get; set; }

    /// <summary>Whether the previews are drawn later, as the items show.</summary>
    public bool ImageIsVirtualized { get; set; }

    int IStyleSearchListener.SearchCookie => Cookie;

    int IStyleSearchListener.PatchSize { get => PreviewSize; set => PreviewSize = value; }

    void IStyleSearchListener.OnSearchStart(int searchCookie) => ((IStyleSync)this).OnSearchStart(searchCookie);

    bool IStyleSearchListener.OnSearchResult(int searchCookie, IStyleItemInterop[] resultItem) => ((IStyleSync)this).OnSearchResult(searchCookie, resultItem);

    void IStyleSearchListener.OnSearchComplete(int searchCookie) => ((IStyleSync)this).OnSearchComplete(searchCookie);

    /// <summary>Whether a point symbol's preview is fitted to its patch (else drawn at its own size).</summary>
    public bool FitSizeForPointSymbol { get; set; }

    /// <summary>The content filter the search is run with.</summary>
    public IStyleContentFilterInterop ContentFilter { get; set; }

    /// <summary>The patch that each kind of item's preview is drawn in (the default patch for a kind not named).</summary>
    public IReadOnlyDictionary<StyleItemType, PatchType> DefaultPatchTypes { get; set; }

    /// <summary>The side in pixels of the previews' patch.</summary>
    internal int PreviewSize { get; set; } = 32;

    /// <summary>The cookie of the search it listens to.</summary>
    internal int Cookie { get; set; } = -1;

    /// <summary>Whether the search has told of its end.</summary>
    public bool IsComplete { get; private set; }

    void IStyleSync.OnSearchStart(int searchCookie) { }

    bool IStyleSync.OnSearchResult(int searchCookie, IStyleItemInterop[] resultItem)
    {
      if (searchCookie != Cookie)
        return false;
      foreach (var item in resultItem)
      {
        var styleItem = new StyleItemInternal(item);
        styleItem.PreviewImage = DrawPreview(styleItem);
        _found.Add(styleItem);
      }
      return true;
    }

    void IStyleSync.OnSearchComplete(int searchCookie)
    {
      if (searchCookie == Cookie)
        IsComplete = true;
    }

    /// <summary>Adds what the search found to the collection (on the thread that owns it).</summary>
    internal void Deliver()
    {
      foreach (var item in _found)
      {
        if (IsCancelled)
          break;
        if (_internalItems != null)
          _internalItems.Add((StyleItemInternal)item);
        else
          _styleItems.Add(item);
      }
      _found.Clear();
    }

    private System.Windows.Media.ImageSource DrawPreview(StyleItemInternal item)
    {
      var patch = new PatchShapeArgs { patchWidth = PreviewSize, patchHeight = PreviewSize, patchType = PatchType.eDefault };
      if (DefaultPatchTypes != null && DefaultPatchTypes.TryGetValue(item.ItemType, out var patchType))
        patch.patchType = patchType;
      bool fit = item.ItemType != StyleItemType.PointSymbol || FitSizeForPointSymbol;
      var buffer = SymbolUtil.GenerateStyleItemPreviewBuffer(item.ItemXml, patch, null, fit, 0.0);
      if (buffer == null || buffer.GetSize() == 0)
        return null;
      var bitmap = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize(), PreviewSize, PreviewSize);
      bitmap?.Freeze();
      return bitmap;
    }
  }
}
