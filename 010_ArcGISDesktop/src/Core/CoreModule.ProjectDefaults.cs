/*
 * Fills in a project's home folder, default geodatabase and default toolbox when it is created or
 * opened, and keeps the module's project item caches in step with project service callbacks. The
 * geodatabase and toolbox routines each start from the stored or admin-locked path. They
 * optionally show a repair dialog, then try a chain of fallback locations until one exists or can
 * be created. Both routines share the _defaultItemSubstantiationDirtyOnOpen flag, so a repair
 * marks the project dirty only once. The IProjectServiceSync handlers act only when the repository
 * ID is the current project's and is registered in _projectDict.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ESRI.ArcGIS.ItemIndex;
using Properties = ArcGIS.Desktop.Internal.Core.Properties;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
	public sealed partial class CoreModule : ArcGIS.Desktop.Framework.Contracts.Module, IProjectServiceSync, IBackStageProjectController, IInternalCoreModule, IPersistModule, ICoreModuleFileHandler, IInternalAGOBrowseServiceProvider, IInternalPackagingServiceProvider
	{
		#region Private methods

		/// <summary>
		/// Returns the default geodatabase path, or an empty string when every candidate fails to
		/// exist or be created. The caller adds the result to the project and sets it as default.
		/// When isCreatingProject is true the project's stored path is not read, so only an
		/// admin-locked setting or the fallbacks supply a path.
		/// </summary>
		private async Task<string> SubstantiateDefaultGDB(Project project, string homeFolderPath, bool isCreatingProject, bool isUntitled = false)
		{
			// Detects a call made through Project.OpenAsync by scanning the current call stack;
			// such calls, test mode and the global hide option all suppress every repair dialog
			// below.
			StackTrace st = new StackTrace();
			bool calledFromSDK = st.GetFrames().Any(f => f.GetMethod().Name == @"OpenAsync" && f.GetMethod().DeclaringType == typeof(Project));

			// determine the default gdb path
			string defaultGDBPath = "";
			// A locked admin setting replaces the stored path; an unlocked or empty setting leaves
			// it as read, and environment variables such as %USERPROFILE% are expanded first.
			if (!isCreatingProject)
				defaultGDBPath = await project.GetDefaultGeoDatabasePathAsync();

			// admin settings override
			var value = project.IsPortalProject
				? ProjectSettings.PortalProject.DefaultGeodatabase
				: ProjectSettings.LocalProject.DefaultGeodatabase;

			if (value != null && !string.IsNullOrEmpty(value.GetValue()) && value.IsLocked)
				defaultGDBPath = System.Environment.ExpandEnvironmentVariables(value.GetValue());

			// Keeps the path as it stood before any dialog, so the later repair dialog can show
			// what the setting held when the search ends on the same path.
			var gdbPathSettingValue = defaultGDBPath;

			bool isRepaired = false;
			// The .sde check is made on the pre-dialog path and decides both the forced prompt
			// below and the later switch to a .gdb extension when the prompt is not accepted.
			bool isEnterpriseGDB = System.IO.Path.GetExtension(defaultGDBPath)?.ToLower() == ".sde";
			bool? dialogResult = null;
			var alwaysHideProjectDefaultItemRepairDialogs = Util.AlwaysHideProjectDefaultItemRepairDialogs();
			// A file geodatabase is a folder and an .sde connection is a file, so the path counts
			// as missing only when neither a file nor a directory exists there; an empty path
			// never triggers repair.
			bool isRepair = !string.IsNullOrEmpty(defaultGDBPath) && !File.Exists(defaultGDBPath) && !Directory.Exists(defaultGDBPath);
			// An enterprise connection always gets the prompt, whatever the repair preference,
			// because it cannot be recreated automatically.
			if (isRepair && ((Properties.Settings.Default.RepairGeodatabasePreference == RepairDefaultItemPreferenceType.Prompt) || isEnterpriseGDB) && !calledFromSDK && !FrameworkApplication.TestMode && !alwaysHideProjectDefaultItemRepairDialogs)
			{
				var dlg = new RepairDefaultViewModel(DefaultItemRepairType.Geodatabase, defaultGDBPath, defaultGDBPath);
				// Enterprise connections are shown with the Prompt preference and
				// Initialize(false), unlike file geodatabases, which use the dialog's own
				// initialization.
				if (isEnterpriseGDB)
				{
					dlg.RepairPreference = DefaultItemRepairPreference.Prompt;
					dlg.Initialize(false);
				}
				else
					dlg.Initialize();

				// show the dialog
				DialogManager.ShowDialog(dlg);
				dialogResult = dlg.DialogResult;
				// Only an accepted dialog replaces the path; a cancelled or closed dialog keeps
				// the missing path for the creation attempts that follow.
				if (dialogResult == true)
				{
					isRepaired = true;
					defaultGDBPath = dlg.DefaultItem;
				}
			}

			// The fallback chain below stops at the first step that returns a non-empty path. It
			// tries the current path, then the application default location unless a new default
			// geodatabase is requested, then a file in the home folder named after the original,
			// then one named after the project. An empty result is the failure signal between
			// steps.
			var originalGdbPath = defaultGDBPath;
			var createGdbErrorMessage = string.Empty;

			// do not allow sde path if dialog result was cancelled
			if ((isRepair && !dialogResult.GetValueOrDefault(false)) && isEnterpriseGDB)
				defaultGDBPath = Path.ChangeExtension(defaultGDBPath, @"gdb");

			// try creating gdb if it doesn't exist
			(defaultGDBPath, createGdbErrorMessage) = await SubstantiateGDBWithMessage(defaultGDBPath);

			// then try default location if default location is enabled
			if (string.IsNullOrEmpty(defaultGDBPath) && !Properties.Settings.Default.CreateNewDefaultFileGeodatabase
				&& !string.IsNullOrEmpty(Internal.Core.Utilities.ProjectUtil.DefaultGeodatabasePath))
				(defaultGDBPath, createGdbErrorMessage) = await SubstantiateGDBWithMessage(Internal.Core.Utilities.ProjectUtil.DefaultGeodatabasePath);

			// then try the path from the project template
			if (string.IsNullOrEmpty(defaultGDBPath) && !string.IsNullOrEmpty(originalGdbPath))
			{
				// Example: home folder C:\Proj and original D:\old\Data.gdb give C:\Proj\Data.gdb,
				// or C:\Proj\Default.gdb for an untitled project. This step is skipped when no
				// path was ever set.
				defaultGDBPath = homeFolderPath;
				defaultGDBPath += @"\";
				defaultGDBPath += isUntitled ? @"Default" : Path.GetFileNameWithoutExtension(originalGdbPath);
				defaultGDBPath += @".gdb";
				(defaultGDBPath, createGdbErrorMessage) = await SubstantiateGDBWithMessage(defaultGDBPath);
			}

			// then try the path to the project file
			if (string.IsNullOrEmpty(defaultGDBPath))
			{
				// Last resort, used even when no original path existed: for a project named Roads
				// in C:\Proj it tries C:\Proj\Roads.gdb.
				defaultGDBPath = homeFolderPath;
				defaultGDBPath += @"\";
				defaultGDBPath += isUntitled ? @"Default" : ((IInternalProject)project).Name;
				defaultGDBPath += @".gdb";
				(defaultGDBPath, createGdbErrorMessage) = await SubstantiateGDBWithMessage(defaultGDBPath);
			}

			// After the search, a repair is reported when the preference is AutoRepair, or when it
			// is Prompt and the search moved the path. Enterprise connections that ended on their
			// original path get no second dialog.
			if (isRepair)
			{
				if ((Properties.Settings.Default.RepairGeodatabasePreference == RepairDefaultItemPreferenceType.AutoRepair) ||
					((Properties.Settings.Default.RepairGeodatabasePreference == RepairDefaultItemPreferenceType.Prompt) && originalGdbPath != defaultGDBPath))
				{
					if (!Properties.Settings.Default.RepairDefaultItemHideDialog && !calledFromSDK && !FrameworkApplication.TestMode && !alwaysHideProjectDefaultItemRepairDialogs)
					{
						// Case 1: sde in path but failed to reconnect
						if (!(isEnterpriseGDB && (defaultGDBPath == originalGdbPath)))
						{
							// force message if failed to create gdb
							if (string.IsNullOrEmpty(defaultGDBPath))
							{
								// When every step failed, a message box replaces the repair
								// dialog. It names the creation error when one was captured,
								// otherwise it uses the generic wording, and in both cases it
								// shows the original path.
								string message = string.Empty;
								if (!string.IsNullOrEmpty(createGdbErrorMessage))
									message = string.Format(Properties.Resources.RepairDefaultView_ErrorDialogMsg_GDB, createGdbErrorMessage, originalGdbPath);
								else
									message = string.Format(Properties.Resources.RepairDefaultView_ErrorDialogUnknownMsg_GDB, originalGdbPath);

								DialogManager.ShowMessageBox(message, Properties.Resources.RepairDefaultView_ErrorDialogTitle_GDB, MessageBoxButton.OK, MessageBoxImage.Error);
							}
							else
							{
								// The dialog shows the old path and the path now used; when they
								// are equal the pre-dialog setting value is shown as the old one
								// instead.
								var dlg = new RepairDefaultViewModel(DefaultItemRepairType.Geodatabase, (originalGdbPath == defaultGDBPath) ? gdbPathSettingValue : originalGdbPath, defaultGDBPath);
								if (Properties.Settings.Default.RepairGeodatabasePreference == RepairDefaultItemPreferenceType.Prompt)
								{
									// Under the Prompt preference the dialog opens preset to Auto,
									// since the search has already chosen the replacement.
									dlg.RepairPreference = DefaultItemRepairPreference.Auto;
									dlg.Initialize(false);
								}
								else
									dlg.Initialize();

								// show the dialog
								DialogManager.ShowDialog(dlg);
								// A repair accepted in the first dialog stays recorded. Otherwise
								// it counts when the path moved, or when the dialog reports an
								// invalid item under the Auto preference.
								if (!isRepaired)
									isRepaired = (defaultGDBPath != originalGdbPath || (!dlg.DefaultItemIsValid && dlg.RepairPreference == DefaultItemRepairPreference.Auto));
							}
						}
					}
				}
			}

			// Marks the module's current _project dirty, not the project argument, and sets the
			// shared flag so a second repair during the same substantiation pass does not mark it
			// again.
			if (!_defaultItemSubstantiationDirtyOnOpen && isRepaired)
			{
				_project.SetDirty(true);
				_defaultItemSubstantiationDirtyOnOpen = true;
			}

			// Normalizes a null result from the creation helper to an empty string, so callers
			// only need an emptiness test.
			return !string.IsNullOrEmpty(defaultGDBPath) ? defaultGDBPath : "";
		}

		/// <summary>
		/// Same result as SubstantiateTBXWithMessage with the creation error discarded.
		/// </summary>
		private async Task<string> SubstantiateTBX(string path)
		{
			(path, _) = await SubstantiateTBXWithMessage(path);
			return path;
		}

		/// <summary>
		/// Returns the path and an empty message when the toolbox already exists or is created. It
		/// returns an empty path when it cannot be, with the exception text if creation threw.
		/// </summary>
		private async Task<(string, string)> SubstantiateTBXWithMessage(string path)
		{
			string errorMessage = string.Empty;
			// Empty input is a no-op failure, which lets the fallback chain in
			// SubstantiateDefaultTBX pass unset paths straight through.
			if (string.IsNullOrEmpty(path))
				return ("", errorMessage);
			if (File.Exists(path))
				return (path, errorMessage);
			// A path ending in a separator, such as C:\dir\, has no file name to give the toolbox,
			// so it fails without trying to create one.
			var tbxName = System.IO.Path.GetFileNameWithoutExtension(path);
			if (string.IsNullOrEmpty(tbxName))
				return ("", errorMessage);
			// Creation errors are captured rather than thrown so the caller can move to the next
			// fallback and later show the message.
			try
			{
				await CreateTBXAsync(path, tbxName);
			}
			catch (Exception ex)
			{
				errorMessage = ex.Message;
			}
			// Success is judged by the file existing afterwards, not by the absence of an
			// exception.
			if (File.Exists(path))
				return (path, errorMessage);
			return ("", errorMessage);
		}

		// override all defaults to the project defaults
		private async Task<string> SubstantiateDefaultTBX(Project project, string homeFolderPath, bool isCreatingProject, bool isUntitled = false)
		{
			// Mirrors SubstantiateDefaultGDB for the default toolbox, with the same SDK, test mode
			// and hide checks and the same fallback order. The difference is that a legacy .tbx
			// that is missing is recreated with the .atbx extension.
			StackTrace st = new StackTrace();
			bool calledFromSDK = st.GetFrames().Any(f => f.GetMethod().Name == @"OpenAsync" && f.GetMethod().DeclaringType == typeof(Project));

			// determine the default tbx path
			string defaultTBXPath = "";
			if (!isCreatingProject)
				defaultTBXPath = await project.GetDefaultToolboxPathAsync();

			// admin settings override
			var value = project.IsPortalProject
				? ProjectSettings.PortalProject.DefaultToolbox
				: ProjectSettings.LocalProject.DefaultToolbox;

			if (value != null && !string.IsNullOrEmpty(value.GetValue()) && value.IsLocked)
				defaultTBXPath = System.Environment.ExpandEnvironmentVariables(value.GetValue());

			var tbxPathSettingValue = defaultTBXPath;

			bool isRepaired = false;
			// The .tbx check plays the role the .sde check plays for geodatabases: a missing .tbx
			// always triggers the first prompt, and it is read from the pre-dialog path.
			bool isToolbox = System.IO.Path.GetExtension(defaultTBXPath)?.ToLower() == ".tbx";
			bool? dialogResult = null;
			var alwaysHideProjectDefaultItemRepairDialogs = Util.AlwaysHideProjectDefaultItemRepairDialogs();
			// A toolbox is a single file, so only File.Exists decides whether the path is missing.
			bool isRepair = !string.IsNullOrEmpty(defaultTBXPath) && !File.Exists(defaultTBXPath);
			if (isRepair && ((Properties.Settings.Default.RepairToolboxPreference == RepairDefaultItemPreferenceType.Prompt) || isToolbox) && !calledFromSDK && !FrameworkApplication.TestMode && !alwaysHideProjectDefaultItemRepairDialogs)
			{
				var dlg = new RepairDefaultViewModel(DefaultItemRepairType.Toolbox, defaultTBXPath, defaultTBXPath);
				if (isToolbox)
				{
					dlg.RepairPreference = DefaultItemRepairPreference.Prompt;
					dlg.Initialize(false);
				}
				else
					dlg.Initialize();

				// show the dialog
				DialogManager.ShowDialog(dlg);
				dialogResult = dlg.DialogResult;
				if (dialogResult == true)
				{
					isRepaired = true;
					defaultTBXPath = dlg.DefaultItem;
				}
			}

			var originalTbxPath = defaultTBXPath;
			var createTbxErrorMessage = string.Empty;

			if (!isCreatingProject)
			{
				// When opening an existing project, a missing .tbx is never recreated as .tbx; for
				// example, C:\Proj\Tools.tbx becomes C:\Proj\Tools.atbx before the creation
				// attempt. A .tbx that exists is left alone.
				if (System.IO.Path.GetExtension(defaultTBXPath)?.ToLower() == ".tbx" && !File.Exists(defaultTBXPath))
					defaultTBXPath = System.IO.Path.ChangeExtension(defaultTBXPath, ".atbx");
			}

			// do not allow tbx path if dialog result was cancelled
			if ((isRepair && !dialogResult.GetValueOrDefault(false)) && isToolbox)
				defaultTBXPath = System.IO.Path.ChangeExtension(defaultTBXPath, ".atbx");

			// try creating toolbox if it doens't exist
			(defaultTBXPath, createTbxErrorMessage) = await SubstantiateTBXWithMessage(defaultTBXPath);

			// then try default location if default location is enabled
			if (string.IsNullOrEmpty(defaultTBXPath) && !Properties.Settings.Default.CreateNewDefaultToolbox
				&& !string.IsNullOrEmpty(Internal.Core.Utilities.ProjectUtil.DefaultToolboxPath))
				(defaultTBXPath, createTbxErrorMessage) = await SubstantiateTBXWithMessage(Internal.Core.Utilities.ProjectUtil.DefaultToolboxPath);

			// then try the path from the project template
			if (string.IsNullOrEmpty(defaultTBXPath) && !string.IsNullOrEmpty(originalTbxPath))
			{
				// The extension comes from the project's current DefaultToolboxPath, defaulting to
				// .atbx. Example: home C:\Proj, original Tools.tbx, stored extension .tbx while
				// opening gives C:\Proj\Tools.atbx.
				defaultTBXPath = System.IO.Path.Combine(homeFolderPath, isUntitled ? "Default" : System.IO.Path.GetFileNameWithoutExtension(originalTbxPath));
				var extension = System.IO.Path.GetExtension(project.DefaultToolboxPath);
				extension = string.IsNullOrEmpty(extension) ? ".atbx" : extension;
				// Only the exact lowercase .tbx is converted here, and only when opening; a
				// project being created keeps a .tbx extension from its template.
				if (!isCreatingProject && extension == ".tbx")
					extension = ".atbx";
				defaultTBXPath = System.IO.Path.ChangeExtension(defaultTBXPath, extension);
				(defaultTBXPath, createTbxErrorMessage) = await SubstantiateTBXWithMessage(defaultTBXPath);
			}

			// then try the path to the project file
			if (string.IsNullOrEmpty(defaultTBXPath))
			{
				// Last resort named after the project, with the same extension rule as the step
				// above; it runs even when no original toolbox path existed.
				defaultTBXPath = System.IO.Path.Combine(homeFolderPath, isUntitled ? "Default" : ((IInternalProject)project).Name);
				var extension = System.IO.Path.GetExtension(project.DefaultToolboxPath);
				extension = string.IsNullOrEmpty(extension) ? ".atbx" : extension;
				if (!isCreatingProject && extension == ".tbx")
					extension = ".atbx";
				defaultTBXPath = System.IO.Path.ChangeExtension(defaultTBXPath, extension);
				(defaultTBXPath, createTbxErrorMessage) = await SubstantiateTBXWithMessage(defaultTBXPath);
			}

			// Same reporting rules as for the geodatabase, but without the enterprise exception,
			// so a second dialog or an error box can follow the first prompt.
			if (isRepair)
			{
				if ((Properties.Settings.Default.RepairToolboxPreference == RepairDefaultItemPreferenceType.AutoRepair) ||
					((Properties.Settings.Default.RepairToolboxPreference == RepairDefaultItemPreferenceType.Prompt) && originalTbxPath != defaultTBXPath))
				{
					if (!Properties.Settings.Default.RepairDefaultItemHideDialog && !calledFromSDK && !FrameworkApplication.TestMode && !alwaysHideProjectDefaultItemRepairDialogs)
					{
						// force message if failed to create tbx
						if (string.IsNullOrEmpty(defaultTBXPath))
						{
							string message = string.Empty;
							if (!string.IsNullOrEmpty(createTbxErrorMessage))
								message = string.Format(Properties.Resources.RepairDefaultView_ErrorDialogMsg_Toolbox, createTbxErrorMessage, originalTbxPath);
							else
								message = string.Format(Properties.Resources.RepairDefaultView_ErrorDialogUnknownMsg_Toolbox, originalTbxPath);

							DialogManager.ShowMessageBox(message, Properties.Resources.RepairDefaultView_ErrorDialogTitle_Toolbox, MessageBoxButton.OK, MessageBoxImage.Error);
						}
						else
						{
							// When the search ended on the original path, the pre-dialog setting
							// value is shown as the old location.
							var dlg = new RepairDefaultViewModel(DefaultItemRepairType.Toolbox, (originalTbxPath == defaultTBXPath) ? tbxPathSettingValue : originalTbxPath, defaultTBXPath);
							if (Properties.Settings.Default.RepairToolboxPreference == RepairDefaultItemPreferenceType.Prompt)
							{
								dlg.RepairPreference = DefaultItemRepairPreference.Auto;
								dlg.Initialize(false);
							}
							else
								dlg.Initialize();
							// show the dialog
							DialogManager.ShowDialog(dlg);
							// Keeps a repair already accepted in the first dialog; otherwise it
							// records a moved path or an invalid item under the Auto preference.
							if (!isRepaired)
								isRepaired = (defaultTBXPath != originalTbxPath || (!dlg.DefaultItemIsValid && dlg.RepairPreference == DefaultItemRepairPreference.Auto));
						}
					}
				}
			}

			// Shares the once-only dirty flag with the geodatabase routine, so a repair in both
			// still calls SetDirty a single time.
			if (!_defaultItemSubstantiationDirtyOnOpen && isRepaired)
			{
				_project.SetDirty(true);
				_defaultItemSubstantiationDirtyOnOpen = true;
			}

			// Converts a null path from the creation helper to an empty string.
			return !string.IsNullOrEmpty(defaultTBXPath) ? defaultTBXPath : "";
		}

		// set project defaults to the app options if not set
		private async Task<bool> InternalSubstantiatePortalProjectDefaultsAsync(Project project, bool isCreatingProject, bool isCreatingFromTemplate, bool isUntitled = false)
		{
			// in a try for safety
			// we dont want to fail just for this so ignore it and just go on
			// just want to make sure the defaults point to something

			try
			{
				// set home folder
				string defaultFolder = await SubstantiateDefaultFolder(project, isCreatingProject);
				// The home folder is resolved first because its path is the base for the
				// geodatabase and toolbox fallbacks below; an empty folder skips registration but
				// not those steps.
				if (!string.IsNullOrEmpty(defaultFolder))
				{
					DirectoryInfo dirInfo = new DirectoryInfo(defaultFolder);
					string directoryName = dirInfo.Name;
					try
					{
						// Project items are changed on the QueuedTask thread, and a failure here
						// is swallowed so the defaults that follow are still attempted.
						await QueuedTask.Run(() =>
						{
							// add the folder container item to the project 
							_project.InternalAddProjectItem("FolderConnection", defaultFolder, directoryName, "");
							// Set the home folder
							_project.InternalSetHomeFolderPath(defaultFolder);
						});
					}
					catch { /* nothing we can do here if it fails */ }
				}

				// default gdb
				bool forceCreateGDB = isCreatingProject;
				// After this, forceCreateGDB is true only when a project is being created from a
				// template. In every other case SubstantiateDefaultGDB reads the project's stored
				// geodatabase path.
				if (!isCreatingFromTemplate)
					forceCreateGDB = isCreatingFromTemplate;

				// Unlike this geodatabase call, the toolbox call below receives isCreatingProject
				// directly.
				string defaultGDBPath = await SubstantiateDefaultGDB(project, defaultFolder, forceCreateGDB, isUntitled);
				if (!string.IsNullOrEmpty(defaultGDBPath))
				{
					string gdbName = Path.GetFileNameWithoutExtension(defaultGDBPath);
					// The geodatabase item is added before it is made the default; here the try
					// sits inside the queued work, so exceptions are absorbed on that thread.
					await QueuedTask.Run(() =>
					{
						try
						{
							_project.InternalAddProjectItem("GDB", defaultGDBPath, gdbName, "");
							_project.InternalSetDefaultGeoDatabasePath(defaultGDBPath, true);
						}
						catch { /* nothing we can do here if it fails */ }

					});
				}

				// default tbx
				string defaultTBXPath = await SubstantiateDefaultTBX(project, defaultFolder, isCreatingProject, isUntitled);

				// An empty toolbox result leaves the project without a default toolbox rather than
				// failing.
				if (!string.IsNullOrEmpty(defaultTBXPath))
				{
					string tbxName = Path.GetFileNameWithoutExtension(defaultTBXPath);
					try
					{
						await QueuedTask.Run(() =>
						{
							_project.InternalAddProjectItem("GP", defaultTBXPath, tbxName, "");
							_project.InternalSetDefaultToolboxPath(defaultTBXPath);
						});
					}
					catch { /* nothing we can do here if it fails */ }
				}

				// Only brand-new projects without a template receive the four standard style
				// items; template projects keep the styles the template supplies.
				if (isCreatingProject && !isCreatingFromTemplate)
				{
					// create some default containers for a new project
					try
					{
						await QueuedTask.Run(() =>
						{
							String containerType = "Style";
							List<string> styleList = new List<string> { "ArcGIS 2D", "ArcGIS 3D", "ArcGIS Colors", "ColorBrewer Schemes (RGB)" };
							foreach (string item in styleList)
							{
								_project.InternalAddProjectItem(containerType, item, item, string.Empty);
							}
						});
					}
					catch { /* nothing we can do here if it fails */ }
				}
			}
			catch
			{ /*do nothing*/ }

			// Always returns true; any failure above is swallowed by the outer catch, so callers
			// cannot detect a missing default from this result.
			return true;
		}

		// set project defaults to the app options if not set
		private async Task<bool> InternalSubstantiateProjectDefaultsAsync(Project project, bool isCreatingProject, bool isCreatingFromTemplate, bool isUntitled = false)
		{
			// in a try for safety
			// we dont want to fail just for this so ignore it and just go on
			// just want to make sure the defaults point to something

			try
			{
				// set home folder
				string defaultFolder = await SubstantiateDefaultFolder(project, isCreatingProject);
				// Same sequence as the portal variant: home folder first, then geodatabase,
				// toolbox and, for new non-template projects, styles.
				if (!string.IsNullOrEmpty(defaultFolder))
				{
					DirectoryInfo dirInfo = new DirectoryInfo(defaultFolder);
					string directoryName = dirInfo.Name;
					try
					{
						await QueuedTask.Run(() =>
						{
							// add the folder container item to the project 
							_project.InternalAddProjectItem("FolderConnection", defaultFolder, directoryName, "");
							// Set the home folder
							_project.InternalSetHomeFolderPath(defaultFolder);
						});
					}
					catch { /* nothing we can do here if it fails */ }
				}

				// default gdb
				bool forceCreateGDB = isCreatingProject;
				if (!isCreatingFromTemplate)
					forceCreateGDB = isCreatingFromTemplate;

				// Receives true only when creating from a template, as in the portal variant.
				string defaultGDBPath = await SubstantiateDefaultGDB(project, defaultFolder, forceCreateGDB, isUntitled);
				if (!string.IsNullOrEmpty(defaultGDBPath))
				{
					string gdbName = Path.GetFileNameWithoutExtension(defaultGDBPath);
					await QueuedTask.Run(() =>
					{
						try
						{
							_project.InternalAddProjectItem("GDB", defaultGDBPath, gdbName, "");
							// Local projects additionally get the cloud-drive protection step, run
							// after the geodatabase becomes the default and inside the same try.
							_project.InternalSetDefaultGeoDatabasePath(defaultGDBPath, true);

							// Create the cloud drive.protect file if applicable.
							Internal.Core.Utilities.ProjectDefaultUtil.TryProtectCloudDriveDefaultGDB(defaultGDBPath);
						}
						catch { /* nothing we can do here if it fails */ }
					});
				}

				// default tbx
				string defaultTBXPath = await SubstantiateDefaultTBX(project, defaultFolder, isCreatingProject, isUntitled);

				// A toolbox that could not be resolved is skipped silently.
				if (!string.IsNullOrEmpty(defaultTBXPath))
				{
					string tbxName = Path.GetFileNameWithoutExtension(defaultTBXPath);
					try
					{
						await QueuedTask.Run(() =>
						{
							_project.InternalAddProjectItem("GP", defaultTBXPath, tbxName, "");
							_project.InternalSetDefaultToolboxPath(defaultTBXPath);
						});
					}
					catch { /* nothing we can do here if it fails */ }
				}

				// Style items are added once per new project; items already present are not
				// checked for here.
				if (isCreatingProject && !isCreatingFromTemplate)
				{
					// create some default containers for a new project
					try
					{
						await QueuedTask.Run(() =>
						{
							String containerType = "Style";
							List<string> styleList = new List<string> { "ArcGIS 2D", "ArcGIS 3D", "ArcGIS Colors", "ColorBrewer Schemes (RGB)" };
							foreach (string item in styleList)
							{
								_project.InternalAddProjectItem(containerType, item, item, string.Empty);
							}
						});
					}
					catch { /* nothing we can do here if it fails */ }
				}
			}
			catch
			{ /*do nothing*/ }

			// True is returned even when some defaults were not set.
			return true;
		}

		/// <summary>
		/// Closes the current project, optionally clears the local display caches, then restores
		/// either a fresh untitled project or the previously open project file.
		/// </summary>
		private static async Task ReopenProjectAndOptionallyClearCache(bool clearCache)
		{
			// close the current default project, reopen it and clear GUI cache

			bool startedAsUntitled = false;
			bool projectNotDirty = false;
			bool projectDirtyButNoSave = false;
			string prevPath = string.Empty;
			// State is captured before closing, because CurrentProject no longer describes the old
			// project afterwards.
			if (CoreModule.CurrentProject != null)
			{
				startedAsUntitled = CoreModule.CurrentProject.UntitledMode;
				projectNotDirty = !CoreModule.CurrentProject.IsDirty;
				prevPath = CoreModule.CurrentProject.URI;
				var closeProjResultInfo = await CoreModule.CurrentProject.InternalCloseAsync(false, true);
				// A null or failed close leaves the current project open, so no cache is cleared
				// and nothing is reopened.
				if (closeProjResultInfo == null || closeProjResultInfo.Result == Project.CloseProjectResult.Fail)
					return;
				// An untitled project that was dirty and closed without saving is treated like a
				// clean one and replaced by a new untitled project.
				if (startedAsUntitled && !projectNotDirty && closeProjResultInfo.Result == Project.CloseProjectResult.SuccessWithNoSave)
					projectDirtyButNoSave = true;
				// If an untitled project was saved to a new location during close, that saved file
				// is reopened instead of the old URI.
				if (startedAsUntitled && closeProjResultInfo.Result == Project.CloseProjectResult.SuccessWithSaveAs && (closeProjResultInfo.SaveAsPath != prevPath))
				{
					prevPath = closeProjResultInfo.SaveAsPath;
				}
			}

			// Cache clearing runs on the QueuedTask thread under a progressor that is disposed
			// once the work completes.
			if (clearCache)
			{
				using (var progressSource = new ProgressorSource(Properties.Resources.DeletingLocalDisplayCache))
				{
					await QueuedTask.Run(() =>
					{
						try
						{
							ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IDisplaySettingsService>().ClearLocalCaches();
						}
						catch (System.Runtime.InteropServices.COMException) { /* ArcGIS.Display might be checked out somewhere so we cannot delete */ }
					}, progressSource.Progressor);
				}
			}

			// The | operator binds tighter than &&, so this reads as startedAsUntitled &&
			// (projectNotDirty | projectDirtyButNoSave). Otherwise the previous path is opened
			// only if the file exists, which also covers the case where no project was open and
			// prevPath stayed empty.
			if (startedAsUntitled && projectNotDirty | projectDirtyButNoSave)
				await CreateUntitledProjectAsync();
			else if (File.Exists(prevPath) && (prevPath.Length > 0))
				await OpenProjectAsync(prevPath);
		}
		#endregion

		#region IProjectServiceSync Members

		/// <summary>
		/// Registers the project under its ID, replacing any entry with the same ID. The first one
		/// becomes _project, and the binary reference path is then set on _project, which may be an
		/// earlier project.
		/// </summary>
		void IProjectServiceSync.OnCreateProjectSummary(int projectID, string path, string binaryReferencePath)
		{
			_projectDict[projectID] = new Project(projectID, this, path);

			if (_project == null)
				_project = _projectDict[projectID];

			_project.BinaryReferencePath = binaryReferencePath;
		}

		/// <summary>
		/// Delegates repath notifications to OnUpdateProjectRepathProjectItem.
		/// </summary>
		void IProjectServiceSync.OnProjectServiceRepathProjectItem(int repositoryID, string oldPath, string newPath, string containerType)
		{
			OnUpdateProjectRepathProjectItem(repositoryID, oldPath, newPath, containerType);
		}

		/// <summary>
		/// Moves a cached project item from oldPath to newPath. It does nothing unless the
		/// repository is the current registered project, the container type is known and an item
		/// exists at oldPath.
		/// </summary>
		private void OnUpdateProjectRepathProjectItem(int repositoryID, string oldPath, string newPath, string containerType)
		{
			Project projectIns = null;
			if (GetCurrentProjectID() == repositoryID && _projectDict.TryGetValue(repositoryID, out projectIns))
			{
				IProjectItemContainer container = _cacheFactory.GetProjectItemContainer(containerType);
				if (null != container)
				{
					Item projectItem = container[oldPath];
					if (null == projectItem)
						return;

					// Only items that support IProjectItemEdit can be repathed, and only those
					// mark the project dirty.
					if (projectItem is IProjectItemEdit)
					{
						(projectItem as IProjectItemEdit).SetPath(newPath);
						projectIns.SetDirty(true);
					}
				}
			}
		}


		/// <summary>
		/// Delegates rename notifications to OnUpdateProjectRenameProjectItem.
		/// </summary>
		void IProjectServiceSync.OnProjectServiceRenameProjectItem(int repositoryID, string name, string path, string containerType)
		{
			OnUpdateProjectRenameProjectItem(repositoryID, name, path, containerType);
		}

		/// <summary>
		/// Renames the cached item at path, notifies each graph item derived from it and marks the
		/// project dirty; the same repository, container and item checks apply as for repath.
		/// </summary>
		private void OnUpdateProjectRenameProjectItem(int repositoryID, string name, string path, string containerType)
		{
			Project projectIns = null;
			if (GetCurrentProjectID() == repositoryID && _projectDict.TryGetValue(repositoryID, out projectIns))
			{
				IProjectItemContainer container = _cacheFactory.GetProjectItemContainer(containerType);
				if (null != container)
				{
					Item projectItem = container[path];
					if (null == projectItem)
						return;

					if (projectItem is IProjectItemEdit)
					{
						(projectItem as IProjectItemEdit).SetName(name);
						foreach (GraphItem graphItem in _cacheFactory.GetGraphItems(projectItem))
						{
							_cacheFactory.NotifyItemsRenamed(graphItem);
						}

					   projectIns.SetDirty(true);
					}
				}
			}
		}

		/// <summary>
		/// Forwards add notifications to the matching Project only when it is the current one;
		/// events for other repository IDs are dropped.
		/// </summary>
		void IProjectServiceSync.OnProjectServiceAddProjectItem(int repositoryID, string name, string path, string containerType, string data, bool bIsNewItem)
		{
			Project projectIns = null;
			if (GetCurrentProjectID() == repositoryID && _projectDict.TryGetValue(repositoryID, out projectIns))
			{
				projectIns.OnUpdateProjectAddProjectItem(name, path, containerType, data, bIsNewItem);
			}
		}

		/// <summary>
		/// XML form of the add notification, with the same current-project guard.
		/// </summary>
		void IProjectServiceSync.OnProjectServiceAddProjectItemXml(int repositoryID, string cimProjectItemXml, bool bIsNewItem)
		{
			Project projectIns = null;
			if (GetCurrentProjectID() == repositoryID && _projectDict.TryGetValue(repositoryID, out projectIns))
			{
				projectIns.OnUpdateProjectAddProjectItem(cimProjectItemXml, bIsNewItem);
			}
		}

		/// <summary>
		/// Applies an updated project item definition to the cached item.
		/// </summary>
		void IProjectServiceSync.OnProjectServiceUpdateProjectItem(int repositoryID, string cimProjectItemXml)
		{
			CIMProjectItem cimProjectItem = null;
			try
			{
				// Malformed XML or an empty result is ignored rather than thrown back to the
				// project service.
				cimProjectItem = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMProjectItem>(cimProjectItemXml);
			}
			catch (Exception)
			{
				return;
			}
			if (null == cimProjectItem)
				return;

			string catalogPath = cimProjectItem.CatalogPath;
			string containerType = cimProjectItem.ItemType;
			string alias = cimProjectItem.Alias;
			// When the item index knows the catalog path, its type ID decides the container,
			// overriding the ItemType stored in the XML; an unknown type ID keeps ItemType.
			var info = ItemInfoHelper.GetItemInfoValue(cimProjectItem.CatalogPath, string.Empty);
			if (info.HasValue)
			{
				var type = _cacheFactory.GetContainerType(info.Value.typeID);
				if (!string.IsNullOrEmpty(type))
					containerType = type;
			}

			Project projectIns = null;
			if (GetCurrentProjectID() == repositoryID && _projectDict.TryGetValue(repositoryID, out projectIns))
			{
				IProjectItemContainer container = _cacheFactory.GetProjectItemContainer(containerType);
				if (null != container)
				{
					Item projectItem = container[catalogPath];
					if (null == projectItem)
						return;

					// if alias changes, send a rename event
					if (projectItem.Alias != alias)
					{
						// The alias is updated and announced before Update, so the rename
						// notification sees the new alias.
						projectItem.Alias = alias;
						_cacheFactory.RenameAlias(projectItem);
					}
					// The item refreshes itself from the full XML after any alias change.
					projectItem.Update(cimProjectItemXml);

					//Ignore ProjectAddition / ItemChanged events From Locators related connections.
					//Locators UI making use of the genericb pane and is not proper architecture to commit to circ buffer with such high frequency.

					if (string.Compare(containerType, "LocatorsConnection", true) != 0)
						projectIns.SetDirty(true);
				}
			}
		}

		/// <summary>
		/// Forwards removal to the current project only.
		/// </summary>
		void IProjectServiceSync.OnProjectServiceRemoveProjectItem(int repositoryID, string path, string containerType)
		{
			Project projectIns = null;
			if (GetCurrentProjectID() == repositoryID && _projectDict.TryGetValue(repositoryID, out projectIns))
			{
				projectIns.OnUpdateProjectRemoveProjectItem(path, containerType);
			}
		}

		/// <summary>
		/// Forwards deletion to the current project only, keeping it separate from removal.
		/// </summary>
		void IProjectServiceSync.OnProjectServiceDeleteProjectItem(int repositoryID, string path, string containerType)
		{
			Project projectIns = null;
			if (GetCurrentProjectID() == repositoryID && _projectDict.TryGetValue(repositoryID, out projectIns))
			{
				projectIns.OnUpdateProjectDeleteProjectItem(path, containerType);
			}
		}

		#endregion
	}
}
