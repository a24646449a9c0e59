/*
 * Backs a dialog that edits the replica log file path and log level. The constructor loads the
 * current values and their originals through ReplicationUtilities, and the lock flags then make
 * each setter ignore later assignments. OnOK saves through ReplicationUtilities only when either
 * value differs from its original, then sets DialogResult to true. OnCancel sets it to false
 * without saving. BrowseToLogFile picks or names a .dat file, stores its path and creates the
 * file.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System.IO;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas
{
	/// <summary>
	/// A data model representing an individual replica property page
	/// </summary>
	public class LoggingPropertiesViewModel : ViewModelBase
    {
		#region Properties
		/// <summary>
		/// Stays null until OnOK or OnCancel assigns it.
		/// </summary>
		private bool? _dialogResult = null;

        private string _logPath;
        private string _originalLogPath;
        private string _originalLogLevel;

		private readonly RelayCommand _onOKCmd;
        private readonly RelayCommand _onCancelCmd;
		private readonly RelayCommand _browseToLogFileCmd;

		public LoggingPropertiesViewModel()
        {
            // Initialize collection
            ReplicaLogChoices = new ObservableCollection<string>
                {
                    LocalResources.DistributedGeodatabase.None,
                    LocalResources.DistributedGeodatabase.Error,
                    LocalResources.DistributedGeodatabase.Warning,
                    LocalResources.DistributedGeodatabase.InfoSimple,
                    LocalResources.DistributedGeodatabase.InfoStandard,
                    LocalResources.DistributedGeodatabase.InfoDetailed,
                    LocalResources.DistributedGeodatabase.Debug
                };

            // Initialize commands
			_onOKCmd = new RelayCommand(() => OnOK(), true);
			_onCancelCmd = new RelayCommand(() => OnCancel(), true);
	        _browseToLogFileCmd = new RelayCommand(() => BrowseToLogFile(), true);

			// Get logging properties from registry
			SetLoggingProperties();

            // Becomes true only in OnOK, and only when a changed value was saved.
            IsUpdateRegistrySuccess = false;
        }

        private void SetLoggingProperties()
        {
			var values = ReplicationUtilities.GetLogFilePathAndLevel();
            // The path is assigned before the lock flag is loaded, so on a new instance the setter
            // is not blocked yet and the loaded path is always stored.
            LogFilePath = values.LogFilePath;
            _originalLogPath = values.OriginalLogPath;
			IsLogFilePathLocked = values.IsLogFilePathLocked;
            // The same ordering applies here, so the loaded level replaces the InfoSimple field
            // default.
            SelectedLogLevel = values.LogLevel;
            _originalLogLevel = values.OriginalLogLevel;
			IsLogLevelLocked = values.IsLogLevelLocked;
        }

        private void SaveLoggingProperties()
        {
			ReplicationUtilities.SaveLoggingProperties(LogFilePath, SelectedLogLevel);
        }

		public string WindowTitle
		{
			get { return LocalResources.DistributedGeodatabase.LoggingProperties; }
		}

		public bool? DialogResult
		{
			get
			{
				return _dialogResult;
			}
			set
			{
				SetProperty(ref _dialogResult, value, "DialogResult");
			}
		}


		#region Log File Path

		/// <summary>
		/// If filepath is locked by group policy
		/// </summary>
		public bool IsLogFilePathLocked
		{
			get;
			set;
		}
		
		/// <summary>
		/// Log file path text
		/// </summary>
		public string LogFilePath
		{
			get
			{
				return _logPath;
			}
			set
			{
				// When locked, any assignment, including one from BrowseToLogFile, is silently
				// dropped and the loaded path stays.
				if (IsLogFilePathLocked)
					return;
				SetProperty(ref _logPath, value, "LogFilePath");
			}
		}

		#endregion

		#region Log Level

		/// <summary>
		/// If log level is locked by group policy
		/// </summary>
		public bool IsLogLevelLocked
		{
			get;
			set;
		}

		public ObservableCollection<string> ReplicaLogChoices
		{
			get;
		}

		private string _selectedLogLevel = LocalResources.DistributedGeodatabase.InfoSimple;
		public string SelectedLogLevel
		{
			get
			{
				return _selectedLogLevel;
			}
			set
			{
				if (IsLogLevelLocked)
					return;
				SetProperty(ref _selectedLogLevel, value, "SelectedLogLevel");
			}
		}

		#endregion

		#region

		/// <summary>
		/// Starts true, and nothing in this class changes it.
		/// </summary>
		private bool _isOKButtonEnabled = true;
		public bool IsOKBtnEnabled
		{
			get
			{
				return _isOKButtonEnabled;
			}
			set
			{
				SetProperty(ref _isOKButtonEnabled, value, "IsOKBtnEnabled");
			}
		}

		#endregion

        public bool IsUpdateRegistrySuccess
        {
            get;
            set;
        }

		#endregion

		#region Commands

		#region OK

		public ICommand OnOKCmd
		{
			get
			{
				return _onOKCmd;
			}
		}

		/// <summary>
		/// The comparison ignores case under the current culture, so a path such as C:\Logs\a.dat
		/// edited to c:\logs\A.DAT counts as unchanged and nothing is saved. DialogResult becomes
		/// true whether or not anything was saved.
		/// </summary>
		public void OnOK()
		{
			// Update the registry if values are modified.
			if (!string.Equals(LogFilePath, _originalLogPath, StringComparison.CurrentCultureIgnoreCase) 
				|| !string.Equals(SelectedLogLevel, _originalLogLevel, StringComparison.CurrentCultureIgnoreCase))
			{
				SaveLoggingProperties();
                IsUpdateRegistrySuccess = true;
            }

            DialogResult = true;
		}

        #endregion

		#region Cancel

		public ICommand OnCancelCmd
		{
			get
			{
				return _onCancelCmd;
			}
		}

		public void OnCancel()
		{
			// Edits stay only in this instance. Nothing is written, and IsUpdateRegistrySuccess
			// keeps its value.
			DialogResult = false;
		}

		#endregion

		#region Browse

		/// <summary>
		/// Opens the browse dialog and sets the log file path if a file
		/// is selected.
		/// </summary>
		public ICommand BrowseToLogFileCommand
		{
			get
			{
				return _browseToLogFileCmd;
			}
		}
		
		public void BrowseToLogFile()
		{

			BrowseProjectFilter filter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
			filter.Name = LocalResources.DistributedGeodatabase.LogFileFilterType;
			filter.BrowsingFilesMode = true;
			filter.FileExtension = "*.dat";

            var env = new BrowseEnvironment(filter)
				{
					IsSaveMode = true,
					IsMultipleSelect = false,
					FileExtension = ".dat"
				};
			env.Filter = filter;

			// The dialog result is nullable, so both false and null end the method with the path
			// unchanged.
			var result = BrowseDialog.ShowDialog(env);
			if (result != true)
			{
				return;
			}

			// An existing selected item is used as is and returns early, skipping the extension
			// check and file creation.
			if (env.SelectedItems.Count() > 0)
			{
				LogFilePath = env.SelectedItems.First().Path;
				return;
			}
			else
			{
				// if its a save mode, we can check the text
				string filename = env.SelectedText;
				var currentRootPath = env.CurrentRootPath;

				// Typed text is tried as given first. Otherwise it is prefixed with the current
				// folder, so folder C:\Logs and text rep give C:\Logs\rep, which must also be a
				// valid name.
				if (Util.IsValidName(filename, false))
				{
					LogFilePath = filename;
				}
				else if (currentRootPath != null && !filename.StartsWith(currentRootPath))
				{
					filename = currentRootPath + @"\" + filename;
					if (Util.IsValidName(filename, false))
					{
						LogFilePath = filename;
					}
					else
					{
						return;
					}
				}
				else
				{
					return;
				}
			}

			try
			{
				// A missing or different extension gets .dat appended, so C:\Logs\rep becomes
				// C:\Logs\rep.dat. File.Create creates the file or empties an existing one, and
				// Dispose releases the handle at once. Any exception is swallowed and the chosen
				// path is kept.
				if (Path.GetExtension(LogFilePath).ToLower() != ".dat")
					LogFilePath += ".dat";
				File.Create(LogFilePath).Dispose();
			}
			catch (Exception)
			{
			}
		}
        #endregion

		#endregion
	}
}
