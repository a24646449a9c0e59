using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using Properties = ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Catalog
{
	/// <summary>
	/// Represents a dialog box that lets the user browse for and select one or more catalog items.
	/// </summary>
	public sealed class OpenItemDialog : ItemDialog
	{
		/// <summary>
		/// Selections are only ever appended, never cleared, so a second ShowDialog on the same
		/// instance keeps the earlier items ahead of the new ones.
		/// </summary>
		private List<Item> _items;

		/// <summary>
		/// Gets the open dialog box Items. 
		/// </summary>
		public IList<Item> Items
		{
			// Returns the live backing list, so changes made by the caller are seen by later
			// reads.
			get { return _items; }
		}

		/// <summary>
		/// Gets or sets a Boolean that indicates whether items can be selected together or not.
		/// The default value is false, indicating that only one item can be selected.
		/// </summary>
		public bool MultiSelect { get; set; }

		/// <summary>
		/// Initializes a new instance of the OpenItemDialog class.
		/// </summary>
		public OpenItemDialog()
		{
			_items = new List<Item>();
			// Same filter id that ShowDialog falls back to when Filter is emptied after
			// construction.
			Filter = "esri_browseDialogFilters_gp_all";
			Title = Properties.Resources.BrowseDialog_Open;
		}

		/// <summary>
		/// Prompts the user to open a file
		/// </summary>
		/// <returns>true if the user selects a file, false otherwise.</returns>
		public override bool? ShowDialog()
		{
			if (String.IsNullOrEmpty(Title))
				Title = Properties.Resources.BrowseDialog_Open;

			//
			//set up a new browse environment and show the dialog
			//
			BrowseEnvironment env = null;

			// check custom fliters
			if (BrowseFilter != null)
				env = new BrowseEnvironment(BrowseFilter);
			else
			{
				// A custom BrowseFilter wins; Filter is only consulted when BrowseFilter is null.
				if (String.IsNullOrEmpty(Filter))
					Filter = "esri_browseDialogFilters_gp_all";

				// Files_All is not passed as an id but turned into a file-browsing filter that
				// shows every extension.
				if (Filter.Equals(ItemFilters.Files_All))
				{
					ArcGIS.Desktop.Core.BrowseProjectFilter filesFilter = new ArcGIS.Desktop.Core.BrowseProjectFilter()
					{
						Name = "All files (*.*)",
						BrowsingFilesMode = true,
						FileExtension = "*.*",
						Includes = { "FolderConnection" },
						Excludes = { "esri_browsePlaces_Online" }
					};
					// Keeps the browse from descending into install directories.
					filesFilter.AddDontBrowseIntoFlag(ArcGIS.Desktop.Core.BrowseProjectFilter.FilterFlag.NoInstallDirectories);
					env = new BrowseEnvironment(filesFilter);
				}
				else
					env = new BrowseEnvironment(Filter);
			}
			env.Title = Title;
			env.InitialLocation = InitialLocation;
			env.AlwaysUseInitialLocation = AlwaysUseInitialLocation;
			env.IsMultipleSelect = this.MultiSelect;
			env.SaveLocation = true;
			// Only true counts as success; false or null (no result) both return false and leave
			// Items unchanged.
			bool? result = BrowseDialog.ShowDialog(env);
			if (result.HasValue && result.Value)
			{
				IEnumerable<Item> resultItems = env.SelectedItems;
				// Even if several items come back, single-select keeps just the first; an empty
				// selection adds nothing yet still returns true.
				if (!MultiSelect)
				{
					Item resultItem = resultItems.FirstOrDefault();
					if (resultItem != null)
						_items.Add(resultItem);
				}
				else
				{
					foreach (Item item in resultItems)
						_items.Add(item);
				}
				return true;
			}
			return false;
		}
	}
}
