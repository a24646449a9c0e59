using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Properties;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Button to open sharing pane from the sharing ribbon.
	/// </summary>
	internal class ShowSelectionWebToolPane : Button
	{
		public ShowSelectionWebToolPane()
		{
		}

		#region Protected Members

		/// <summary>
		/// Called when the <see cref="T:ArcGIS.Desktop.Framework.Contracts.Button" /> is clicked.
		/// </summary>
		protected override async void OnClick()
		{
			await ApplyAsync();
		}

		#endregion Protected Members

		public async Task ApplyAsync()
		{
			// The value false selects the web tool error messages instead of the service ones.
			var selected = GetPublishableMultiSelectFromHistory(false);
			if (!selected.Any())
			{
				return;
			}

			// The first valid item is the primary source, and the rest are passed as additional
			// tools.
			await GPSharingHelper.LaunchPaneAsync(
				SharingType.eSharingWizardWebTool,
				selected.First(),
				"",
				"",
				"",
				null,
				selected.Skip(1));
		}

		// Converts the history selection into a list of item objects. If some of the history items are invalid files, the user can choose to ignore those wrong files
		// and only include the valid ones. Else, we cancel the opening of the sharing pane because we must have >=1 valid file to publish.
		// This function prompts the user if only some of the files are incompatible.
		// If the user confirms the prompt, then the sharing dialog opens with only the valid files.
		public static IEnumerable<Item> GetPublishableMultiSelectFromHistory(bool isGPService)
		{
			var selected = GPSharingHelper.GetMultiSelectedFromHistory();
			if (selected.Length == 0)
			{
				return Array.Empty<Item>();
			}

			// This message is passed by ref and can be replaced with the specific reason an item
			// cannot be published.
			string errorMsg = isGPService ? Resources.GPInvalidHistoryItem : Resources.GPWebToolSharingNotSupported;
			if (selected.Length == 1)
			{
				// Only 1 item selected
				if (GPSharingHelper.ItemCanPublish(selected[0] as Internal.Core.History.IHistoryItem, ref errorMsg))
					return selected;
				// A single invalid item gets its own error and no prompt to continue.
				DialogManager.ShowMessageBox(errorMsg, Resources.GPWebToolSharingNotSupportedTitle, MessageBoxButton.OK, MessageBoxImage.Error);
				return Array.Empty<Item>();
			}
			var validsel = new List<Item>();
			bool invalids = false;
			var invaliditems = new Dictionary<string, List<string>>();

			foreach (var s in selected)
			{
				// The message is reset for each item, because the previous call may have
				// overwritten it.
				errorMsg = isGPService ? Resources.GPInvalidHistoryItem : Resources.GPWebToolSharingNotSupported;
				if (GPSharingHelper.ItemCanPublish(s as Internal.Core.History.IHistoryItem, ref errorMsg))
					validsel.Add(s);
				else
				{
					invalids = true;
					// Items with no title or no reason are still counted as invalid but are left
					// out of the listing.
					if (!string.IsNullOrEmpty(s.Title) && !string.IsNullOrEmpty(errorMsg))
					{
						if (invaliditems.TryGetValue(errorMsg, out var titles))
							titles.Add(s.Title);
						else
							invaliditems.Add(errorMsg, new List<string> { s.Title });
					}
				}
			}

			errorMsg = "";
			// Items are grouped by reason, for example "A, B: reason", one line per distinct
			// reason.
			foreach (var (messageText, titlesOfInvalidItems) in invaliditems)
				errorMsg += String.Join(", ", titlesOfInvalidItems) + ": " + messageText + "\n";
			if (!string.IsNullOrEmpty(errorMsg))
				errorMsg += "\n";
			// This tail says whether invalid items will be dropped or that nothing can be
			// published.
			errorMsg += validsel.Count > 0 ? Resources.InvalidItemsWillBeRemoved : Resources.GPInvalidHistoryItem;


			if (validsel.Count == 0)
			{
				DialogManager.ShowMessageBox(errorMsg, Resources.GPWebToolSharingNotSupportedTitle, MessageBoxButton.OK, MessageBoxImage.Error);
				return Array.Empty<Item>();
			}

			// Here there is at least one valid item; the user must press OK to continue without
			// the invalid ones.
			if (invalids && DialogManager.ShowMessageBox(errorMsg, Resources.GPWebToolSharingNotSupportedTitle, MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
				return Array.Empty<Item>();

			return validsel;

		}
	}
}
