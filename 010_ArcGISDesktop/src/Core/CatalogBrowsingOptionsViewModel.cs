/*
 * Backs the catalog browsing options page. InitializeAsync copies values from Settings.Default and
 * CoreModule.Current straight into the backing fields. Property setters then mark the page
 * modified and raise restart or save warnings. The IDataErrorInfo indexer checks the two custom
 * favorites paths and sets IsValid and HasError. CommitAsync writes everything back only when
 * IsModified is set. It saves the settings, then refreshes favorites if the favorites file
 * location differs from the one captured in the constructor.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using System.IO;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Page supplies IsModified, IsValid, HasError and the Initialize/Commit hooks; IDataErrorInfo
	/// lets WPF bindings ask the indexer for per-property error text.
	/// </summary>
	internal class CatalogBrowsingOptionsViewModel : Page, IDataErrorInfo
	{
		#region Properties

		/// <summary>
		/// This initial value is replaced by CoreModule.Current.GetSizeDateTemp in InitializeAsync.
		/// </summary>
		private bool _getDate = true;//set it to true as this is the default
		private CatalogItemDisplayName _catalogItemDisplayName;

		// project options
		private bool _retoreCatalogLocation;
		private bool _restoreBrowserLocation;
		private bool _showProjectWarning;

		//CatalogSettings
		private bool _clearBrowseLocations;
		private bool _showRestartApplicationWarning;

		//CatalogSettings
		private bool _showRestartApplicationWarningFileGDB;
		private bool _listObjectsOwnedByUser;
		private bool _listObjectsOwnedByUserRefreshWarning;
		private bool _createFolders;
		private bool _expandFolders;

		private bool _storeFavoritesInDefaultPath;
		private bool _storeFavoritesInCustomPath;
		private string _favoritesCustomPath;
		private string _favoritesCustomPathValidationErrorMessage;
		private bool _isFavoritesCustomPathValid;
		private RelayCommand _browseFavoritesCustomPathCommand;
		/// <summary>
		/// Favorites file location at construction time, compared in CommitAsync to decide whether
		/// favorites must be refreshed.
		/// </summary>
		private string _originalFavoritesPath;

		private bool _storeFavoritesCacheFolderInDefaultPath;
		private bool _storeFavoritesCacheFolderInCustomPath;
		private string _favoritesCacheFolderCustomPath;
		private string _favoritesCacheFolderCustomPathValidationErrorMessage;
		private bool _isFavoritesCacheFolderCustomPathValid;
		private RelayCommand _browseFavoritesCacheFolderCustomPathCommand;

		/// <summary>
		/// IDataErrorInfo object-level error; it is never changed here, so all reported errors come
		/// from the indexer.
		/// </summary>
		public string Error { get; set; } = string.Empty;

		#endregion

		public CatalogBrowsingOptionsViewModel()
		{
			// Captured before any commit can change the settings, so CommitAsync compares against
			// the location in effect when the page was created.
			_originalFavoritesPath = Util.GetFavoritesFileLocation();
			_browseFavoritesCustomPathCommand = new RelayCommand(() => BrowseFavoritesCustomPathCommandExecute(), () => BrowseFavoritesCustomPathCommandCanExecute(), true);
			_browseFavoritesCacheFolderCustomPathCommand = new RelayCommand(() => BrowseFavoritesCacheFolderCustomPathCommandExecute(), () => BrowseFavoritesCacheFolderCustomPathCommandCanExecute(), true);
		}

		#region Properties

		/// <summary>
		/// TRUE to obtain items owned by just the signed in user
		/// </summary>
		public bool ListObjectsOwnedByUser
		{
			get { return _listObjectsOwnedByUser; }
			set
			{
				// The field is set directly, with no change notification for this property, and
				// the refresh warning and IsModified are raised even when the value is unchanged.
				_listObjectsOwnedByUser = value;
				//Check if restart warning should be shown
				ListObjectsOwnedByUserRefreshWarning = true;
				IsModified = true;
			}
		}

		/// <summary>
		/// Show and return whether file sizes and dates are shown in Contents view
		/// </summary>
		public bool GetDate
		{
			get { return _getDate; }
			set
			{
				_getDate = value;
				// Any assignment, including the same value, shows the restart warning and marks
				// the page modified.
				ShowRestartFileGDB = true; //Refresh warning
				IsModified = true;
			}
		}

		public bool ClearBrowseLocations
		{
			get { return _clearBrowseLocations; }
			set
			{
				_clearBrowseLocations = value;
				// Only true marks the page modified; setting it back to false leaves IsModified as
				// it was, and CommitAsync clears locations only while the field is true.
				if (_clearBrowseLocations == true)
					IsModified = true;
			}
		}

		public bool ShowSaveProjectWarning
		{
			get { return _showProjectWarning; }
			set
			{
				SetProperty(ref _showProjectWarning, value, () => ShowSaveProjectWarning);
			}
		}

		public bool ListObjectsOwnedByUserRefreshWarning
		{
			get { return _listObjectsOwnedByUserRefreshWarning; }
			set
			{
				SetProperty(ref _listObjectsOwnedByUserRefreshWarning, value, () => ListObjectsOwnedByUserRefreshWarning);
			}
		}

		public bool ExpandFolders
		{
			get { return _expandFolders; }
			set
			{
				_expandFolders = value;
				IsModified = true;
			}
		}

		//project option
		public bool UseSavedCatalogViewLocation
		{
			get { return _retoreCatalogLocation; }
			set
			{
				_retoreCatalogLocation = value;
				IsModified = true;

				// This option is committed through CoreModule.Current, and the open project, if
				// any, is also flagged dirty before the save-project warning is raised.
				if (Project.Current != null)
					Project.Current.SetDirty(true);

				ShowSaveProjectWarning = true;
			}
		}

		//CatalogSettings
		/// <summary>
		/// Add or subtract create folders on drives
		/// </summary>
		public bool AddFolderConnections
		{
			get { return _createFolders; }
			set
			{
				_createFolders = value;
				IsModified = true;
			}
		}

		//project option
		public bool UseSavedBrowseDialogLocation
		{
			get { return _restoreBrowserLocation; }
			set
			{
				_restoreBrowserLocation = value;
				IsModified = true;
			}
		}

		//CatalogSettings
		public CatalogItemDisplayName CatalogItemDisplayName
		{
			get { return _catalogItemDisplayName; }
			set
			{
				// IsModified and the restart warning are set whether or not SetProperty saw a
				// change.
				SetProperty(ref _catalogItemDisplayName, value, () => CatalogItemDisplayName);
				IsModified = true;
				ShowRestartApplicationWarning = true;
			}
		}

		public bool StoreFavoritesInDefaultPath
		{
			get { return _storeFavoritesInDefaultPath; }
			set
			{
				SetProperty(ref _storeFavoritesInDefaultPath, value, () => StoreFavoritesInDefaultPath);
				// Raising a change for FavoritesCustomPath makes the binding re-query the indexer
				// for it, because its validity depends on which storage option is chosen.
				NotifyPropertyChanged(() => FavoritesCustomPath);
				IsModified = true;
			}
		}

		public bool StoreFavoritesInCustomPath
		{
			get { return _storeFavoritesInCustomPath; }
			set
			{
				SetProperty(ref _storeFavoritesInCustomPath, value, () => StoreFavoritesInCustomPath);
				NotifyPropertyChanged(() => FavoritesCustomPath);
				IsModified = true;
			}
		}

		public string FavoritesCustomPath
		{
			get { return _favoritesCustomPath; }
			set
			{
				SetProperty(ref _favoritesCustomPath, value, () => FavoritesCustomPath);
				IsModified = true;
			}
		}

		public string FavoritesCustomPathValidationErrorMessage
		{
			get { return _favoritesCustomPathValidationErrorMessage; }
			set
			{
				SetProperty(ref _favoritesCustomPathValidationErrorMessage, value, () => FavoritesCustomPathValidationErrorMessage);
			}
		}

		public RelayCommand BrowseFavoritesCustomPathCommand
		{
			get { return _browseFavoritesCustomPathCommand; }
		}
		
		public bool StoreFavoritesCacheFolderInDefaultPath
		{
			get { return _storeFavoritesCacheFolderInDefaultPath; }
			set
			{
				SetProperty(ref _storeFavoritesCacheFolderInDefaultPath, value, () => StoreFavoritesCacheFolderInDefaultPath);
				// Same re-validation trigger as for the favorites file, here for the cache folder
				// path.
				NotifyPropertyChanged(() => FavoritesCacheFolderCustomPath);
				IsModified = true;
			}
		}

		public bool StoreFavoritesCacheFolderInCustomPath
		{
			get { return _storeFavoritesCacheFolderInCustomPath; }
			set
			{
				SetProperty(ref _storeFavoritesCacheFolderInCustomPath, value, () => StoreFavoritesCacheFolderInCustomPath);
				NotifyPropertyChanged(() => FavoritesCacheFolderCustomPath);
				IsModified = true;
			}
		}

		public string FavoritesCacheFolderCustomPath
		{
			get { return _favoritesCacheFolderCustomPath; }
			set
			{
				SetProperty(ref _favoritesCacheFolderCustomPath, value, () => FavoritesCacheFolderCustomPath);
				IsModified = true;
			}
		}

		public string FavoritesCacheFolderCustomPathValidationErrorMessage
		{
			get { return _favoritesCacheFolderCustomPathValidationErrorMessage; }
			set
			{
				SetProperty(ref _favoritesCacheFolderCustomPathValidationErrorMessage, value, () => FavoritesCacheFolderCustomPathValidationErrorMessage);
			}
		}

		public RelayCommand BrowseFavoritesCacheFolderCustomPathCommand
		{
			get { return _browseFavoritesCacheFolderCustomPathCommand; }
		}
		
		//CatalogSettings
		public ICommand HelpCmd
		{
			get
			{
				// A new command is built on each read; it opens the help topic with the given id.
				return new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120002818"), false);
			}
		}

		//CatalogSettings
		public bool ShowRestartApplicationWarning
		{
			get { return _showRestartApplicationWarning; }
			set
			{
				SetProperty(ref _showRestartApplicationWarning, value, () => ShowRestartApplicationWarning);
			}
		}

		public bool ShowRestartFileGDB
		{
			get { return _showRestartApplicationWarningFileGDB; }
			set
			{
				SetProperty(ref _showRestartApplicationWarningFileGDB, value, () => ShowRestartFileGDB);
			}
		}

		public bool IsFavoritesCustomPathValid
		{
			get { return _isFavoritesCustomPathValid; }
			set
			{
				SetProperty(ref _isFavoritesCustomPathValid, value, () => IsFavoritesCustomPathValid);
			}
		}
		public bool IsFavoritesCacheFolderCustomPathValid
		{
			get { return _isFavoritesCacheFolderCustomPathValid; }
			set
			{
				SetProperty(ref _isFavoritesCacheFolderCustomPathValid, value, () => IsFavoritesCacheFolderCustomPathValid);
			}
		}

		#endregion

		public string this[string columnName]
		{
			get
			{
				// An empty string tells the binding the property has no error.
				string error = string.Empty;
				try
				{
					switch (columnName)
					{
						case "FavoritesCustomPath":
							// The flag is reset first, so a path that passes both checks becomes
							// valid again after an earlier failure.
							IsFavoritesCustomPathValid = true;
							if (StoreFavoritesInCustomPath)
							{
								bool jsonExtensionIsValid = false;
								// The comparison is lowercased, so "Fav.JSON" passes while
								// "fav.txt" or a path without an extension fails.
								if (Path.HasExtension(FavoritesCustomPath) && Path.GetExtension(FavoritesCustomPath).ToLower() == ".json") // Only files with json extension are allowed
									jsonExtensionIsValid = true;
								if (!jsonExtensionIsValid)
								{
									error = Resources.CatalogBrowsingOptionsView_FavoritesFileNeedsJsonExtension;
									FavoritesCustomPathValidationErrorMessage = error;
									IsFavoritesCustomPathValid = false;										}

								// This check runs after the extension check and overwrites its
								// message, so a missing "fav.txt" reports FileDoesNotExist.
								if (!System.IO.File.Exists(FavoritesCustomPath))
								{
									error = Resources.FileDoesNotExist;
									FavoritesCustomPathValidationErrorMessage = error;
									IsFavoritesCustomPathValid = false;
								}
							}

							break;
						// Every branch of this case sets the cache folder flag; the folder must
						// exist only when the custom option is chosen.
						case "FavoritesCacheFolderCustomPath":
							if (StoreFavoritesCacheFolderInCustomPath)
							{
								if (!System.IO.Directory.Exists(FavoritesCacheFolderCustomPath))
								{
									error = Resources.DefaultFolderNotExistMsg;
									FavoritesCacheFolderCustomPathValidationErrorMessage = error;
									IsFavoritesCacheFolderCustomPathValid = false;
								}
								else
									IsFavoritesCacheFolderCustomPathValid = true;
							}
							else
								IsFavoritesCacheFolderCustomPathValid = true;
							break;
						// Other property names leave both flags untouched, but IsValid is still
						// recomputed below.
						default:
							break;
					}
				}
				catch (Exception) { }

				// Both flags feed IsValid, so an invalid favorites file keeps the page invalid
				// even while the cache folder is being checked; both flags start false until their
				// column is first queried.
				IsValid = IsFavoritesCustomPathValid && IsFavoritesCacheFolderCustomPathValid;
				HasError = !IsValid;
				return error;
			}
		}

		/// <summary>
		/// Values go into the fields rather than the setters, so loading neither marks the page
		/// modified nor shows any warning.
		/// </summary>
		protected override internal Task InitializeAsync()
		{
			if (Settings.Default != null)
			{
				_catalogItemDisplayName = (CatalogItemDisplayName)Settings.Default.CatalogItemDisplayName;
				_expandFolders = Settings.Default.ExpandFolders;
			}

			_storeFavoritesInCustomPath = Settings.Default.StoreFavoritesInCustomPath;
			// The default and custom choices are kept as exact opposites when loaded.
			_storeFavoritesInDefaultPath = !_storeFavoritesInCustomPath;
			_favoritesCustomPath = Settings.Default.FavoritesCustomPath;
			_storeFavoritesCacheFolderInCustomPath = Settings.Default.StoreFavoritesCacheFolderInCustomPath;
			_storeFavoritesCacheFolderInDefaultPath = !_storeFavoritesCacheFolderInCustomPath;
			_favoritesCacheFolderCustomPath = Settings.Default.FavoritesCacheFolderCustomPath;

			//get current project settings
			_retoreCatalogLocation = CoreModule.Current.RestoreCatalogLocation;
			_restoreBrowserLocation = CoreModule.Current.RestoreBrowseDialogLocation;

			_getDate = CoreModule.Current.GetSizeDateTemp;
			_listObjectsOwnedByUser = CoreModule.Current.ListObjectsOwnedByUser;
			_createFolders = CoreModule.Current.CreateFolders;

			return Task.CompletedTask;
		}

		protected override internal Task CommitAsync()
		{
			// Nothing is written unless some setter set IsModified during the session.
			if (this.IsModified)
			{
				Settings.Default.CatalogItemDisplayName = (int)_catalogItemDisplayName;
				Settings.Default.StoreFavoritesInCustomPath = _storeFavoritesInCustomPath;
				Settings.Default.FavoritesCustomPath = _favoritesCustomPath;
				Settings.Default.StoreFavoritesCacheFolderInCustomPath = _storeFavoritesCacheFolderInCustomPath;
				Settings.Default.FavoritesCacheFolderCustomPath = _favoritesCacheFolderCustomPath;

				//project
				CoreModule.Current.CreateFolders = _createFolders;
				CoreModule.Current.RestoreCatalogLocation = _retoreCatalogLocation;
				CoreModule.Current.RestoreBrowseDialogLocation = _restoreBrowserLocation;
				CoreModule.Current.GetSizeDateTemp = _getDate;
				CoreModule.Current.ListObjectsOwnedByUser = _listObjectsOwnedByUser;
				// Stored browse locations are cleared only when the user asked for it and the
				// collection exists; the event tells listeners that the list was emptied.
				if (_clearBrowseLocations == true && Settings.Default.BrowseDialogLocations != null)
				{
					Settings.Default.BrowseDialogLocations.Clear();
					BrowseLocationsClearedEvent.Publish(new System.EventArgs());
				}
				Settings.Default.ExpandFolders = _expandFolders;
				// Saving happens after every setting above is assigned, so all of them are
				// persisted together.
				Settings.Default.Save();
				
				// Until either SOE or Favorites get moved into better isolation from each other, whenever Favorites
				// move, we should refresh the Favorites cache so SOE items are properly linked to the new location
				if (_originalFavoritesPath != Util.GetFavoritesFileLocation())
				{
					// A failure while refreshing favorites is swallowed so the commit still
					// completes.
					try
					{
						FavoritesManager.Current.RefreshFavorites();
					}
					catch (System.Exception)
					{
					}
				}
			}

			// The work above is synchronous, so an already completed task is returned.
			return Task.FromResult(0);
		}
		private bool BrowseFavoritesCustomPathCommandCanExecute()
		{
			// Browsing is always allowed, whatever storage option is selected.
			return true;
		}

		private void BrowseFavoritesCustomPathCommandExecute()
		{
			// The browse dialog is filtered to JSON files, and only its first selected item is
			// used.
			var be = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment("esri_browseDialogFilters_json_file");
			be.Title = Resources.BrowseFavoritesFile_DialogTitle;
			bool? result = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(be);
			if (result == true)
			{
				var items = be.SelectedItems;
				if (items != null)
				{
					var selectedItem = Enumerable.FirstOrDefault(items);
					// Assigning through the property marks the page modified and lets the binding
					// re-validate the chosen path.
					if (selectedItem != null)
						FavoritesCustomPath = selectedItem.Path;
				}
			}			
		}

		private bool BrowseFavoritesCacheFolderCustomPathCommandCanExecute()
		{
			return true;
		}

		private void BrowseFavoritesCacheFolderCustomPathCommandExecute()
		{
			// Folder-only filter; the dialog reuses the favorites file dialog title.
			var be = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment("esri_browseDialogFilters_folders");
			be.Title = Resources.BrowseFavoritesFile_DialogTitle;
			bool? result = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(be);
			if (result == true)
			{
				var items = be.SelectedItems;
				if (items != null)
				{
					var selectedItem = Enumerable.FirstOrDefault(items);
					// As with the favorites file, assigning through the property sets IsModified
					// and triggers folder validation.
					if (selectedItem != null)
						FavoritesCacheFolderCustomPath = selectedItem.Path;
				}
			}
		}
	}
}
