/*
 * Runs a gallery with a single SAR feature detection wizard entry and turns it on or off based on
 * the selected raster layer's processing history. The constructor subscribes to selection changes
 * and runs the handler once to set the initial state, and the finalizer unsubscribes. The handler
 * serializes the layer's data connection on a QueuedTask, then queries its data source info
 * asynchronously. A version counter discards results from selections that have since been
 * superseded. Opening the drop-down rebuilds the entry, and clicking it launches the wizard.
 */
using ArcGIS.Core.CIM;

using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

using System;
using System.Linq;

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping;


using MappingModule = ArcGIS.Desktop.Mapping.MappingModule;
using MapMember = ArcGIS.Desktop.Mapping.MapMember;

namespace ArcGIS.Desktop.DataSourcesRaster.SAR
{
    internal class ToolsGalleryViewModel : Gallery
    {
        /// <summary>
        /// Incremented on each selection event; only the handler whose version still matches after
        /// its awaits may set Enabled.
        /// </summary>
        private int _selectionVersion;

        public ToolsGalleryViewModel()
        {
            TOCSelectionChangedEvent.Subscribe(onTOCSelectionChanged, false);
            // Called with null arguments, which the handler never reads, so the enabled state is
            // correct before the first selection event.
            onTOCSelectionChanged(null);
        }
        ~ToolsGalleryViewModel()
        {
            TOCSelectionChangedEvent.Unsubscribe(onTOCSelectionChanged);
        }

        #region Gallery override
        protected override void OnDropDownOpened()
        {
            base.OnDropDownOpened();
            InitAsync();
        }
        internal void InitAsync()
        {
            try
            {
                // With more than one layer selected, the gallery is disabled and returns before
                // Clear, so existing items stay in place.
                if (MappingModule.ActiveTOC.SelectedLayers.Count() > 1)
                {
                    Enabled = false;
                    return;
                }
                // Resetting the selection before Clear keeps the rebuilt gallery from showing a
                // highlighted item.
                SelectedIndex = -1;
                Clear();
                Add(new GalleryItem(SARResources.FeatureDetection, "FeatureDetectionWizard32", SARResources.SARFeatureDetectionTip, ""));
            }
            catch (Exception exc)
            {
                DataSourcesRasterUtils.ProcessException("ToolsGalleryViewModel", "InitAsync", exc);
            }
        }
        protected override void OnClick(GalleryItem item)
        {
            // Items are matched by caption. SelectedItem is set back to null afterwards so the
            // gallery shows no selection after a click.
            if (item.Caption == SARResources.FeatureDetection)
                DataSourcesRasterModule.LaunchSARFeatureDetectionWizard();
            SelectedItem = null;
        }
        #endregion

        /// <summary>
        /// Because this is async void, exceptions cannot reach a caller; the catch below is what
        /// handles them.
        /// </summary>
        private async void onTOCSelectionChanged(MapViewEventArgs args)
        {
            // Example: event A takes version 1 and event B takes version 2. If A's awaits finish
            // after B starts, A sees 1 ≠ 2 and returns without touching Enabled.
            int version = ++_selectionVersion;
            var layer = MappingModule.MapTOC_MostRecentlySelectedRasterLayer as BasicRasterLayer;
            // No raster layer means the gallery is disabled at once. Any older handler still
            // awaiting will fail its version check.
            if (layer == null)
            {
                Enabled = false;
                return;
            }
            try
            {
                // Reading the data connection is done inside QueuedTask.Run, and the serialized
                // connection is what the data source query takes.
                var layerSB = await QueuedTask.Run(() => { return XmlUtil.SerializeCartoXObject(((MapMember)layer).GetDataConnection()); });
                var dataInfoProps = await DataSourcesRasterModule.QueryAllDataSourceInfoAsync(layerSB, null, Progressor.None);
                if (version != _selectionVersion)
                    return;

                var rasterMetadaProp = dataInfoProps.GetValue("RasterMetadata");

                // the purpose here is to find out if we're unprocessed, apart from an ApplyOrbitCorrection step
                var rasterHistoryProps = dataInfoProps.GetValue("ProcessingHistory") as INativePropertySet;
                // No processing history at all is treated as unprocessed data, so the wizard is
                // enabled.
                if (rasterHistoryProps is null)
                {
                    Enabled = true;
                    return;
                }

                // Examples: a single "ApplyOrbitCorrection" entry stays enabled; a single other
                // entry, or any two entries, disables the wizard.
                if (rasterHistoryProps.Count() > 1 || (rasterHistoryProps.Count() == 1 && !rasterHistoryProps.ContainsKey("ApplyOrbitCorrection")))
                {
                    Enabled = false;
                    return;
                }

                Enabled = true;
            }
            catch (Exception exc)
            {
                // Errors are reported here and Enabled is left at whatever value it had before.
                DataSourcesRasterUtils.ProcessException("ToolsGalleryViewModel", "onTOCSelectionChanged", exc);
            }
        }
    }
}
