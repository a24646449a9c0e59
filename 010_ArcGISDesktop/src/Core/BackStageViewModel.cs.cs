/*
 * Backstage project-browser categories. Each keeps an observable list of project groups and hands
 * it out for binding under a shared lock. Load runs a category's Fetch, and Refresh refreshes
 * every group and drops a fetched list. The computer category builds fixed Documents and Desktop
 * folder groups, the online category fetches its groups asynchronously, and the recents category
 * holds a single recent-projects group. Templates added to computer or online groups are forced to
 * open in a new folder.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Core
{
	class ProjectCategory : PropertyChangedBase
	{
		/// <summary>
		/// Every group a category creates receives this controller, and online fetching passes it
		/// on to CoreModule.
		/// </summary>
		internal IBackStageProjectController _controller;

		public ProjectCategory(IBackStageProjectController controller)
		{
			_controller = controller;
			_projectGroups = new ObservableCollection<ProjectGroup>();
			_hasFetched = false;
		}

		protected ObservableCollection<ProjectGroup> _projectGroups;
		/// <summary>
		/// Only an overriding Fetch sets this flag. Computer and recents categories keep the empty
		/// base Fetch, so IsLoaded stays false for them and Refresh never clears their fixed
		/// groups.
		/// </summary>
		protected bool _hasFetched;

		internal bool IsLoaded
		{
			get
			{
				return _hasFetched;
			}
		}

		internal void Load()
		{
			Fetch();
		}

		public string Name
		{
			get;
			set;
		}

		private CollectionBindingHelper _collectionBindingHelper = new CollectionBindingHelper();
		protected object _projectGroupLocks = new object();

		public INotifyCollectionChanged Groups
		{
			get
			{
				// Each read registers the list and its lock with the binding helper before
				// returning it, so bound views can follow changes made under that lock.
				_collectionBindingHelper.EnableCollectionSynchronization(_projectGroups, _projectGroupLocks);
				return _projectGroups;
			}
		}

		public ImageSource Image
		{
			get;
			protected set;
		}

		public bool IsTemplate
		{
			get;
			protected set;
		}

		public bool CanBrowse
		{
			get;
			set;
		}

		private bool _isRecent;
		public bool IsRecent
		{
			get { return _isRecent; }
			protected set { SetProperty(ref _isRecent, value, () => IsRecent); }
		}

		/// <summary>
		/// Left empty so categories whose groups are built in their constructor need no fetching.
		/// </summary>
		protected virtual void Fetch()
		{
		}

		/// <summary>
		/// Each group refreshes before a fetched list is cleared, and the fetched flag is reset so the
		/// next Load fetches again.
		/// </summary>
		public void Refresh()
		{
			// The flag is captured before it is reset, so the decision to clear depends on whether
			// this list came from a fetch.
			bool wasFetched = _hasFetched;
			_hasFetched = false;
			foreach (var group in _projectGroups)
			{
				group.Refresh();
			}

			if (wasFetched)
			{
				_projectGroups.Clear();
			}
		}
	}

	class ProjectCategoryComputer : ProjectCategory
	{
		public ProjectCategoryComputer(IBackStageProjectController controller, string name) : base(controller)
		{
			Name = name;

			CanBrowse = true;
			Image = (ImageSource)((System.Windows.Application)Application.Current).Resources["GenericDesktopComputer32"];

			string myDocsProject = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
			// In template mode the Documents group points at a subfolder, for example
			// Documents\ArcGIS\ProjectTemplates, instead of Documents itself.
			if (controller.IsTemplate())
			{
				myDocsProject = Path.Combine(myDocsProject, "ArcGIS", "ProjectTemplates");
			}
			string desktop = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

			var myDocsGroup = new ProjectGroupPath(controller, Resources.Documents, myDocsProject, false);
			// Hooked before the group is added so any template the group lists later gets the
			// new-folder flag.
			myDocsGroup.Items.CollectionChanged += Items_CollectionChanged;
			_projectGroups.Add(myDocsGroup);
			var desktopGroup = new ProjectGroupPath(controller, Resources.Desktop, desktop, false);
			desktopGroup.Items.CollectionChanged += Items_CollectionChanged;
			_projectGroups.Add(desktopGroup);
		}

		/// <summary>
		/// Only Add actions are handled. The new items are copied with ToList, and each
		/// ProjectTemplate among them is marked to open in a new folder.
		/// </summary>
		private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				foreach (var c in e.NewItems.OfType<ProjectTemplate>().ToList())
				{
					c.ForceOpenInNewFolder = true;
				}
			}
		}
	}

	class ProjectCategoryOnline : ProjectCategory
	{
		public ProjectCategoryOnline(IBackStageProjectController controller, string name) : base(controller)
		{
			Name = name;

			CanBrowse = true;
			Image = (ImageSource)((System.Windows.Application)Application.Current).Resources["Online32"];
		}

		/// <summary>
		/// This method is async void, so Load returns at the first await. IsLoaded becomes true
		/// only after the online groups have been added and hooked.
		/// </summary>
		protected override async void Fetch()
		{
			_projectGroups.Clear();

			// The user's own content group is always placed first, ahead of the groups that
			// CoreModule appends.
			_projectGroups.Add(new ProjectGroupUrl(_controller, Resources.MyContent, ProjectGroupUrl.ProjectGroupUrlType.User, ""));

			await CoreModule.Current.AddOnlineProjectGroups(_controller, _projectGroups);
			if (_projectGroups.Count < 1)
			{
				_projectGroups.Add(null);
			}

			foreach (var b in _projectGroups)
			{
				// Templates added to any fetched group, including the My Content group, are forced
				// to open in a new folder by the handler below.
				b.Items.CollectionChanged += Items_CollectionChanged;
			}

			_hasFetched = true;
		}

		private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				foreach (var c in e.NewItems.OfType<OnlineTemplate>().ToList())
				{
					c.ForceOpenInNewFolder = true;
				}
			}
		}
	}

	class ProjectCategoryRecents : ProjectCategory
	{
		public ProjectCategoryRecents(IBackStageProjectController controller, string name) : base(controller)
		{
			Name = name;
			CanBrowse = true;

			Image = (ImageSource)((System.Windows.Application)Application.Current).Resources["GenericTime32"];
			IsRecent = true;

			_recentProjects = new ProjectGroupRecents(controller, Resources.RecentProjectsTitle);
			_recentProjects.IsExpanded = true;  // Only group initially expanded.
			_projectGroups.Add(_recentProjects);
		}

		private ProjectGroupRecents _recentProjects;

		internal ProjectGroupRecents RecentProjects
		{
			get { return _recentProjects; }
		}
	}
}
