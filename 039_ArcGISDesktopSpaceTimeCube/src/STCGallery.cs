/*
 * A ribbon gallery lists display themes for the space-time cube of the most recently selected
 * feature layer and applies the one clicked. The layer's field descriptions are read on the queued
 * task, its view model is taken from the module cache or built and cached, and the view model
 * turns the fields into STCGalleryItem entries, each wrapping a DisplayThemeGal. The previously
 * chosen theme is reselected by matching Id and field name. A click re-renders the thematic map,
 * resets the range item and symbol size in the view model and asks RibbonInformation to refresh
 * the range variable and symbol size controls.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ESRI.ArcGIS.ItemIndex;
using Geodatabase = ArcGIS.Core.Data.Geodatabase;

namespace ArcGIS.Desktop.SpaceTimeCube
{
  internal class STCGalleryItem : GalleryItem
  {
    private string _name;
    private string _id;
    private string _header;
    private string _description;
    private string _imagePath;
    private string _text;
    private DisplayThemeGal _theme;


    internal static string ArcGISResourceFolder = @"pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/";
    internal static string ArcGISDarkResourceFolder = @"pack://application:,,,/ArcGIS.Desktop.Resources;component/DarkImages/";

    public STCGalleryItem(DisplayThemeGal theme) : base(
   theme.ShortName,
   theme.PreviewImage,
   theme.TooltipMsg,
   theme.ThemeCategory)
    {
      // Id holds theme.Name and is what selection matching compares; Name holds the short display
      // name.
      _id = theme.Name;// for comparison
      _name = theme.ShortName;
      _header = theme.ThemeCategory;
      _description = theme.TooltipMsg;

      // Replace removes every ".png", so "Theme.png" looks up the resource key "Theme"; a missing
      // key leaves Icon null.
      if (theme.PreviewImage.EndsWith(".png"))
      {
        Icon = Application.Current.Resources[theme.PreviewImage.Replace(".png", "")] as ImageSource;
      }
      else
      {
        _text = theme.ShortName;
      }

      // The folder, light or dark, is chosen from the application theme at construction; a later
      // theme switch does not change this path.
      _imagePath = $@"{ArcGISResourceFolder}{theme.PreviewImage}";
      //Support for both light and dark versions of button images
      if (ArcGIS.Desktop.Framework.FrameworkApplication.ApplicationTheme == ArcGIS.Desktop.Framework.ApplicationTheme.Dark)
        _imagePath = $@"{ArcGISDarkResourceFolder}{theme.PreviewImage}";


      // A 2x2 one-bit image needs one byte per row, which is why a stride of 1 works with the
      // four-byte buffer.
      Thumbnail = BitmapSource.Create(
           2, 2, //Height/width of image
           48, 48, //DPI - not really applicable here
           System.Windows.Media.PixelFormats.Indexed1, //Image format
           new BitmapPalette(new List<Color> { Colors.Transparent }), //Transparent image, since we want the ControlTemplate to provide the image
           new byte[] { 0, 0, 0, 0 }, // Dummy/empty image data
           1); // Stride (width/8, but since we don't have actual image data, can be anything)

      _text = theme.ShortName;
      _theme = theme;
    }

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
      }
    }

    public string Id
    {
      get
      {
        return _id;
      }
    }

    public string ImagePath
    {
      get
      {
        return _imagePath;
      }
      set
      {
        _imagePath = value;
      }
    }

    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        _description = value;
      }
    }

    public DisplayThemeGal Theme
    {
      get
      {
        return _theme;
      }
      set
      {
        _theme = value;
      }
    }
  }

  internal class SpaceTimeCubeGallery : Gallery, ISTCControlInformation
  {
    /// <summary>
    /// Gate for OnClick: while false, a click only sets it to true instead of changing the
    /// symbology. A fill that yields no items sets it, and a fill that throws clears it.
    /// </summary>
    private bool _isInitialized;
    private SpaceTimeCubeViewModel _stcVM;
    public SpaceTimeCubeGallery()
    {
      SpaceTimeCubeModule.MappingInternal.ActiveTOC.SelectedLayers.CollectionChanged += SelectedLayers_CollectionChanged;
      MapMemberPropertiesChangedEvent.Subscribe(OnMapMemberPropertyChanged);
      Initialize();
      // Makes the framework call OnClick even for the item already selected, so the control
      // refreshes run on every click.
      AlwaysFireOnClick = true;
      SpaceTimeCubeModule.RibbonInformation.SetVariablesControl(this);

    }

    /// <summary>
    /// Detaches the two handlers attached in the constructor.
    /// </summary>
    ~SpaceTimeCubeGallery()
    {
      SpaceTimeCubeModule.MappingInternal.ActiveTOC.SelectedLayers.CollectionChanged -= SelectedLayers_CollectionChanged;
      MapMemberPropertiesChangedEvent.Unsubscribe(OnMapMemberPropertyChanged);
    }
    private void OnMapMemberPropertyChanged(MapMemberPropertiesChangedEventArgs obj)
    {
      var eventHints = obj.EventHints;
    }

    private void SelectedLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      var aLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer;

      var feaLayer = aLayer as FeatureLayer;
      if (feaLayer == null) return;
      {
        UpdateVariables(feaLayer);
      }

    }

    private async void UpdateVariables(FeatureLayer feaLayer)
    {
      // Without field descriptions there is nothing to build from, so the current items are left
      // untouched.
      var list = await QueuedTask.Run(() => feaLayer.GetFieldDescriptions());

      if (list == null || list.Count == 0)
        return;

      var stcVM = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(feaLayer.URI);
      if (stcVM == null)
      {
        var stcVM1 = await STCUtilities.GetCurrentCubeVM(feaLayer);
        if (stcVM1 != null)
        {
          SpaceTimeCubeModule.GetModule().CacheSpaceTimeCubeVM(feaLayer.URI, stcVM1);
        }
        _stcVM = stcVM1;
      }
      else
      {
        _stcVM = stcVM;
      }
      //FillAsync needs to be deterministic and synchronous, otherwise in despereate circumstances we can lose temporarily the dropdown item
      FillAsync(list);
    }

    private void FillAsync(List<FieldDescription> fieldDescriptions)
    {
      try
      {
        if (_stcVM != null)
        {
          var glist = _stcVM.GetGalleryItems(fieldDescriptions);
          STCGalleryItem selectItem = null;

          // Old items are cleared only when there are new items. Otherwise
          // the current items stay.
          if (glist.Count > 0)
          {
            // Example: a fill producing three items replaces the old list, while one producing
            // none keeps the old items and goes on to the check below.
            Clear();
          }

          if (this.ItemCollection.Count > 0)
          {
            // Reached only when no new items came and old ones remain: if the view model has no
            // selected variable, its first variable is chosen and the list is emptied.
            if (_stcVM.SelectedVariable == null && glist.Count == 0)
            {
              var variables = _stcVM.GetVariables();
              _stcVM.SelectedVariable = variables.FirstOrDefault();
              Clear();
              return;
            }
          }

          foreach (var g in glist)
          {
            Add(g);
            // A theme counts as the current one only when the Id matches and both field names are
            // present and equal.
            if (_stcVM.SelectedTheme != null && _stcVM.SelectedTheme.Id == g.Id)
            {
              if (_stcVM.SelectedTheme?.Theme?.Field?.Name != null)
              {
                if (g.Theme?.Field?.Name != null && _stcVM.SelectedTheme.Theme.Field.Name == g.Theme.Field.Name)
                {
                  selectItem = g;
                }
              }
            }
          }
          if (selectItem != null)
          {
            SelectedItem = selectItem;
          }
          else if (this.ItemCollection.Any())
          {
            SelectedItem = this.ItemCollection.First();
          }
          else
          {
            _isInitialized = true;
          }
        }
        else
        {
          Clear();
        }
      }
      catch
      {
        // Any exception while filling clears the flag, so the next click only re-arms it.
        _isInitialized = false;
      }
    }

    protected override void OnClick(GalleryItem item)
    {
      // Without a view model the click goes straight to the base and the flag is unchanged.
      if (_stcVM != null)
      {
        var gitem = item as STCGalleryItem;

        if (_isInitialized && gitem != null)
        {
          ChangeSymbology(gitem);
        }
        _isInitialized = true;


      }

      base.OnClick(item);
    }
    protected override void OnDropDownOpened()
    {

      base.OnDropDownOpened();
    }

    private void Initialize()
    {
      if (_isInitialized)
      {
        return;
      }

      // Items are cleared even when no feature layer is selected.
      Clear();
      var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
      if (feaLayer == null)
      {
        return;
      }
      UpdateVariables(feaLayer);
    }


    private void ChangeSymbology(STCGalleryItem item)
    {
      var changed = false;
      // A change is a missing current theme, a different Id or a different field name; for
      // example, the same Id on another field still re-renders.
      if (_stcVM.SelectedTheme == null || _stcVM.SelectedTheme.Id != item.Id || _stcVM.SelectedTheme?.Theme?.Field?.Name != item?.Theme?.Field?.Name)
        changed = true;

      if (changed)
      {
        _stcVM.SelectedTheme = item;
        _stcVM.RenderThematicMap();
        // After rendering, the range item is cleared and the symbol size index reset to 0, the
        // ScreenSpace entry of the symbol size list.
        _stcVM.SelectedRangeItem = null;
        _stcVM.SymboSizeSelectedIndex = 0;
        UpdateCachedVM(_stcVM.Url, _stcVM);
      }
      // These are the reference names reported by the range variable and symbol size combo boxes;
      // both are refreshed on every click, changed or not.
      SpaceTimeCubeModule.RibbonInformation.UpdateControl("esri_spacetimecube_rangeVariable");
      SpaceTimeCubeModule.RibbonInformation.UpdateControl("esri_spacetimecube_symbolSize");

    }

    public void UpdateValues()
    {
      var feaLayer = SpaceTimeCubeModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer as FeatureLayer;
      if (feaLayer == null)
      {
        return;
      }
      UpdateVariables(feaLayer);

    }

    public string GetRefenceName()
    {
      return "esri_spacetimecube_gallery3DThemes";
    }

    private void UpdateCachedVM(string layerURI, SpaceTimeCubeViewModel stcvm)
    {
      var uiLayerViewModel = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(layerURI);
      if (uiLayerViewModel != null)
      {
        // The cache is overwritten only when an entry exists and its theme reference or range
        // field name differs; when stcvm is the cached instance itself, nothing differs and
        // nothing is written.
        if (stcvm.SelectedTheme != uiLayerViewModel.SelectedTheme ||
          stcvm.SelectedRangeItem?.Field?.Name != uiLayerViewModel.SelectedRangeItem?.Field?.Name)
        {
          SpaceTimeCubeModule.GetModule().UpdateCachedSpaceTimeCubeVM(layerURI, stcvm);
        }
      }
    }

  }
}
