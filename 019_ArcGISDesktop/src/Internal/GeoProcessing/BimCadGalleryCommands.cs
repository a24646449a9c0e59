/*
 * Opens geoprocessing tool dialogs and supplies BIM and CAD gallery models. The scene layer
 * package command looks up the building scene layer package tool and opens its dialog prefilled
 * with the selected building layer. The two gallery view models differ only in which item
 * collection they hand to their shared base class.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.CAD.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Windows;

namespace ArcGIS.Desktop.Internal.GeoProcessing {
	internal class Bim_Commands {
        internal async static void CreateSceneLayerPackage() {
            // The tool lookup runs through QueuedTask.Run and is awaited, so the dialog opens only
            // after the search returns.
            ToolInfo toolInfo = await QueuedTask.Run(() => SearchTools.getToolInfo("management.CreateBuildingSceneLayerPackage"));
            string bldPath = GeoprocessingModule.GetSelectedBuildingLayerPath();

            // The selected building layer path is passed as the only prefilled parameter value for
            // the tool dialog.
            GeoprocessingModule.Current.openToolDialogLocal(toolInfo, new[] { bldPath }, null, false, null);
        }
    }

    internal sealed class BimGalleryViewModel : BimCadGalleryViewModelBase {
        public BimGalleryViewModel() : base(BimUtilities.BimGallery.Items) {
        }
    }

    internal sealed class CadGalleryFavorites : GalleryFavoritesBaseExt {
        /// <summary>
        /// The static fields below are initialized before any instance is built, so declaring them
        /// after the constructor is harmless.
        /// </summary>
        public CadGalleryFavorites() : base(rootName, toolsId, context_menu) { }

        static readonly string context_menu = "esri_geoprocessing_CadGalleryItemMenu";
        static readonly string toolsId = "esri_gpDefaultCadGalleryTools";
        static readonly string rootName = "cadGallery";
    }

    internal sealed class CadGalleryViewModel : BimCadGalleryViewModelBase {
        public CadGalleryViewModel() : base(CadUtilities.CadGallery.Items) {
        }
    }
}
