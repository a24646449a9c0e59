/*
 * Builds the add-data drop-down each time it opens and sends a click on one of its entries to a
 * mapping, geoprocessing or raster command. Each entry is a TaggedGalleryItem carrying an
 * AddDataMode, and Click switches on the tag of SelectedItem. The active map's viewing mode
 * decides which entries appear. A stereo map hides the address and multidimensional raster
 * entries, and the voxel entry appears only for a global scene. Exceptions from any command are
 * caught and written to Trace instead of reaching the ribbon.
 */
using ArcGIS.Desktop.Catalog.Dialogs;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Intelligence.Configuration.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Diagnostics;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
  internal class AddDataGallery : Gallery
  {
    /// <summary>
    /// Tag stored on each gallery entry; Click maps each value to exactly one command.
    /// </summary>
    private enum AddDataMode
    {
      Default,
      LayerFromPath,
      XYPointLayer,
      QueryLayer,
      AddressLayer,
      MultidimensionalRasterLayer,
      MultidimensionalVoxelLayer,
      ElevationSource,
    }

    /// <summary>
    /// The list is rebuilt before the base handler runs, so the entries match the view that is
    /// active when the drop-down opens.
    /// </summary>
    protected override void OnDropDownOpened()
    {
      this.OpenDropDown();
      base.OnDropDownOpened();
    }

    /// <summary>
    /// The clicked item argument is ignored; Click reads SelectedItem instead.
    /// </summary>
    protected override void OnClick(GalleryItem item)
    {
      this.Click();
    }

    internal void Click()
    {
      try
      {
        var selectedItem = SelectedItem as TaggedGalleryItem<AddDataMode>;
        // Entries of another item type, no selection, or an entry created with Enabled false all
        // end the click with no action.
        if (selectedItem is null || !selectedItem.Enabled)
          return;
        switch (selectedItem.Tag)
        {
          case AddDataMode.Default:
            MappingModule.Current.AddData();
            break;
          case AddDataMode.LayerFromPath:
            MappingModule.Current.AddDataFromPath();
            break;
          case AddDataMode.XYPointLayer:
            // The argument array has one element, and that element is null.
            Geoprocessing.OpenToolDialog("XYTableToPoint_management", new string[1]);
            break;
          case AddDataMode.QueryLayer:
            // With no active map view this dereference throws, and the catch below traces the
            // message.
            MappingModule.Current.MakeQueryLayer(MappingModule.ActiveMapView.Map);
            break;
          case AddDataMode.AddressLayer:
            MappingModule.Current.GeocodeTable();
            break;
          case AddDataMode.MultidimensionalRasterLayer:
            // The null-conditional skips the dialog when the raster module lookup returns null.
            Utilities.FindDataSourcesRasterModule()?.ShowMultidimensionalLoaderDialog();
            break;
          case AddDataMode.MultidimensionalVoxelLayer:
            MappingModule.Current.MakeVoxelLayer(MappingModule.ActiveMapView.Map, string.Empty);
            break;
          case AddDataMode.ElevationSource:
            MappingModule.Current.AddElevationSource(true);
            break;
          // Unreachable for the defined tags, but any other value falls back to the plain add-data
          // command.
          default:
            MappingModule.Current.AddData();
            break;
        }
      }
      catch (Exception exc)
      {
        // The begin and end markers bracket the message so it can be found in trace output.
        Trace.WriteLine("--- AddDataGallery : begin ---");
        Trace.WriteLine(exc.Message);
        Trace.WriteLine("--- AddDataGallery  : end ---");
      }
    }

    internal void OpenDropDown()
    {
      // Clearing first keeps repeated openings from stacking duplicate entries.
      Clear();
      // With no active view or map, both comparisons against null are false. The address and
      // raster entries then show and the voxel entry stays hidden.
      bool isStereoMapActive = MappingModule.ActiveMapView?.Map?.DefaultViewingMode == ArcGIS.Core.CIM.MapViewingMode.MapStereo;
      bool isGlobalSceneActive = MappingModule.ActiveMapView?.Map?.DefaultViewingMode == ArcGIS.Core.CIM.MapViewingMode.SceneGlobal;

      Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.Default, AddDataRes.Data, ThemeUtilities.MakeThemeAwareIconPackUri("AddContent16.png"), AddDataRes.DataTip, ""));
      Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.LayerFromPath, AddDataRes.DataFromPath, ThemeUtilities.MakeThemeAwareIconPackUri("AddLayerFromPath16.png"), AddDataRes.DataFromPathTip, ""));
      Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.XYPointLayer, AddDataRes.XYEventData, ThemeUtilities.MakeThemeAwareIconPackUri("AddXYEvent16.png"), AddDataRes.XYEventDataTip, ""));
      // This icon is taken by full pack path from the Mapping assembly instead of by file name.
      Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.QueryLayer, AddDataRes.QueryLayer, ThemeUtilities.MakeThemeAwarePath("pack://application:,,,/ArcGIS.Desktop.Mapping;component/Map/AddQueryLayer16.png"), AddDataRes.QueryLayerTip, ""));

      if (!isStereoMapActive)
      {
        Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.AddressLayer, AddDataRes.AddressLayer, ThemeUtilities.MakeThemeAwareIconPackUri("GeocodeAddressLocatorAdd16.png"), AddDataRes.AddressLayerTip, ""));
        Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.MultidimensionalRasterLayer, AddDataRes.MultidimensionalRasterLayer, ThemeUtilities.MakeThemeAwareIconPackUri("MultidimensionalRasterLayer16.png"), AddDataRes.MultidimensionalRasterLayerTip, ""));
      }

      if (isGlobalSceneActive)
        Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.MultidimensionalVoxelLayer, AddDataRes.MultidimensionalVoxelLayer, ThemeUtilities.MakeThemeAwareIconPackUri("AddVoxel16.png"), AddDataRes.MultidimensionalVoxelLayerTip, ""));

      Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.ElevationSource, AddDataRes.ElevationSource, ThemeUtilities.MakeThemeAwareIconPackUri("LayerElevationAdd16.png"), AddDataRes.ElevationSourceTip, ""));
    }
  }
}
