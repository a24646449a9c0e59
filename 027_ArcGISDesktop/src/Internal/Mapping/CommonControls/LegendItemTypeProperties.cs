/*
 * Offers a gallery of legend item arrangements (horizontal, horizontal bar, nested, vertical) for
 * the selected legend items or for the item in the active style, and rewrites those items to the
 * type the user picks. Initialize works out a symbolizer category from the renderer or colorizer
 * of each item's layer and builds gallery entries for it. It then preselects the entry that
 * matches the type all items currently share. Apply runs on the queued task and converts each item
 * by serializing it, renaming its class and deserializing it. It then either commits the result to
 * the active style or puts the items into a cloned legend and submits an update operation. The
 * static Selection properties read the active layout view's selection and need no instance.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Styles;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// Element properties
  /// </summary>
  public class LegendItemTypeProperties : SymbologyPickerProperties
  {
    /// <summary>
    /// When true, the single item comes from the active style plug-in, the category is always
    /// Graduated, and Apply commits to the style instead of to the legend.
    /// </summary>
    private bool _isStyle;
    /// <summary>
    /// Supplies the Map used to look up layers, the CIMElement cloned in Apply, and the Container
    /// and Name for the update operation.
    /// </summary>
    private Legend _legend;
    /// <summary>
    /// The items being edited; in style mode this is an array of one element, which is null if
    /// there is no active plug-in or its Style is not a CIMLegendItem.
    /// </summary>
    private IEnumerable<CIMLegendItem> _items;

    #region Overrides

    /// <summary>
    /// Sets the title visibility for the control
    /// </summary>
    public override bool ShowTitle => false;

    /// <summary>
    /// Check if context is still valid
    /// </summary>
    /// <returns></returns>
    public override bool IsContextValid()
    {
      // No check of the legend or the selection is made, so the control is never closed as stale.
      return true;
    }

    /// <summary>
    /// Called by the elements gallery to initialize the view
    /// </summary>
    /// <param name="vm">View model</param>
    public override void Initialize(RendererColorizerPickerViewModel vm)
    {
      // VM is stored first so that IsNested, IsHorizontalBar and IsVertical can read the selected
      // entry.
      VM = vm;
      List<LegendItemTypeGalleryItem> legendItemTypeItems = CreateGalleryItems();
      vm.AllItems.AddRange(legendItemTypeItems);

      // Mixed or empty items give Unknown, which matches no entry, so the fallback below picks the
      // first entry.
      var selectedType = FindLegendItemType(_items);
      vm.SelectedItem = legendItemTypeItems.Where(i => i.LegendItemType == selectedType).FirstOrDefault();

      // The fallback reads AllItems, which holds the entries just added; with no entries the
      // selection stays null.
      if (vm.SelectedItem == null)
        vm.SelectedItem = vm.AllItems?.FirstOrDefault();
    }

    /// <summary>
    /// Called when an item has been selected
    /// </summary>
    /// <param name="selectedItem"></param>
    public override void Apply(RendererGalleryItem selectedItem)
    {
      // Any other gallery item type arrives as null, which matches no conversion case, so nothing
      // is applied.
      Apply(selectedItem as LegendItemTypeGalleryItem);
    }
    #endregion Overrides

    /// <summary>
    /// Set only by Initialize; before that it is null and the Is properties that read it return
    /// false.
    /// </summary>
    internal RendererColorizerPickerViewModel VM { get; private set; }

    /// <summary>
    /// Constructs an instance of the LegendItemTypeProperties
    /// </summary>
    /// <param name="legend">Selected legend</param>
    /// <param name="items">Selected legend symbols</param>
    /// <param name="isStyle">Whether this is launched from the style</param>
    public LegendItemTypeProperties(Legend legend, IEnumerable<CIMLegendItem> items, bool isStyle)
    {
      _legend = legend;
      if (isStyle)
      {
        // The items argument is ignored in style mode; the null-conditional access makes a missing
        // plug-in yield an array holding null rather than throwing.
        _items = new[] { CatalogStyleManager.ActiveStylePlugIn?.Style as CIMLegendItem };
      }
      else
      {
        _items = items;
      }
      _isStyle = isStyle;
    }

    /// <summary>
    /// Reads the items' actual current type, not the gallery selection; true only when every item
    /// is already nested.
    /// </summary>
    internal bool SupportsLeaders
    {
      get
      {
        var type = FindLegendItemType(_items);
        if (type == LegendItemType.Nested)
          return true;
        return false;
      }
    }

    /// <summary>
    /// Reflects the gallery selection; false when VM is unset or nothing is selected.
    /// </summary>
    internal bool IsNested
    {
      get
      {
        return (VM?.SelectedItem as LegendItemTypeGalleryItem)?.LegendItemType == LegendItemType.Nested;
      }
    }

    internal bool IsHorizontalBar
    {
      get
      {
        return (VM?.SelectedItem as LegendItemTypeGalleryItem)?.LegendItemType == LegendItemType.HorizontalBar;
      }
    }

    internal bool IsVertical
    {
      get
      {
        return (VM?.SelectedItem as LegendItemTypeGalleryItem)?.LegendItemType == LegendItemType.Vertical;
      }
    }

    /// <summary>
    /// This and the other category checks below recompute the category on every read, including the
    /// layer lookups.
    /// </summary>
    internal bool IsPatch
    {
      get
      {
        return FindSymbolizerCategory() == SymbolizerCategory.Patch;
      }
    }

    internal bool IsGraduated
    {
      get
      {
        return FindSymbolizerCategory() == SymbolizerCategory.Graduated;
      }
    }

    internal bool IsColorRamp
    {
      get
      {
        return FindSymbolizerCategory() == SymbolizerCategory.ColorRamp;
      }
    }

    internal bool IsBivariate
    {
      get
      {
        return FindSymbolizerCategory() == SymbolizerCategory.Bivariate;
      }
    }

    internal bool IsChart
    {
      get
      {
        return FindSymbolizerCategory() == SymbolizerCategory.Chart;
      }
    }

    /// <summary>
    /// True only when all selected legend items share the horizontal bar or nested type; a mix of
    /// types gives Unknown and so false.
    /// </summary>
    internal static bool SelectionSupportsLeaders
    {
      get
      {
        IEnumerable<CIMLegendItem> items = LayoutsModule.ActiveLayoutView?.Layout?.SelectedElementParts?.OfType<CIMLegendItem>();
        if (items == null || !items.Any())
          return false;

        var legendItemType = FindLegendItemType(items);
        if (legendItemType == LegendItemType.HorizontalBar || legendItemType == LegendItemType.Nested)
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Same selection read as above, but only a nested type shared by every selected item gives
    /// true.
    /// </summary>
    internal static bool SelectionIsNested
    {
      get
      {
        IEnumerable<CIMLegendItem> items = LayoutsModule.ActiveLayoutView?.Layout?.SelectedElementParts?.OfType<CIMLegendItem>();
        if (items == null || !items.Any())
          return false;

        var legendItemType = FindLegendItemType(items);
        if (legendItemType == LegendItemType.Nested)
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Entries are added in gallery order, and the first one is the fallback selection in
    /// Initialize; for example, Graduated yields four entries: Default, HorizontalBar, Nested and
    /// Vertical.
    /// </summary>
    private List<LegendItemTypeGalleryItem> CreateGalleryItems()
    {
      List<LegendItemTypeGalleryItem> items = new List<LegendItemTypeGalleryItem>();

      ImageSource imageSource;
      switch (FindSymbolizerCategory())
      {
        case SymbolizerCategory.Patch:
          imageSource = Application.Current.Resources["PatchDefault"] as ImageSource;
          items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.SimpleSymbology, Resources.LegendItemHorizontal, Resources.LegendItemHorizontalTip, LegendItemType.Default));

          imageSource = Application.Current.Resources["PatchHorizontalBar"] as ImageSource;
          items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.SimpleSymbology, Resources.LegendItemHorizontalBar, Resources.LegendItemHorizontalBarTip, LegendItemType.HorizontalBar));

          imageSource = Application.Current.Resources["PatchVertical"] as ImageSource;
          items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.SimpleSymbology, Resources.LegendItemVertical, Resources.LegendItemVerticalTip, LegendItemType.Vertical));
          break;
        case SymbolizerCategory.ColorRamp:
          imageSource = Application.Current.Resources["ColorRampDefault"] as ImageSource;
          items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.ColorRampSymbology, Resources.LegendItemHorizontalRamp, Resources.LegendItemHorizontalRampTip, LegendItemType.Default));

          imageSource = Application.Current.Resources["ColorRampHorizontalBar"] as ImageSource;
          items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.ColorRampSymbology, Resources.LegendItemHorizontalBarRamp, Resources.LegendItemHorizontalBarRampTip, LegendItemType.HorizontalBar));

          imageSource = Application.Current.Resources["ColorRampVertical"] as ImageSource;
          items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.ColorRampSymbology, Resources.LegendItemVerticalRamp, Resources.LegendItemVerticalRampTip, LegendItemType.Vertical));
          break;
        case SymbolizerCategory.Graduated:
          imageSource = Application.Current.Resources["GraduatedDefault"] as ImageSource;
          items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.GraduatedSymbology, Resources.LegendItemHorizontal, Resources.LegendItemHorizontalTip, LegendItemType.Default));

          imageSource = Application.Current.Resources["GraduatedHorizontalBar"] as ImageSource;
          items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.GraduatedSymbology, Resources.LegendItemHorizontalBar, Resources.LegendItemHorizontalBarTip, LegendItemType.HorizontalBar));

          imageSource = Application.Current.Resources["GraduatedNested"] as ImageSource;
          items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.GraduatedSymbology, Resources.LegendItemNested, Resources.LegendItemNestedTip, LegendItemType.Nested));

          imageSource = Application.Current.Resources["GraduatedVertical"] as ImageSource;
          items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.GraduatedSymbology, Resources.LegendItemVertical, Resources.LegendItemVerticalTip, LegendItemType.Vertical));
          break;
        case SymbolizerCategory.Bivariate:
          imageSource = Application.Current.Resources["BivariateDefault"] as ImageSource;
          items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.BivariateSymbology, Resources.LegendItemBivariate, Resources.LegendItemBivariateTip, LegendItemType.Default));
          break;
        case SymbolizerCategory.Chart:
          imageSource = Application.Current.Resources["ChartDefault"] as ImageSource;
          items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.ChartSymbology, Resources.LegendItemChart, Resources.LegendItemChartTip, LegendItemType.Default));
          break;
        // With two or more items, an entry is offered only when its per-layer check passes. For
        // example, one class breaks layer (ColorRamp) and one proportional layer (Graduated) yield
        // Default, HorizontalBar and Vertical but not Nested.
        case SymbolizerCategory.Custom:
          if (_items != null && 1 < _items.Count())
          {
            if (SupportsDefault())
            {
              imageSource = Application.Current.Resources["GraduatedDefault"] as ImageSource;
              items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.GraduatedSymbology, Resources.LegendItemHorizontal, Resources.LegendItemHorizontalTip, LegendItemType.Default));
            }

            if (SupportsHorizontalBar())
            {
              imageSource = Application.Current.Resources["ColorRampHorizontalBar"] as ImageSource;
              items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.GraduatedSymbology, Resources.LegendItemHorizontalBar, Resources.LegendItemHorizontalBarTip, LegendItemType.HorizontalBar));
            }

            if (SupportsNested())
            {
              imageSource = Application.Current.Resources["GraduatedNested"] as ImageSource;
              items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.GraduatedSymbology, Resources.LegendItemNested, Resources.LegendItemNestedTip, LegendItemType.Nested));
            }

            if (SupportsVertical())
            {
              imageSource = Application.Current.Resources["GraduatedVertical"] as ImageSource;
              items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.GraduatedSymbology, Resources.LegendItemVertical, Resources.LegendItemVerticalTip, LegendItemType.Vertical));
            }
          }
          // A single item, no items, or every check failing leaves the list empty, so one custom
          // Default entry is offered instead.
          if (items.Count < 1)
          {
            imageSource = Application.Current.Resources["LegendItemHorizontal32"] as ImageSource;
            items.Add(new LegendItemTypeGalleryItem(imageSource, Resources.CustomSymbology, Resources.LegendItemCustom, Resources.LegendItemCustomTip, LegendItemType.Default));
          }
          break;
      }
      return items;
    }

    /// <summary>
    /// Cuts the first open tag, the first close tag and everything between them out of the text,
    /// matching only a tag with no attributes. For example, "a&lt;P&gt;x&lt;/P&gt;b" with prop "P"
    /// gives start 1 and end 9, so the result is "ab". If either tag is absent, the input is
    /// returned unchanged.
    /// </summary>
    private static string RemoveProperty(string xml, string prop)
    {
      string openTag = "<" + prop + ">";
      string closeTag = "</" + prop + ">";
      int startIndex = xml.IndexOf(openTag);
      if (startIndex < 0)
        return xml;
      int endTagIndex = xml.IndexOf(closeTag);
      if (endTagIndex < 0)
        return xml;
      int endIndex = endTagIndex + closeTag.Length;
      return xml.Substring(0, startIndex) + xml.Substring(endIndex, xml.Length - endIndex);
    }

    /// <summary>
    /// Keeps all of the item's other properties by working on its XML text. Every occurrence of the
    /// old class name is replaced with T's name, and the PatchAlignment element is dropped. Returns
    /// null when serialization yields nothing or the result is not a CIMLegendItem.
    /// </summary>
    private static CIMLegendItem ChangeType<T>(CIMLegendItem oldItem)
    {
      string xml = CartoXSerializer.SerializeObject(oldItem);
      if (!string.IsNullOrEmpty(xml))
      {
        string name1 = oldItem.GetType().Name;
        string name2 = typeof(T).Name;
        xml = xml.Replace(name1, name2);
        xml = RemoveProperty(xml, "PatchAlignment");
        return XmlUtil.DeserializeCIMObject(xml) as CIMLegendItem;
      }
      return null;
    }

    /// <summary>
    /// Runs as async void on the queued task, and the catch discards any exception, so a failure
    /// ends the update with no operation submitted.
    /// </summary>
    private async void Apply(LegendItemTypeGalleryItem galleryItem)
    {
      await QueuedTask.Run(() =>
      {
        try
        {
          // Edits go into a clone that is submitted as a whole at the end; style mode skips the
          // Items check because it may have no legend.
          var clonedLegend = Util.Clone(_legend?.CIMElement) as CIMLegend;
          if (!_isStyle)
          {
            if (clonedLegend?.Items == null)
            {
              return;
            }
          }

          var applied = false;
          foreach (var item in _items)
          {
            // Items already of the chosen type are skipped, so choosing the current type converts
            // nothing and submits nothing.
            var currentType = FindLegendItemType(item);
            if (currentType == galleryItem?.LegendItemType)
            {
              continue;
            }

            CIMLegendItem newLegendItem = null;
            switch (galleryItem?.LegendItemType)
            {
              case (LegendItemType.Default):
                newLegendItem = ChangeType<CIMHorizontalLegendItem>(item);
                break;
              case (LegendItemType.HorizontalBar):
                newLegendItem = ChangeType<CIMHorizontalBarLegendItem>(item);
                break;
              case (LegendItemType.Nested):
                newLegendItem = ChangeType<CIMNestedLegendItem>(item);
                break;
              case (LegendItemType.Vertical):
                newLegendItem = ChangeType<CIMVerticalLegendItem>(item);
                break;
            }

            if (newLegendItem != null)
            {
              // In style mode the first converted item is committed and the method returns at
              // once, since _items holds one item there.
              if (_isStyle )
              {
                if (CatalogStyleManager.ActiveStylePlugIn != null)
                {
                  CatalogStyleManager.ActiveStylePlugIn.Style = newLegendItem;
                  CatalogStyleManager.ActiveStylePlugIn.Commit();
                  return;
                }
              }

              // The position is found in _legend and written into clonedLegend, so both must list
              // the items in the same order. An index out of range skips the write but still marks
              // the update as applied.
              int itemIndex = ElementPart.GetIndex(_legend, item);
              if (itemIndex >= 0 && itemIndex < clonedLegend.Items.Count())
              {
                clonedLegend.Items[itemIndex] = newLegendItem;
              }
              applied = true;
            }
          }

          // Nothing was converted, or there is no legend to update, so no operation is created.
          if (!applied || clonedLegend == null)
          {
            return;
          }

          // Recommended value for bar charts when displayed horizontally
          switch (galleryItem?.LegendItemType)
          {
            // Default sets ClassGap to 5 only when it is 0, HorizontalBar forces it to 0, and
            // Nested and Vertical keep the existing gap.
            case (LegendItemType.Default):
              if (clonedLegend.ClassGap == 0)
              {
                clonedLegend.ClassGap = 5;
              }
              break;
            case (LegendItemType.HorizontalBar):
              clonedLegend.ClassGap = 0;
              break;
          }

          // The clone replaces the element named _legend.Name; if the container is not
          // IElementContainerInternal, nothing is submitted.
          var op = new UpdateElementsOperation(_legend.Container, new[] { _legend.Name }, new[] { clonedLegend },
                                               Resources.OperationUpdateLegendItems, false, true);
          (_legend.Container as IElementContainerInternal)?.OperationManager.Do(op);
        }
        catch (Exception)
        {
        }
      });
    }

    /// <summary>
    /// Maps a CIM item class to a gallery type; null or any other class gives Unknown.
    /// </summary>
    private static LegendItemType FindLegendItemType(CIMLegendItem item)
    {
      if (item is CIMHorizontalLegendItem)
        return LegendItemType.Default;
      if (item is CIMHorizontalBarLegendItem)
        return LegendItemType.HorizontalBar;
      if (item is CIMNestedLegendItem)
        return LegendItemType.Nested;
      if (item is CIMVerticalLegendItem)
        return LegendItemType.Vertical;
      return LegendItemType.Unknown;
    }

    /// <summary>
    /// Returns the shared type only if every item has it. For example, a horizontal item and a
    /// vertical item give Unknown, and so do null or an empty list.
    /// </summary>
    private static LegendItemType FindLegendItemType(IEnumerable<CIMLegendItem> items)
    {
      if (items == null || !items.Any())
        return LegendItemType.Unknown;

      var firstType = FindLegendItemType(items.FirstOrDefault());
      foreach (var item in items)
      {
        if (FindLegendItemType(item) != firstType)
        {
          return LegendItemType.Unknown;
        }
      }
      return firstType;
    }

    /// <summary>
    /// Feature layers are classed by their normal renderer type and raster layers by their
    /// colorizer type. Other layer kinds, null, and unlisted types fall through to Patch.
    /// </summary>
    private static SymbolizerCategory FindSymbolizerCategory(Layer layer)
    {
      if (layer is IInternalFeatureRendererInfo rendererInfo)
      {
        switch (rendererInfo.GetRendererType(RendererTarget.Normal))
        {
          case FeatureRendererType.Simple:
          case FeatureRendererType.Unique:
          case FeatureRendererType.Uniform:
          case FeatureRendererType.DotDensity:
          case FeatureRendererType.Pie:
            return SymbolizerCategory.Patch;
          case FeatureRendererType.ClassBreaks:
          case FeatureRendererType.RampGen:
            return SymbolizerCategory.ColorRamp;
          case FeatureRendererType.ProportionalSymbol:
          case FeatureRendererType.Proportional:
            return SymbolizerCategory.Graduated;
          case FeatureRendererType.Proportional_Polygon:
          case FeatureRendererType.Pie_Chart:
          case FeatureRendererType.Bar_Chart:
            return SymbolizerCategory.Chart;
          case FeatureRendererType.Bivariate:
            return SymbolizerCategory.Bivariate;
          case FeatureRendererType.Heatmap:
          case FeatureRendererType.ScaleDependent:
            return SymbolizerCategory.Custom;
        }
      }
      else if (layer is IInternalBasicRasterLayer rasterInfo)
      {
        switch (rasterInfo.ColorizerType)
        {
          case RasterColorizerType.Unique:
          case RasterColorizerType.RGBRendererType:
          case RasterColorizerType.PVRendererType:
          case RasterColorizerType.ATRendererType:
          case RasterColorizerType.ARRendererType:
            return SymbolizerCategory.Patch;
          case RasterColorizerType.Stretch:
          case RasterColorizerType.ClassifyType:
            return SymbolizerCategory.ColorRamp;
          case RasterColorizerType.Unassigned:
          case RasterColorizerType.UntypedRenderer:
            return SymbolizerCategory.Custom;
        }
      }
      return SymbolizerCategory.Patch;
    }

    internal SymbolizerCategory FindSymbolizerCategory()
    {
      // Style mode always uses Graduated, so the style gallery shows the four Graduated entries.
      if (_isStyle)
      {
        return SymbolizerCategory.Graduated;
      }

      if (_legend?.Map == null || _items == null)
        return SymbolizerCategory.Custom;

      // Select is lazy, so FirstOrDefault, Count and the loop below each repeat the FindLayer
      // lookups.
      IEnumerable<Layer> layers = _items.Select(i => _legend.Map.FindLayer(i.Layer, true));
      if (layers == null)
        return SymbolizerCategory.Custom;

      // A layer that is not found is null and maps to Patch. For example, two simple-renderer
      // layers give Patch, while one simple and one class breaks layer give Custom at the second
      // layer. Empty items give Patch.
      SymbolizerCategory category = FindSymbolizerCategory(layers.FirstOrDefault());
      if (layers != null && 1 == layers.Count())
        return category;

      foreach (Layer layer in layers)
      {
        if (layer == null)
          continue;
        if (category != FindSymbolizerCategory(layer))
          return SymbolizerCategory.Custom;
      }
      return category;
    }

    /// <summary>
    /// Returns null when there is no map or no items; the sequence may contain nulls for items
    /// whose layer was not found.
    /// </summary>
    private IEnumerable<Layer> GetLayers()
    {
      if (_legend?.Map == null || _items == null)
        return null;
      return _items.Select(i => _legend.Map.FindLayer(i.Layer, true));
    }

    /// <summary>
    /// True for any non-empty list, even if every layer in it is null.
    /// </summary>
    private bool SupportsDefault()
    {
      IEnumerable<Layer> layers = GetLayers();
      if (layers == null)
        return false;
      return layers.Any();
    }

    /// <summary>
    /// False if any found layer is Bivariate, Chart or Custom. Null layers are skipped, so a list
    /// of only nulls returns true.
    /// </summary>
    private bool SupportsHorizontalBar()
    {
      IEnumerable<Layer> layers = GetLayers();
      if (layers == null || !layers.Any())
        return false;
      foreach (Layer layer in layers)
      {
        if (layer == null)
          continue;
        switch (FindSymbolizerCategory(layer))
        {
          case SymbolizerCategory.Bivariate:
          case SymbolizerCategory.Chart:
          case SymbolizerCategory.Custom:
            return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Among the categories used here, only Graduated passes, so every found layer must be
    /// graduated.
    /// </summary>
    private bool SupportsNested()
    {
      IEnumerable<Layer> layers = GetLayers();
      if (layers == null || !layers.Any())
        return false;
      foreach (Layer layer in layers)
      {
        if (layer == null)
          continue;
        switch (FindSymbolizerCategory(layer))
        {
          case SymbolizerCategory.Patch:
          case SymbolizerCategory.ColorRamp:
          case SymbolizerCategory.Custom:
          case SymbolizerCategory.Bivariate:
          case SymbolizerCategory.Chart:
            return false;
        }
      }
      return true;
    }
    /// <summary>
    /// Same rule as the horizontal bar check: Bivariate, Chart or Custom layers rule out the
    /// vertical type.
    /// </summary>
    private bool SupportsVertical()
    {
      IEnumerable<Layer> layers = GetLayers();
      if (layers == null || !layers.Any())
        return false;
      foreach (Layer layer in layers)
      {
        if (layer == null)
          continue;
        switch (FindSymbolizerCategory(layer))
        {
          case SymbolizerCategory.Bivariate:
          case SymbolizerCategory.Chart:
          case SymbolizerCategory.Custom:
            return false;
        }
      }
      return true;
    }
  }
}
