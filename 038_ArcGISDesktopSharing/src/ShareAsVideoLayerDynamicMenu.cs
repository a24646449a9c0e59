/*
 * Context menu that offers the share video layer button for a single selected standalone video. A
 * source that begins with http: or https:, compared case-insensitively, gets no entry. Any other
 * source gets the button, preceded by a separator.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShareAsVideoLayerDynamicMenu : DynamicMenu
    {
        public ShareAsVideoLayerDynamicMenu() : base() { }
        protected override void OnPopup()
        {
            if (FrameworkApplication.Panes.ActivePane == null)
                return;

            if (SharingModule.MappingInternal?.ActiveMapView == null)
                return;

            // Selecting zero or several videos leaves the menu empty.
            if (SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneVideos.Count == 1)
            {
                var source = SharingModule.MappingInternal.ActiveTOC.SelectedStandaloneVideos[0].Source;

                if (!(source.StartsWith("http:", StringComparison.InvariantCultureIgnoreCase) ||
                    source.StartsWith("https:", StringComparison.InvariantCultureIgnoreCase)))
                {
                    AddSeparator();
                    AddReference("esri_sharing_SharingVideoLayerCXMUBtn");
                }
            }
        }
    }
}
