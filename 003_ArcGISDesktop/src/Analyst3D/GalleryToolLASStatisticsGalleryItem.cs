/*
 * Builds a ribbon gallery of three LAS statistics tools and opens the chosen tool's dialog with
 * the first selected LAS dataset layer as its first parameter. Items carry the tool name,
 * description, image and a group label, and the view model finds the layer with its own private
 * helper.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Analyst3D
{

  /// <summary>
  /// Data item for each collection of the LAS Statistics button gallery
  /// </summary>
  internal class LASDStatisticsGalleryItem : ViewModelBase
  {
    /// <summary>
    /// Images load the same way as in the geoprocessing tool gallery: pack: paths become bitmaps,
    /// other strings are resource keys, and an unknown key leaves Image null.
    /// </summary>
    public LASDStatisticsGalleryItem(string displayName, string description, string toolName, string imagePath, string group)
    {
      DisplayName = displayName;
      Description = description;
      ToolName = toolName;

      //Image for the Image Gallery.
      if (imagePath.StartsWith("pack:"))
        Image = new BitmapImage(new Uri(imagePath));
      else
        Image = System.Windows.Application.Current.Resources[imagePath] as ImageSource;
      // Group names the gallery section the item belongs to; all three items here share groups2.
      Group = group;

    }

    public string DisplayName { get; set; }
    public string Description { get; set; }
    public string ToolName { get; set; }
    public ImageSource Image { get; set; }
    public string Group { get; set; }
  }

  internal class LASDStatisticsGalleryViewModel : ArcGIS.Desktop.Framework.Contracts.Gallery
  {
    public LASDStatisticsGalleryViewModel()
      : base()
    {

      Add(new LASDStatisticsGalleryItem(LocalResources.GpToolNameDesc.LasDatasetStatistics_management_DisplayName, LocalResources.GpToolNameDesc.LasDatasetStatistics_management_Description, "LasDatasetStatistics_management",
        "pack://application:,,,/ArcGIS.Desktop.Analyst3D;component/Images/CalculateStatistics32.png", "groups2"));
      Add(new LASDStatisticsGalleryItem(LocalResources.GpToolNameDesc.LasPointStatsAsRaster_management_DisplayName, LocalResources.GpToolNameDesc.LasPointStatsAsRaster_management_Description, "LasPointStatsAsRaster_management",
        "pack://application:,,,/ArcGIS.Desktop.Analyst3D;component/Images/RasterImageAnalysisArithmetic32.png", "groups2"));
      Add(new LASDStatisticsGalleryItem(LocalResources.GpToolNameDesc.LasPointStatsByArea_3d_DisplayName, LocalResources.GpToolNameDesc.LasPointStatsByArea_3d_Description, "LasPointStatsByArea_3d",
        "Statistics32", "groups2"));
    }

    /// <summary>
    /// Same lookup as Commands.currentTOCSelectedSurfaceLayer with the type name fixed to
    /// CIMLASDatasetLayer. It returns the name of the first matching selected layer, or an empty
    /// string.
    /// </summary>
    static private string currentTOCSelectedSurfaceLayer()
    {
      var selectedLayers = Analyst3DModule.MappingInternal.ActiveTOC.SelectedLayers;

      if (selectedLayers.Count > 0)
      {
        var layer = selectedLayers.FirstOrDefault(it => ((object)it != null) && ((IInternalLayer)it).LayerType == typeof(CIMLASDatasetLayer).Name);
        if (layer != null)
          return layer.Name;
      }

      return string.Empty;

    }

    protected override void OnClick(object item)
    {
      string tool = (item as LASDStatisticsGalleryItem).ToolName;
      // An empty tool name makes the click do nothing.
      if (tool.Length > 0)
      {
        List<string> gpToolParams = new List<string>();

        // get the current selected layer and add it
        string currentTOCSelectedLayerName = currentTOCSelectedSurfaceLayer();
        // When a layer name is found, it is the only value and fills the first parameter;
        // otherwise the dialog opens with no values.
        if (!string.IsNullOrEmpty(currentTOCSelectedLayerName))
          gpToolParams.Add(currentTOCSelectedLayerName); // this is the input layer

        Geoprocessing.OpenToolDialog(tool, gpToolParams.ToArray());
      }
    }
  }
}
