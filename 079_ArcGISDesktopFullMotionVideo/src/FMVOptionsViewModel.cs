/*
 * Backs an options page with an export folder path and a create-video-folders flag, which are
 * stored in Settings.Default. InitializeAsync loads both values through their property setters.
 * Each setter marks the page modified when the value changes. The IDataErrorInfo indexer checks
 * ExportFolderPath and sets IsValid as a side effect. CommitAsync saves only when the page is
 * modified, and only if IsValid is true.
 */
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Properties;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.FullMotionVideo
{
	internal class FMVOptionsViewModel : Page, IDataErrorInfo
	{
		private bool _isLoading;
		private bool _isCreateVideoFolders = true;
		private string _exportFolderPath = string.Empty;
		private RelayCommand _browseCmd;
		private RelayCommand _helpCmd;

		#region Constructor

		public FMVOptionsViewModel()
		{
			_browseCmd = new RelayCommand(() =>
			{
				InvokeExportFolderCmd();
			}, true);

			_helpCmd = new RelayCommand(() =>
			{
				FrameworkApplication.ShowHelpTopic(string.Empty);
			}, () => { return true; }, false, false);
		}

		#endregion Constructor


		#region Public Properties

		public bool IsLoading
		{
			get { return _isLoading; }
			set
			{
				if (SetProperty(ref _isLoading, value, () => IsLoading))
				{
					IsModified = true;
				}
			}
		}

		public bool IsCreateVideoFolders
		{
			get { return _isCreateVideoFolders; }
			set
			{
				if (SetProperty(ref _isCreateVideoFolders, value, () => IsCreateVideoFolders))
				{
					IsModified = true;
				}
			}
		}

		public string ExportFolderPath
		{
			get { return _exportFolderPath; }
			set
			{
				if (SetProperty(ref _exportFolderPath, value, () => ExportFolderPath))
				{
					IsModified = true;
				}
			}
		}

		public ICommand BrowseExportFolderCmd
		{
			get { return _browseCmd; }
		}

		public ICommand HelpCmd
		{
			get { return _helpCmd; }
		}

		#endregion Public Properties


		#region Protected Methods

		protected override async Task InitializeAsync()
		{
			try
			{
				IsLoading = true;
				await base.InitializeAsync();

				// Assigning through the properties rather than the fields raises change
				// notifications and sets IsModified whenever the loaded value differs from the
				// current one.
				ExportFolderPath = Settings.Default.Export_FolderPath;
				IsCreateVideoFolders = Settings.Default.Export_IsCreateVideoFolders;
			}
			catch (Exception)
			{
			}
			finally
			{
				// Runs even when loading throws, so IsLoading never stays true. Load exceptions
				// are swallowed, and any values not yet assigned keep their defaults.
				IsLoading = false;
			}
		}

		protected override void Uninitialize()
		{
			try
			{
				base.Uninitialize();
				_browseCmd.Disconnect();
				_helpCmd.Disconnect();
			}
			catch (Exception)
			{
			}
		}

		#endregion Protected Methods

		#region Private Methods

		/// <summary>
		/// An empty path is valid and a missing directory is invalid. An existing directory is
		/// valid only when its item info reports typeID "folder_general". Any exception yields
		/// false.
		/// </summary>
		private bool IsExportFolderValid()
		{
			bool isValid = false;
			try
			{
				if (string.IsNullOrEmpty(ExportFolderPath))
				{
					isValid = true; // Empty is allowed.
				}
				else if (!Directory.Exists(ExportFolderPath))
				{
					isValid = false; // Not found
				}
				else
				{
					var infoValue = ItemInfoHelper.GetItemInfoValue(ExportFolderPath, string.Empty);
					if (infoValue != null && !(string.IsNullOrEmpty(infoValue.Value.typeID)) && infoValue.Value.typeID == "folder_general")
					{
						isValid = true;
					}
				}
			}
			catch (Exception)
			{
			}

			return isValid;
		}

		private void InvokeExportFolderCmd()
		{
			var itemsSelected = VideoUtil.ShowContentBrowser("esri_browseDialogFilters_folders", FMVPropertiesResources.BrowseDialogTitle_Folder, false, null);
			if (itemsSelected != null)
			{
				// Only the first selected item is used. A null result or an empty selection leaves
				// ExportFolderPath unchanged.
				var exportFolders = itemsSelected.FirstOrDefault();
				if (exportFolders != null)
				{
					ExportFolderPath = exportFolders.Path;
				}
			}
		}

		protected override Task CommitAsync()
		{
			if (IsModified)
			{
				return CommitAsyncInternal();
			}

			return Task.CompletedTask;
		}

		internal Task CommitAsyncInternal()
		{
			// IsValid is changed only by the indexer, so an invalid folder skips the whole save,
			// including the flag.
			if (IsValid)
			{
				Settings.Default.Export_FolderPath = ExportFolderPath;
				Settings.Default.Export_IsCreateVideoFolders = IsCreateVideoFolders;
				Settings.Default.Save();
			}

			return Task.FromResult(0);
		}

		#endregion Private Methods


		#region IDataErrorInfo implementation

		string IDataErrorInfo.Error
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the error message for the property with the given name.
		/// </summary>
		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				var result = string.Empty;
				try
				{
					// Only ExportFolderPath is checked. Other property names return an empty
					// string and leave IsValid as it was.
					if (columnName == "ExportFolderPath")
					{
						if (!IsExportFolderValid())
						{
							result = "error";
						}
						else
						{
							IsValid = true;
						}
					}
				}
				catch (Exception)
				{
				}

				// A non-empty result means the folder check failed, so IsValid becomes false
				// before "error" is returned to the binding.
				if (!string.IsNullOrEmpty(result))
				{
					IsValid = false;
				}

				return result;
			}
		}
		#endregion
	}
}
