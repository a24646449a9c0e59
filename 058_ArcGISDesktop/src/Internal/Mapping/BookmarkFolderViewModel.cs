/*
 * Acts as the view model for one bookmark folder in the bookmarks dock pane, holding child
 * bookmark view models and renaming the folder by passing every child's bookmark and the trimmed
 * new name to BookmarksManager.BatchedRegroupBookmarksAsync. Edit mode drives renaming: entering
 * it saves the current name, and leaving it commits through Rename. The indexer reports a
 * duplicate-name error while the name is being edited.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
	internal class BookmarkFolderViewModel : BookmarkViewModel, IBookmarkFolderItem, IBookmarkFolder
	{
		private BookmarkFolderManager _folderManager;
		private ObservableCollection<BookmarkViewModel> _children = new();

		internal BookmarkFolderViewModel(string folderName, MapBookmarksViewModel mapBookmarks, BookmarksDockPaneViewModel bookmarksDockPane)
			: base(mapBookmarks, bookmarksDockPane)
		{
			_name = _originalName = folderName;
			Folder = mapBookmarks;
			// The folder manager is built over the map's children and this folder's children, and
			// it is disposed together with this view model.
			_folderManager = new BookmarkFolderManager(mapBookmarks.Children, _children);
			_isExpanded = true;
		}

		override public bool IsFolder => true;

		override public bool IsMap => false;

		override public bool IsInEditMode
		{
			get { return _isInEditMode; }
			set
			{
				// Acts only on a real change. Entering edit mode saves the name to restore on
				// cancel or failure.
				if (SetProperty(ref _isInEditMode, value, () => IsInEditMode))
				{
					if (!value)
					{
						Rename();
					}
					else
					{
						_originalName = _name;
					}
				}
			}			
		}

		public override string Name
		{
			get { return _name; }
			set
			{
				// Outside edit mode a new name counts as committed, so later reverts return to it.
				if (!IsInEditMode)
				{
					_originalName = value;
				}

				SetProperty(ref _name, value, () => Name);
			}			
		}

		public override string FolderName
		{
			get { return Name; }
			set { Name = value; }
		}

		public async override void Rename()
		{
			// Setting IsInEditMode to false below re-enters Rename through the setter, and this
			// flag stops that second call.
			if (_renaming) return;
			// A name that differs only by surrounding whitespace is not a rename; the original name comes back.
			if (_name.Trim() == _originalName)
			{
				Name = _originalName;
				return;
			}
			
			// A blank name, an empty folder or a name already used in this map reverts to the
			// saved name.
			if (string.IsNullOrWhiteSpace(_name) || !CanRename())
			{
				Name = _originalName;
				return;
			}
			
			var name = _name.Trim();
			_renaming = true;
			
			try
			{
				IsInEditMode = false;
				State = BookmarkViewModelState.Updating;

				var children = new List<Bookmark>();
				for (int i = 0; i < Children.Count; ++i)
				{
					var child = Children[i];
					children.Add(child.Bookmark);
				}

				// Returning here still runs finally, which puts State back to Normal.
				if (children.Count < 1) return;

				await BookmarksManager.BatchedRegroupBookmarksAsync(children.ToArray(), -1, double.NaN, double.NaN, name, false, true, Progressor.None);
			}
			catch
			{
				Name = _originalName;
			}
			finally
			{
				// Whatever Name holds becomes the baseline, whether it is the new name or the
				// reverted one.
				_originalName = Name;

				State = BookmarkViewModelState.Normal;
				_renaming = false;
			}			
		}

		public override bool CanRename()
		{
			// For example, " Trips " is checked as "Trips" against the folder names under this
			// map's path.
			return Children.Count > 0 && !BookmarksManager.FindBookmarkFolderName(_name.Trim(), MapBookmarks.MapPath);
		}

		public override void CancelRename()
		{
			Name = _originalName;
		}

		public override string this[string propertyName]
		{
			get 
			{
				string error = null;

				// Validates only Name, only while not updating, and only once it differs from the
				// saved name; null means no error.
				if (!string.IsNullOrWhiteSpace(_originalName) && _state == BookmarkViewModelState.Normal && propertyName == "Name" && _originalName != _name)
				{
					var name = _name;
					if (!string.IsNullOrEmpty(name))
					{
						name = _name.Trim();
					}

					if (BookmarksManager.FindBookmarkFolderName(name, MapBookmarks.MapPath))
					{
						error = string.Format(Properties.Resources.BookmarkMapDuplicateFolderNameErrorFmt, name);
					}
				}

				return error;
			}
		}

		public ObservableCollection<BookmarkViewModel> Children
		{
			get { return _children; }
			set { SetProperty(ref _children, value, () => Children); }
		}

		public BookmarkFolderManager FolderManager => _folderManager;

		public override void Dispose()
		{
			base.Dispose();
			_folderManager.Dispose();
		}
	}
}
