/*
 * Base class for ribbon galleries in which each item opens a geoprocessing tool dialog, and the
 * item's tag holds the tool path. Subclasses fill the gallery in PopulateToolsGallery, and the
 * constructor calls it only when populateGallery is true. Subclasses may override GetToolParams to
 * preset dialog parameters. OnClick finds the selected table-of-contents layer, swaps an image
 * mosaic sub-layer for the layer of its hybrid wrapper, and then opens the tool with parameters
 * built for that layer.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal abstract class GPToolsGallery : Gallery
    {
        public GPToolsGallery(bool populateGallery = true)
        {
            if (populateGallery)
            {
                this.PopulateToolsGallery();
            }
        }

        protected abstract void PopulateToolsGallery();

        protected virtual IEnumerable<string> GetToolParams(string toolPath, Layer layer)
        {
            // By default the dialog gets a single parameter: the layer URI, or null when layer is
            // null.
            return new List<string>() { layer?.URI }.ToArray();
        }

        protected TaggedGalleryItem<string> CreateGalleryItem(string id, string caption, string tooltip, string icon,
            bool isEnabled = true, string disabledText = "", string group = "")
        {
            // The TaggedGalleryItem constructor takes the icon before the tooltip, so this helper
            // passes its arguments in a different order.
            return new TaggedGalleryItem<string>(id, caption, icon, tooltip, group, isEnabled, false, disabledText);
        }

        protected override void OnClick(GalleryItem item)
        {
            var layer = DataSourcesRasterModule.MapTOC_MostRecentlySelectedLayer;
            if (layer is ImageMosaicSubLayer)
                layer = DataSourcesRasterModule.MappingInternal.GetMostRecentlySelectedHybridLayerWrapped()?.TheLayer;

            if (layer == null)
                return;

            TaggedGalleryItem<string> taggedItem = item as TaggedGalleryItem<string>;
            if (taggedItem == null)
                return;

            if (!taggedItem.IsEnabled)
            {
                // Clearing the selection after clicking a disabled item lets that item be clicked
                // again, and no tool opens.
                SelectedItem = null;
                return;
            }

            // launching a geoprocessing tool
            // the Dialog is a modeless window so there is call to clear the selection before returning
            Geoprocessing.OpenToolDialog(taggedItem.Tag, GetToolParams(taggedItem.Tag, layer));

            // clear selection to make sure the same item can be chosen the next time the Gallery is opened
            SelectedItem = null;
        }
    }
}
