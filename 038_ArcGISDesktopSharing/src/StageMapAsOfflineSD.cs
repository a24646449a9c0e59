/*
 * Base button that opens the sharing pane for the SharingType given at construction. For the
 * standalone server type, it first picks the map to stage, preferring the first map selected in
 * the table of contents over the active view's map. Other types pass an empty string.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Threading.Tasks;
using System.Windows;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;


namespace ArcGIS.Desktop.Sharing
{
    internal class StageMapAsOfflineSD : Button
    {
        private SharingType _sharingType;
        /// <summary>
        /// Looked up by module ID in the constructor; it stays null if that module is not an
        /// IInternalCoreModule.
        /// </summary>
        private readonly IInternalCoreModule _coreModule = null;
        public StageMapAsOfflineSD(SharingType sharingType)
        {
            _sharingType = sharingType;
            if (_coreModule == null)
                _coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
        }
        public async Task ApplyAsync()
        {
            string itemIDorURL = string.Empty;
            if (_sharingType == SharingType.StageOfflineSDToStandaloneServer)
            {
                // When no map is selected and no map view is active, the empty string is passed,
                // as for the other types.
                if (SharingModule.MappingInternal.ActiveTOC?.SelectedMaps.Count > 0 && SharingModule.MappingInternal.ActiveTOC.SelectedMaps[0] != null)
                    itemIDorURL = SharingModule.MappingInternal.ActiveTOC.SelectedMaps[0].URI;
                else if (SharingModule.MappingInternal.ActiveMapView?.Map != null)
                    itemIDorURL = SharingModule.MappingInternal.ActiveMapView.Map.URI;
            }

            await SharingUtilities.OpenSharingPane(_sharingType, itemIDorURL);

        }
    }
}
