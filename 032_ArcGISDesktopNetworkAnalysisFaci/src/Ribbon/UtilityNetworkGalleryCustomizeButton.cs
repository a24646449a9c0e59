/*
 * Opens the gallery customization dialog for the ribbon tools gallery, captioned for the trace
 * network when that tab is active and for the utility network otherwise. Text searched in the
 * dialog goes to the customized geoprocessing commands component, and each match becomes a gallery
 * item of type other that holds the tool path and a shortened tooltip.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Models;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Ribbon
{
	internal class UtilityNetworkGalleryCustomizeButton : Button
	{
		protected override void OnClick()
		{
			var pres = Properties.Resources.UNGalleryCaption;
			if (FrameworkApplication.ActiveTab == "esri_networkanalysis_trace_network_Tab")
				pres = Properties.Resources.TNGalleryCaption;

			var dialog = new GalleryCustomizationDialog("esri_networkanalysis_utility_ToolsGallery", pres, true);

			dialog.SearchGalleryItem += async (s, e) =>
			{
				var window = s as GalleryCustomizationDialog;
				var input = e.OriginalSource;

				// find geoprocessing customize component element
				var componentElement = Categories.GetComponentElements("esri_customizedCommandsCategory")
					.SingleOrDefault(it => it.ID == "esri_customized_GPCommands");
				// Suggestions are set only when the created component implements
				// ICustomizationComponent; otherwise SearchSuggestionSource is left unchanged.
				if (componentElement.CreateComponent() is ICustomizationComponent component)
				{
					var dialogGalleryCustomize = window;
					var toolbox = await component.GetCommandsList(input.ToString());
					var items = new ObservableCollection<IGalleryItem>();
					foreach (var galleryItem in toolbox.Select(it =>
					{
						var filename = it.Args.Attribute("toolPath").Value;
						return new NetworkGalleryItem(it.Caption, filename, esriUtilityNetworkToolType.esriUNTTOther,
							it.LargeImagePath, TrimDescription(it.Tooltip));
					}))
					{
						items.Add(galleryItem);
					}

					dialogGalleryCustomize.SearchSuggestionSource = items;
				}
				return;
			};

			dialog.ShowDialog();
		}

		private static string TrimDescription(string desc)
		{
			// Keeps only the first paragraph, so "Runs a trace.\n\nDetails" becomes "Runs a
			// trace."; text with no blank line is returned whole.
			var index = desc.IndexOf("\n\n");
			return index >= 0 ? desc.Substring(0, index) : desc;
		}
	}
}
