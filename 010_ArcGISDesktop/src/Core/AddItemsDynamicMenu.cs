namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// The "add" entries for the selected catalog item, or for the project when nothing is
	/// selected: the connections that can be added to the project's server, cloud storage and BIM
	/// cloud containers. It uses the same selection fallback as the "new" and "import" menus.
	/// </summary>
	internal class AddItemsDynamicMenu : BaseDynamicMenu
	{
		protected internal override void OnPopup()
		{
			switch (GetItemTypeID())
			{
				case "project_browse_place_project":
					AddServerConnections();
					this.AddSeparator();
					this.AddReference("esri_projectItemAddNewACSConnection");
					this.AddReference("esri_projectItemAddNewBIMConnection");
					return;
				case "ServerConnection":
					AddServerConnections();
					return;
				case "CloudStorageConnections":
					this.AddReference("esri_projectItemAddNewACSConnection");
					return;
				case "BimCloudContainer":
					this.AddReference("esri_projectItemAddNewBIMConnection");
					return;
			}
		}

		protected internal override void OnUpdate()
		{
			bool enabled = this.IsContextCorrect();
			if (enabled)
			{
				switch (GetItemTypeID())
				{
					case "project_browse_place_project":
					case "ServerConnection":
					case "CloudStorageConnections":
					case "BimCloudContainer":
						break;
					default:
						enabled = false;
						break;
				}
			}
			this.Enabled = enabled;
		}

		private void AddServerConnections()
		{
			this.AddReference("esri_projectItemAddAGSConnection");
			this.AddReference("esri_projectItemAddWCSConnection");
			this.AddReference("esri_projectItemAddWFSConnection");
			this.AddReference("esri_projectItemAddOGCAPIConnection");
			this.AddReference("esri_projectItemAddWMSConnection");
			this.AddReference("esri_projectItemAddWMTSConnection");
		}

		/// <summary>
		/// The type of the selected item, else of the project pane's root; null when there is
		/// neither.
		/// </summary>
		private string GetItemTypeID()
		{
			ItemBaseVM selectedItem = CoreModule.Current.GetSelectedItem(true, true) ?? GetCurrentRootProjectDockPaneVM();
			return selectedItem?.ItemTypeID;
		}
	}
}
