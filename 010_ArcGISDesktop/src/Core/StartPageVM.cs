/*
 * Backs the start page, and its backstage counterpart, with a view model that mostly forwards to
 * two child view models: one lists recent and pinned projects, the other lists templates. It
 * exposes their collections, commands and view options as bindable properties. The constructor
 * reads three startup flags from settings, builds the children, the system template list, the
 * resource tiles and the help identifiers, and then creates the navigation command. Dispose writes
 * the flags back and saves them. Property changes from the projects list are raised again under
 * the same names, so bindings to the forwarding properties refresh. Opening a project is handed to
 * the core module, and any failure becomes a message box and a null result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Implements IBackStageProjectController by passing each open request to the core module's own
	/// controller, and reports itself as not a template.
	/// </summary>
	internal class StartPageVM : PropertyChangedBase, IBackStageProjectController, IDisposable
	{
		SignOnStatusViewModel _signOnStatusVM;
		RecentProjectsListViewModel _recentProjectsListVM;
		RecentTemplatesListViewModel _recentTemplatesListVM;
		/// <summary>
		/// The three startup flags keep the values read in the constructor, and PersistSettings
		/// writes them back.
		/// </summary>
		bool _closePageOnProjectLoad;
		bool _showStartPageAtStartup;
		bool _openLastProjectAtStartup;
		ICommand _learningResourcesCmd;
		/// <summary>
		/// Set once in the constructor and only read through IsOnBackStage.
		/// </summary>
		bool _isOnBackStage;
		/// <summary>
		/// Starts at the enum's default (zero) value until Navigate assigns a page.
		/// </summary>
		StartPageNavPages _currentNavPage;
		RelayCommand _navigationCommand;

		#region Constructor

		/// <summary>
		/// onBackStage is only recorded; the same children, templates and resources are built
		/// either way.
		/// </summary>
		public StartPageVM(bool onBackStage = false)
		{
			_isOnBackStage = onBackStage;

			var settings = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default;
			// With no settings object, the three flags stay false, and PersistSettings later skips
			// saving for the same reason.
			if (settings != null)
			{
				_closePageOnProjectLoad = settings.CloseStartPage;
				_showStartPageAtStartup = settings.ShowStartPage;
				_openLastProjectAtStartup = settings.OpenLastProject;
			}
			_signOnStatusVM = new SignOnStatusViewModel(false);
			_recentProjectsListVM = new RecentProjectsListViewModel();
			// Without this subscription, changes to the list's view, sort or filter text would not
			// reach bindings on this view model's forwarding properties.
			_recentProjectsListVM.PropertyChanged += _recentProjectsListVM_PropertyChanged;
			_recentTemplatesListVM = new RecentTemplatesListViewModel();

			// Built once here; the private setter means no other class can replace the collection.
			SystemProjectTemplates = CoreModule.Current.CreateSystemTemplates(48);
			StartPageResources = CreateResources();

			// Fills the identifier properties. They have public setters, so a host can overwrite
			// them after construction.
			SetHelpContextIDs();

			//setup navigation command
			_navigationCommand = new RelayCommand(param => OnNavigate(param), param => CanNavigate(param), true, true);
		}

		/// <summary>
		/// Set all the help ID references
		/// </summary>
		private void SetHelpContextIDs()
		{
			//quick start resources
			QuickStart1HelpID = "120003177";
			// Each identifier is either a numeric help-topic string or a full web link, and both
			// kinds share the same plain string properties.
			QuickStart2HelpID = "120003180";
			QuickStart3HelpID = "120003181";
			QuickStart4HelpID = "120003182";
			QuickStart5HelpID = "120003183";
			QuickStartMoreHelpID = "120002578";

			//Discovery Paths resources
			DiscoveryPath1HelpID = "https://links.vendor.example/learn-mapping-and-visualization-in-arcgis-pro";
			DiscoveryPath2HelpID = "https://links.vendor.example/learn-analysis-in-arcgis-pro";
			DiscoveryPath3HelpID = "https://links.vendor.example/learn-living-atlas-in-pro";
			DiscoveryPath4HelpID = "https://links.vendor.example/learn-3d-in-arcgis-pro";
			DiscoveryPath5HelpID = "https://links.vendor.example/editing-data-management-in-arcgis-pro";
			DiscoveryPathMoreHelpID = "https://links.vendor.example/learn-discovery-paths-elravo";

			//From the community resources
			OtherLink1HelpID = "120002577";
			OtherLink2HelpID = "120002579";

			// From here the group switches from numeric identifiers to web links, so consumers
			// must handle both forms in one group.
			OtherLink3HelpID = "https://links.vendor.example/arcgis-learn-pro-lesson-gallery";
			OtherLink4HelpID = "https://links.vendor.example/academy-arcgis-pro";
			OtherLink5HelpID = "https://links.vendor.example/elravo-blog";
			OtherLink6HelpID = "https://links.vendor.example/community-arcgis-pro";

			// This group also mixes numeric identifiers with a web link.
			CybeRix1HelpID = "120002580";
			CybeRix2HelpID = "https://links.vendor.example/pro-migration-guide";
			CybeRix3HelpID = "120000884";
		}

		#endregion Constructor

		#region Bindable Properties

		/// <summary>
		/// Each forwarding property reads the child's collection on every access; nothing is cached
		/// in this class.
		/// </summary>
		public ICollection<BackstageProject> PinnedProjects => _recentProjectsListVM.PinnedProjects;

		public ICollection<BackstageProject> RecentProjects => _recentProjectsListVM.RecentProjects;

		/// <summary>
		/// The CompositeCollection lets one bound list show pinned and recent projects together.
		/// </summary>
		public CompositeCollection PinnedAndRecentProjects => _recentProjectsListVM.PinnedAndRecentProjects;

		public ICollection<ProjectTemplate> SystemProjectTemplates { get; private set; }

		public ICollection<StartPageResource> StartPageResources { get; private set; }

		public ICollection<BackstageProject> PinnedTemplates => _recentTemplatesListVM.PinnedTemplates;

		/// <summary>
		/// Returns the collection of RecentTemplates
		/// </summary>
		public ICollection<BackstageProject> RecentTemplates => _recentTemplatesListVM.RecentTemplates;

		/// <summary>
		/// Returns the collection for combinePinned and Recent Templates
		/// </summary>
		public CompositeCollection PinnedAndRecentTemplates => _recentTemplatesListVM.PinnedAndRecentTemplates;

		public SignOnStatusViewModel SignOnStatusVM
		{
			get { return _signOnStatusVM; }
		}

		/// <summary>
		/// Launch the about tab on the backstage
		/// </summary>
		public ICommand OpenAboutPage
		{
			// A new RelayCommand is created on every read, unlike LearningResourcesCommand, which
			// is cached.
			get
			{
				return new RelayCommand(() =>
				{
					// Opens the backstage on the tab named by this string; Navigate uses the same
					// tab for Settings.
					FrameworkApplication.OpenBackstage("esri_core_aboutTab");
				}, true);
			}
		}

		/// <summary>
		/// Launch the learning resources web page
		/// </summary>
		public ICommand LearningResourcesCommand
		{

			get
			{
				// Created on first read and then reused for every later read.
				if (_learningResourcesCmd == null)
				{
					_learningResourcesCmd = new RelayCommand(() => OnLearningResources(), false, false);
				}
				return _learningResourcesCmd;
			}
		}

		private void OnLearningResources()
		{
			// UseShellExecute defaults to false on .NET Core and later, and a web address can only
			// be opened through the shell, which hands it to the default browser.
			Process.Start(new ProcessStartInfo(@"https://www.vendor.example/en-us/arcgis/products/arcgis-pro/resources") { UseShellExecute = true });
		}

		/// <summary>
		/// Returns a new command on every read, and executing it creates and opens an untitled
		/// project.
		/// </summary>
		public ICommand OpenUntitledCmd => new RelayCommand(() => InvokeOpenUntitledCmd(), true);

		public ICommand OpenExistingProjectBackstage => _recentProjectsListVM.OpenExistingProjectBackstage;

		public ICommand CreateNewProjectBackstage => _recentTemplatesListVM.CreateNewProjectBackstage;

		public ICommand HelpCommand => _recentTemplatesListVM.HelpCommand;

		/// <summary>
		/// The same instance on every read, created at the end of the constructor.
		/// </summary>
		public RelayCommand NavigationCommand => _navigationCommand;

		public ICommand RecentProjectsViewChangeCommand => _recentProjectsListVM.RecentProjectsViewChangeCommand;

		public string LearnMoreHelpContextID => _recentTemplatesListVM.LearnMoreHelpContextID;

		#region HelpContext IDs

		//QuickStart help ids
		public string QuickStart1HelpID { get; set; }
		public string QuickStart2HelpID { get; set; }
		public string QuickStart3HelpID { get; set; }
		public string QuickStart4HelpID { get; set; }
		public string QuickStart5HelpID { get; set; }
		public string QuickStartMoreHelpID { get; set; }

		//Discovery Paths help ids
		public string DiscoveryPath1HelpID { get; set; }
		public string DiscoveryPath2HelpID { get; set; }
		public string DiscoveryPath3HelpID { get; set; }
		public string DiscoveryPath4HelpID { get; set; }
		public string DiscoveryPath5HelpID { get; set; }
		public string DiscoveryPathMoreHelpID { get; set; }

		//Resources from the community help ids
		public string OtherLink1HelpID { get; set; }
		public string OtherLink2HelpID { get; set; }
		public string OtherLink3HelpID { get; set; }
		public string OtherLink4HelpID { get; set; }
		public string OtherLink5HelpID { get; set; }
		public string OtherLink6HelpID { get; set; }

		//CybeRix help ids
		public string CybeRix1HelpID { get; set; }
		public string CybeRix2HelpID { get; set; }
		public string CybeRix3HelpID { get; set; }

		#endregion HelpContext IDs

		#endregion Bindable Properties

		#region Public Properties

		/// <summary>
		/// SetProperty raises the change notification for bindings. In this class, only Navigate
		/// assigns the property.
		/// </summary>
		public StartPageNavPages CurrentNavPage
		{
			get { return _currentNavPage; }
			set { SetProperty(ref _currentNavPage, value, () => CurrentNavPage); }
		}

		/// <summary>
		/// The value passes straight to the projects list. If the list raises PropertyChanged for
		/// it, the handler below raises it again here.
		/// </summary>
		public ViewType CurrentRecentProjectsView
		{
			get { return _recentProjectsListVM.CurrentRecentProjectsView; }
			set { _recentProjectsListVM.CurrentRecentProjectsView = value; }
		}

		public ProjectSortEnum RecentProjectsSort
		{
			get { return _recentProjectsListVM.RecentProjectsSort; }
			set { _recentProjectsListVM.RecentProjectsSort = value; }
		}

		public ICommand RecentProjectsSortCommand => _recentProjectsListVM.RecentProjectsSortCommand;

		public ICommand ProjectChosenCmd => _recentProjectsListVM.ProjectChosenCmd;

		public ICommand TemplateChosenCmd => _recentTemplatesListVM.TemplateChosenCmd;

		public string RecentProjectsFilterText
		{
			get { return _recentProjectsListVM.RecentProjectsFilterText; }
			set { _recentProjectsListVM.RecentProjectsFilterText = value; }
		}

		public bool IsDarkTheme
		{
			// For any theme other than Dark and Default, IsDarkTheme and IsLightTheme are both
			// false.
			get { return FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark; }
		}

		public bool IsLightTheme
		{
			get { return FrameworkApplication.ApplicationTheme == ApplicationTheme.Default; }
		}

		public bool IsOnBackStage
		{
			get { return _isOnBackStage; }
		}

		public bool IsTitleVisible => _recentProjectsListVM.IsTitleVisible;

		public bool IsFilterVisible => _recentProjectsListVM.IsFilterVisible;

		public bool IsSortVisible => _recentProjectsListVM.IsSortVisible;

		public bool IsBrowseProjectsVisible => _recentProjectsListVM.IsBrowseProjectsVisible;

		/// <summary>show or hide the view type options</summary>
		public bool IsViewTypesVisible => _recentProjectsListVM.IsViewTypesVisible;

		public bool IsBrowseTemplatesVisible => _recentTemplatesListVM.IsBrowseTemplatesVisible;

		public bool IsTemplateTitleVisible => _recentTemplatesListVM.IsTemplateTitleVisible;

		#endregion Public Properties

		#region Event Handlers and Public Methods

		/// <summary>
		/// Open the New Project Dialog
		/// </summary>
		public void OpenTemplateDialog(ProjectTemplate projectTemplate, bool forceOpenInNewFolder)
		{
			((IBackStageProjectController)CoreModule.Current).OpenTemplateDialog(projectTemplate, forceOpenInNewFolder);
		}

		/// <summary>
		/// Open a Project
		/// </summary>
		public System.Threading.Tasks.Task<Project> OpenProject(RecentProject recentProject)
		{
			// A null project gives a null task rather than an exception, so callers must check the
			// result before awaiting it.
			if (recentProject == null)
				return null;

			try
			{
				// Only exceptions thrown while this call runs are caught; a fault stored in the
				// returned task reaches whoever awaits it.
				return ((IBackStageProjectController)CoreModule.Current).OpenProject(recentProject);
			}
			catch (Exception exOpenProject)
			{
				// A version mismatch gets its own compatibility message. Any other exception shows
				// its message text under the open-failure caption.
				if (exOpenProject is InvalidVersionException)
					CoreModule.Current.ShowVersionCompatibilityMessage(exOpenProject as InvalidVersionException);
				else
					DialogManager.ShowMessageBox(exOpenProject.Message, ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOpenFailure, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			// Reached only after an exception has been reported.
			return null;
		}

		/// <summary>
		/// overload function to take online projects
		/// </summary>
		public System.Threading.Tasks.Task<Project> OpenProject(OnlineProject onlineProject)
		{
			// Like the recent-project overload, failures other than a version mismatch show their
			// message text in an error box. Every failure returns null.
			try
			{
				// Unlike the recent-project overload, there is no null check, so a null argument
				// goes straight to the core module.
				return ((IBackStageProjectController)CoreModule.Current).OpenProject(onlineProject);
			}
			catch (Exception ex)
			{
				if (ex is InvalidVersionException)
					CoreModule.Current.ShowVersionCompatibilityMessage(ex as InvalidVersionException);
				else
					DialogManager.ShowMessageBox(ex.Message, ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOpenFailure, MessageBoxButton.OK, MessageBoxImage.Error);
				return null;
			}
		}

		/// <summary>
		/// overload function to take web templates
		/// </summary>
		public System.Threading.Tasks.Task<Project> OpenProject(OnlineTemplate onlineTemplate)
		{
			try
			{
				// The template is passed to the core module without a null check, and failures are
				// reported the same way as in the other overloads.
				return ((IBackStageProjectController)CoreModule.Current).OpenProject(onlineTemplate);
			}
			catch (Exception ex)
			{
				if (ex is InvalidVersionException)
					CoreModule.Current.ShowVersionCompatibilityMessage(ex as InvalidVersionException);
				else
					DialogManager.ShowMessageBox(ex.Message, ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOpenFailure, MessageBoxButton.OK, MessageBoxImage.Error);
				return null;
			}
		}

		/// <summary>
		/// An explicit interface member, so it can be called only through
		/// IBackStageProjectController.
		/// </summary>
		bool IBackStageProjectController.IsTemplate()
		{
			return false;
		}

		/// <summary>
		/// Refresh the recent projects list view from the settings
		/// </summary>
		public void UpdateRecentProjectsListViewFromSettings()
		{
			_recentProjectsListVM.UpdateRecentProjectsListViewFromSettings();
		}

		public void Dispose()
		{
			// Disposing only saves the startup flags; the child view models are left as they are.
			PersistSettings();
		}

		private void PersistSettings()
		{
			var settings = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default;
			if (settings != null)
			{
				settings.CloseStartPage = _closePageOnProjectLoad;
				settings.ShowStartPage = _showStartPageAtStartup;
				settings.OpenLastProject = _openLastProjectAtStartup;

				// Save persists every value held by the settings object, not only the three
				// assigned above.
				Internal.Core.Properties.Settings.Default.Save();
			}
		}

		#endregion Event Handlers and Public Methods

		#region Private Helpers and Event Handlers

		/// <summary>
		/// Builds seven tiles in a fixed order, which is the order a bound list shows them. Each
		/// tile gets this view model so it can reach HelpCommand, and none sets flipImageRTL, so
		/// all keep the default of false.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<StartPageResource> CreateResources()
		{
			var coll = new System.Collections.ObjectModel.ObservableCollection<StartPageResource>();

			//what's new
			StartPageResource resource = new StartPageResource(this, "WhatsNew",
															   ArcGIS.Desktop.Internal.Core.Properties.Resources.WhatsNewResourceText,
															   @"120002577",
															   "WhatsNew32");
			coll.Add(resource);

			//quick start
			resource = new StartPageResource(this, "QuickStart",
												ArcGIS.Desktop.Internal.Core.Properties.Resources.QuickStartResourceText,
												@"120002578", "QuickStart32");
			coll.Add(resource);

			//ArcGIS Learn
			resource = new StartPageResource(this, "ArcGISLearn",
												ArcGIS.Desktop.Internal.Core.Properties.Resources.ArcGISLearnResourceText,
												@"https://links.vendor.example/arcgis-learn-pro-lesson-gallery", "ArcGISLearn32");
			coll.Add(resource);

			//academy
			resource = new StartPageResource(this, "Academy",
												  ArcGIS.Desktop.Internal.Core.Properties.Resources.EsriAcademyResourceText,
												  @"https://links.vendor.example/academy-arcgis-pro", "EsriAcademy32");
			coll.Add(resource);

			//GeoNet
			resource = new StartPageResource(this, "GeoNet",
												ArcGIS.Desktop.Internal.Core.Properties.Resources.GeoNetResourceText,
												@"https://links.vendor.example/geonet-elravo", "ElraVoGeonet32");
			coll.Add(resource);

			//blog and video
			resource = new StartPageResource(this, "Blog",
												ArcGIS.Desktop.Internal.Core.Properties.Resources.BlogResourceText,
												@"https://links.vendor.example/elravo-blog", "ElraVoArticles32");
			coll.Add(resource);

			//documentation
			resource = new StartPageResource(this, "Help",
												ArcGIS.Desktop.Internal.Core.Properties.Resources.HelpResourceText,
												@"120002579", "ElraVoHelp32");
			coll.Add(resource);

			return coll;
		}

		private void InvokeOpenUntitledCmd()
		{
			// The untitled template has empty path fields, and it is opened at once without being
			// stored.
			var newPT = new ProjectTemplate(ArcGIS.Desktop.Internal.Core.Properties.Resources.Untitled,
											ArcGIS.Desktop.Internal.Core.Properties.Resources.UntitledMode,
											string.Empty, @"",
											ProjectTemplate.TemplateType.Untitled, false);
			newPT.Open();
		}

		/// <summary>
		/// Command checking wheter you can navigate to the a page without actually navigating
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		internal bool CanNavigateToPage(object param)
		{
			// A non-string parameter becomes null, and TryParse fails on null, so the result is
			// false. TryParse also accepts numeric strings: "0" parses to the zero value of the
			// enum. If CurrentNavPage is already Settings, "Settings" gives false.
			string pageTag = param as string;
			if (Enum.TryParse(typeof(StartPageNavPages), pageTag, out object enumVal) && CurrentNavPage != (StartPageNavPages)enumVal)
				return true;

			return false;
		}

		/// <summary>
		/// Command Checking whether command can execute
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		internal bool CanNavigate(object param)
		{
			// True for any parameter, so the command is always enabled, and OnNavigate filters out
			// unusable tags.
			return true;
		}

		/// <summary>
		/// Command for actual Navigation
		/// </summary>
		/// <param name="param"></param>
		private void OnNavigate(object param)
		{
			string pageTag = param as string;
			// Repeats the test in CanNavigateToPage, so an unparsable tag or the current page's
			// tag does nothing.
			if (Enum.TryParse(typeof(StartPageNavPages), pageTag, out object enumVal) && CurrentNavPage != (StartPageNavPages)enumVal)
				Navigate((StartPageNavPages)enumVal);
		}

		/// <summary>
		/// Navigates to the given page
		/// </summary>
		private void Navigate(StartPageNavPages navPage)
		{
			// Settings leaves CurrentNavPage unchanged and opens the same backstage tab as
			// OpenAboutPage.
			if (navPage == StartPageNavPages.Settings)
			{
				FrameworkApplication.OpenBackstage("esri_core_aboutTab");
				return;
			}

			// Skips the assignment when the requested page is already current.
			if (CurrentNavPage != navPage)
				CurrentNavPage = navPage;
		}

		/// <summary>
		/// Only these three names are passed on. Other child changes, such as the visibility flags,
		/// raise nothing on this view model.
		/// </summary>
		private void _recentProjectsListVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			//bubble up the events
			if (e.PropertyName == "CurrentRecentProjectsView")
				NotifyPropertyChanged("CurrentRecentProjectsView");
			else if (e.PropertyName == "RecentProjectsSort")
				NotifyPropertyChanged("RecentProjectsSort");
			else if (e.PropertyName == "RecentProjectsFilterText")
				NotifyPropertyChanged("RecentProjectsFilterText");
		}

		#endregion Private Helpers and Event Handlers

		#region StartPageResource

		/// <summary>
		/// A tile description whose values are set once by the constructor and exposed read-only.
		/// </summary>
		internal class StartPageResource
		{
			private StartPageVM _startPageVM;
			private string _displayName;
			private string _name;
			private string _imageName;
			private string _hyperlink;
			private bool _flipImageRTL;

			public StartPageResource(StartPageVM startPageVM, string name, string displayName, string hyperlink, string imageName, bool flipImageRTL = false)
			{
				_startPageVM = startPageVM;
				_name = name;
				_displayName = displayName;
				_imageName = imageName;
				_hyperlink = hyperlink;
				_flipImageRTL = flipImageRTL;
			}

			public System.Windows.Media.ImageSource ImageSource
			{
				// Looked up by key in the application resources on every read. A missing key, or a
				// resource that is not an ImageSource, gives null.
				get { return System.Windows.Application.Current.Resources[_imageName] as ImageSource; }
			}

			public string DisplayName
			{
				get { return _displayName; }
			}

			public string Name
			{
				get { return _name; }
			}

			public string ImageName
			{
				get { return _imageName; }
			}

			public string Hyperlink
			{
				get { return _hyperlink; }
			}

			public bool FlipImageRTL
			{
				get { return _flipImageRTL; }
			}

			/// <summary>
			/// Without an owning view model the tile has no command; otherwise every tile shares
			/// the templates list's HelpCommand.
			/// </summary>
			public ICommand OpenResourceLinkCmd => _startPageVM?.HelpCommand;
		}

		#endregion StartPageResource
	}
}
