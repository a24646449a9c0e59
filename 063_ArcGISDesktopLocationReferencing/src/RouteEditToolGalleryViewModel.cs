/*
 * Lists five route editing tools in a ribbon gallery and opens the matching route view from
 * LocationReferencingModule when one is clicked. The constructor adds the items once, guarded by
 * IsInitialized, and OnClick maps each item's ToolName to a Show call.
 */
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
    /// <summary>
    /// ViewModel for the  for the RouteEditTool
    /// </summary>
    /// <remarks>
    /// Gallery group item:
    /// Give the group a name, icon and item from the MemberItems list
    /// </remarks>
    internal class RouteEditToolGalleryViewModel : Gallery
    {
        private bool _isInitialized;

        public RouteEditToolGalleryViewModel()
        {
            // A new instance starts with the flag false, so this block adds the five items exactly
            // once per instance.
            if (!IsInitialized)
            {
                // The second argument on each line equals a case string in OnClick, so changing
                // one means changing its case too.
                Add(new RouteEditToolGalleryItem("Create", "CreateRoute", "Create a new route", "CreateRoute32", true));
                Add(new RouteEditToolGalleryItem("Realign", "RealignRoute", "Realign a route", "RealignRoute32", true));
                Add(new RouteEditToolGalleryItem("Extend", "ExtendRoute", "Extend a route at the beginning or end", "ExtendRoute32", true));
                Add(new RouteEditToolGalleryItem("Retire", "RetireRoute", "Retire a portion of a route or an entire route", "RetireRoute32", true));
                Add(new RouteEditToolGalleryItem("Reassign", "ReassignRoute", "Reassign a portion of a route or an entire route to a new route", "ReassignRoute32", true));

                IsInitialized = true;
            }
        }

        public bool IsInitialized
        {
            get { return _isInitialized; }
            protected set { SetProperty(ref _isInitialized, value, () => IsInitialized); }
        }

        protected override void OnClick(object item)
        {
            var galleryItem = item as RouteEditToolGalleryItem;
            // Clicks on anything other than a RouteEditToolGalleryItem are ignored.
            if (galleryItem == null)
                return;

            // This runs before the switch, so the selection is cleared even when no case matches.
            this.SelectedIndex = -1;

            // A ToolName with no matching case opens nothing.
            switch (galleryItem.ToolName)
            {
                case "CreateRoute": LocationReferencingModule.ShowCreateRouteView(); break;
                case "RealignRoute": LocationReferencingModule.ShowRealignRouteView(); break;
                case "ExtendRoute": LocationReferencingModule.ShowExtendRouteView(); break;
                case "RetireRoute": LocationReferencingModule.ShowRetireRouteView(); break;
                case "ReassignRoute": LocationReferencingModule.ShowReassignRouteView(); break;
            }
        }
    }
}
