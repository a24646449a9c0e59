using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Core
{
	internal sealed class RecentProject : BackstageProject
	{
		#region private fields

		/// <summary>
		/// This command toggles the pin state or not depending on the item's (project) current state.
		/// </summary>
		private readonly ICommand _recentProjectCommand;

		/// <summary>
		/// convenience object for keeping track of the thumbnail
		/// </summary>
		private Lazy<ImageSource> _thumbnailSource;
		/// <summary>
		/// the folder where ElraVo stores thumbnails (that is, the storage destination)
		/// </summary>
		private static readonly string _thumbnailRootPath;

		/// <summary>
		/// hash of the project's path used as a thumbnail key
		/// </summary>
		private string _pathMD5Hash = string.Empty;

		/// <summary>
		/// command to open the project url
		/// </summary>
		private RelayCommand _openURLCommand;

		/// <summary>
		/// Portal item url for corresponding to the Portal project item
		/// </summary>
		private string _portalProjectItemUrl = string.Empty;

		/// <summary>
		/// Browsable (Legacy/Enterprise) or Publisher url for the Portal project item
		/// </summary>
		private string _portalProjectBrowsableUrl = string.Empty;

		/// <summary>
		/// handle to project thumbnail event for subscribing and unsubscribing
		/// </summary>
		private ArcGIS.Core.Events.SubscriptionToken _thumbnailUpdatedEventToken = null;

		#endregion

		/// <summary>
		/// Initializes a new instance of a RecentProject item
		/// </summary>
		/// <param name="name">Name of the recent project.</param>
		/// <param name="path">Path of the recent project that this project instance will represent.</param>
		public RecentProject(string name, string path)
		{
			Name = name;
			Path = path;

			_recentProjectCommand = new RecentProjectCommand(this);

			// The first read of ThumbnailSource loads whatever is already on disk, so a tile can
			// show a stale thumbnail until the metadata copy finishes and replaces this Lazy.
			_thumbnailSource = new Lazy<ImageSource>(() =>
				GetThumbnailImageSourceFromCache());

			// The call is not awaited, so this catch only sees failures thrown while starting the
			// call. Failures inside the queued work are logged there instead.
			try
			{
				// get and cache the thumbnail in the background ..
				Util.NonAwaitCall(() => GetThumbnailFromMetadata());
			}
			catch (Exception) { }

			_openURLCommand = new RelayCommand(param => OpenURLCommandExecute(param));

			if (!FrameworkApplication.TestMode) // dont subscribe during unit tests
			{
				// The handler checks name and path against the current project, so every
				// RecentProject instance receives every thumbnail event and ignores those for
				// other projects.
				_thumbnailUpdatedEventToken = Internal.Core.Events.ThumbnailUpdatedEvent.Subscribe(async args => await OnThumbnailUpdated(args));
			}
		}

		/// <summary>
		/// destructor
		/// </summary>
		~RecentProject()
		{
			// Unsubscribing runs only on finalization. While the token is held, the subscription
			// may keep this item alive, so the event can keep firing for items already dropped
			// from the list.
			if (_thumbnailUpdatedEventToken != null)
			{
				Internal.Core.Events.ThumbnailUpdatedEvent.Unsubscribe(_thumbnailUpdatedEventToken);
				_thumbnailUpdatedEventToken = null;
			}
		}

		/// <summary>
		/// respond to project thumbnail updates - if its you, refresh
		/// </summary>
		/// <param name="args">Event Parameters</param>
		private Task OnThumbnailUpdated(Internal.Core.Events.ThumbnailUpdatedEventArgs args)
		{
			//Check if this update is meant for this project item
			if (Project.Current != null && ((IInternalProject)Project.Current).Name == this._name && Project.Current.PhysicalPath == this._path)
			{
				// something happened with the current project ..
				// refresh the thumbnail
				return GetThumbnailFromMetadata();
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// static constructor
		/// </summary>
		static RecentProject()
		{
			// assign the folder for thumbnail storage ..
			try
			{
				// If this throws, _thumbnailRootPath stays null. The copy step then skips because
				// of its IsNullOrWhiteSpace check, and the cache lookup fails inside its own
				// catch, so no thumbnail is shown.
				_thumbnailRootPath = System.IO.Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ESRI", "ElraVo", "Images");
				if (!Directory.Exists(_thumbnailRootPath))
					Directory.CreateDirectory(_thumbnailRootPath);
			}
			catch { }
		}

		/// <summary>
		/// used for data binding - lazily loaded thumbnail image source.
		/// </summary>
		public System.Windows.Media.ImageSource ThumbnailSource => _thumbnailSource.Value;

		/// <summary>
		/// the hash of the project's path - used as a book-keeping device as well as a cache entity key
		/// </summary>
		protected string PathMD5Hash
		{
			get
			{
				// The hash is computed once from Path and then reused. Changing Path later does
				// not change the cache key.
				if (string.IsNullOrEmpty(_pathMD5Hash))
					_pathMD5Hash = Util.GenerateMD5Hash(Path);
				return _pathMD5Hash;
			}
		}

		/// <summary>
		/// Instructions for how to remove a recent item
		/// </summary>
		public string RemoveHeader => Internal.Core.Properties.Resources.RemoveProjectHeader;

		/// <summary>
		/// Gets the command that toggles the pin state of the project.
		/// </summary>
		public System.Windows.Input.ICommand RecentProjectCommand => _recentProjectCommand;

		/// <summary>
		/// Gets the command to open a web page (or other URI) with the default browser.
		/// </summary>
		public RelayCommand OpenURLCommand => _openURLCommand;

		/// <summary>
		/// used for localization purposes - for Context menu binding
		/// </summary>
		public string ClearRecentItemsHeader => Internal.Core.Properties.Resources.ClearRecentProjects;

		public string PortalProjectItemUrl
		{
			get => _portalProjectItemUrl;
			set => SetPortalProjectItemUrl(value);
		}

		/// <summary>
		/// Automatically computes and sets the Browsable URL for an Portal project item
		/// </summary>
		/// <param name="value"></param>
		private void SetPortalProjectItemUrl(string value)
		{
			// The browsable URL is recomputed only when the item URL actually changes. A null
			// result leaves the previous browsable URL in place rather than clearing it.
			if (SetProperty(ref _portalProjectItemUrl, value, nameof(PortalProjectItemUrl)))
			{
				// Automatically compute and set the browsable Url
				string browsableUrl = Util.ComputePortalProjectBrowsableUrl(value);
				if (browsableUrl != null)
					PortalProjectBrowsableUrl = browsableUrl;
			}
		}

		public string PortalProjectBrowsableUrl
		{
			get => _portalProjectBrowsableUrl;
			private set
			{
				if (SetProperty(ref _portalProjectBrowsableUrl, value, nameof(PortalProjectBrowsableUrl)))
				{
					// HasBrowsableUrl is derived, so it must be raised whenever the backing URL
					// changes or bindings keep the old value.
					NotifyPropertyChanged(nameof(HasBrowsableUrl));
				}
			}
		}

		public bool HasBrowsableUrl => !string.IsNullOrEmpty(PortalProjectBrowsableUrl);

		/// <summary>
		/// Open the recent project
		/// </summary>
		internal override async Task<Project> Open()
		{
			try
			{
				return await ((IBackStageProjectController)CoreModule.Current).OpenProject(this);
			}
			catch (Exception ex)
			{
				// A version mismatch gets its own compatibility dialog. All other failures show
				// the raw exception message, and null is returned in both cases.
				if (ex is InvalidVersionException)
					CoreModule.Current.ShowVersionCompatibilityMessage(ex as InvalidVersionException);
				else
					Internal.Framework.DialogManager.ShowMessageBox(ex.Message, Internal.Core.Properties.Resources.ProjectOpenFailure, 
						MessageBoxButton.OK, MessageBoxImage.Error);
			}
			return null;
		}

		/// <summary>
		/// Pin RecentProjectprojectItem to the top of list
		/// </summary>
		internal override void Pin()
		{
			CoreModule.Current.PinProject(this);
		}

		/// <summary>
		/// Unpin RecentProjectProjectItem from the top of list
		/// </summary>
		internal override void UnPin()
		{
			CoreModule.Current.UnPinProject(this);
		}

		/// <summary>
		/// Removes the selected recent project (file) from the recent project list
		/// </summary>
		internal override void RemoveFromRecent()
		{
			Internal.Framework.UserExperienceImprovementLog.Log(
				Internal.Framework.UserExperienceEventType.UIClick,
				"RecentProjectListItem_MenuRemoveProject");
			CoreModule.Current.RemoveProjectFromList(this);
		}

		/// <summary>
		/// Removes the selected (pinned) recent project from the pinned project list
		/// </summary>
		internal override void RemoveFromPinned()
		{
			Internal.Framework.UserExperienceImprovementLog.Log(
				Internal.Framework.UserExperienceEventType.UIClick,
				"RecentProjectListItem_MenuRemoveFromPinned");
			// The extra arguments remove the item from the pinned list rather than the recent
			// list.
			CoreModule.Current.RemoveProjectFromList(this, false, true);
		}

		/// <summary>
		/// Clears the recent project (file) list
		/// </summary>
		internal override void ClearRecentItemsCommandExecute()
		{
			Internal.Framework.UserExperienceImprovementLog.Log(
				Internal.Framework.UserExperienceEventType.UIClick,
				"RecentProjectListItem_MenuClearRecentItems");
			CoreModule.Current.ClearRecentProjects();
		}

		/// <summary>
		/// get the project thumbnail from the thumbnail cache folder
		/// </summary>
		/// <returns>image source for the thumbnail</returns>
		public System.Windows.Media.ImageSource GetThumbnailImageSourceFromCache(bool ignoreCache = false)
		{
			System.Windows.Media.ImageSource imageSource = null;

			try
			{
				string thumbnailFile = PathMD5Hash + "_thumbnail";
				// The file is matched by name without extension, because the cached copy keeps the
				// source thumbnail's extension. For example, "<hash>_thumbnail.png" and
				// "<hash>_thumbnail.jpg" both match. The newest write wins, so an older copy with
				// a different extension is never chosen over a fresh one.
				thumbnailFile = Directory.EnumerateFiles(_thumbnailRootPath)
					.Where(fn => System.IO.Path.GetFileNameWithoutExtension(fn) == thumbnailFile)
					.OrderByDescending(fn => File.GetLastWriteTime(fn))
					.FirstOrDefault();

				if (!string.IsNullOrEmpty(thumbnailFile) && System.IO.File.Exists(thumbnailFile))
				{
					BitmapImage bmpImage = new BitmapImage();
					bmpImage.BeginInit();
					bmpImage.UriSource = new Uri(thumbnailFile, UriKind.Absolute);
					// After a re-copy, the file URI is unchanged, so WPF's image cache would
					// return the old bitmap unless it is bypassed.
					if (ignoreCache)
						bmpImage.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
					// OnLoad reads the whole file during EndInit and releases it, so File.Copy can
					// later overwrite it without a sharing violation.
					bmpImage.CacheOption = BitmapCacheOption.OnLoad;
					bmpImage.EndInit();
					imageSource = bmpImage;
				}
			}
			catch { }

			return imageSource;
		}

		/// <summary>
		/// Extract the thumbnail uri from the project metadata and copy it into the thumbnail cache folder
		/// </summary>
		/// <returns>Task</returns>
		public Task GetThumbnailFromMetadata()
		{
			// Metadata access runs on the QueuedTask thread. Every failure is logged at debug
			// level and ends the task quietly, so callers never see an exception.
			return QueuedTask.Run(async () =>
			{
				// get the ItemInfoValue (from ItemInfoCache)
				ItemInfoValue iiv = new ItemInfoValue();
				try
				{
					iiv = await GetItemInfoValue();
				}
				catch (Exception)
				{
					EventLog.Write(EventLog.EventType.Debug, @"Thumbnail copy failed. Could not get ItemInfoValue.");
					return;
				}

				// if found, copy the thumbnail
				if (!string.IsNullOrWhiteSpace(iiv.typeID))
				{
					MetadataInfo mi = default(MetadataInfo);
					try
					{
						mi = ItemInfoHelper.GetMetadata(ref iiv);
					}
					catch (Exception)
					{
						EventLog.Write(EventLog.EventType.Debug, @"Thumbnail copy failed. Could not get MetadataInfo.");
						return;
					}

					string thumbnailUri = null;
					try
					{
						thumbnailUri = await ItemInfoHelper.GetThumbnailURI(mi.xml);
					}
					catch (Exception)
					{
						// Execution continues with a null URI, and the following check then skips
						// the copy.
						EventLog.Write(EventLog.EventType.Debug, @"Thumbnail copy failed. Uri not found.");
					}

					if (!string.IsNullOrWhiteSpace(_thumbnailRootPath) && !string.IsNullOrWhiteSpace(thumbnailUri))
					{
						try
						{
							// The overwrite flag lets a refreshed thumbnail replace the earlier
							// copy under the same key.
							File.Copy(thumbnailUri, 
								System.IO.Path.Combine(_thumbnailRootPath, PathMD5Hash + "_thumbnail" + System.IO.Path.GetExtension(thumbnailUri)), 
								true);
							//invalidate cache - try to reload from disk
							_thumbnailSource = new Lazy<ImageSource>(() =>
								GetThumbnailImageSourceFromCache(true));
							NotifyPropertyChanged(nameof(ThumbnailSource));
						}
						catch (Exception)
						{
							EventLog.Write(EventLog.EventType.Debug, @"Thumbnail copy failed.");
						}
					}
				}
			}, TaskCreationOptions.None);
		}

		/// <summary>
		/// Attempt to launch a web page (or other URI) with the system default browser.
		/// </summary>
		/// <param name="param"></param>
		private void OpenURLCommandExecute(object param)
		{
			var urlToOpen = param as string;
			if (string.IsNullOrEmpty(urlToOpen))
				return;

			try
			{
				// Shell execute hands the string to the default handler for its scheme, such as a
				// browser for http URLs. Without it, Process.Start would try to run the string as
				// an executable.
				System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
				{
					FileName = urlToOpen,
					UseShellExecute = true
				});
			}
			catch
			{
				var error_message = string.Format("Error launching web browser for project url from a recent project list item or tile context menu: {0}.", urlToOpen);
				EventLog.Write(EventLog.EventType.Debug, error_message);
			}
		}
	}

	internal sealed class OnlineTemplate : BackstageProject
	{
		private bool _forceOpenInNewFolder;

		/// <summary>
		/// Initializes a new instance of a OnlineTemplate item
		/// </summary>
		/// <param name="name">Name of the OnlineTemplate that this project instance will represent.</param>
		/// <param name="url">Url of the OnlineTemplate that this project instance will represent.</param>
		/// <param name="id">Id of the Portal OnlineTemplateDocument, or Template.</param>
		/// <param name="isPortalTemplate">True if this is from an arcgis Portal container, else from an arcgis Server container (default true - Portal)</param>
		public OnlineTemplate(string name, string url, string id, bool isPortalTemplate = true)
		{
			Name = name;
			Path = url;
			ID = id;
			IsPortalTemplate = isPortalTemplate;
		}

		public string ID { get; private set; }
		public bool IsPortalTemplate { get; private set; }

		/// <summary>
		/// The controller call is returned as is, so exceptions from opening reach the caller,
		/// unlike RecentProject.Open.
		/// </summary>
		internal override Task<Project> Open()
		{
			return ((IBackStageProjectController)CoreModule.Current).OpenProject(this);
		}

		public bool ForceOpenInNewFolder
		{
			get { return _forceOpenInNewFolder; }
			set
			{
				SetProperty(ref _forceOpenInNewFolder, value, () => ForceOpenInNewFolder);
			}
		}
	}

	internal sealed class OnlineProject : BackstageProject
	{
		/// <summary>
		/// Initializes a new instance of a OnlineProject item
		/// </summary>
		/// <param name="name">Name of the OnlineProject that this project instance will represent.</param>
		/// <param name="url">Path or Url of the OnlineProject that this project instance will represent.</param>
		/// <param name="id">Id of the Portal OnlineProjectDocument.</param>
		/// <param name="portalUrl">Url of the Portal that this OnlineProject is from.</param>
		public OnlineProject(string name, string url, string id, string portalUrl)
		{
			Name = name;
			Path = url;
			ID = id;
			PortalUrl = portalUrl;
		}

		public OnlineProject(string name, string url, string id, string portalUrl, string type) :
			this(name, url, id, portalUrl)
		{
			Type = type;
		}

		/// <summary>
		/// PortalUrl and Type stay null when an item is built from an Item.
		/// </summary>
		public OnlineProject(Item item)
		{
			Item = item;
			Name = Item.Name;
			Path = Item.Path;
			ID = Item.ID;
		}

		#region Model Properties and Data Bindings

		public string ID { get; private set; }

		public string PortalUrl { get; private set; }

		public string Type { get; private set; }

		/// <summary>
		/// Returns the item associated to this project
		/// </summary>
		/// <remarks>This property is not always set</remarks>
		public Item Item
		{
			get { return _item; }
			internal set
			{
				SetProperty(ref _item, value, () => Item);
			}
		}

		private Item _item;

		#endregion

		#region Command Methods

		internal override async Task<Project> Open()
		{
			return await ((IBackStageProjectController)CoreModule.Current).OpenProject(this);
		}

		#endregion
	}
}
