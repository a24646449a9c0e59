/*
 * Backs a start page by loading three startup preferences from application settings, choosing the
 * content control and a recent-or-new sub-view, and exposing commands that either open backstage
 * tabs or swap the displayed content. Each preference setter writes the value back and saves
 * settings at once, and Dispose saves them once more. Project and template opening is handed to
 * CoreModule.Current through IBackStageProjectController. Exceptions thrown while starting an open
 * are caught and shown in a message box, and null is returned instead of a task.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{
	internal sealed class StartPageViewModel : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, IBackStageProjectController, System.IDisposable
	{
		/// <summary>
		/// These three flags mirror the CloseStartPage, ShowStartPage and OpenLastProject settings;
		/// they stay false when Settings.Default is null.
		/// </summary>
		private bool _closePageOnProjectLoad = false;
		private bool _showStartPageAtStartup = false;
		private bool _openLastProjectAtStartup = false;
		private System.Windows.Controls.UserControl _startPageView = null;
		private SignOnStatusViewModel _signOnStatusVM = null;

		internal UserControl View { get; set; }
		/// <summary>
		/// Set once in the constructor by the core module, which receives this instance as the
		/// controller for the templates.
		/// </summary>
		public System.Collections.Generic.ICollection<ProjectTemplate> LocalProjectTemplates { get; private set; }
		public System.Collections.Generic.ICollection<BackstageProject> RecentProjects
		{
			// Each access reads the core module's property; nothing is cached here.
			get { return CoreModule.Current.RecentBackstageProjects; }
		}

		public System.Windows.Controls.UserControl StartPageView
		{
			get { return _startPageView; }
			// SetProperty stores the control and raises the StartPageView change so the bound area
			// updates.
			set { SetProperty(ref _startPageView, value, () => StartPageView); }
		}

		public SignOnStatusViewModel SignOnStatusVM
		{
			get { return _signOnStatusVM; }
		}

		public StartPageViewModel()
		{
			// Read the current values of Settings
			var settings = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default;
			if (settings != null)
			{
				// Initialize the settings
				_closePageOnProjectLoad = settings.CloseStartPage;
				_showStartPageAtStartup = settings.ShowStartPage;
				_openLastProjectAtStartup = settings.OpenLastProject;
			}

			View = new GettingStarted();
			// SelectedViewer returns View, so raising its change makes bindings pick up the new
			// GettingStarted control.
			NotifyPropertyChanged(@"SelectedViewer");

			_signOnStatusVM = new SignOnStatusViewModel(false);

			// Chosen only here: with a count of one or more the recent-projects page is shown,
			// with zero the new-project page; later changes to the recent list do not switch it.
			if (0 < CoreModule.Current.RecentBackstageProjects.Count)
				StartPageView = new StartPageRecent();
			else
				StartPageView = new StartPageNew();

			// Passing this makes the view model the controller handed to the created templates.
			LocalProjectTemplates = CoreModule.Current.CreateProjectTemplates(this);
		}

		public void Dispose()
		{
			// Saves the current flags on disposal, so values read at construction are written back
			// even if no setter ran.
			PersistSettings();
		}

		private void PersistSettings()
		{
			// All three flags are written together, so any single setter also rewrites the other
			// two with their current values; nothing is stored when Settings.Default is null.
			var settings = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default;
			if (settings != null)
			{
				// Store the settings
				settings.CloseStartPage = _closePageOnProjectLoad;
				settings.ShowStartPage = _showStartPageAtStartup;
				settings.OpenLastProject = _openLastProjectAtStartup;

                ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.Save();
			}
		}
		/// <summary>
		/// Any code that replaces View must raise a SelectedViewer change, as the constructor,
		/// InvokeGetStarted and InvokeHelp do.
		/// </summary>
		public System.Windows.Controls.UserControl SelectedViewer { get { return this.View; } }
		public bool OpenLastProject
		{
			get { return _openLastProjectAtStartup; }
			set
			{
				_openLastProjectAtStartup = value;
				NotifyPropertyChanged(@"OpenLastProject");
				// There is no equality check, so assigning the same value still raises the change
				// and saves settings.
				PersistSettings();
			}
		}
		public bool ShowStartPage
		{
			get { return _showStartPageAtStartup; }
			set
			{
				_showStartPageAtStartup = value;
				NotifyPropertyChanged(@"ShowStartPage");
				PersistSettings();
			}
		}
		public bool ClosePageAfterProjectLoads
		{
			get { return _closePageOnProjectLoad; }
			set
			{
				_closePageOnProjectLoad = value;
				NotifyPropertyChanged(@"ClosePageAfterProjectLoads");
				PersistSettings();
			}
		}

		public System.Threading.Tasks.Task OpenProjectAsync()
		{
			// BrowseTarget.All is passed, so the open flow is not limited to one kind of browse
			// target.
			return CoreModule.Current.OpenProjectAsyncVM(BrowseTarget.All);
		}

		#region Commands
		/// <summary>
		/// Every command getter below builds a new RelayCommand on each read, and the true argument
		/// makes each one always executable.
		/// </summary>
		private void InvokeCreateNewProjectBackstage()
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.OpenBackstage(@"esri_core_newProjectBackStageTab");
		}

		private void InvokeOpenExistingProjectBackstage()
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.OpenBackstage(@"esri_core_openProjectBackStageTab");
		}

		public System.Windows.Input.ICommand OpenAboutPage
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(() =>
				{
					ArcGIS.Desktop.Framework.FrameworkApplication.OpenBackstage(@"esri_core_aboutTab");
				}, true);
			}
		}

		public System.Windows.Input.ICommand GetStartedCmd
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(() =>
				{
					InvokeGetStarted();
				}, true);
			}
		}
		public System.Windows.Input.ICommand HelpCmd
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(() =>
				{
					InvokeHelp();

				}, true);
			}
		}
		public System.Windows.Input.ICommand BlogsCmd
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(() =>
				{
					InvokeGetStarted();
				}, true);
			}
		}
		public System.Windows.Input.ICommand ForumsCmd
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(() =>
				{
					InvokeGetStarted();
				}, true);
			}
		}
		public System.Windows.Input.ICommand LatestNewsCmd
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(() =>
				{
					InvokeGetStarted();
				}, true);
			}
		}
		/// <summary>
		/// The command for opening a new project
		/// </summary>
		public System.Windows.Input.ICommand CreateNewProjectBackstage
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(() =>
				{
					InvokeCreateNewProjectBackstage();
				}, true);
			}
		}
		/// <summary>
		/// The command for opening an existing project (browse to project file)
		/// </summary>
		public System.Windows.Input.ICommand OpenExistingProjectBackstage
		{
			get
			{
				return new ArcGIS.Desktop.Framework.RelayCommand(() =>
				{
					InvokeOpenExistingProjectBackstage();
				}, true);
			}
		}

		public System.Windows.Input.ICommand OpenProjectCmd
		{
			get
			{
				// The Func<Task> overload lets the command run the asynchronous open and receive
				// its task, not a void action.
				return new ArcGIS.Desktop.Framework.RelayCommand(new System.Func<System.Threading.Tasks.Task>(() =>
				{
					return OpenProjectAsync();
				}), true);
			}
		}
		#endregion

		#region Private supporting functions
		private void InvokeGetStarted()
		{
			// A new GettingStarted control is created each time, so any state in the previous one
			// is discarded.
			View = new GettingStarted();
			NotifyPropertyChanged("SelectedViewer");
		}

		private void InvokeHelp()
		{
			// Replaces the content with a new ResourceCenterCtrl, then notifies SelectedViewer so
			// it is shown.
			View = new ResourceCenterCtrl();
			NotifyPropertyChanged(@"SelectedViewer");
		}

		private void InvokeGeneralHelp()
		{
			ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic("");
		}

		#endregion

		#region Interface Implementation
		public void OpenTemplateDialog(ProjectTemplate projectTemplate, bool forceOpenInNewFolder)
		{
			// defer to the Core Module
			((IBackStageProjectController)CoreModule.Current).OpenTemplateDialog(projectTemplate, forceOpenInNewFolder);
		}

		public System.Threading.Tasks.Task<Project> OpenProject(RecentProject recentProject)
		{
			// A null recent project yields a null task, not a completed one, so callers must check
			// before awaiting.
			if (recentProject == null)
				return null;

			// Only exceptions thrown synchronously while the call starts are caught; a failure
			// inside the returned task reaches whoever awaits it.
			try
			{
				return ((IBackStageProjectController)CoreModule.Current).OpenProject(recentProject);
			}
			catch (System.Exception ex)
			{
				// A version conflict gets the core module's compatibility message; any other
				// exception shows its text under the project-open-failure caption.
				if (ex is InvalidVersionException)
					CoreModule.Current.ShowVersionCompatibilityMessage(ex as InvalidVersionException);
				else
					ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ex.Message, ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOpenFailure, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

				return null;
			}
		}

		public System.Threading.Tasks.Task<Project> OpenProject(OnlineProject onlineProject)
		{
			// Unlike the recent-project overload there is no null check here, so a null argument
			// goes straight to the core module.
			try
			{
				return ((IBackStageProjectController)CoreModule.Current).OpenProject(onlineProject);
			}
			catch (System.Exception ex)
			{
				// A version conflict gets its own compatibility message; any other synchronous
				// failure is shown with its exception text, and null is returned.
				if (ex is InvalidVersionException)
					CoreModule.Current.ShowVersionCompatibilityMessage(ex as InvalidVersionException);
				else
					ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ex.Message, ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOpenFailure, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

				return null;
			}
		}

		public System.Threading.Tasks.Task<Project> OpenProject(OnlineTemplate onlineTemplate)
		{
			try
			{
				// Failures raised while the core module starts opening the online template are
				// handled in the catch below.
				return ((IBackStageProjectController)CoreModule.Current).OpenProject(onlineTemplate);
			}
			catch (System.Exception ex)
			{
				// As with online projects, version conflicts get their own message and other
				// synchronous failures are shown with their exception text before returning null.
				if (ex is InvalidVersionException)
					CoreModule.Current.ShowVersionCompatibilityMessage(ex as InvalidVersionException);
				else
					ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ex.Message, ArcGIS.Desktop.Internal.Core.Properties.Resources.ProjectOpenFailure, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

				return null;
			}
		}

		bool IBackStageProjectController.IsTemplate()
		{
			// Always false, so this controller reports that it does not stand for a template.
			return false;
		}
		#endregion
	}
}
