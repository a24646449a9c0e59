/*
 * Lists the history entries that ItemCanPublish accepts, in reverse container order, each as a
 * reference to the web tool choice menu, with that entry's path as its data context.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Sharing
{
	internal class GPPublishTabDynamicMenu : DynamicMenu
	{
		protected override void OnPopup()
		{
			var tmpsitems = GPSharingHelper.GetValidHistoryItems();
			foreach (var tmpractive in tmpsitems.Reverse())
			{
				AddReference("esri_sharing_SharingPublishWebToolChoice", tmpractive.Title, () => tmpractive.Path);
			}
		}
	}
}
