/*
 * Represents a locator file as a catalog project item. The constructors mark the item info as a
 * non-container of type locator_file, and GetInfo turns it into a LocatorsConnection entry. Rename
 * must run on the worker thread, so RenameAsync queues it through QueuedTask.Run. Rename runs the
 * management.Rename geoprocessing tool on the file, then Transform reads the new path back to
 * update Name and Path. OnFolderRename sets m_searchByNewPath only while a project-item refresh
 * runs, which makes Rename look up map locators by the new path instead of the old one.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Lists the four type IDs this attribute applies to, including locator_file, which both
  /// constructors write into the item info.
  /// </summary>
  [ProjectCanRename("locator_general", "locator_general_composite", "locator_eagle", "locator_file")]
  public sealed class LocatorFileItem : ProjectItemInfoCrawl, IProjectItemEdit, IProjectItemRename, IProjectItemSelected
	{
		/// <summary>
		/// Both constructors pass their input through a static UpdateItemInfo, because the value
		/// must be set up before the base constructor receives it.
		/// </summary>
		public LocatorFileItem(ItemInfoValue iiv)
			: base(UpdateItemInfo(iiv))
		{
		}

		internal LocatorFileItem(String path)
			: base(UpdateItemInfo(path))
		{ }

		private static ItemInfoValue UpdateItemInfo(ItemInfoValue iiv)
		{
			// isContainer is stored as a string, so false.ToString() gives "False".
			iiv.isContainer = false.ToString();
			iiv.typeID = "locator_file";

			return iiv;
		}

		/// <summary>
		/// Builds item info from a bare path, taking the last path segment as the name; for
		/// example, C:\Data\Streets.loc gives Streets.loc.
		/// </summary>
		private static ItemInfoValue UpdateItemInfo(String path)
		{
			ItemInfoValue iiv = new ItemInfoValue() {
				catalogPath = path,
				name = System.IO.Path.GetFileName(path),
				isContainer = false.ToString(),
				typeID = "locator_file"
			};

			return iiv;
		}

		public void SetType(String type)
		{
			base.Type = type;
		}

		public void SetDefault(bool isDefault)
		{
			base.IsDefault = isDefault;
		}

		public void SetInvalid(bool isInvalid)
		{
			base.IsInvalid = isInvalid;
		}

		public void SetSourceUri(String uri)
		{
		}

		public void SetSourceModifiedTime(ArcGIS.Core.CIM.TimeInstant time)
		{
		}

		public override ProjectItemInfo GetInfo()
		{
			ProjectItemInfo info = new ProjectItemInfo() {
				Path = this.Path,
			};

			// Only a trailing .loc is removed: Streets.loc becomes Streets, while a name without
			// that suffix is kept whole.
			String locatorFileName = (this.Name.EndsWith(".loc")) ? this.Name.Substring(0, this.Name.Length - 4) : this.Name;

			info.Name = locatorFileName;
			info.Type = "LocatorsConnection";

			String uri = string.Empty;

			return info;
		}

		/// <summary>
		/// Returns an empty string when either argument is empty or the old path's folder does not
		/// exist. Otherwise it joins that folder with the new name, so C:\Data\A.loc and B.loc give
		/// C:\Data\B.loc.
		/// </summary>
		string GetNewPath(string oldPath, string newName)
		{
			string result = string.Empty;

			if (string.IsNullOrEmpty(oldPath))
			{
				return result;
			}

			if (string.IsNullOrEmpty(newName))
			{
				return result;
			}

			string directory = System.IO.Path.GetDirectoryName(oldPath);
			if (Directory.Exists(directory))
			{
				result = System.IO.Path.Combine(directory, newName);
			}

			return result;
		}

		/// <summary>
		/// Called after the rename tool succeeds. It changes the name, title and both paths only if
		/// a file already exists at the new path; otherwise the current item info is returned as it
		/// is.
		/// </summary>
		private ItemInfoValue Transform(string newName)
		{
			if (string.IsNullOrEmpty(ItemInfoValue.catalogPath))
			{
				return ItemInfoValue;
			}

			if (string.IsNullOrEmpty(newName))
			{
				return ItemInfoValue;
			}

			//Update everything
			ItemInfoValue iivRenaming = ItemInfoValue;
			string newCatalogPath = GetNewPath(iivRenaming.catalogPath, newName);
			if (File.Exists(newCatalogPath))
			{
				string directory = System.IO.Path.GetDirectoryName(iivRenaming.catalogPath);
				if (Directory.Exists(directory))
				{
					iivRenaming.name = newName;
					iivRenaming.title = iivRenaming.name;
					iivRenaming.catalogPath = System.IO.Path.Combine(directory, newName);
					iivRenaming.physicalPath = iivRenaming.catalogPath;
				}
			}
			return iivRenaming;
		}

		/// <summary>
		/// Builds the renamed info by replacing the old name's text inside both paths. A blank or
		/// whitespace-only name returns the info unchanged.
		/// </summary>
		public ItemInfoValue PreviewRename(string newName)
		{
			ItemInfoValue iiv = this.ItemInfoValue;
			if (string.IsNullOrWhiteSpace(newName))
			{
				return iiv;
			}
			var oldName = iiv.name;
			iiv.name = newName;
			iiv.catalogPath = iiv.catalogPath.Replace(oldName, newName);
			iiv.physicalPath = iiv.physicalPath.Replace(oldName, newName);
			return iiv;
		}

		/// <summary>
		/// Only the name and title change here. The paths are left as they are, and an empty name
		/// is not filtered out.
		/// </summary>
		public Task<ItemInfoValue> PreviewRenameAsync(string newName)
		{
			ItemInfoValue iiv = this.ItemInfoValue;
			iiv.name = newName;
			iiv.title = iiv.name;

			return Task.FromResult(iiv);
		}

		private bool m_searchByNewPath;
		/// <summary>
		/// Acts only when the renamed folder path equals this item's catalog path, ignoring case.
		/// The flag stays true just for the duration of the refresh.
		/// </summary>
		protected internal override void OnFolderRename(string oldValue, string newValue)
		{
			if (oldValue.Equals(ItemInfoValue.catalogPath, System.StringComparison.InvariantCultureIgnoreCase))
			{
				m_searchByNewPath = true;
				CatalogFindManager.RefreshProjectItem(this, newValue, true);
				m_searchByNewPath = false;
			}
		}

		public void Rename(string newName)
		{
			// Throws unless the call is on the expected thread; RenameAsync meets this by running
			// the call inside QueuedTask.Run.
			Interop.ThrowOnWrongThread();
			string stage = string.Empty;
			try
			{
				ItemInfoValue iiv = ItemInfoValue;
				string oldPath = iiv.catalogPath;

				iiv.name = newName;

				//Perform raw rename
				ItemInfoValue renamedValue = PreviewRename(newName);

				string existingPath = oldPath;
				// While a folder-rename refresh is in progress, the locator lookup uses the path
				// under the renamed item's folder rather than the old path.
				if (m_searchByNewPath)
				{
					existingPath = GetNewPath(renamedValue.catalogPath, newName);
				}

				//Is this Locator connected to a map?
				Project project = Project.Current;
				bool hasLocators = false;
				// Map locators are checked only when a project is open and a LocatorsConnection
				// container exists. A case-insensitive path match makes the tool add its outputs
				// to the map.
				if ((project != null) && ItemCacheFactory.Current.ExistsProjectItemContainer("LocatorsConnection"))
				{
					var locators = project.GetLocators();
					foreach (var locator in locators)
					{
						if (string.Compare(locator.Path, existingPath, true) == 0)
						{
							hasLocators = true;
							break;
						}
					}
				}

				//Rename this file
				stage = "Rename";
				// The tool takes the old and new full catalog paths as its two arguments.
				var tool =  ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.ExecuteToolAsync("management.Rename", new string[] { oldPath, renamedValue.catalogPath }, null, System.Threading.CancellationToken.None, null, (hasLocators ? ArcGIS.Desktop.Core.Geoprocessing.GPExecuteToolFlags.AddOutputsToMap : ArcGIS.Desktop.Core.Geoprocessing.GPExecuteToolFlags.None));
				// there is no calling context for this async/await so use Wait.
				tool.Wait();
				var result = tool.Result;

				// A failed result or any positive error code counts as failure.
				if (result.IsFailed || result.ErrorCode > 0)
				{
					throw new Exception("RenameAsync ERROR; ");
				}

				//Always use the renamed item value not the raw one
				ItemInfoValue value = Transform(newName);
				this.Name = value.name;
				this.Path = value.catalogPath;
			}
			catch (Exception ex)
			{
				// Only the failed-tool exception is rethrown, matched by its exact message, so the
				// two strings must stay identical. Any other failure shows its message.
				if (ex.Message == "RenameAsync ERROR; ")
				{
					throw;
				}
				// Errors other than the tool failure end here: the message is shown and not
				// rethrown, so the caller returns normally.
				ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ex.Message, string.Empty, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
			}
    }

    public async Task RenameAsync(string newName)
    {
      await QueuedTask.Run(() => {
        (this as IProjectItemRename).Rename(newName);
      });
    }

    #region Public properties

    #region Implementation of IProjectItemRename
    /// <summary>
    /// Whether this item is allowed to be renamed
    /// </summary>
    public bool CanRename
    {
      get
      {
        return true;
      }
    }
    #endregion

    #endregion

    #region IProjectItemSelected Members

    void IProjectItemSelected.Selected()
    {
      this.Update(true);
    }

    void IProjectItemSelected.Unselected()
    {
    }

    #endregion IProjectItemSelected Members

    internal void Update(bool isSelected)
    {
    }

  }
}
