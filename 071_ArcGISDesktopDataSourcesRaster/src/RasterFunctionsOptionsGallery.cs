/*
 * Rebuilds a two-item gallery each time its dropdown opens, and on click dispatches on the clicked
 * item's string tag to open either the raster functions pane or the function history.
 */
using System.Windows.Controls;

using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal class RasterFunctionsOptionsGallery : Gallery
    {
        //gallery initialization.
        protected override void OnDropDownOpened()
        {
            //add gallery items
            base.OnDropDownOpened();
            // Items are added again on every open, so clearing first keeps them from piling up.
            base.Clear();

            // These tag strings must match the case labels in OnClick exactly.
            base.Add(new TaggedGalleryItem<string>(
                "RFX_PANE",
                RasterResources.RasterFunctions,
                "RasterFunctions32",
                RasterResources.RasterFunctionsDesc));

            base.Add(new TaggedGalleryItem<string>(
                "RFX_HISTORY",
                RasterResources.History,
                "RasterFunctionHistory32",
                RasterResources.RFxHistoryDesc));
        }

        protected override void OnClick(GalleryItem item)
        {
            //When the item is selected.
            var taggedItem = item as TaggedGalleryItem<string>;
            // An item that isn't tagged gives a null tag, which matches no case, so nothing
            // happens.
            switch (taggedItem?.Tag)
            {
                case "RFX_PANE":
                    DataSourcesRasterModule.OnShowRasterProcessDockPane();
                    break;
                case "RFX_HISTORY":
                    DataSourcesRasterModule.ShowRFxHistory();
                    break;
            }
        }
    }
}
