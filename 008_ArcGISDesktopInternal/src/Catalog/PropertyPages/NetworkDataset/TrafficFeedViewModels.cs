#nullable disable

using System;
using System.IO;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using res = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.TrafficSettingsPropertyPageViewRes;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// The settings of one kind of live traffic feed (none, a directory, or a geoprocessing service
	/// authorized by a portal or by credentials) over the feed location model that it edits.
	/// </summary>
	internal abstract class TrafficFeedPropsViewModelBase : ViewModelBase
	{
		private object _feedPropsValueDescription;
		private string _statusMessage = string.Empty;
		private MessageType _statusMessageType = MessageType.None;

		protected TrafficFeedPropsViewModelBase(TrafficFeedUpdateType feedUpdateType, TrafficFeedLocation trafficFeedModel)
		{
			FeedUpdateType = feedUpdateType;
			TrafficFeedModel = trafficFeedModel;
		}

		public TrafficFeedUpdateType FeedUpdateType { get; }

		/// <summary>
		/// The feed location that the traffic data model takes when these props are active.
		/// </summary>
		public TrafficFeedLocation TrafficFeedModel { get; }

		/// <summary>
		/// The value that the feed is shown by: the directory, the portal or the service URL.
		/// </summary>
		public object FeedPropsValueDescription
		{
			get => _feedPropsValueDescription;
			set => SetProperty(ref _feedPropsValueDescription, value, nameof(FeedPropsValueDescription));
		}

		public string StatusMessage
		{
			get => _statusMessage;
			set => SetProperty(ref _statusMessage, value, nameof(StatusMessage));
		}

		public MessageType StatusMessageType
		{
			get => _statusMessageType;
			set => SetProperty(ref _statusMessageType, value, nameof(StatusMessageType));
		}

		internal void AssignStatus(string statusMessage, MessageType messageType)
		{
			StatusMessage = statusMessage ?? string.Empty;
			StatusMessageType = messageType;
		}

		/// <summary>
		/// Takes the status of the authorization portal; no portal clears the status.
		/// </summary>
		internal void AssignStatus(TrafficFeedGPServiceAuthorizationPortalViewModel authorizationPortal)
		{
			AssignStatus(authorizationPortal?.StatusMessage, authorizationPortal?.StatusMessageType ?? MessageType.None);
		}

		/// <summary>
		/// Recomputes the status from the values shown.
		/// </summary>
		internal virtual void UpdateStatus()
		{
		}

		/// <summary>
		/// Writes the values shown into the feed location model.
		/// </summary>
		internal virtual void SynchronizeAssociatedModel()
		{
		}
	}

	/// <summary>
	/// No live traffic feed: no model and nothing to report.
	/// </summary>
	internal sealed class TrafficFeedNoneViewModel : TrafficFeedPropsViewModelBase
	{
		public TrafficFeedNoneViewModel() : base(TrafficFeedUpdateType.None, null)
		{
		}
	}

	/// <summary>
	/// Live traffic read from a directory.
	/// </summary>
	internal sealed class TrafficFeedDirectoryViewModel : TrafficFeedPropsViewModelBase
	{
		public TrafficFeedDirectoryViewModel(TrafficFeedDirectory trafficFeedModel)
			: base(TrafficFeedUpdateType.Directory, trafficFeedModel)
		{
			FeedPropsValueDescription = trafficFeedModel?.TrafficDirectory ?? string.Empty;
		}

		/// <summary>
		/// A directory that is not set, or that does not exist, is a warning.
		/// </summary>
		internal override void UpdateStatus()
		{
			var directory = FeedPropsValueDescription as string;
			if (string.IsNullOrWhiteSpace(directory) || !Directory.Exists(directory))
				AssignStatus(res.Live_TMC_Warning_TrafficFeed_Generic, MessageType.Warning);
			else
				AssignStatus(string.Empty, MessageType.None);
		}

		internal override void SynchronizeAssociatedModel()
		{
			if (TrafficFeedModel is TrafficFeedDirectory directoryModel)
				directoryModel.TrafficDirectory = FeedPropsValueDescription as string ?? string.Empty;
		}
	}

	/// <summary>
	/// Live traffic fetched by a geoprocessing service task that a portal authorizes.
	/// </summary>
	internal sealed class TrafficFeedGPServiceAuthorizedByPortalViewModel : TrafficFeedPropsViewModelBase
	{
		private string _taskName;

		public TrafficFeedGPServiceAuthorizedByPortalViewModel(TrafficFeedGPService trafficFeedModel)
			: base(TrafficFeedUpdateType.GPServiceAuthorizedByPortal, trafficFeedModel)
		{
			FeedPropsValueDescription = TMCLiveTrafficFeedManager.GetAuthorizationPortal(trafficFeedModel);
			_taskName = trafficFeedModel?.TaskName ?? string.Empty;
		}

		public string TaskName
		{
			get => _taskName;
			set => SetProperty(ref _taskName, value, nameof(TaskName));
		}

		/// <summary>
		/// Assigns the portal, its task and their status at once.
		/// </summary>
		internal void AssignPropertyGroup(string portalName, string taskName, string statusMessage, MessageType messageType)
		{
			FeedPropsValueDescription = portalName ?? string.Empty;
			TaskName = taskName ?? string.Empty;
			AssignStatus(statusMessage, messageType);
		}

		internal override void SynchronizeAssociatedModel()
		{
			if (TrafficFeedModel is not TrafficFeedGPService gpServiceModel)
				return;
			TMCLiveTrafficFeedManager.SetAuthorizationPortal(gpServiceModel, FeedPropsValueDescription as string ?? string.Empty);
			gpServiceModel.TaskName = TaskName ?? string.Empty;
		}
	}

	/// <summary>
	/// Live traffic fetched by a geoprocessing service that credentials authorize; the service is
	/// configured in its own dialog, so the page shows its URL and the last error.
	/// </summary>
	internal sealed class TrafficFeedGPServiceAuthorizedByCredentialsViewModel : TrafficFeedPropsViewModelBase
	{
		public TrafficFeedGPServiceAuthorizedByCredentialsViewModel(TrafficFeedGPService trafficFeedModel, string feedUrl, string errorMessage)
			: base(TrafficFeedUpdateType.GPServiceAuthorizedByCredentials, trafficFeedModel)
		{
			FeedPropsValueDescription = feedUrl ?? TMCLiveTrafficFeedManager.GetCredentialsUrl(trafficFeedModel) ?? string.Empty;
			if (!string.IsNullOrWhiteSpace(errorMessage))
				AssignStatus(errorMessage, MessageType.Error);
		}
	}

	/// <summary>
	/// A portal that can authorize the traffic feed's geoprocessing tasks.
	/// </summary>
	internal sealed class TrafficFeedGPServiceAuthorizationPortalViewModel : ViewModelBase
	{
		private string _taskName = string.Empty;
		private MessageType _coreStatusMessageType;

		public TrafficFeedGPServiceAuthorizationPortalViewModel(NDTrafficFeedGPServiceAuthorizationPortal authorizationPortalModel)
		{
			AuthorizationPortalModel = authorizationPortalModel;
			_coreStatusMessageType = authorizationPortalModel.ErrorCode != 0 ? MessageType.Error : MessageType.None;
		}

		public NDTrafficFeedGPServiceAuthorizationPortal AuthorizationPortalModel { get; }

		/// <summary>
		/// The portal is named by its URL, which is what the feed stores.
		/// </summary>
		public string Name => AuthorizationPortalModel.PortalUrl;

		public string TaskName
		{
			get => _taskName;
			set
			{
				if (SetProperty(ref _taskName, value, nameof(TaskName)))
					NotifyStatusChanged();
			}
		}

		/// <summary>
		/// The status of the portal itself (an error reading it, or one the page found).
		/// </summary>
		public MessageType CoreStatusMessageType
		{
			get => _coreStatusMessageType;
			set
			{
				if (SetProperty(ref _coreStatusMessageType, value, nameof(CoreStatusMessageType)))
					NotifyStatusChanged();
			}
		}

		public MessageType TaskNameStatusMessageType => QueryTaskNameStatus(TaskName).messageType;

		/// <summary>
		/// The portal's error comes first, then the task's.
		/// </summary>
		public MessageType StatusMessageType => CoreStatusMessageType != MessageType.None ? CoreStatusMessageType : TaskNameStatusMessageType;

		public string StatusMessage
		{
			get
			{
				if (CoreStatusMessageType != MessageType.None)
					return string.IsNullOrWhiteSpace(AuthorizationPortalModel.ErrorMessage) ? res.Live_TMC_Error_TrafficFeed_Generic : AuthorizationPortalModel.ErrorMessage;
				return QueryTaskNameStatus(TaskName).statusMessage;
			}
		}

		/// <summary>
		/// A task that the portal does not authorize is a warning.
		/// </summary>
		internal (string statusMessage, MessageType messageType) QueryTaskNameStatus(string taskName)
		{
			var authorizedTaskNames = AuthorizationPortalModel.AuthorizedTaskNames ?? Array.Empty<string>();
			if (!string.IsNullOrEmpty(taskName) && authorizedTaskNames.Contains(taskName, StringComparer.InvariantCultureIgnoreCase))
				return (string.Empty, MessageType.None);
			return (res.Live_TMC_Warning_TrafficFeed_Generic, MessageType.Warning);
		}

		/// <summary>
		/// Keeps the previous portal's task where this portal authorizes it too; else this portal's
		/// default task, else its first.
		/// </summary>
		internal string QueryDefaultNextTaskName(TrafficFeedGPServiceAuthorizationPortalViewModel previousAuthorizationPortal)
		{
			var authorizedTaskNames = AuthorizationPortalModel.AuthorizedTaskNames ?? Array.Empty<string>();
			var previousTaskName = previousAuthorizationPortal?.TaskName;
			if (!string.IsNullOrEmpty(previousTaskName) && authorizedTaskNames.Contains(previousTaskName, StringComparer.InvariantCultureIgnoreCase))
				return previousTaskName;
			if (!string.IsNullOrEmpty(AuthorizationPortalModel.DefaultTaskName))
				return AuthorizationPortalModel.DefaultTaskName;
			return authorizedTaskNames.FirstOrDefault() ?? string.Empty;
		}

		private void NotifyStatusChanged()
		{
			NotifyPropertyChanged(nameof(TaskNameStatusMessageType));
			NotifyPropertyChanged(nameof(StatusMessageType));
			NotifyPropertyChanged(nameof(StatusMessage));
		}

		public override string ToString() => Name;
	}
}
