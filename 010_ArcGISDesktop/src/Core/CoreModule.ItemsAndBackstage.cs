/*
 * Handles the module's startup sequence, its reaction to sign-on and active-portal changes, and
 * closing the project at shutdown. It also finds the selected, busy or context item view models of
 * the active catalog window, and builds the backstage lists of templates, local projects, recent
 * folders and online group projects. Startup subscribes handlers and initializes location and
 * display units, may start cloud-drive lock recovery, and then opens or creates a project
 * depending on the command line and settings. Portal changes run through UpdateLivingAtlasAsync,
 * which re-initializes the living atlas manager off the UI thread and then refreshes the project
 * panes. The selection helpers each take the active catalog window and branch on its concrete
 * view-model type. The online lists are fetched on a background task and appended to the caller's
 * collection on the UI scheduler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Core.DeviceLocation;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;

using FrameworkMSG = ArcGIS.Desktop.Internal.Framework;
using CoreProperties = ArcGIS.Desktop.Internal.Core.Properties;
using static ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Represents the 'core' module in the ArcGIS application.
	/// </summary>
	public sealed partial class CoreModule : Module, IProjectServiceSync,
													IBackStageProjectController,
													IInternalCoreModule,
													IPersistModule,
													ICoreModuleFileHandler,
													IInternalAGOBrowseServiceProvider,
													IInternalPackagingServiceProvider
	{
		#region Module overrides

		/// <summary>
		/// The order matters: Advise, geolocation and display units run in every mode, and test
		/// mode returns right after them. Outside test mode the handler registers workspace
		/// observers, may start lock recovery, and then opens or creates a project. Exceptions
		/// raised outside the inner try reach the caller of this async void handler.
		/// </summary>
		private async void OnApplicationReady(EventArgs eventArgs)
		{
			// The language pack check is skipped in test mode only; everything up to the TestMode
			// return below still runs there.
			if (!FrameworkApplication.TestMode)
			{
				ArcGIS.Desktop.Internal.Core.Language.LanguageModel.CheckForLanguagePackError();
			}

			Advise();

			// The parsed command line supplies StartUpMode, OpenPath and isPortalItem, which
			// decide every branch below.
			StartUpCommandLine startUpCmd = new StartUpCommandLine();

			// Start geolocation monitoring
			var geolocationService = DeviceLocationService.Instance;

			// Initializes the display and paper unit environment setting.
			DisplayUnitEnvironment.Initialize();

			// Test runs therefore get subscriptions, location and display units, but no workspace
			// observers, no lock recovery and no project opened.
			if (FrameworkApplication.TestMode)
				return;

			WorkspaceFactoryObserverManager.RegisterWorkspaceFactoryObservers();

			// check for any proxy locks
			Task fileLockRecoveryTask = null;

			// The recovery task is created only when the opt-in setting is on. It stays null
			// otherwise, and the null check before opening a project relies on that.
			if (CoreProperties.Settings.Default.OptInOneDrive)
			{
				CloudDriveFileLockRecoveryCoordinator cloudDriveRecoveryCoordinator = new CloudDriveFileLockRecoveryCoordinator();
				// Started without awaiting, so recovery runs alongside the rest of startup. Only
				// the open-project path below waits for it; the untitled branch does not.
				fileLockRecoveryTask =
					cloudDriveRecoveryCoordinator.CheckForLocksAndDiscardAsync(false,
					default(FrameworkMSG.FrameworkApplication.IdleActionPriority));
			}

			// In untitled mode an OpenPath is opened as an untitled project; without one, an empty
			// untitled project is created.
			if (startUpCmd.StartUpMode == StartUpMode.Untitled)
			{
				//untitled mode
				if (!string.IsNullOrEmpty(startUpCmd.OpenPath))
					await OpenPitemxInUntitledModeAsync(startUpCmd.OpenPath);
				else
					await CreateUntitledProjectAsync();
			}
			else
			{
				//Open or create a new project 
				string projectUri = string.Empty;
				// Precedence: a command-line path wins. Next, the "without template" setting
				// closes the backstage and start page and creates an untitled project, leaving
				// projectUri empty. Last, a non-empty default-project setting is used. If none
				// applies, nothing is opened.
				if (!string.IsNullOrEmpty(startUpCmd.OpenPath))
				{
					projectUri = startUpCmd.OpenPath;
				}
				else if (CoreProperties.Settings.Default.StartProjectMode == (int)StartProjectMode.WithoutProjectTempate)
				{
					FrameworkApplication.CloseBackstage();
					FrameworkApplication.CloseStartPage();
					await CreateUntitledProjectAsync();
				}
				else if (CoreProperties.Settings.Default.StartProjectMode == (int)StartProjectMode.WithDefaultProject && !string.IsNullOrEmpty(CoreProperties.Settings.Default.DefaultProject))
				{
					projectUri = CoreProperties.Settings.Default.DefaultProject;
				}

				if (!string.IsNullOrEmpty(projectUri))
				{
					// Set to the raw path so that non-portal paths are opened unchanged; for
					// portal items the out parameter below replaces it.
					string normalizedPortalItemUrl = projectUri;

					try
					{
						if (startUpCmd.isPortalItem)
						{
							ProjectService.TryNormalizePortalItemUrl(projectUri, out normalizedPortalItemUrl);
						}

						//Ensure the cloud drive recovery task is done before opening a project. 
						// Otherwise, there are circumstances under which the newly cloned project 
						// can also be affected by the cloud drive lock issue.
						if (fileLockRecoveryTask != null)
						{
							// If recovery throws, the exception lands in the catch below and the
							// project is not opened.
							await fileLockRecoveryTask;
						}

						var app = System.Windows.Application.Current as ProBasedApp;
						await app.OpenProjectAsync(normalizedPortalItemUrl);
					}
					catch (Exception ex)
					{
						// An error box appears only for portal items, and it includes a web-app
						// URL built from the normalized item URL. Failures opening a local path or
						// a default project produce no message.
						if (startUpCmd.isPortalItem)
						{
							string openProjectInWebApp = await GetProProjectBaseUrlAsyncWithoutExistenceCheck(normalizedPortalItemUrl);
							ShowOpenExceptionErrorMsgBox(ex, openProjectInWebApp, normalizedPortalItemUrl, string.Empty, string.Empty);
						}
					}
				}
			}
		}

		/// <summary>
		/// The manager is re-initialized on a background task with no progressor. Then the catalog
		/// panes are told of the portal change, and only after that is the manager notified, so the
		/// panes refresh before NotifyPortalChanged runs.
		/// </summary>
		private async Task UpdateLivingAtlasAsync()
		{
			await ArcGIS.Core.Threading.Tasks.BackgroundTask.Run(ArcGIS.Core.Threading.Tasks.TaskPriority.Default, () => { _livingAtlasManager.Initialize(true); },
				ArcGIS.Core.Threading.Tasks.BackgroundProgressor.None);

			await SignOnOrPortalChanged();
			_livingAtlasManager.NotifyPortalChanged();
		}

		/// <summary>
		/// Only AGOLSignOnEventArgs are acted on. In test mode a repeated sign-on with an unchanged
		/// portal URL is ignored; outside test mode every sign-on triggers a refresh. NonAwaitCall
		/// starts the update without waiting, so the handler returns at once.
		/// </summary>
		private void OnSignOnEvent(EventArgs eventArgs)
		{
			if (!(eventArgs is AGOLSignOnEventArgs) || eventArgs == null)
			{
				return;
			}

			if (FrameworkApplication.TestMode)
			{
				string new_url = (eventArgs as AGOLSignOnEventArgs).PortalURL;
				//portal changed in test mode
				if (lastActivePortalUrl == new_url)
					return;
				lastActivePortalUrl = new_url;
			}

			ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(() => UpdateLivingAtlasAsync());

		}

		/// <summary>
		/// The living atlas update runs first, then the update check for Project.Current. Any
		/// exception from either is discarded, and a failure in the first skips the second.
		/// </summary>
		internal async void OnActivePortalChanged(ActivePortalChangeEventArgs eventArgs)
		{
			if (eventArgs == null || eventArgs == null)
				return;

			try
			{
				await UpdateLivingAtlasAsync();
				await CheckProjectUpdateAsync(Project.Current);
			}
			catch
			{ }
		}

		/// <summary>
		/// The catalog dock pane, if one exists, is notified synchronously. Each open ProjectPaneVM
		/// is then awaited in turn. An exception ends the loop silently, so panes after the failing
		/// one are not notified.
		/// </summary>
		private async Task SignOnOrPortalChanged()
		{
			try
			{
				ProjectDockPaneVM currentProjectDockPane = ProjectDockPaneVM.Current;
				if (currentProjectDockPane != null)
				{
					currentProjectDockPane.OnActivePortalChanged();
				}

				foreach (var pane in FrameworkApplication.Panes)
				{
					if (pane is ProjectPaneVM)
					{
						ProjectPaneVM projectPane = pane as ProjectPaneVM;
						if (projectPane != null)
						{
							await projectPane.OnActivePortalChanged();
						}
					}
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// Returns true when shutdown may go on: no project is open, or the close ends in Success,
		/// SuccessWithSaveAs or SuccessWithNoSave. Any other close result returns false. An
		/// exception is rethrown in test mode; otherwise it shows the memory warning and returns
		/// false.
		/// </summary>
		internal static async Task<bool> PrepareForShutdownAsync()
		{
			if (_this._project == null)
				return true;

			try
			{
				Project.CloseProjectResultInfo closeResult = await _this._project.InternalCloseAsync(true, true);
				if (closeResult.Result == Project.CloseProjectResult.Success ||
						closeResult.Result == Project.CloseProjectResult.SuccessWithSaveAs ||
						closeResult.Result == Project.CloseProjectResult.SuccessWithNoSave)
					return true;

				return false; //we tried to close an could not. Our work is done here
			}
			catch
			{
				if (FrameworkApplication.TestMode)
					throw;
				ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Framework.Properties.Resources.MemoryWarning, CoreProperties.Resources.Warning, MessageBoxButton.OK);
				return false; // we are dying anyway
			}
		}

		#endregion Module overrides

		#region Public properties

		/// <summary>
		/// Gets the core module instance.
		/// </summary>
		internal static CoreModule Current
		{
			get
			{
				// If the module lookup does not assign _this, the property still returns null.
				if (_this == null)
					FrameworkApplication.FindModule("esri_core_module"); // will call the constructor.
				return _this;
			}
		}

		/// <summary>
		/// Gets the current project.
		/// </summary>
		/// <value>The current project.</value>
		public static Project CurrentProject
		{
			get
			{
				// Yields null both when no project is open and when the module instance is
				// unavailable.
				return Current?._project;
			}
			set
			{
				Current._project = value;
			}
		}
		#endregion

		#region IInternalCoreModule implementation

		internal static IInternalCoreModule InternalCoreModule
		{
			get
			{
				return Current as IInternalCoreModule;
			}
		}

		internal IInternalMappingItemInfo MappingItemInfo
		{
			get
			{
				// The lookup result is cached. If the mapping module is missing or does not
				// implement the interface, the field stays null and the lookup is repeated on the
				// next access.
				if (_mappingInfo == null)
					_mappingInfo = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingItemInfo;
				return _mappingInfo;
			}
		}

		internal ItemBaseVM CurrentItemVM { get; set; }

		/// <summary>
		/// Asks GetSelectedItem to prefer the view's current root and to accept the project TOC.
		/// Returns the cached Item behind that view model's graph item, or null at either missing
		/// step.
		/// </summary>
		Item IInternalCoreModule.GetContextMenuProjectItem()
		{
			var vm = GetSelectedItem(true, true);
			if (vm != null)
			{
				if (vm.GraphItem != null)
				{
					return vm.GraphItem.CacheItem;
				}
			}

			return null;
		}

		Item IInternalCoreModule.Create(ItemInfoValue value)
		{
			return Item.Create(value);
		}

		/// <summary>
		/// True when the active window is the catalog dock pane or a project pane whose current
		/// root, or that root's direct parent, has the online user-content type ID. Ancestors above
		/// the parent are not checked.
		/// </summary>
		internal bool IsMyOnlineContentActive()
		{
			var activeCatalog = FrameworkApplication.ActiveWindow;
			if (activeCatalog == null)
				return false;

			if (activeCatalog is ProjectDockPaneVM)
			{
				var vm = ProjectDockPaneVM.Current;

				if (vm.CurrentRoot != null)
				{
					if (vm.CurrentRoot.ItemTypeID == "esri_browsePlaces_Online_UserContent")
						return true;
					var citemvm = vm.CurrentRoot.Parent as ItemBaseVM;
					if (citemvm != null)
					{
						if (citemvm.ItemTypeID == "esri_browsePlaces_Online_UserContent")
							return true;
					}
				}
			}
			else if (activeCatalog is ProjectPaneVM)
			{
				var vm = activeCatalog as ProjectPaneVM;
				if (vm.CurrentRoot.ItemTypeID == "esri_browsePlaces_Online_UserContent")
					return true;
				var citemvm = vm.CurrentRoot.Parent as ItemBaseVM;
				if (citemvm != null)
				{
					if (citemvm.ItemTypeID == "esri_browsePlaces_Online_UserContent")
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// For a project TOC it returns the current root of the owning project pane. IProjectView
		/// windows return their current root, other IProjectVM windows their selected item, and
		/// every other window gives null.
		/// </summary>
		internal ItemBaseVM GetBusyItem()
		{
			var activeCatalog = Project.GetActiveCatalogWindow();
			if (activeCatalog == null)
				return null;

			IProjectVM vm = activeCatalog as IProjectVM;
			if (vm == null &&
				activeCatalog is ProjectPaneVM.ProjectTOCVM)
			{
				var tocVM = activeCatalog as ProjectPaneVM.ProjectTOCVM;
				var projectPaneVM = tocVM.projectPaneVM;
				if (projectPaneVM != null)
				{
					return projectPaneVM.CurrentRoot;
				}
				return null;
			}

			if (vm == null)
				return null;

			if (activeCatalog as IProjectView != null)
			{
				return vm.CurrentRoot;
			}
			return vm.SelectedItem;
		}

		/// <summary>
		/// Checked in order: a context-menu data context that is an item view model wins. Next, no
		/// active catalog window gives null. A window that is not IProjectVM counts only when it is
		/// a project TOC and useSelectedPane is set. An IProjectView gives its root when
		/// useCurrentRoot is set. Otherwise the selected item is returned.
		/// </summary>
		internal ItemBaseVM GetSelectedItem(bool useCurrentRoot = false, bool useSelectedPane = true)
		{
			var vm = ContextMenuDataContextViewModel as ItemBaseVM;
			if (vm != null)
				return vm;

			var activeCatalog = Project.GetActiveCatalogWindow();
			if (activeCatalog == null)
				return null;

			IProjectVM projView = activeCatalog as IProjectVM;
			if (projView == null)
			{
				//Only the Project TOC (view of the project embedded in the contents pane) supports the project explorer VMs
				//It also supports multi-select.
				if (useSelectedPane && activeCatalog is ProjectPaneVM.ProjectTOCVM)
				{
					return (activeCatalog as ProjectPaneVM.ProjectTOCVM).SelectedItem;
				}
				return null; //if you get here your VM does not support GetselectedItem 
			}

			if (useCurrentRoot && projView as IProjectView != null)
			{
				return projView.CurrentRoot;
			}

			// The selected item is returned only for exactly one selection; with zero or two
			// selected items the method returns null.
			if (activeCatalog.SelectionCount != 1)
				return null;
			return projView.SelectedItem;
		}

		/// <summary>
		/// The catalog pane is used as a fallback only when no catalog window is active and
		/// useDockPane is true. The ContentVM is taken by concrete window type. Other IProjectVM
		/// types, or a ContentVM that is not a ContentRootVM, give null.
		/// </summary>
		internal ContentRootVM GetActiveContentRootVM(bool useDockPane = false)
		{
			IProjectWindow catalog = Project.GetActiveCatalogWindow();
			if (catalog == null && useDockPane)
			{
				catalog = Project.GetCatalogPane();
			}

			if (catalog == null)
				return null;
			ContentRootVM rootVM = null;
			if (catalog is ProjectPaneVM.ProjectTOCVM)
			{
				rootVM = (catalog as ProjectPaneVM.ProjectTOCVM).ContentVM as ContentRootVM;
			}
			else if (catalog is IProjectVM)
			{
				if (catalog is ProjectDockPaneVM)
				{
					rootVM = (catalog as ProjectDockPaneVM).ContentVM as ContentRootVM;
				}
				else if (catalog is ProjectPaneVM)
				{
					rootVM = (catalog as ProjectPaneVM).ContentVM as ContentRootVM;
				}
			}
			return rootVM;
		}

		/// <summary>
		/// Searches only the active catalog window's content root, with no dock-pane fallback; null
		/// when there is no root.
		/// </summary>
		internal ItemBaseVM GetTargetVMOnActiveWindow(GraphItem graphItem)
		{
			var rootVM = GetActiveContentRootVM();
			return rootVM?.FindItem(graphItem);
		}
		/// <summary>
		/// Search the contents pane/catalog dock pane for an item with the specified full path.
		/// </summary>
		/// <param name="path">Full path of an item in the view model</param>
		/// <returns>The view model or null</returns>
		internal ItemBaseVM TryFindTargetVM(string path)
		{
			// Unlike GetTargetVMOnActiveWindow, passing true lets the catalog dock pane be
			// searched when no catalog window is active.
			var rootVM = GetActiveContentRootVM(true);
			return rootVM?.FindItem(path);
		}

		/// <summary>Renames the item's data (the project item operations' rename); false when it cannot be renamed.</summary>
		internal bool RepathItem(Item item, string newName) => ItemCacheFactory.Current.RenameItem(item, newName);

		/// <summary>Gives the item the alias the user typed.</summary>
		internal bool RenameAlias(Item item, string newAlias)
		{
			if (item == null)
				return false;
			// Blocks the calling thread until the asynchronous alias rename finishes. Its outcome
			// is not inspected, so any non-null item returns true unless the call throws.
			ItemCacheFactory.Current.RenameAliasItemAsync(item, newAlias).GetAwaiter().GetResult();
			return true;
		}

		/// <summary>
		/// Returns true if this item can be renamed
		/// </summary>
		/// <param name="itemVM"></param>
		/// <returns></returns>
		internal bool CanRenameItem(ItemBaseVM itemVM)
		{
			// A null view model or graph item gives a null item and a null rename, so the && below
			// stops before item.IsDefault is read.
			Item item = itemVM?.GraphItem?.CacheItem;
			IProjectItemRename rename = item as IProjectItemRename;

			// Can't rename containers
			// Can't rename default folders
			return rename != null && !(rename is IProjectItemContainer) && !item.IsDefault && (rename.CanRename);
		}
		/// <summary>
		/// The context item rules: with more than one selection it returns null, and with exactly
		/// one it returns the first selected item. With no selection an IProjectView supplies its
		/// current item, and any other window gives null.
		/// </summary>
		Item IInternalCoreModule.GetContextItem()
		{
			var window = Project.GetActiveCatalogWindow();
			if (window == null)
				return null;
			int selectionCount = window.SelectionCount;
			Item contextItem = null;
			if (selectionCount > 1)
				return null;

			if (selectionCount == 1)
			{
				contextItem = window.SelectedItems.FirstOrDefault();
			}
			else if (window is IProjectView)
				contextItem = (window as IProjectView).CurrentItem;
			return contextItem;
		}

		/// <summary>
		/// Returns the multi-selected items of type T from the catalog dock pane, a project pane's
		/// catalog, or a contents pane hosting a project TOC. No active window gives null; any
		/// other window or an empty TOC selection gives an empty sequence. ToList fixes the result
		/// at call time.
		/// </summary>
		IEnumerable<Item> IInternalCoreModule.GetContextMenuProjectItems<T>()
		{
			var activeCatalog = FrameworkApplication.ActiveWindow;
			if (activeCatalog == null)
				return null;

			if (activeCatalog is ProjectDockPaneVM)
			{
				// Reads from ProjectDockPaneVM.Current rather than from the active window instance
				// itself.
				return ProjectDockPaneVM.Current.GetMultiSelectItems().Where(b => b is T).Select(b => b as Item).ToList();
			}
			if (activeCatalog is ProjectPaneVM)
			{
				return (activeCatalog as ProjectPaneVM).CatalogVM.GetMultiSelectItems().Where(b => b is T).Select(b => b as Item).ToList();
			}
			if (activeCatalog is ContentsDockPaneViewModel)
			{
				ContentsDockPaneViewModel vm = activeCatalog as ContentsDockPaneViewModel;
				if (vm.Contents != null)
				{
					ProjectTOC projView = vm.Contents.ContentsView as ProjectTOC;
					if (projView != null)
					{
						//only ProjectTOC supports multi-select
						ProjectPaneVM.ProjectTOCVM tocVM = projView.ViewModel;
						// The TOC's own SelectedItems are returned with the same type-T filter used
						// by the other two branches.
						if (tocVM.SelectedItems != null && tocVM.SelectedItems.Count() > 0)
						{
							return tocVM.SelectedItems.Where(b => b is T).Select(b => b as Item).ToList();
						}
					}
				}
			}
			return System.Linq.Enumerable.Empty<Item>();
		}

		Task IInternalCoreModule.RefreshParentAsync(string itemURI)
		{
			// Empty URIs and any URI starting with "http", compared without regard to case so
			// "https" is included, are skipped with a completed task.
			if (string.IsNullOrEmpty(itemURI) ||
				itemURI.StartsWith(@"http", StringComparison.CurrentCultureIgnoreCase))
				return Task.CompletedTask;

			// On the queued task, the parent folder of the path is looked up in the catalog; for
			// example "C:\data\a.gdb" gives "C:\data". Only a parent with a catalog path gets a
			// cached container item, and that item's children are then refreshed.
			return QueuedTask.Run(() =>
			{
				//See if they are both in the catalog
				DirectoryInfo directoryInfo = new DirectoryInfo(itemURI);
				ItemInfoValue? parent = ItemInfoHelper.GetItemInfoValue(directoryInfo.Parent.FullName);
				if (parent != null && !string.IsNullOrEmpty(parent.Value.catalogPath))
				{
					// Then create a parentContainer which will load the catalog
					Item itemCntr = ItemCacheFactory.Current.CreateCachedProjectItem(parent.Value);
					if (itemCntr != null)
						((IItemInternal)itemCntr).RefreshChildren(null);
				}
			});
		}

		/// <summary>
		/// With createFolderForProject the project name doubles as the subfolder name; otherwise an
		/// empty folder path is passed. The template is recorded at position 0 of the recent
		/// templates before creation starts, so it stays listed even if creation then fails.
		/// </summary>
		internal static async Task<Project> CreateProjectFromTemplateAsync(string aptxPath, string aprxPath, string projectName, bool createFolderForProject = true, bool showProgress = true)
		{
			string projectFolderPath = createFolderForProject ? projectName : "";
			string projectPath = await InternalUnpackProjectTemplateAsync(aptxPath, aprxPath, projectFolderPath, Progressor.None);

			// Add to the most recent file before potential long running operation in InternalCreateProjectFromTemplateAsync
			CoreModule.Current.AddRecentProjectTemplate(aptxPath, 0);

			return await CoreModule.Current.InternalCreateProjectFromTemplateAsync(projectPath, projectName, showProgress);
		}

		/// <summary>
		/// Static forwarders to the current module instance; they depend on Current resolving.
		/// </summary>
		internal static Task<bool> SubstantiateProjectDefaultsAsync(Project project, bool isCreatingProject,
			bool isCreatingFromTemplate = false, bool isUntitled = false)
		{
			return CoreModule.Current.InternalSubstantiateProjectDefaultsAsync(project, isCreatingProject, isCreatingFromTemplate, isUntitled);
		}

		internal static Task<bool> SubstantiatePortalProjectDefaultsAsync(Project project, bool isCreatingProject,
			bool isCreatingFromTemplate = false, bool isUntitled = false)
		{
			return CoreModule.Current.InternalSubstantiatePortalProjectDefaultsAsync(project, isCreatingProject, isCreatingFromTemplate, isUntitled);
		}

		#endregion

		#region IBackStageProjectController implementation

		internal ObservableCollection<ProjectTemplate> CreateSystemTemplates(int imageSize = 32)
		{
			// Only 16, 24, 32 and 48 are accepted; any other size falls back to 32, so 20 yields
			// "Map32".
			switch (imageSize)
			{
				case 16:
				case 24:
				case 32:
				case 48:
					break;
				default:
					imageSize = 32;
					break;
			}
			string postfix = imageSize.ToString();

			string mapThumb = "Map" + postfix;
			string catalogThumb = "CatalogShowTree" + postfix;
			string globeThumb = "ArcGlobe" + postfix;
			string sceneThumb = "ArcScene" + postfix;

			// Four built-in templates in a fixed order: map, blank catalog, global scene, local
			// scene. Only the blank entry passes true as the last constructor argument.
			ObservableCollection<ProjectTemplate> projectTemplates = new ObservableCollection<ProjectTemplate>();
			ProjectTemplate mapTemplate = new ProjectTemplate(CoreProperties.Resources.MapTemplateName,
				CoreProperties.Resources.Template, string.Empty, mapThumb, ProjectTemplate.TemplateType.Map, false);
			projectTemplates.Add(mapTemplate);

			ProjectTemplate blankTemplate = new ProjectTemplate(CoreProperties.Resources.Blank,
				CoreProperties.Resources.EmptyTemplate, string.Empty, catalogThumb, ProjectTemplate.TemplateType.Catalog, true);
			projectTemplates.Add(blankTemplate);

			ProjectTemplate globeTemplate = new ProjectTemplate(CoreProperties.Resources.GlobalSceneTemplateName,
				CoreProperties.Resources.Template, string.Empty, globeThumb, ProjectTemplate.TemplateType.Globe, false);
			projectTemplates.Add(globeTemplate);

			ProjectTemplate sceneTemplate = new ProjectTemplate(CoreProperties.Resources.LocalSceneTemplateName,
				CoreProperties.Resources.Template, string.Empty, sceneThumb, ProjectTemplate.TemplateType.Scene, false);
			projectTemplates.Add(sceneTemplate);

			return projectTemplates;
		}

		/// <summary>
		/// Unlike CreateSystemTemplates, this list starts with an untitled entry, uses fixed
		/// 32-pixel icon names, and passes false for the blank entry. The built-ins always come
		/// first, followed by .aptx files from Documents\ArcGIS\ProjectTemplates and then from the
		/// Desktop.
		/// </summary>
		internal ObservableCollection<ProjectTemplate> CreateProjectTemplates(IBackStageProjectController controller)
		{
			ObservableCollection<ProjectTemplate> projectTemplates = new ObservableCollection<ProjectTemplate>();
			ProjectTemplate blankTemplate = new ProjectTemplate(CoreProperties.Resources.Untitled,
				CoreProperties.Resources.UntitledMode, string.Empty, "", ProjectTemplate.TemplateType.Untitled, false);
			projectTemplates.Add(blankTemplate);
			ProjectTemplate mapTemplate = new ProjectTemplate(CoreProperties.Resources.MapTemplateName,
				CoreProperties.Resources.Template, string.Empty, "Map32", ProjectTemplate.TemplateType.Map, false);
			projectTemplates.Add(mapTemplate);

			ProjectTemplate catalogTemplate = new ProjectTemplate(CoreProperties.Resources.Blank,
				CoreProperties.Resources.EmptyTemplate, string.Empty, "CatalogShowTree32", ProjectTemplate.TemplateType.Catalog, false);
			projectTemplates.Add(catalogTemplate);

			ProjectTemplate globeTemplate = new ProjectTemplate(CoreProperties.Resources.GlobalSceneTemplateName,
				CoreProperties.Resources.Template, string.Empty, "ArcGlobe32", ProjectTemplate.TemplateType.Globe, false);
			projectTemplates.Add(globeTemplate);

			ProjectTemplate sceneTemplate = new ProjectTemplate(CoreProperties.Resources.LocalSceneTemplateName,
				CoreProperties.Resources.Template, string.Empty, "ArcScene32", ProjectTemplate.TemplateType.Scene, false);
			projectTemplates.Add(sceneTemplate);

			//Get the files
			string templateFolder = Path.Combine(Environment.GetFolderPath(
				System.Environment.SpecialFolder.MyDocuments), "ArcGIS", "ProjectTemplates");

			// The folder is created so it exists for later use. A failure is ignored, and the scan
			// that follows then adds nothing from a missing folder.
			if (!Directory.Exists(templateFolder))
			{
				try
				{
					Directory.CreateDirectory(templateFolder);
				}
				catch
				{
					//most likely there were insufficient permissions
				}
			}

			AddToProjectTemplates(projectTemplates, templateFolder);

			string desktopFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
			AddToProjectTemplates(projectTemplates, desktopFolder);

			return projectTemplates;
		}

		// Enumerates the given folder for .aptx and adds them to the given collection of ProjectTemplates.
		private void AddToProjectTemplates(ObservableCollection<ProjectTemplate> projectTemplates, string path)
		{
			try
			{
				if (Directory.Exists(path))
				{
					// Only the top level of the folder is searched. An exception stops the loop,
					// but templates already added stay in the collection.
					foreach (string file in Directory.GetFiles(path, "*.aptx"))
					{
						ProjectTemplate projTemplate = new ProjectTemplate(Path.GetFileName(file),
							CoreProperties.Resources.Template, file,
							templateType: ProjectTemplate.TemplateType.File);

						projectTemplates.Add(projTemplate);
					}
				}
			}
			catch
			{
				// If for some reason the above doesn't work you will get a blank panel,
				// but the application shouldn't crash
			}
		}

		internal ReadOnlyObservableCollection<BackstageProject> RecentBackstageProjects
		{
			get { return _roRecentBackstageProjects; }
		}

		/// <summary>
		/// The lock covers both the Contains check and the Remove. An entry that is absent returns
		/// false.
		/// </summary>
		internal bool RemoveRecentBackstageProject(RecentProject project)
		{
			lock (_lockRecentProjects)
			{
				if (_recentBackstageProjects.Contains(project))
				{
					return _recentBackstageProjects.Remove(project);
				}
			}
			return false;
		}

		internal ReadOnlyObservableCollection<BackstageProject> PinnedBackstageProjects
		{
			get { return _roPinnedBackstageProjects; }
		}

		internal ReadOnlyObservableCollection<BackstageProject> RecentProjectTemplates
		{
			get { return _roRecentProjectTemplates; }
		}

		internal ReadOnlyObservableCollection<BackstageProject> PinnedProjectTemplates
		{
			get { return _roPinnedProjectTemplates; }
		}

		/// <summary>
		/// Documents is scanned first and then the Desktop. In each folder, project files matching
		/// the application's extension come before .ppkx packages.
		/// </summary>
		internal ObservableCollection<LocalProject> CreateLocalProjects(IBackStageProjectController controller)
		{
			ObservableCollection<LocalProject> projectTemplates = new ObservableCollection<LocalProject>();

			string documents = Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
			AddToLocalProjects(controller, projectTemplates, CoreProperties.Resources.Documents, documents);

			string desktop = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
			AddToLocalProjects(controller, projectTemplates, CoreProperties.Resources.Desktop, desktop);

			return projectTemplates;
		}

		private void AddToLocalProjects(IBackStageProjectController controller, ObservableCollection<LocalProject> localProjects, string category, string path)
		{
			try
			{
				if (Directory.Exists(path))
				{
					var ProProject = System.Windows.Application.Current as ProBasedApp;
					// The application's ProjectFileExtension value is passed directly as the
					// search pattern.
					foreach (string file in Directory.GetFiles(path, ProProject.ProjectFileExtension))
					{
						LocalProject projTemplate = new LocalProject(Path.GetFileName(file), string.Empty, file);
						localProjects.Add(projTemplate);
					}
				}
			}
			catch
			{
				// If for some reason the above doesn't work you will get a blank panel,
				// but the application shouldn't crash
			}

			// A separate try means a failure in the project-file scan does not prevent the package
			// scan.
			try
			{
				if (Directory.Exists(path))
				{
					foreach (string file in Directory.GetFiles(path, "*.ppkx"))
					{
						LocalProject projTemplate = new LocalProject(Path.GetFileName(file), string.Empty, file);
						localProjects.Add(projTemplate);
					}
				}
			}
			catch
			{
				// If for some reason the above doesn't work you will get a blank panel,
				// but the application shouldn't crash
			}
		}

		internal void InitializeRecentProjects()
		{
			RefreshRecentProjects();
		}

		/// <summary>
		/// Builds the distinct parent folders of the recent project paths, in first-seen order. For
		/// example, a\p1.aprx, b\p2.aprx and a\p3.aprx give a and b. A null setting gives an empty
		/// list. List.Contains compares case-sensitively, so folders differing only in case both
		/// appear.
		/// </summary>
		internal ObservableCollection<RecentPath> CreateRecentFolders(IBackStageProjectController controller)
		{
			ObservableCollection<RecentPath> recentPaths = new ObservableCollection<RecentPath>();
			StringCollection recentProjects = CoreProperties.Settings.Default.RecentProjects;
			if (recentProjects == null)
				return recentPaths;
			List<string> foundDirectories = new List<string>();
			foreach (string aprx in recentProjects)
			{
				string directoryName = System.IO.Path.GetDirectoryName(aprx);
				if (!foundDirectories.Contains(directoryName))
				{
					foundDirectories.Add(directoryName);
				}
			}

			foreach (string dir in foundDirectories)
			{
				recentPaths.Add(new RecentPath(dir));
			}

			return recentPaths;
		}

		internal OnlineCategories CustomCategories { get; set; }

		/// <summary>
		/// Builds a search for project templates, or for project packages and projects, in the
		/// given group, sorted by type, and deserializes the JSON reply. Any failure gives null,
		/// and the continuation then adds nothing. The continuation runs on the UI scheduler
		/// because the collection is bound to the UI.
		/// </summary>
		internal Task AddBackstageProjectsFromGroup(IBackStageProjectController controller, ObservableCollection<BackstageProject> groupProjects, string groupId)
		{
			return ArcGIS.Core.Threading.Tasks.BackgroundTask.Run<OnlineProjectResponse>(ArcGIS.Core.Threading.Tasks.TaskPriority.Default, () =>
			{
				try
				{
					string searchString = string.Empty;
					if (controller.IsTemplate())
					{
						searchString = $"type:\"Project Template\" AND group:\"{groupId}\"";
					}
					else
					{
						searchString = $"(type:\"Project Package\" OR type:\"Pro Project\") AND group:\"{groupId}\"";
					}
					return JsonConvert.DeserializeObject<OnlineProjectResponse>(AGOBrowseService.GetSearchSorted(
						searchString, SortFieldOptions.type, true, string.Empty, 0, 99));
				}
				catch { }

				return null;
			})
			.ContinueWith((t) =>
			{
				if (t.Result != null && t.Result.Results != null)
				{
					foreach (var result in t.Result.Results)
					{
						if (controller.IsTemplate())
						{
							// The display name is the title with the extension of the item name;
							// for example, Title "Roads" and Name "roads.aptx" give "Roads.aptx".
							var change = Path.ChangeExtension(result.Title, Path.GetExtension(result.Name));
							groupProjects.Add(new OnlineTemplate(change, result.Url, result.ID, true));
						}
						else
						{
							var change = Path.ChangeExtension(result.Title, Path.GetExtension(result.Name));
							groupProjects.Add(new OnlineProject(change, result.Url, result.ID, result.PortalUrl, result.Type));
						}
					}
				}
			}, QueuedTask.UIScheduler);  // On UI thread
		}

		/// <summary>
		/// Deserializes the community users reply and adds one ProjectGroupUrl of type Group per
		/// returned group, on the UI scheduler. A null reply or any exception adds nothing.
		/// </summary>
		internal Task AddOnlineProjectGroups(IBackStageProjectController controller, ObservableCollection<ProjectGroup> projectGroups)
		{
			return ArcGIS.Core.Threading.Tasks.BackgroundTask.Run<OnlineProjectResponse>(ArcGIS.Core.Threading.Tasks.TaskPriority.Default, () =>
			{
				try
				{
					string users = AGOBrowseService.GetCommunityUsers();
					if (users == null)
					{
						return null;
					}
					return JsonConvert.DeserializeObject<OnlineProjectResponse>(users);
				}
				catch { }

				return null;
			}
			)
			// On UI thread
			.ContinueWith((t) =>
			{
				if (t.Result != null && t.Result.Groups != null)
				{
					foreach (var group in t.Result.Groups)
					{
						projectGroups.Add(new ProjectGroupUrl(controller, group.Title, ProjectGroupUrl.ProjectGroupUrlType.Group, group.ID));
					}
				}
			}, QueuedTask.UIScheduler);
		}
		#endregion
	}
}
