/*
 * Gallery of four spectral analysis entries that open panes or launch wizards instead of
 * geoprocessing tools. Items are rebuilt each time the drop-down opens. A click is forwarded to
 * LaunchToolAsync, which maps the item tag to a module call and awaits the two wizard launches.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using System.Threading.Tasks;
using System;


namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal class SpectralAnalysisToolsGallery : Gallery
    {
        protected override void OnDropDownOpened()
        {
            base.OnDropDownOpened();
            PopulateGallery();
        }

        internal void PopulateGallery()
        {
            this.Clear();

            // Constructor arguments are id, caption, icon, tooltip, group and enabled flag,
            // followed by two more. Each tag here must match a case in LaunchToolAsync.
            this.Add(new TaggedGalleryItem<string>("SpecViewer_Pane",
                SpectralAnalysisResources.SpectralSignatureViewerTitle, "SpectralViewer32",
                SpectralAnalysisResources.SpectralSignatureViewerDesc, "", true, false, ""));

            this.Add(new TaggedGalleryItem<string>("SpecLibBrowse_Pane",
                SpectralAnalysisResources.SpectralLibraryBrowseTitle, "SpectralLibraryBrowse32",
                SpectralAnalysisResources.SpectralLibraryBrowseDesc, "", true, false, ""));

            this.Add(new TaggedGalleryItem<string>("TD_WZ_PANE",
                SpectralAnalysisResources.TargetDetectionWizardTitle, "ImageTargetDetection32",
                SpectralAnalysisResources.TargetDetectionWizardDesc, "", true, false, ""));

            this.Add(new TaggedGalleryItem<string>("AD_WZ_PANE",
                SpectralAnalysisResources.AnomalyDetectionWizardTitle, "ImageAnomalyDetection32",
                SpectralAnalysisResources.AnomalyDetectionWizardDesc, "", true, false, ""));

        }

        protected override async void OnClick(GalleryItem item)
        {
            // OnClick only awaits LaunchToolAsync, which is internal and can also be called
            // outside a click.
            await LaunchToolAsync(item);
        }

        internal async Task LaunchToolAsync(GalleryItem item)
        {
            TaggedGalleryItem<string> taggedItem = item as TaggedGalleryItem<string>;
            if (taggedItem == null)
                return;

            // An item that is not tagged returns above, and an unknown tag matches no case, so
            // neither does anything.
            switch (taggedItem.Tag)
            {
                case "SpecViewer_Pane":
                    DataSourcesRasterModule.ShowNewSpectralViewer();
                    break;
                case "SpecLibBrowse_Pane":
                    DataSourcesRasterModule.ShowSpectralLibraryBrowseDockPane();
                    break;
                // The viewer and library browser calls are synchronous, while the two wizard
                // launches are awaited.
                case "AD_WZ_PANE":
                    await DataSourcesRasterModule.LaunchAnomalyDetectionWizardAsync();
                    break;
                case "TD_WZ_PANE":
                    await DataSourcesRasterModule.LaunchTargetDetectionWizardAsync();
                    break;
            }
        }

    }
}
