/*
 * A view model for a bookmark folder that holds child bookmark view models and keeps the name
 * being edited apart from the last committed name. Entering edit mode saves the current name, and
 * leaving it runs Rename. Rename passes every child's bookmark and the trimmed name to
 * BookmarksManager.BatchedRegroupBookmarksAsync. The indexer reports duplicate folder names, and a
 * BookmarkFolderManager built from the map's children and this folder's children is disposed along
 * with the view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Properties;

using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
	internal class BookmarkFolderViewModel : BookmarkViewModel, IBookmarkFolderItem, IBookmarkFolder, IDisposable
	{
		private BookmarkFolderManager _folderManager;
		private ObservableCollection<BookmarkViewModel> _children = new ObservableCollection<BookmarkViewModel>();

		internal BookmarkFolderViewModel(string folderName, MapBookmarksViewModel mapBookmarks, BookmarksDockPaneViewModel bookmarksDockPane) : base(mapBookmarks, bookmarksDockPane)
		{
			_name = _originalName = folderName;
			Folder = mapBookmarks;
			_folderManager = new BookmarkFolderManager(mapBookmarks.Children, _children);
			_isExpanded = true;
		}

		public override bool IsFolder
		{
			get
			{
				return true;
			}
		}

		public override bool IsMap
		{
			get
			{
				return false;
			}
		}

		public override bool IsInEditMode
		{
			get
			{
				return _isInEditMode;
			}
			set
			{
				// SetProperty returns true only when the value actually changes, so setting the
				// same value again does not rerun Rename or overwrite the saved name.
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
			get
			{
				return _name;
			}
			set
			{
				// Outside edit mode, a new name counts as committed, so CancelRename has nothing
				// to roll back.
				if (!IsInEditMode)
					_originalName = value;
				
				SetProperty(ref _name, value, () => Name);
			}
		}

		public override string FolderName
		{
			get
			{
				return Name;
			}
			set
			{
				Name = value;
			}
		}

		/// <summary>
		/// Commits an edit. Exits early when a rename is already running, or when the trimmed name
		/// still equals the original, so a whitespace-only change just restores the original name.
		/// </summary>
		public override async void Rename()
		{
			// Rename itself sets IsInEditMode to false, and that setter calls Rename again; this
			// flag stops the second call.
			if (_renaming)
				return;
			if (_name.Trim() == _originalName)
			{
				Name = _originalName;
				return;
			}

			if (String.IsNullOrWhiteSpace(_name) || !CanRename())
			{
				Name = _originalName;
				return;
			}
			string name = _name.Trim();

			_renaming = true;
			try
			{
				IsInEditMode = false;
				State = BookmarkViewModelState.Updating;
				var bookmarks = new List<Bookmark>();
				for (int i = 0; i < Children.Count; i++)
				{
					var child = Children[i];
					bookmarks.Add(child.Bookmark);
				}

				// The finally block still runs on this early return, so State goes back to Normal.
				if (bookmarks.Count < 1)
					return;

				await BookmarksManager.BatchedRegroupBookmarksAsync(bookmarks.ToArray(), -1, double.NaN, double.NaN, name, false, true, Progressor.None);
			}
			catch
			{
				// If the call fails, the name reverts, and finally then stores whichever name
				// stands as the new original.
				Name = _originalName;
			}
			finally
			{
				_originalName = Name;
				State = BookmarkViewModelState.Normal;
				_renaming = false;
			}
		}

		public override bool CanRename()
		{
			// For example, " Trips " is checked as "Trips" against the folder names already in
			// this map.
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

				// only perform folder name validation if in edit mode
				if (!String.IsNullOrWhiteSpace(_originalName) &&
					_state == BookmarkViewModelState.Normal &&
					propertyName == "Name" &&
					_originalName != _name)
				{
					string name = _name;
					if (!String.IsNullOrEmpty(name))
					{
						name = _name.Trim();
					}

					if (BookmarksManager.FindBookmarkFolderName(name, MapBookmarks.MapPath))
						error = String.Format(Resources.BookmarkMapDuplicateFolderNameErrorFmt, name);
				}

				return error;
			}
		}

		public ObservableCollection<BookmarkViewModel> Children
		{
			get
			{
				return _children;
			}
			set
			{
				SetProperty(ref _children, value, () => Children);
			}
		}

		public BookmarkFolderManager FolderManager
		{
			get { return _folderManager; }
		}

		public override void Dispose()
		{
			base.Dispose();
			_folderManager.Dispose();
		}
	}
}
