/*
 * Represents a notebook file as a project item. Renaming first computes the target name and path
 * through the project. It then has the geoprocessing module save the notebook, moves the file on
 * disk, updates the item's name, path and title, and reports the old and new paths back to that
 * module. Double-clicking opens the notebook through the same module, and repair asks the user to
 * browse for a notebook file. The synchronous rename methods check that they run on the required
 * thread, and the async wrappers queue them with QueuedTask.Run.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.IO;
using System.Linq;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Catalog
{
	[ProjectCanRename("*")]
	[ProjectCanCopy("*")]
	[ProjectCanRemove("*")]
	public class NotebookItem : ProjectItemInfoCrawl, IProjectMember, IProjectItemEdit, IProjectItemRename, IProjectItemSelected, IProjectItemCustom
	{
		ICommand _doubleClickCmd;
		/// <summary>
		/// Starts as a fresh ProgressData, so Progress is non-null unless a caller assigns null.
		/// </summary>
		IProgressData _progress = new ProgressData();

		public NotebookItem(ItemInfoValue iiv)
			: base(iiv)
		{
		}

		#region IProjectItemRename Members - rename without GP Tool

		Task<ItemInfoValue> IProjectItemRename.PreviewRenameAsync(string newName)
		{
			// PreviewRename checks its thread, so the async form routes it through QueuedTask.Run
			// rather than calling it directly.
			return QueuedTask.Run(() => { return ((IProjectItemRename)this).PreviewRename(newName); });
		}

		ItemInfoValue IProjectItemRename.PreviewRename(string newName)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			try
			{
				// This blocks on the project's path lookup. Both a null result and any exception
				// from the lookup end in the same "unable to preview rename!" exception.
				ItemInfoValue? previewItemInfoValue = ((IInternalProject)Project.Current).TryNewProjectItemPathForFileBasedItemsAddCount(this.ItemInfoValue, newName, string.Empty).Result;
				if (previewItemInfoValue != null)
				{
					return (ItemInfoValue)previewItemInfoValue;
				}
				else
				{
					throw new Exception("unable to preview rename!");
				}
			}
			catch (Exception)
			{
				throw new Exception("unable to preview rename!");
			}
		}

		void IProjectItemRename.Rename(string newName)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			try
			{
				// The preview runs before anything is saved or moved, so a failed preview leaves
				// the file and the item untouched.
				ItemInfoValue previewInfo = (ItemInfoValue)((IProjectItemRename)this).PreviewRename(newName);

				// 1. save the notebook before it is moved
				IGeoprocessing2 gpmodule = FrameworkApplication.FindModule("esri_geoprocessing_module") as IGeoprocessing2;
				// Saving happens only when the geoprocessing module is found; otherwise the file
				// is moved as it is on disk.
				if (gpmodule != null)
				{
					gpmodule.SaveNotebook(this.Path);
				}

				// 2. move the notebook file on disk
				File.Move(this.Path, previewInfo.catalogPath);

				// 3. save old path for tracker
				string oldPath = this.Path;

				// 4. update our state
				this.Name = previewInfo.name;
				// Path and PhysicalPath both take the new catalog path, so the two stay equal
				// after a rename.
				this.Path = previewInfo.catalogPath;
				this.PhysicalPath = previewInfo.catalogPath;
				this.Title = previewInfo.title;

				// oldPath was captured before Path was overwritten, so the module receives the
				// pre-move path first and the new path second.
				if (gpmodule != null)
				{
					gpmodule.RenameNotebook(oldPath, this.Path);
				}
			}
			catch (Exception ex)
			{
				// Any failure in the steps above is rethrown as a general Exception whose message
				// carries the full text of the original exception.
				throw new Exception("RenameAsync ERROR; " + ex.ToString());
			}
		}
		public Task RenameAsync(string newName)
		{
			return QueuedTask.Run(() => { ((IProjectItemRename)this).Rename(newName); });
		}
		bool IProjectItemRename.CanRename
		{
			get
			{
				return true;
			}
		}
		#endregion IProjectItemRename Members - rename without GP Tool

		#region IProjectMember Members

		public IProgressData Progress
		{
			get
			{
				return this._progress;
			}
			set
			{

				this.SetProperty(ref _progress, value, () => Progress);
			}
		}
		void IProjectMember.SetDefault(bool isDefault)
		{
		}

		#endregion

		#region IProjectItemEdit Members

		/// <summary>
		/// Name and Title are both set to the same new value.
		/// </summary>
		void IProjectItemEdit.SetName(string newName)
		{
			this.Name = newName;
			this.Title = newName;
		}

		void IProjectItemEdit.SetPath(string path)
		{
			this.Path = path;
		}

		void IProjectItemEdit.SetType(string type)
		{
			this.Type = type;
		}

		void IProjectItemEdit.SetDefault(bool isDefault)
		{
		}

		void IProjectItemEdit.SetInvalid(bool isInvalid)
		{
			this.IsInvalid = isInvalid;
		}

		void IProjectItemEdit.SetSourceUri(string uri)
		{
		}

		void IProjectItemEdit.SetSourceModifiedTime(ArcGIS.Core.CIM.TimeInstant time)
		{
		}
		#endregion

		#region IProjectItemSelected Members

		void IProjectItemSelected.Selected()
		{
		}

		void IProjectItemSelected.Unselected()
		{
		}

		internal void UpdateState(bool isSelected)
		{
		}

		#endregion

		#region IProjectItemCustom Members

		ICommand IProjectItemCustom.DoubleClickCommand
		{
			get
			{
				// The command is built once, on first read. The module lookup happens then, and if
				// the module is missing, the cached command still reports it can run but does
				// nothing.
				if (_doubleClickCmd == null)
				{
					IGeoprocessing2 gpmodule = FrameworkApplication.FindModule("esri_geoprocessing_module") as IGeoprocessing2;
					_doubleClickCmd = new RelayCommand(() => { if (gpmodule != null) { gpmodule.OpenNotebook(this.Path); } }, () => { return true; });
				}
				return _doubleClickCmd;
			}
		}

		Tuple<string, string> IProjectItemCustom.DataTemplateInfo(string viewName)
		{
			return null;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Returns String.Empty when the dialog result is null or false, or when nothing is
		/// selected; otherwise it returns the path of the first selected item.
		/// </summary>
		protected internal override string GetRepairPath()
		{
			BrowseEnvironment browsEnv = new BrowseEnvironment("esri_browseDialogFilters_ipynb_file");
			browsEnv.Title = ArcGIS.Desktop.Internal.Catalog.Properties.Resources.RepairNotebook;
			bool? dlgRes = BrowseDialog.ShowDialog(browsEnv);
			if (!dlgRes.HasValue || !dlgRes.Value)
			{
				// user cancelled the dialog
				return String.Empty;
			}
			Item selectedDatasource = browsEnv.SelectedItems.FirstOrDefault();
			if (selectedDatasource == null)
			{
				return String.Empty;
			}
			return selectedDatasource.Path;
		}
		#endregion
	}
}
