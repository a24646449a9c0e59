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
using System.Threading.Tasks;
using System.IO;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas
{
	/// <summary>
	/// A data model representing an individual replica property page
	/// </summary>
	internal class BackStageReplicaOptionsViewModel : Page
	{
		#region Properties
		private string _logPath;
		private string _originalLogPath;
		private string _originalLogLevel;

		private readonly RelayCommand _browseToLogFileCmd;

		public BackStageReplicaOptionsViewModel()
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
			_browseToLogFileCmd = new RelayCommand(() => BrowseToLogFile(), true);

			// Get logging properties from registry
			SetLoggingProperties();
		}

		protected override Task InitializeAsync()
		{
			return base.InitializeAsync();
		}

		private void SetLoggingProperties()
		{
			var values = ReplicationUtilities.GetLogFilePathAndLevel();
			// Store the original before setting the path, so loading does not mark the page
			// modified, and set the path before the locked flag, so the setter is not blocked.
			_originalLogPath = values.OriginalLogPath;
			LogFilePath = values.LogFilePath;
			IsLogFilePathLocked = values.IsLogFilePathLocked;
			// The level is likewise set before its lock flag is read, so a level locked by group
			// policy still shows the stored value.
			_originalLogLevel = values.OriginalLogLevel;
			SelectedLogLevel = values.LogLevel;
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
				// A path locked by group policy ignores every assignment, including ones from the
				// browse dialog.
				if (IsLogFilePathLocked)
					return;

				if (SetProperty(ref _logPath, value, "LogFilePath"))
				{
					// The page is only marked modified when the path differs from the stored
					// original, ignoring case; changing it back does not clear the flag.
					if (!string.Equals(LogFilePath, _originalLogPath, StringComparison.CurrentCultureIgnoreCase))
						IsModified = true;
				}
			}
		}


		#endregion

		#region Log Level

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
				// A locked level ignores every assignment, so the combo box cannot change it.
				if (IsLogLevelLocked)
					return;

				if(SetProperty(ref _selectedLogLevel, value, "SelectedLogLevel"))
				{
					// As with the path, a difference from the original level ignoring case marks
					// the page modified and nothing clears the flag.
					if (!string.Equals(SelectedLogLevel, _originalLogLevel, StringComparison.CurrentCultureIgnoreCase))
						IsModified = true;
				}
			}
		}

		#endregion
		public bool IsUpdateRegistrySuccess
		{
			get;
			set;
		}

		#endregion

		protected override Task CommitAsync()
		{
			// Nothing is written unless a path or level change marked the page modified.
			if (IsModified)
			{
				SaveLoggingProperties();

				// Reset static class so replica logging properties get updated at 10.2 Util level
				ItemInfoHelper.ResetReplicaLoggingPropertiesAsync();
			}
			return Task.FromResult(0);
		}

		#region Commands

		#region Browse to log file folder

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

			var result = BrowseDialog.ShowDialog(env);
			if (result != true)
			{
				return;
			}

			// A picked existing item wins, and its path is used unchanged with no extension check
			// or file creation.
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

				// In save mode a typed name is used as is when it is already a valid full name;
				// otherwise it is joined to the current folder, e.g. "sync" in C:\logs becomes
				// C:\logs\sync.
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
				// Appends .dat unless the extension already matches ignoring case, so "sync.log"
				// becomes "sync.log.dat".
				if (Path.GetExtension(LogFilePath).ToLower() != ".dat")
					LogFilePath += ".dat";
				// Creates or truncates the file at once and closes the handle; any failure leaves
				// the chosen path in place.
				File.Create(LogFilePath).Dispose();
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region Learn More

		public ICommand LearnMoreCmd
		{
			get
			{
				// A new command object is built on every read of this property.
				return new RelayCommand(() =>
				{
					FrameworkApplication.ShowHelpTopic("120001918#ESRI_SECTION1_CD9BAAA7C7004641923BBAD8D5C6FA1F");
				},
				() =>
				{
					// Always allow the user to view the help.
					return true;
				});
			}
		}

		#endregion

		#endregion
	}
}
