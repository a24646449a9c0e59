using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using ArcGIS.Desktop.Internal.Core.Sharing;
using static ArcGIS.Desktop.Sharing.GPSharingHelper;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Offers "new" or "overwrite" web tool for the history entry that the context menu was opened on.
    /// </summary>
    class webtoolChoiceMenu : DynamicMenu
    {

        protected override void OnPopup()
        {
            base.OnPopup();

            var del = new webToolChoiceDelegate(this.webToolClick);
            // The context menu's item and the sharing type are passed as the delegate arguments, so the click
            // handler receives them in this order.
            Add(Properties.Resources.NewWebToolCaption, "GeoprocessingToolbox16", false, true, false, del, new object[] { ArcGIS.Desktop.Framework.FrameworkApplication.ContextMenuDataContext, SharingType.GPWebTool });
            Add(Properties.Resources.OverwriteWebToolCaption, "GeoprocessingToolbox16", false, true, false, del, new object[] { ArcGIS.Desktop.Framework.FrameworkApplication.ContextMenuDataContext, SharingType.OverwriteWebTool });
        }


        
        public delegate void webToolChoiceDelegate(object arg, SharingType type);
        /// <summary>
        /// async void because it is a menu callback; an exception here is not observed by any
        /// caller.
        /// </summary>
        private async void webToolClick(object arg, SharingType type)
        {
            var projContainer = ArcGIS.Desktop.Internal.Core.ItemCacheFactory.Current.GetProjectItemContainer("GPHistory");
            // arg is the history entry's path, used as the container key; an unknown key gives
            // whatever the indexer returns for a miss.
            var historyItem = projContainer[arg.ToString()];
            await LaunchPaneAsync(type, historyItem);
        }
    }
}
