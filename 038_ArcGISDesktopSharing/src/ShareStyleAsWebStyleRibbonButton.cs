/*
 * A dynamic menu that lists the project's custom styles and opens the sharing pane for the one the
 * user picks. Each time the menu pops up, PopulateStyleitems rebuilds _listIndex_containerIndex
 * from the project's "Style" container. It sorts the styles by name, keeps only custom styles,
 * numbers them from zero in that order and adds one menu entry for each. OnClick receives a menu
 * position, and OpenSharingPaneAt uses it as a position in the same list, so the entries and the
 * list must be built in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Core.Sharing;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShareStyleAsWebStyleRibbonButton : DynamicMenu
    {
        /// <summary>
        /// Pairs each zero-based menu position with its style. The list is replaced on every popup
        /// and read by GetCustomStyles and OpenSharingPaneAt.
        /// </summary>
        private List<KeyValuePair<int, StyleProjectItem>> _listIndex_containerIndex;


        public ShareStyleAsWebStyleRibbonButton()
            : base()
        {
            _listIndex_containerIndex = new List<KeyValuePair<int, StyleProjectItem>>();
        }

        protected override void OnPopup()
        {
            PopulateStyleitems();
        }

        internal void PopulateStyleitems()
        {
            // A fresh list replaces the previous one. If the container is missing or empty, the
            // method returns with this list still empty.
            _listIndex_containerIndex = new List<KeyValuePair<int, StyleProjectItem>>();

            var container = ((IInternalProject)Project.Current).GetProjectItemContainer("Style") as StyleContainer;
            if (container == null || container.Count() < 1)
                return;

            //sort by Style name
            var items = container.OrderBy(s => s.Name);
            // Starts at -1 so the first custom style gets key 0. Non-custom styles use up no
            // number: styles A (custom), B (not custom) and C (custom) get keys 0 and 1.
            int index = -1;
            foreach (var style in items)
            {
                if (style.IsCustomStyle)
                {
                    index = index + 1;
                    _listIndex_containerIndex.Add(new KeyValuePair<int, StyleProjectItem>(index, style));
                }
            }
            
            bool userSignedIn = false;
            // The sign-in state is read once per popup and passed to every entry as its enabled
            // argument.
            if (FrameworkApplication.State.Contains("esri_core_isSignedIn"))
                userSignedIn = true;

            // add each custom style in the menu
            foreach (KeyValuePair<int, StyleProjectItem> kvp in _listIndex_containerIndex)
            {
                // Mobile styles get the mobile style icon, and all other styles get the style file
                // icon.
                Add(kvp.Value.Name, kvp.Value.IsMobileStyle ? "MobileStyle16" : "FilesStylXFile16", false, userSignedIn);
            }
        }

        internal List<KeyValuePair<int, StyleProjectItem>> GetCustomStyles()
        {
            // Returns the list object built by the last popup. A caller that keeps it still holds
            // the old list after the next popup replaces the field.
            return _listIndex_containerIndex;
        }

        /// <summary>
        /// The OnClick.
        /// </summary>
        protected override async void OnClick(int index)
        {
            base.OnClick(index);
            await OpenSharingPaneAt(index);
        }


        /// <summary>
        /// Opens the sharing pane for the custom style at the given menu index.
        /// </summary>
        internal async Task OpenSharingPaneAt(int index)
        {
            // ElementAt goes by list position rather than the stored key. The two agree because
            // keys are assigned in sequence. An index outside the list throws
            // ArgumentOutOfRangeException.
            StyleProjectItem style = _listIndex_containerIndex.ElementAt(index).Value;
            await SharingUtilities.OpenSharingPane(SharingType.SharingItem_WebUserGeon,
                style.Path);
        }
    }
}
