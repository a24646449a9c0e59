// The namespace that Commands.LasProfileEditor.cs and Analyst3DPane.cs import and that holds no type in any part of the program
// (the files use none of it; their using lines stay): declared here, empty, so that the imports resolve.
namespace ArcGIS.Desktop.Internal.Mapping.Utility { }

// Imported by SurfaceLayerUtils.cs, which uses none of it either.
namespace ArcGIS.Desktop.Internal.DatasourceEditors.Analyst3D { }

// Imported by GeneralViewModel.cs (the LAS class pickers), which uses no type of it.
namespace ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.UI.LasClassPickers { }

// Imported by the held SurfaceLayerSymbolizerHelper.cs, SurfaceLayerSymbolizerViewModelBaseHelper.cs and
// SurfaceLayerUniqueValueSymbolizerAddUnlistedValuesViewModel.cs, which use no type of them.
namespace ArcGIS.Desktop.Internal.Mapping.LocalSceneCreation { }
namespace ArcGIS.Desktop.Internal.Catalog.Symbology { }
namespace ArcGIS.Desktop.Internal.Analyst3D.Models { }

// Imported by SurfaceLayerExtensions.cs, which uses no type of them.
namespace ArcGIS.Desktop.Internal.Core.HelperDataTypes { }
namespace ArcGIS.Desktop.Internal.Mapping.LocationServices { }
namespace ArcGIS.Desktop.Mapping.Search { }

namespace ArcGIS.Desktop.Analyst3D
{
  /// <summary>
  /// LASStretchStatsType under the names SurfaceLayerExtensions.cs uses: it names the statistics
  /// of the area in view CurrentDisplay.
  /// </summary>
  internal static class LASStretchStatsTypeNames
  {
    internal const ArcGIS.Core.CIM.LASStretchStatsType CurrentDisplay = ArcGIS.Core.CIM.LASStretchStatsType.AreaOfView;
    internal const ArcGIS.Core.CIM.LASStretchStatsType GlobalStats = ArcGIS.Core.CIM.LASStretchStatsType.GlobalStats;
  }
}

// Imported by PointCloudLayerSymbologyView.xaml.cs, which uses no type of it.
namespace ArcGIS.Desktop.Internal.Mapping.Symbology.Pages { }
