/*
 * Builds and handles a ribbon gallery of ways to add data to the active map. Each time the
 * drop-down opens, OpenDropDown clears the gallery and refills it with items whose Tag is an
 * AddDataMode value. Some items are left out depending on whether the active map is a stereo map
 * or a global scene. When an item is clicked, Click reads the selected item's tag and either calls
 * a mapping module command, opens a geoprocessing tool dialog, or opens a dialog or pane through a
 * module lookup. Exceptions from any of these actions are caught and written to the trace output.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  using Geoprocessing = ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing;
  /// <summary>
  /// Gallery for multiple options when adding data with the Add Data button from the ribbon.
  /// </summary>
  internal class AddDataGallery : Gallery
  {

    /// <summary>
    /// Tags that tie each gallery item to the action Click runs for it; Default and any unmatched
    /// value both run the plain add data command.
    /// </summary>
    private enum AddDataMode
    {
      Default,
      LayerFromPath,
      XYPointLayer,
      RouteEventLayer,
      QueryLayer,
      SubtypeGroupLayer,
      AddressLayer,
      MultidimensionalRasterLayer,
      MultidimensionalVoxelLayer,
      ElevationSource,
      ExtractLocations,
      TrajectoryLayer
    };

    #region Overrides
    /// <summary>
    /// Rebuilds the items before calling the base handler, so the list reflects the active map at
    /// the time the drop-down is opened.
    /// </summary>
    protected override void OnDropDownOpened()
    {
      OpenDropDown();

      base.OnDropDownOpened();
    }

    /// <summary>
    /// The item argument is not used; Click works from SelectedItem instead.
    /// </summary>
    protected override void OnClick(GalleryItem item)
    {
      Click();
    }
    #endregion Overrides

    #region Implementation
    internal void Click()
    {
      try
      {
        // Anything that is not a tagged item of this enum, and any tagged item built with Enabled
        // false, is ignored.
        if (SelectedItem is not TaggedGalleryItem<AddDataMode> td || !td.Enabled)
          return;

        switch (td.Tag)
        {
          case AddDataMode.Default:
            MappingModule.Current.AddData();
            break;
          case AddDataMode.LayerFromPath:
            MappingModule.Current.AddDataFromPath();
            break;
          case AddDataMode.XYPointLayer:
            // Opens the tool's dialog rather than running it, passing a one-element parameter
            // array with no value set.
            Geoprocessing.OpenToolDialog("XYTableToPoint_management", new string[1]);
            break;
          case AddDataMode.RouteEventLayer:
            Geoprocessing.OpenToolDialog("MakeRouteEventLayer_lr", new string[1]);
            break;
          case AddDataMode.QueryLayer:
            // These branches dereference the active map view directly, so with no active view the
            // resulting exception lands in the catch below.
            ArcGIS.Desktop.Mapping.MappingModule.Current.MakeQueryLayer(ArcGIS.Desktop.Mapping.MappingModule.ActiveMapView.Map);
            break;
          case AddDataMode.SubtypeGroupLayer:
            ArcGIS.Desktop.Mapping.MappingModule.Current.AddSubtypeGroupLayer(ArcGIS.Desktop.Mapping.MappingModule.ActiveMapView.Map);
            break;
          case AddDataMode.AddressLayer:
            MappingModule.Current.GeocodeTable();
            break;
          case AddDataMode.MultidimensionalRasterLayer:
            // The null-conditional call skips the dialog when the module lookup returns null.
            Utilities.FindDataSourcesRasterModule()?.ShowMultidimensionalLoaderDialog();
            break;
          case AddDataMode.MultidimensionalVoxelLayer:
            MappingModule.Current.MakeVoxelLayer(MappingModule.ActiveMapView.Map, string.Empty);
            break;
          case AddDataMode.ElevationSource:
            ArcGIS.Desktop.Mapping.MappingModule.Current.AddElevationSource(true);
            break;
          case AddDataMode.ExtractLocations:
            Utilities.FindExtractLocationsModule()?.OpenExtractLocationsPane();
            break;
          case AddDataMode.TrajectoryLayer:
            Geoprocessing.OpenToolDialog("MakeTrajectoryLayer_management", new string[1]);
            break;
          default:
            MappingModule.Current.AddData();
            break;
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- AddDataGallery : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- AddDataGallery  : end ---");
      }
    }

    internal void OpenDropDown()
    {
      // Clearing first keeps repeated openings from appending a second copy of every item.
      this.Clear();

      // With no active view or no map, both comparisons are false, so the list is built as for a
      // non-stereo map that is not a global scene.
      var inStereoMode = MappingModule.ActiveMapView?.Map?.DefaultViewingMode == MapViewingMode.MapStereo;
      // Only global scenes count here; a local scene does not get the voxel item.
      var inSceneMode = MappingModule.ActiveMapView?.Map?.DefaultViewingMode == MapViewingMode.SceneGlobal;

      //Add Data
      this.Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.Default, AddDataRes.Data, System.Windows.Application.Current.Resources["AddContent16"] as ImageSource, AddDataRes.DataTip));

      //Add Data From Path
      this.Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.LayerFromPath, AddDataRes.DataFromPath, System.Windows.Application.Current.Resources["AddLayerFromPath16"] as ImageSource, AddDataRes.DataFromPathTip));

      //Add XY Data
      this.Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.XYPointLayer, AddDataRes.XYEventData, System.Windows.Application.Current.Resources["AddXYEvent16"] as ImageSource, AddDataRes.XYEventDataTip));

      //Make Route Event Layer... not in stereo mode
      if (!inStereoMode)
        this.Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.RouteEventLayer, AddDataRes.RouteEvents, @"pack://application:,,,/ArcGIS.Desktop.Mapping;component/Map/AddRouteEvents16.png", AddDataRes.RouteEventsTip));

      //Make Query Layer
      this.Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.QueryLayer, AddDataRes.QueryLayer, @"pack://application:,,,/ArcGIS.Desktop.Mapping;component/Map/AddQueryLayer16.png", AddDataRes.QueryLayerTip));

      //Subtype Group Layer
      this.Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.SubtypeGroupLayer, AddDataRes.SubtypeGroupLayer, System.Windows.Application.Current.Resources["AddSubtypeLayer16"] as ImageSource, AddDataRes.SubtypeGroupLayerTip));

      // Worked count: a stereo map gets seven items, a global scene all twelve, and any other map,
      // or no map at all, gets eleven.
      if (!inStereoMode)
      {
        //Address Layer
        this.Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.AddressLayer, AddDataRes.AddressLayer, System.Windows.Application.Current.Resources["GeocodeAddressLocatorAdd16"] as ImageSource, AddDataRes.AddressLayerTip));

        //Add Multidimensional Data
        this.Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.MultidimensionalRasterLayer, AddDataRes.MultidimensionalRasterLayer, System.Windows.Application.Current.Resources["MultidimensionalRasterLayer16"] as ImageSource, AddDataRes.MultidimensionalRasterLayerTip));
      }

      if (inSceneMode)
      {
        //Make multidimensional voxel layer
        this.Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.MultidimensionalVoxelLayer, AddDataRes.MultidimensionalVoxelLayer, System.Windows.Application.Current.Resources["AddVoxel16"] as ImageSource, AddDataRes.MultidimensionalVoxelLayerTip));
      }

      //Add Elevation Source
      this.Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.ElevationSource, AddDataRes.ElevationSource, System.Windows.Application.Current.Resources["LayerElevationAdd16"] as ImageSource, AddDataRes.ElevationSourceTip));

      //Extract Locations
      this.Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.ExtractLocations, AddDataRes.ExtractLocations, System.Windows.Application.Current.Resources["ExtractLocations16"] as ImageSource, AddDataRes.ExtractLocationsTip));

      //Make trajectory layer
      if (!inStereoMode) // Not seemingly supported by CreateImagesLayer in stereo mode
        this.Add(new TaggedGalleryItem<AddDataMode>(AddDataMode.TrajectoryLayer, AddDataRes.TrajectoryLayer, System.Windows.Application.Current.Resources["RasterTrajectoryLayer16"] as ImageSource, AddDataRes.TrajectoryLayerTip));
    }
    #endregion Implementation
  }

}
