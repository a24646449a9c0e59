/*
 * Builds a ribbon gallery of six surface analysis tools and opens the chosen tool's dialog with
 * the selected LAS dataset layer filled in. Each item stores a tool name, an image, tooltip text
 * and the index of the parameter that takes the surface. On click, the view model pads the earlier
 * parameters with empty strings and appends the layer name found by
 * Commands.currentTOCSelectedSurfaceLayer.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Analyst3D
{
  /// <summary>
  /// Data item for each collection of the button gallery
  /// </summary>
  internal class GeoprocessingToolGalleryItem : ViewModelBase
  {
    /// <summary>
    /// imagePath must not be null. A value starting with pack: is loaded as a bitmap from that pack
    /// URI; any other value is treated as a key in the application resources. A missing key or a
    /// non-image resource leaves Image null.
    /// </summary>
    public GeoprocessingToolGalleryItem(string captionName, string toolName, long surfaceParameterIndex,
      string imagePath, string toolTipHeader, string toolTipDescription)
    {
      CaptionName = captionName;
      ToolName = toolName;
      // SurfaceParameterIndex is the number of empty strings placed before the input layer when
      // the dialog opens.
      SurfaceParameterIndex = surfaceParameterIndex;

      //Image for the Image Gallery.
      if (imagePath.StartsWith("pack:"))
        Image = new BitmapImage(new Uri(imagePath));
      else
        Image = System.Windows.Application.Current.Resources[imagePath] as ImageSource;
      ToolTipHeader = toolTipHeader;
      ToolTipDescription = toolTipDescription;
    }

    public string CaptionName { get; set; }
    public string ToolName { get; set; }
    public long SurfaceParameterIndex { get; set; }
    public ImageSource Image { get; set; }

    public string ToolTipHeader { get; set; }
    public string ToolTipDescription { get; set; }
  }

  internal class GeoprocessingToolGalleryViewModel : ArcGIS.Desktop.Framework.Contracts.Gallery
  {
    public GeoprocessingToolGalleryViewModel() : base()
    {
      // Tool names use the ToolName_toolbox form, and the display name serves as both the caption
      // and the tooltip header.
      Add(new GeoprocessingToolGalleryItem(LocalResources.GpToolNameDesc.LocateOutliers_3d_DisplayName, "LocateOutliers_3d", 0, "pack://application:,,,/ArcGIS.Desktop.Analyst3D;component/Images/LasEditNoise32.png",
        LocalResources.GpToolNameDesc.LocateOutliers_3d_DisplayName, LocalResources.GpToolNameDesc.LocateOutliers_3d_Description));
      // AddSurfaceInformation takes its surface as the second parameter, hence index 1; the other
      // five use 0.
      Add(new GeoprocessingToolGalleryItem(LocalResources.GpToolNameDesc.AddSurfaceInformation_3d_DisplayName, "AddSurfaceInformation_3d", 1, "pack://application:,,,/ArcGIS.Desktop.Analyst3D;component/Images/3DAnalystAddSurfaceInfo32.png",
        LocalResources.GpToolNameDesc.AddSurfaceInformation_3d_DisplayName, LocalResources.GpToolNameDesc.AddSurfaceInformation_3d_Description));
      Add(new GeoprocessingToolGalleryItem(LocalResources.GpToolNameDesc.LineOfSight_3d_DisplayName, "LineOfSight_3d", 0, "pack://application:,,,/ArcGIS.Desktop.Analyst3D;component/Images/3DAnalystCreateLineOfSight32.png",
        LocalResources.GpToolNameDesc.LineOfSight_3d_DisplayName, LocalResources.GpToolNameDesc.LineOfSight_3d_Description));
      // The SurfaceAspect and SurfaceSlope images come from application resource keys rather than
      // pack URIs.
      Add(new GeoprocessingToolGalleryItem(LocalResources.GpToolNameDesc.SurfaceAspect_3d_DisplayName, "SurfaceAspect_3d", 0, "LasAspect32",
        LocalResources.GpToolNameDesc.SurfaceAspect_3d_DisplayName, LocalResources.GpToolNameDesc.SurfaceAspect_3d_Description));
      Add(new GeoprocessingToolGalleryItem(LocalResources.GpToolNameDesc.SurfaceContour_3d_DisplayName, "SurfaceContour_3d", 0, "pack://application:,,,/ArcGIS.Desktop.Analyst3D;component/Images/LasContour32.png",
        LocalResources.GpToolNameDesc.SurfaceContour_3d_DisplayName, LocalResources.GpToolNameDesc.SurfaceContour_3d_Description));
      Add(new GeoprocessingToolGalleryItem(LocalResources.GpToolNameDesc.SurfaceSlope_3d_DisplayName, "SurfaceSlope_3d", 0, "LasSlope32",
        LocalResources.GpToolNameDesc.SurfaceSlope_3d_DisplayName, LocalResources.GpToolNameDesc.SurfaceSlope_3d_Description));
    }

    protected override void OnClick(object item)
    {
      GeoprocessingToolGalleryItem toolItem = item as GeoprocessingToolGalleryItem;

      List<string> gpToolParams = new List<string>();

      // this is how to skip optional xml parameters [ if needed ]
      string optionalVariable = string.Empty;
      // Example: AddSurfaceInformation has index 1. With a LAS layer named Lidar selected, the
      // values are an empty string and then Lidar; with no LAS layer selected, only the empty
      // string is passed.
      for (long i = 0; i < toolItem.SurfaceParameterIndex; i++)
        gpToolParams.Add(optionalVariable);

      // get the current selected layer and add it
      string currentTOCSelectedLayerName = Commands.currentTOCSelectedSurfaceLayer(typeof(CIMLASDatasetLayer).Name);
      if (!string.IsNullOrEmpty(currentTOCSelectedLayerName))
        gpToolParams.Add(currentTOCSelectedLayerName); // this is the input layer

      // Values are passed as layer names, not as layer objects as in RunGpToolOnSelectedLayers.
      Geoprocessing.OpenToolDialog(toolItem.ToolName, gpToolParams.ToArray());
    }
  }
}
