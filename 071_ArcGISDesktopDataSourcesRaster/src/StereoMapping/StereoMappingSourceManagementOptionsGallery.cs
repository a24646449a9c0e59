/*
 * Rebuilds a two-item ribbon gallery each time its drop-down opens, taking captions and tooltips
 * from registered set-source and clear-source commands. A click dispatches on the item's string
 * tag to the matching StereoMapper operation. The StereoMapper Can flags are read once per opening
 * and passed to each item.
 */
using System;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;


namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
	internal class StereoMappingSourceManagementOptionsGallery : Gallery
	{
		protected override void OnDropDownOpened()
		{
			base.OnDropDownOpened();
			// Clearing first keeps repeated openings from stacking duplicate items.
			base.Clear();
			var SetCmd = FrameworkApplication.GetPlugInWrapper(@"esri_datasourcesraster_stereoSetSourceButton", /* search deep = */ true);
			base.Add(new TaggedGalleryItem<string>("SET", SetCmd?.Caption, "StereoSourceAdd32", CleanTooltip(SetCmd?.Tooltip), "", StereoMapper.CanSetStereoMapSource, false, ""));

			var ClearCmd = FrameworkApplication.GetPlugInWrapper(@"esri_datasourcesraster_stereoClearSourceButton", /* search deep = */ true);
			base.Add(new TaggedGalleryItem<string>("CLR", ClearCmd?.Caption, "GenericDeleteBlack32", CleanTooltip(ClearCmd?.Tooltip), "", StereoMapper.CanClearStereoMapSource, false, ""));
		}

		protected override void OnClick(GalleryItem item)
		{
			var taggedItem = item as TaggedGalleryItem<string>;
			// Untagged or unrecognised items fall through with no action.
			switch (taggedItem?.Tag)
			{
				case "SET":
					StereoMapper.SetStereoMapSource();
					break;
				case "CLR":
					StereoMapper.ClearStereoMapSource();
					break;
			}
		}
		private string CleanTooltip(string tip)
		{
			if (string.IsNullOrWhiteSpace(tip)) return string.Empty;
			// "Set source\nDetails" becomes "Set source"; a newline at index 0 leaves the tip
			// unchanged.
			var idx = tip.IndexOf('\n');
			if (idx > 0)
			{
				return tip.Substring(0, idx);
			}
			return tip;
		}
	}
}
