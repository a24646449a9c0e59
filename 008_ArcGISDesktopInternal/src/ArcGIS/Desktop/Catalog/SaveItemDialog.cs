using System;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog;
using System.IO;
using Properties = ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Catalog
{
	/// <summary>
	/// Represents a dialog box that lets the user choose a location and a name
	/// to save an item to.
	/// </summary>
	public sealed class SaveItemDialog : ItemDialog
	{
		/// <summary>
		/// Gets the resulting file path from the dialog box.
		/// </summary>
		public string FilePath { get; private set; }

		/// <summary>
		/// Gets or sets the default file extension.
		/// </summary>
		public string DefaultExt { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the dialog box prompts the user for
		/// permission to save to a file that already exists. 
		/// When true, the user is prompted and file is saved only if the user gives permission. 
		/// The default value is true.
		/// </summary>
		public bool OverwritePrompt { get; set; }

		/// <summary>
		/// Initializes a new instance of the SaveItemDialog class
		/// </summary>
		public SaveItemDialog()
		{
			// Same filter id that ShowDialog restores when Filter is empty.
			Filter = "esri_browseDialogFilters_gp_all";
			Title = Properties.Resources.BrowseDialog_Save;
			// Prompting is on by default; callers must clear it to overwrite silently.
			OverwritePrompt = true;
		}

		/// <summary>
		/// Prompts the user to save a file
		/// </summary>
		/// <returns>true if the user selects a file, false otherwise.</returns>
		public override bool? ShowDialog()
		{
			if (String.IsNullOrEmpty(Title))
				Title = Properties.Resources.BrowseDialog_Save;

			//
			//set up a new browse environment and show the dialog
			//
			BrowseEnvironment env = null;

			// check custom fliters
			if (BrowseFilter != null)
				env = new BrowseEnvironment(BrowseFilter);
			else
			{
				if (String.IsNullOrEmpty(Filter))
					Filter = "esri_browseDialogFilters_gp_all";

				env = new BrowseEnvironment(Filter);
			}
			// Save mode and single selection are forced whatever the caller set.
			env.IsSaveMode = true;
			env.Title = Title;
			env.InitialLocation = InitialLocation;
			env.AlwaysUseInitialLocation = AlwaysUseInitialLocation;
			env.IsMultipleSelect = false;
			env.SaveLocation = true;
			env.FileExtension = DefaultExt;
			env.OverwritePrompt = OverwritePrompt;

			// BrowseEnvironment needs filter to start with "."
			if (!string.IsNullOrEmpty(env.FileExtension) && !env.FileExtension.StartsWith("."))
				env.FileExtension = "." + env.FileExtension;

			// Only true counts as success; false or null returns false and leaves FilePath as it
			// was.
			bool? result = BrowseDialog.ShowDialog(env);
			if (result.HasValue && result.Value)
			{
				// check the selected destination
				Item selectedLocation = env.SelectedParent;
				// Without a chosen parent there is nowhere to save, so this reports failure even
				// though the user confirmed.
				if (selectedLocation == null)
					return false;

				string saveLocation = "";
				// Online places and portal folders or groups get a slash-separated name instead of
				// a file-system path.
				if (selectedLocation.TypeID == "esri_browsePlaces_Online" || selectedLocation.TypeID == "esri_browsePlaces_Online_UserContent" ||
					selectedLocation.TypeID == "esri_browsePlaces_Online_UserGroups" || selectedLocation.TypeID == "esri_browsePlaces_Online_LivingAtlas" ||
					selectedLocation.TypeID == "esri_browsePlaces_Online_FeaturedItems" || selectedLocation is OnlineFolder || selectedLocation is OnlineGroup)
				{
					// Only a named portal folder adds a prefix, giving e.g. "Maps/roads.lyrx" for
					// folder "Maps", text "roads" and DefaultExt "lyrx".
					if (selectedLocation.ItemInfoValue.typeID == "portal_folder" && !String.IsNullOrEmpty(selectedLocation.ItemInfoValue.name))
					{
						saveLocation += selectedLocation.ItemInfoValue.name;
						saveLocation += "/";
					}
					// ChangeExtension replaces any extension the user typed; with a null
					// DefaultExt it removes the extension.
					saveLocation += System.IO.Path.ChangeExtension(env.SelectedText, this.DefaultExt);
				}
				else
				{
					// Falls back to InitialLocation when the chosen parent has no path.
					string location = String.IsNullOrEmpty(selectedLocation?.Path) ? InitialLocation : selectedLocation.Path;
					try
					{
						// If Combine throws, this reports failure and leaves FilePath as it was.
						saveLocation = System.IO.Path.Combine(location, System.IO.Path.ChangeExtension(env.SelectedText, this.DefaultExt));
					}
					catch { return false; }
				}
				FilePath = saveLocation;
				return true;
			}
			return false;
		}

		private bool OutputFileExists(string styleFileName)
		{
			bool fileExists = false;
			return fileExists;
		}
	}
}
