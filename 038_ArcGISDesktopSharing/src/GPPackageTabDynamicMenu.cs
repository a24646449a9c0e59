/*
 * OnPopup lists the history entries that ItemCanPublish accepts, in reverse of the container's
 * order, and stores each entry's path at the same index as its menu item. OnClick uses the clicked
 * index to look that path up in the GPHistory container and opens the sharing pane for a
 * geoprocessing package on that entry.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Core.Sharing;
using static ArcGIS.Desktop.Sharing.GPSharingHelper;

namespace ArcGIS.Desktop.Sharing
{
    class GPPackageTabDynamicMenu : DynamicMenu
    {
		List<String> _listIndex_containerIndex;
		protected override void OnPopup()
		{
			// The list is rebuilt on every popup so its indexes stay aligned with the items just
			// added.
			_listIndex_containerIndex = new List<String>();
			var tmpsitems = GPSharingHelper.GetValidHistoryItems();
			foreach (var tmpractive in tmpsitems.Reverse()) {
				_listIndex_containerIndex.Add(tmpractive.Path);
				Add(tmpractive.Title, "", false, true, false);
			}
		}

		protected override async void OnClick(int index)
		{
			base.OnClick(index);
			var projContainer = ArcGIS.Desktop.Internal.Core.ItemCacheFactory.Current.GetProjectItemContainer("GPHistory");
			var historyItem = projContainer[_listIndex_containerIndex[index]];
			await LaunchPaneAsync(SharingType.GPPackage, historyItem);
		}

	}
}
