using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Methods related to the ArcGIS Pro General settings
	/// </summary>
	public class GeneralOptions
	{
		/// <summary>
		/// Instances are created only inside this assembly; add-ins reach the settings through an
		/// instance handed to them.
		/// </summary>
		internal GeneralOptions() { }


		/// <summary>
		/// Gets (get only) or sets the startup project option.
		/// </summary>
		public StartProjectMode StartupOption
		{
			get { return (StartProjectMode)Settings.Default.StartProjectMode; }
			// Choosing the default-project mode is silently ignored unless the stored project path
			// validates, so the mode never points at an unusable project.
			set
			{
				if (value == StartProjectMode.WithDefaultProject)
				{
					if (!Util.IsDefaultProjectValid(StartupProjectPath))
						return;
				}

				// Stored as an int, so the getter casts back without checking range; a value
				// outside the enum round-trips unchanged.
				Settings.Default.StartProjectMode = (int)value;
				Settings.Default.Save();
			}
		}

		/// <summary>
		/// Gets (get only) or sets the path to the Startup Project option
		/// </summary>
		public string StartupProjectPath
		{
			get { return Settings.Default.DefaultProject; }
			// Null and empty are treated alike; a non-empty path that fails validation is dropped
			// without error and the old path stays.
			set
			{
				// A blank path is refused while the mode is WithDefaultProject, keeping the mode
				// and path consistent; set the mode first, then clear the path.
				if (string.IsNullOrEmpty(value))
				{
					//If project default is for a default folder or search, just allow to clear path
					if (StartupOption == StartProjectMode.WithDefaultProject)
						return; // don't clear path - default is still specified project

					//Allow to clear Path
					Settings.Default.DefaultProject = string.Empty;
					Settings.Default.Save();
				}
				else
				{
					if (Util.IsDefaultProjectValid(value))
					{
						Settings.Default.DefaultProject = value;
						Settings.Default.Save();
					}
				}
			}
		}

		/// <summary>
		/// Gets (get only) or sets the option for Home or Custom project folder.
		/// </summary>
		public OptionSetting HomeFolderOption
		{
			// The stored flag is inverted: CreateNewDefaultFolder true means UseDefault, false
			// means UseCustom.
			get
			{
				//if create new folder is false, then use custom
				if (!Settings.Default.CreateNewDefaultFolder)
					return OptionSetting.UseCustom;

				return OptionSetting.UseDefault;
			}
			set
			{
				// Switching to custom checks the current custom folder, so set CustomHomeFolder
				// before this option or the switch is ignored.
				if (value == OptionSetting.UseCustom)
				{
					if (!Util.ValidateLocalProjectDefaultFolder(CustomHomeFolder, false))
						return;//Leave option set to Default. folder will remain the same.
				}

				//If create new folder is false, then Use Custom, if not, Use Default
				Settings.Default.CreateNewDefaultFolder = (value == OptionSetting.UseDefault);
				Settings.Default.Save();
			}
		}

		/// <summary>
		/// Gets (get only) or sets the full path to the custom Project Home folder definition.
		/// </summary>
		public string CustomHomeFolder
		{
			// Reads through ProjectUtil rather than the raw setting, so the value returned may
			// differ from what was stored; null becomes empty.
			get { return ProjectUtil.DefaultFolderPath ?? string.Empty; }
			set
			{
				// Clearing is refused while the option is UseCustom, so custom mode always keeps a
				// path.
				if (string.IsNullOrEmpty(value))
				{
					//If option is for custom, we must have path, don't return blank
					if (HomeFolderOption == OptionSetting.UseCustom)
						return;

					//Allow to clear Path
					Settings.Default.DefaultFolder = string.Empty;
					Settings.Default.Save();
				}
				else
				{
					//Validate
					if (Util.ValidateLocalProjectDefaultFolder(value, false))
					{
						//Remember it if valid
						Settings.Default.DefaultFolder = value;
						Settings.Default.Save();
					}
				}
			}
		}

		/// <summary>
		/// Gets (get only) or sets the option to create new project in own folder.
		/// </summary>
		public bool ProjectCreateInFolder
		{
			get { return Settings.Default.CreateNewProjectFolder; }
			set
			{
				Settings.Default.CreateNewProjectFolder = value;
				Settings.Default.Save();
			}
		}

		/// <summary>
		/// Gets (get only) or sets the option to use a Home databse or Custom one.
		/// </summary>
		public OptionSetting DefaultGeodatabaseOption
		{
			// Same inverted flag as the home folder: false means UseCustom.
			get
			{
				if (!Settings.Default.CreateNewDefaultFileGeodatabase)
					return OptionSetting.UseCustom;

				return OptionSetting.UseDefault;
			}
			set
			{
				// Validates the current custom geodatabase, so set CustomDefaultGeodatabase first
				// when switching to custom.
				if (value == OptionSetting.UseCustom)
				{
					if (!Util.ValidateLocalProjectDefaultGeodatabase(CustomDefaultGeodatabase, false, false))
						return;//Leave option set to Default. Database will remain the same.
				}

				Settings.Default.CreateNewDefaultFileGeodatabase = (value == OptionSetting.UseDefault);
				Settings.Default.Save();
			}
		}

		/// <summary>
		/// Gets (get only) or sets the full path to the custom Project Default File Geodatabase definition
		/// </summary>
		public string CustomDefaultGeodatabase
		{
			get { return ProjectUtil.DefaultGeodatabasePath ?? string.Empty; }
			// Empty clears only in default mode; an invalid path is ignored and the previous one
			// kept.
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					//If option is for custom, we must have path, don't return blank
					if (DefaultGeodatabaseOption == OptionSetting.UseCustom)
						return;

					//Allow to clear Path
					Settings.Default.DefaultGeodatabase = string.Empty;
					Settings.Default.Save();
				}
				else
				{
					//Validate
					if (Util.ValidateLocalProjectDefaultGeodatabase(value, false, false))
					{
						//Remember it if valid
						Settings.Default.DefaultGeodatabase = value;
						Settings.Default.Save();
					}
				}
			}
		}

		/// <summary>
		/// Gets (get only) or sets the option to use a Home toolbox or Custom one.
		/// </summary>
		public OptionSetting DefaultToolboxOption
		{
			// False means UseCustom; the toolbox follows the same pattern as the folder and
			// geodatabase.
			get
			{
				if (!Settings.Default.CreateNewDefaultToolbox)
					return OptionSetting.UseCustom;

				return OptionSetting.UseDefault;
			}

			set
			{
				// Set CustomDefaultToolbox before choosing UseCustom, otherwise validation of the
				// old path decides.
				if (value == OptionSetting.UseCustom)
				{
					if (!Util.ValidateLocalProjectDefaultToolbox(CustomDefaultToolbox, false))
						return;//Leave option set to Default. Toolbox will remain the same.
				}
				Settings.Default.CreateNewDefaultToolbox = (value == OptionSetting.UseDefault);
				Settings.Default.Save();
			}
		}

		/// <summary>
		/// Gets (get only) or sets the full path to the custom default toolbox definition.
		/// </summary>
		public string CustomDefaultToolbox
		{
			get { return ProjectUtil.DefaultToolboxPath ?? string.Empty; }
			// Empty clears only in default mode; an invalid path is ignored.
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					//If option is for custom, we must have path, don't return blank
					if (DefaultToolboxOption == OptionSetting.UseCustom)
						return;

					//Allow to clear Path
					Settings.Default.DefaultToolbox = string.Empty;
					Settings.Default.Save();
				}
				else
				{
					//Validate
					if (Util.ValidateLocalProjectDefaultToolbox(value, false))
					{
						//Remember it if valid
						Settings.Default.DefaultToolbox = value;
						Settings.Default.Save();
					}
				}
			}
		}

		/// <summary>
		/// Gets (get only) or sets the option to create project backups
		/// </summary>
		public bool CreateProjectBackups
		{
			get { return ProjectBackupUtil.GetCreateProjectBackups(); }
			// The second argument is passed as true here and in the interval setter alike.
			set { ProjectBackupUtil.SetCreateProjectBackups(value, true); }
		}

		/// <summary>
		/// Gets (get only) or sets the project backup interval value
		/// </summary>
		public int ProjectBackupInterval
		{
			get { return ProjectBackupUtil.GetProjectBackupIntervalMinutes(); }
			set
			{
				// Accepted range is 1 to 999 minutes inclusive; 0 or 1000 is ignored without error
				// and the old interval stays.
				if (value < 1 || value > 999) //Outside MIN MAX, do not set
					return;

				ProjectBackupUtil.SetProjectBackupIntervalMinutes(value, true);
			}
		}

		/// <summary>
		/// Gets (get only) or sets the portal project download location.
		/// If value passed is empty, the default location for portal projects is set.
		/// </summary>
		public string PortalProjectDownloadLocation
		{
			get { return ProjectUtil.PortalProjectOfflineLocationDownloadPath; }
			// Empty or null resets to the default download path instead of clearing; any non-empty
			// path is stored unchecked because it may not exist yet.
			set
			{
				//Set to default value if empty
				if (string.IsNullOrEmpty(value))
					value = Util.GetDefaultProjectOfflineLocationDownloadPath();

				//Set the value (we don't verify folder is valid since there are cases where it won't exist)
				Settings.Default.PortalProjectOfflineLocationDownloadPath = value;
				Settings.Default.Save();
			}
		}

		/// <summary>
		/// Gets (get only) or sets the portal project option for the local copy error/remove behavior.
		/// </summary>
		public bool PortalProjectDeleteLocalCopyOnClose
		{
			get { return Settings.Default.PortalProjectOfflineLocationClearCacheOnClose; }
			set
			{
				//set the option
				Settings.Default.PortalProjectOfflineLocationClearCacheOnClose = value;
				Settings.Default.Save();
			}
		}

		/// <summary>
		/// Gets (get only) or sets the full path to the custom Portal Project Home folder definition used when the
		/// User chooses a Usage option of Home Specific
		/// </summary>
		public string PortalProjectCustomHomeFolder
		{
			get { return ProjectUtil.PortalProjectHomeFolderCustomPath; }
			// Only non-empty paths are validated; empty or null is stored as given, clearing the
			// custom folder.
			set
			{
				// Validated with usage Unspecified, so the check does not depend on the current
				// PortalProjectUsageOption.
				if (!string.IsNullOrEmpty(value))
				{
					//Validate
					if (!Util.ValidatePortalProjectHomeFolder(value, PortalProjectUsageEnum.Unspecified, false))
						return;
				}
				//Remember it if valid, or remember as blank if user wants to clear value
				Settings.Default.PortalProjectHomeFolderCustomPath = value;
				Settings.Default.Save();
			}
		}

		/// <summary>
		/// Gets (get only) or sets the full path to the custom Portal Project Database when the
		/// User chooses a Usage option of Database Specific
		/// </summary>
		public string PortalProjectCustomDefaultGeodatabase
		{
			get { return ProjectUtil.PortalProjectGeodatabaseCustomPath; }
			// Empty or null clears; a non-empty path that fails validation is ignored.
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					//Validate
					if (!Util.ValidatePortalProjectDefaultGeodatabase(value, PortalProjectUsageEnum.Unspecified, false))
						return;
				}

				//Remember it if valid, or remember as blank if user wants to clear value
				Settings.Default.PortalProjectGeodatabaseCustomPath = value;
				Settings.Default.Save();
			}
		}

		/// <summary>
		/// Gets (get only) or sets the full path to the custom Portal Project Toolbox when the
		/// User chooses a Usage option of Toolbox Specific
		/// </summary>
		public string PortalProjectCustomDefaultToolbox
		{
			get { return ProjectUtil.PortalProjectToolboxCustomPath; }
			// Empty or null clears; a non-empty path that fails validation is ignored.
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					//Validate
					if (!Util.ValidatePortalProjectDefaultToolbox(value, PortalProjectUsageEnum.Unspecified, false))
						return;
				}

				//Remember it if valid, or remember as blank if user wants to clear value
				Settings.Default.PortalProjectToolboxCustomPath = value;
				Settings.Default.Save();
			}
		}

		/// <summary>
		/// Gets (get only) or sets the The option to use with Portal projects when uploading.  This determines how
		/// the local project to upload to the portal is created.
		/// </summary>
		public PortalProjectUsageEnum PortalProjectUsageOption
		{
			get { return (PortalProjectUsageEnum)Settings.Default.PortalProjectUsageOption; }
			// Stored as int with no range check, matching the cast in the getter.
			set
			{
				Settings.Default.PortalProjectUsageOption = (int)value;
				Settings.Default.Save();
			}
		}

		/// <summary>
		/// Gets (get only) or sets the portal project sync merge strategy option
		/// </summary>
		public PortalProjectSyncType MergingStrategy { get; set; }

	}
}
