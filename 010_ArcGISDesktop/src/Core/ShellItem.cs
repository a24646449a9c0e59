using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using QuaneniaSoftware.Shell;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;

using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Presents a Windows shell folder as a catalog item. Its children come from a Dragnet scan,
	/// and rename and delete act on the file system, with any failure shown in a message box.
	/// </summary>
	internal class ShellItem : Item, IProjectItemImage, IItemManagement, IProjectItemRename
	{
		private string _folderPath;

		private string _localName;

		private ImageSource _largeImageSource;

		private ImageSource _smallImageSource;

		/// <summary>
		/// Set by Initialize. Delete and Rename do nothing while it is null.
		/// </summary>
		private IShellObject _shellObject;

		/// <summary>
		/// Created on the first Fetch and reused by every later one.
		/// </summary>
		private Dragnet _dragnet;

		public ShellItem()
		{
		}

		public ShellItem(ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
			: base(iiv)
		{
			Initialize(ref iiv);
		}

		/// <summary>
		/// Parses the catalog path through the shell. Only a folder result fills Path, Name,
		/// IsContainer and both images, and returns true. For a non-folder, _shellObject still
		/// holds the parsed object but the other fields keep their values. Any exception returns
		/// false.
		/// </summary>
		private bool Initialize(ref ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
		{
			try
			{
				using (WindowsShellService windowsShellService = new())
				{
					_shellObject = windowsShellService.CreateObjectForParsingName(iiv.catalogPath);
					if (_shellObject is { IsFolder: true })
					{
						Path = ShortcutResolver.GetPath(iiv.catalogPath);
						Name = _shellObject.Name;
						IsContainer = true;
						_largeImageSource = Application.Current.Resources["MoveFromFolder32"] as ImageSource;
						_smallImageSource = Application.Current.Resources["MoveFromFolder16"] as ImageSource;
						return true;
					}
				}
			}
			catch
			{
			}
			return false;
		}

		public override string Name
		{
			get => _localName;
			protected internal set => _localName = value;
		}

		public override string Path
		{
			get => _folderPath;
			protected set => _folderPath = value;
		}

		protected internal override bool BlockFromCache => true;

		/// <summary>
		/// Two checks must both pass: the shell must see a folder, and Dragnet must accept the
		/// resolved path. Any exception counts as not a folder.
		/// </summary>
		internal static bool IsFolder(ref ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv)
		{
			try
			{
				using (WindowsShellService windowsShellService = new WindowsShellService())
				{
					var item = windowsShellService.CreateObjectForParsingName(iiv.catalogPath);
					if (item is { IsFolder: true })
					{
						return Dragnet.IsFolder(ShortcutResolver.GetPath(iiv.catalogPath));
					}
				}
			}
			catch
			{
			}

			return false;
		}

		/// <summary>Fetches and populates child items</summary>
		/// <param name="concerns">Concerns that can effect how a parent fetches its children.</param>
		protected internal override void Fetch(BrowseConcerns concerns)
		{
			if (_dragnet == null)
			{
				_dragnet = new Dragnet(this);
			}
			// Old children are cleared first, so a repeated fetch replaces the list instead of
			// adding to it.
			ClearChildren();
			bool isFilesMode = false;
			bool blockScanning = false;
			// With null concerns or a null filter, both flags stay false and the default full scan
			// runs.
			if ((concerns != null) && concerns.BrowseFilter != null)
			{
				isFilesMode = concerns.BrowseFilter.BrowsingFilesMode;
				if (isFilesMode)
				{
					blockScanning = concerns.BrowseFilter.BlockAllFileIdentification;
				}
			}
			// For example, files mode with BlockAllFileIdentification set scans with ScanFast |
			// FilesOnly. Files mode alone uses FilesOnly.
			if (isFilesMode && blockScanning)
			{
				_dragnet.GetFiles(Path, ScanType.ScanFast | ScanType.FilesOnly);
			}
			else if (isFilesMode)
			{
				_dragnet.GetFiles(Path, ScanType.FilesOnly);
			}
			else
			{
				_dragnet.GetFiles(Path);
			}
			if (concerns?.IsRefresh == true)
			{
				// The index refresh is not awaited, so Fetch can return before it finishes.
				Util.NonAwaitCall(() =>
				{
					CoreModule.SearchModule?.RefreshIndex(Path);
					return Task.CompletedTask;
				});
			}
		}

		public bool CanDelete() => true;

		public void Delete()
		{
			try
			{
				if (_shellObject != null)
				{
#pragma warning disable
					File.Delete(_shellObject.FileSystemPath);
#pragma warning restore
					// The cache is told only after File.Delete returns. If it throws, this step is
					// skipped and the message is shown instead.
					ItemCacheFactory.Current.ItemDeleted(this);
				}
			}
			catch (Exception ex)
			{
				DialogManager.ShowMessageBox(ex.Message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		public Task<ESRI.ArcGIS.ItemIndex.ItemInfoValue> PreviewRenameAsync(string newName) => Task.FromResult(PreviewRename(newName));
		public ESRI.ArcGIS.ItemIndex.ItemInfoValue PreviewRename(string newName)
		{
			// cannot call the real rename as it doesn't actually do anythin incremental or add/remove
			ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv = ItemInfoValue;
			iiv.name = newName;
			iiv.title = iiv.name;
			return iiv;
		}

		/// <summary>
		/// Runs the synchronous Rename on the QueuedTask thread.
		/// </summary>
		public Task RenameAsync(string newName) => QueuedTask.Run(() => ((IProjectItemRename)this).Rename(newName), TaskCreationOptions.None);
		public void Rename(string newName)
		{
			// Any failure, such as an existing target or a locked file, shows its message and the
			// item keeps its old name.
			try
			{
				if (_shellObject != null)
				{
					string src = _shellObject.ParsingName;
					// The source extension is always kept. For example, with newName "b.txt" and
					// src "dir\a.shp", newName becomes "b" and dst becomes "dir\b.shp".
					newName = System.IO.Path.GetFileNameWithoutExtension(newName);
					string dst = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(src), newName + System.IO.Path.GetExtension(src));
#pragma warning disable
					File.Move(src, dst);
#pragma warning restore
					Name = newName;
					Title = newName;
					PhysicalPath = dst;
					ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv = ItemInfoValue;
					iiv.catalogPath = dst;
					// Re-parsing the new path points the shell object, Path and Name at the moved
					// item. The result of Initialize is not checked.
					Initialize(ref iiv);
				}
			}
			catch (Exception ex)
			{
				DialogManager.ShowMessageBox(ex.Message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Both images are set only when Initialize found a folder, and are null otherwise.
		/// </summary>
		public ImageSource LargeImage => _largeImageSource;

		public Task<ImageSource> SmallImage
		=> Task.FromResult(_smallImageSource);
		public bool CanRename => true;
	}
}
