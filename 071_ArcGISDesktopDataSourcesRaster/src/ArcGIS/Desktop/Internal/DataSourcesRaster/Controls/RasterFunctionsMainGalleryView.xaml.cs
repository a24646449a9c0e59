/*
 * Chooses between a gallery and an outline data template for each raster function item, based on
 * the view mode of the item's main gallery view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
    public sealed class RFxViewModeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate GalleryViewTemplate { get; set; }
        public DataTemplate OutlineViewTemplate { get; set; }

        /// <summary>
        /// Falls back to GalleryViewTemplate when the item is null, is not a
        /// RasterFunctionItemViewModel, or has no MainGalleryVM. Otherwise IsGalleryView true picks
        /// the gallery template and false picks the outline template.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
                return GalleryViewTemplate;

            // get the global vm for information
            var vm = item as RasterFunctionItemViewModel;
            RasterFunctionsGalleryViewModel guiVM = null;
            if (vm != null)
                guiVM = vm.MainGalleryVM;

            if (guiVM != null)
            {
                if (guiVM.IsGalleryView)
                {
                    return GalleryViewTemplate;
                }
                else
                {
                    return OutlineViewTemplate;
                }
            }
            return GalleryViewTemplate;
        }
    }
}
