/*
 * Backs an options page for BIM settings and a per-user list of texture folders. At construction
 * the folder list is filled from the value names under a current-user registry key. Each add or
 * remove updates both the bound collection and that key at once. Settings changes only mark the
 * page modified and are written when the page commits. The add and remove commands are enabled
 * only while Settings.LoadTextures is true.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Mapping.Bim
{
	internal class BimOptionsViewModel : global::ArcGIS.Desktop.Framework.Contracts.Page
	{
		/// <summary>
		/// Relative path under HKEY_CURRENT_USER; it includes the product ID, so each product keeps
		/// its own folder list.
		/// </summary>
		private static readonly string _searchFolderSubKey = "Software\\ESRI\\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + "\\CAD\\Texture Folders";

		private RelayCommand _addFolderCmd;

		private RelayCommand _removeFolderCmd;

		/// <summary>
		/// Lock object that is handed to WPF binding for UserFolders.
		/// </summary>
		private object _lock = new object();

		private RelayCommand _learnMoreBimCmd = new RelayCommand(delegate
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic("120002453");
		}, () => true, false, false);

		public BimOptions Settings { get; } = new BimOptions();


		public ObservableCollection<string> UserFolders { get; } = new ObservableCollection<string>();


		public BimOptionsViewModel()
		{
			// Lets bindings reach UserFolders under _lock when the collection changes off the UI
			// thread.
			BindingOperations.EnableCollectionSynchronization((System.Collections.IEnumerable)UserFolders, _lock);
			Settings.PropertyChanged += new PropertyChangedEventHandler(OnSettingsChange);
			LoadTextureFolders();
			// Built after the folders are loaded; CanExecute follows Settings.LoadTextures.
			_addFolderCmd = new RelayCommand((Action)InvokeAddFolderCmd, () => Settings.LoadTextures, true, true);
			_removeFolderCmd = new RelayCommand((Action)InvokeRemoveFolderCmd, () => Settings.LoadTextures, true, true);
		}

		public string SelectedFolder { get; set; }

		public ICommand LearnMoreBimCmd => _learnMoreBimCmd;

		public ICommand AddFolderCmd => _addFolderCmd;

		public ICommand RemoveFolderCmd => _removeFolderCmd;

		internal void AddTextureFolder(string path)
		{
			// The default string comparison is case-sensitive, so "C:\Tex" and "c:\tex" count as
			// different entries here.
			if (string.IsNullOrEmpty(path) || UserFolders.Contains(path) || !Directory.Exists(path))
			{
				return;
			}
			UserFolders.Add(path);
			Microsoft.Win32.RegistryKey textureFolderSubKey = GetTextureFolderSubKey();
			if (textureFolderSubKey != null)
			{
				// The folder path is the value name and the data is empty; LoadTextureFolders
				// reads only the names.
				textureFolderSubKey.SetValue(path, string.Empty);
			}
			textureFolderSubKey?.Close();
		}

		internal void RemoveTextureFolder(string path)
		{
			// The collection and the registry are checked separately, so a registry value is still
			// deleted when the path is not in the list.
			if (UserFolders.Contains(path))
			{
				UserFolders.Remove(path);
			}
			Microsoft.Win32.RegistryKey textureFolderSubKey = GetTextureFolderSubKey();
			if (textureFolderSubKey?.GetValue(path) != null)
			{
				textureFolderSubKey.DeleteValue(path);
			}
			textureFolderSubKey?.Close();
		}

		protected override Task CommitAsync()
		{
			try
			{
				Settings.SaveToRegistry();
			}
			catch
			{
			}
			return Task.FromResult(0);
		}

		/// <summary>
		/// Opens the key writable. When the key is absent, it returns null if createKey is false
		/// and creates the key otherwise. The caller must close the returned key.
		/// </summary>
		private static Microsoft.Win32.RegistryKey GetTextureFolderSubKey(bool createKey = true)
		{
			Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_searchFolderSubKey, true);
			if (registryKey == null)
			{
				if (!createKey)
				{
					return null;
				}
				registryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_searchFolderSubKey);
			}
			return registryKey;
		}

		private void InvokeAddFolderCmd()
		{
			BrowseEnvironment browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_folders")
			{
				Title = CadLayerRes.BimOptions_SelectFolder,
				IsMultipleSelect = true,
				SaveLocation = false
			};
			if (BrowseDialog.ShowDialog(browseEnvironment) == true)
			{
				foreach (ArcGIS.Desktop.Core.Item selectedItem in browseEnvironment.SelectedItems)
				{
					// Skips selected items whose path is empty or is not a directory.
					if (!string.IsNullOrEmpty(selectedItem.Path) && File.GetAttributes(selectedItem.Path).HasFlag(FileAttributes.Directory))
					{
						AddTextureFolder(selectedItem.Path);
					}
				}
			}
		}

		private void InvokeRemoveFolderCmd()
		{
			RemoveTextureFolder(SelectedFolder);
		}

		private void LoadTextureFolders()
		{
			Microsoft.Win32.RegistryKey textureFolderSubKey = GetTextureFolderSubKey(createKey: false);
			if (textureFolderSubKey == null)
			{
				return;
			}
			// The names are copied out and the key is closed before the collection is filled;
			// duplicate names are skipped.
			string[] valueNames = textureFolderSubKey.GetValueNames();
			textureFolderSubKey.Close();
			foreach (string path in valueNames)
			{
				if (!UserFolders.Contains(path))
				{
					UserFolders.Add(path);
				}
			}
		}

		private void OnSettingsChange(object sender, PropertyChangedEventArgs e)
		{
			// Any Settings property change marks the page dirty, so CommitAsync later calls
			// SaveToRegistry.
			base.IsModified = true;
		}
	}
}
