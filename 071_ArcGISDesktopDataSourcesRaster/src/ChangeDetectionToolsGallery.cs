using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;

using ArcGIS.Desktop.DataSourcesRaster.LocalResources;


namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal class ChangeDetectionToolsGallery : Gallery
    {
        // initialize the gallery
        protected override void OnDropDownOpened()
        {
            base.OnDropDownOpened();

            PopulateGallery();
        }

        /// <summary>
        /// Clearing first means repeated calls always leave exactly one item.
        /// </summary>
        internal void PopulateGallery()
        {
            // clear all the previous items before populating the gallery
            base.Clear();

            // after clear all, please ensure to add the localized name and images as well
            base.Add(new TaggedGalleryItem<string>(
                "esri_datasourcesraster_changeDetectionWizard",
                ChangeDetectionResources.ChangeDetectionWizard,
                "ComputeChange32",
                ChangeDetectionResources.ChangeDetectionWizardDesc));
        }

        /// <summary>
        /// The override must return void, so an exception from LaunchToolAsync goes to the UI
        /// context, not to a caller.
        /// </summary>
        protected override async void OnClick(GalleryItem item)
        {
            // when the item is selected and the dropdown closes
            await LaunchToolAsync(item);
        }

        internal async Task LaunchToolAsync(GalleryItem item)
        {
            var taggedItem = item as TaggedGalleryItem<string>;
            if (taggedItem == null)
                return;

            string toolCommand = taggedItem.Tag;
            // Must equal the tag set in PopulateGallery; any other tag is ignored.
            if (toolCommand == "esri_datasourcesraster_changeDetectionWizard")
            {
                await DataSourcesRasterModule.LaunchChangeDetectionWizardAsync();
            };
        }



    }
}
