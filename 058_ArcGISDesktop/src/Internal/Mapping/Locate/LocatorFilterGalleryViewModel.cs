/*
 * Gallery that lets the user choose the filter text for the active feature locate pane. The
 * constructor seeds the pane's filter with the locate-settings caption. Each time the drop-down
 * opens, the list is rebuilt from three captions and the item matching the pane's stored filter
 * text is selected. A click stores the clicked caption back for the pane.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
	internal class LocatorFilterGalleryViewModel : Gallery
	{
		#region internal constructor

		internal LocatorFilterGalleryViewModel() 
		{
			var guid = LocateDockPaneViewModel.GetActivePaneGUID(MapFindResultType.Feature);
			var firstItem = MapFindRes.FilterLocateSettingsCaption;
			LocateDockPaneViewModel.SetFilterText(guid, firstItem);
			// FirstOrDefault yields null when no item text matches, which leaves nothing selected.
			SelectedItem = ItemCollection.OfType<GalleryItem>().FirstOrDefault(p => p.Text.Equals(firstItem));
		}

		#endregion

		protected override void OnDropDownOpened()
		{
			try
			{
				base.OnDropDownOpened();
				// Items are cleared and re-added on every open, so the list never accumulates
				// duplicates. A null or empty pane GUID leaves the list empty.
				Clear();

				var guid = LocateDockPaneViewModel.GetActivePaneGUID(MapFindResultType.Feature);
				if (string.IsNullOrEmpty(guid))
				  return;

				Add(new GalleryItem(MapFindRes.FilterLocateSettingsCaption, tooltip: MapFindRes.FilterLocateSettingsTooltip,
				  groupName: ""));

				Add(new GalleryItem(MapFindRes.FilterLayerSearchEqualsCaption, tooltip: MapFindRes.FilterLayerSearchEqualsTooltip,
				  groupName: ""));

				Add(new GalleryItem(MapFindRes.FilterLayerSearchContainsCaption, tooltip: MapFindRes.FilterLayerSearchContainsTooltip,
				  groupName: ""));

				var filter = LocateDockPaneViewModel.GetFilterText(guid);
				SelectedItem = ItemCollection.OfType<GalleryItem>().FirstOrDefault(p => p.Text.Equals(filter));
			}
			catch (Exception e)
			{
				// The exception is not rethrown: the gallery is flagged as failed and given a
				// message, and the exception text goes only to the trace output.
				HasFailedToLoadItems = true;
				LoadingMessage = MapFindRes.FilterLoadingFailureMsg;
				System.Diagnostics.Trace.WriteLine("--- LocatorFilterGalleryViewModel : begin ---");
				System.Diagnostics.Trace.WriteLine(e.Message);
				System.Diagnostics.Trace.WriteLine("--- LocatorFilterGalleryViewModel : end ---");
			}
		}

		protected override void OnClick(GalleryItem item)
		{
			if (item == null) return;

			var guid = LocateDockPaneViewModel.GetActivePaneGUID(MapFindResultType.Feature);
			// Writes only when the text differs, so clicking the item that is already selected
			// changes nothing.
			if (LocateDockPaneViewModel.GetFilterText(guid) != item.Text)
			{
				LocateDockPaneViewModel.SetFilterText(guid, item.Text);
			}
		}
	}
}
