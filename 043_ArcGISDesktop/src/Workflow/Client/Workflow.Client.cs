using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Client.Events;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using MindFusion.Licensing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;
using MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType;
using NotificationManager = ArcGIS.Desktop.Workflow.Client.Models.NotificationManager;
using PortalManager = ArcGIS.Desktop.Workflow.Client.Models.PortalManager;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Client.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Workflow.Client
{
	/// <summary>
	/// Entrypoint module to the Workflow Manager Client. Sets up the loose coupling between the DockPane, 
	/// the task items, the swagger service reference, and the underlying Pro (Internal) module. Also 
	/// manages the websocket for receiving update notifications when other clients make local
	/// changes
	/// </summary>
	public sealed class WorkflowClientModule : Module, IWorkflowClientModule
	{
		private static IWorkflowClientModule instance = null;

		#region IWorkflowClientModule h

		internal WorkflowClientModule()
		{
			if(FrameworkApplication.TestMode)
			{
				// tests don't call OnModuleSplashLoaded
				Initialize();
			}
		}

		//called by Framework when ArcGIS Pro finishes loading
		protected override bool Initialize()
		{
			if(!base.Initialize())
			{
				return false;
			}

			LicenseManager.AddLicense("YOUR_MINDFUSION_LICENSE_KEY");

			ServicePointManager.Expect100Continue = false;               // some older Apache servers have problems with HTTP/1.1 features like 100(Continue), so disable it

			SwaggerApiFactoryProvider = url => new SwaggerApiFactory(url);

			PortalHelperFactory = c => new WorkflowPortalHelper(c);

			WorkflowPaneFactory = () => FrameworkApplication.DockPaneManager.Find("esri_workflow_client_workflowPane") as WorkflowPaneViewModel;

			if(!FrameworkApplication.TestMode)
			{
				AGOLSignOnEvent.Subscribe(OnSignOn, false);
				ProjectSavingEvent.Subscribe(OnProjectSavingAsync, false);
				ProjectOpenedAsyncEvent.Subscribe(OnProjectOpenedAsync, false);
				ActivePaneChangedEvent.Subscribe(OnActivePaneChanged, false);

				OnlineItemOpenedEvent.Subscribe(async e => await OnOnlineItemOpened(e.ItemJSON), false);
			}


			instance = this;
			return true;
		}

		internal class OnlineItemWorkflowProperties
		{
			[JsonProperty(Required = Required.Always)]
			public string WorkflowPortalUrl { get; set; }

			[JsonProperty(Required = Required.Always)]
			public string ItemId { get; set; }

			[JsonProperty(Required = Required.Always)]
			public string JobId { get; set; }

			[JsonProperty(Required = Required.Always)]
			public string StepId { get; set; }
		}

		internal async Task OnOnlineItemOpened(string itemJSON)
		{
			if(projectOpenedFlag is OnlineProjectOpenType.Internal)
			{
				// we are currently saving  new project, ignore
				return;
			}
			projectOpenedFlag = OnlineProjectOpenType.External;
			JToken responseElement;
			OnlineItemWorkflowProperties props;
			try
			{
				Logger.Log(() => "Online item opened. Json = " + itemJSON, 5, nameof(OnOnlineItemOpened));
				var props_json = JObject.Parse(itemJSON);
				responseElement = props_json.SelectToken("$.proModuleProperties[?(@.id == 'workflow_client_module')].properties");
				if(responseElement == null)
				{
					return;
				}
				props = responseElement.ToObject<OnlineItemWorkflowProperties>();
				Logger.Log(() => "Job ID = " + props.JobId, 5, nameof(OnOnlineItemOpened));
			}
			catch(Exception ex)
			{
				Logger.Log(() => $"Failed to get Workflow properties from pitemx: {ex}", 5, nameof(OnOnlineItemOpened));
				return;
			}

			var portal = props.WorkflowPortalUrl;
			string serverUrl = null;
			try
			{
				serverUrl = await PortalManager.GetWorkflowServerUrl(portal);
			}
			catch(AGOLException ex)
			{
				Logger.Log(() => "Unable to determine Workflow server for Portal " + portal, 5, nameof(OnOnlineItemOpened));
				DialogHelper.ShowDialog(Resources.Error, Resources.ErrorConnecting + ex.Message, MessageType.OK);
				return;
			}
			catch(Exception ex)
			{
				Logger.Log(() => $"Unable to determine Workflow server for Portal {portal}: {ex}", 5, nameof(OnOnlineItemOpened));
				DialogHelper.ShowDialog(Resources.Error, Resources.ErrorConnecting + ex.Message, MessageType.OK);
				return;
			}
			var connInfo = new WorkflowConnectionInfo(serverUrl, portal, props.ItemId);
			try
			{
				// temporarily activate this connection for running the requested job
				await ActivateConnection(connInfo, setDirty:false);
			}
			catch(WorkflowManagerServerException ex)
			{
				Logger.Log(() => $"Unable to connect to {connInfo} specified in project package file: {ex.LocalizedMessage}", 5, nameof(OnOnlineItemOpened));
				DialogHelper.ShowDialog(Resources.Error, Resources.ErrorConnecting + ex.Message, MessageType.OK);
				return;
			}
			catch(Exception ex)
			{
				Logger.Log(() => $"Unable to connect to {connInfo} specified in project package file: {ex}", 5, nameof(OnOnlineItemOpened));
				DialogHelper.ShowDialog(Resources.Error, Resources.ErrorConnecting + ex.Message, MessageType.OK);
				return;
			}
			try
			{
				// launch the wf pane
				WorkflowPane.Activate(true);
			
				// wait til pane is ready
				await WorkflowPane.InitializationComplete;
			
				// ask for the job
				var query = $"job_id = '{props.JobId?.Replace("'", "''")}'";
				await WorkflowPane.RunQuery(query, true, props.JobId, props.StepId);
			}
			catch(Exception ex)
			{
				Logger.Log(() => $"Unable to activate pane and query for job {props.JobId} specified in project package file: {ex}", 5, nameof(OnOnlineItemOpened));
				projectHelper.ShowNotification(Resources.Error, Resources.UnableToRunJobPItemx, "GenericErrorStop32");
				// leave the connection up - user can retry in wf pane
			}
		}

		private void OnActivePaneChanged(PaneEventArgs e)
		{
			if(e.IncomingPane is IMapPane mapPane && mapPane.MapView?.Map != null)
			{
				if(mapLocker?.GetMapLockDescriptor(mapPane.MapView.Map.URI) is LocationMapLockDescriptor)
				{
					FrameworkApplication.State.Activate("esri_workflow_defineLocationState");
					return;
				}
			}
			FrameworkApplication.State.Deactivate("esri_workflow_defineLocationState");
		}

		protected override void Uninitialize()
		{
			if(!FrameworkApplication.TestMode)
			{
				AGOLSignOnEvent.Unsubscribe(OnSignOn);
				ProjectSavingEvent.Unsubscribe(OnProjectSavingAsync);
				ProjectOpenedAsyncEvent.Unsubscribe(OnProjectOpenedAsync);
				ActivePaneChangedEvent.Unsubscribe(OnActivePaneChanged);
			}
		}

		internal static T GetInternalModule<T>(string moduleId) where T: class
		{
			return FrameworkApplication.FindModule(moduleId) as T;
		}

		internal static IWorkflowClientModule This
		{
			private get { return instance; }
			set
			{
				// tests can overwrite this instance - otherwise it is set in Initialize()
				if(!Assembly.GetCallingAssembly().FullName.Contains("UnitTest"))
				{
					throw new InvalidOperationException("Can only set Workflow Module from unit tests");
				}
				instance = value;
			}
		}

		IWorkflowPortalHelper IWorkflowClientModule.PortalHelper => PortalHelper;

		internal IWorkflowPortalHelper PortalHelper { get; set; }
		internal Func<WorkflowConnectionInfo, IWorkflowPortalHelper> PortalHelperFactory { get; set; }

		ISwaggerApiFactory IWorkflowClientModule.SwaggerApiFactory => SwaggerApiFactory;

		internal ISwaggerApiFactory SwaggerApiFactory { get; set; }

		internal Func<string, ISwaggerApiFactory> SwaggerApiFactoryProvider { get; set; }

		IWebSocketHandler IWorkflowClientModule.MessageHandler => MessageHandler;

		internal IWebSocketHandler MessageHandler { get; set; } = new WebSocketHandler();

		internal Func<WorkflowPaneViewModel> WorkflowPaneFactory { get; set; }

		bool IWorkflowClientModule.IsConnectedInternal
		{
			get
			{
				return IsConnectedInternal;
			}
		}

		internal bool IsConnectedInternal
		{
			get
			{
				return ConnectionInfo != null;
			}
		}

		string IWorkflowClientModule.ItemIdInternal => ItemIdInternal;

		internal string ItemIdInternal
		{
			get
			{
				return ConnectionInfo?.ItemId;
			}
		}

		string IWorkflowClientModule.ServerUrlInternal
		{
			get
			{
				var url = ServerUrlInternal;
				if(url != null && !url.EndsWith("/")) url += "/";
				return url;
			}
		}

		internal string ServerUrlInternal
		{
			get
			{
				return ConnectionInfo?.ServerUrl;
			}
		}

		private string LastOpenedPortal { get; set; }

		string IWorkflowClientModule.LastOpenedPortal { get => LastOpenedPortal; set => LastOpenedPortal = value; }

		private string LastUserSignedOnUsername { get; set; }

		string IWorkflowClientModule.LastUserSignedOnUsername { get => LastUserSignedOnUsername; set => LastUserSignedOnUsername = value; }

		private int[] CurrentSchemaVersion { get; set; }

		int[] IWorkflowClientModule.CurrentSchemaVersion { get => CurrentSchemaVersion; set => CurrentSchemaVersion = value; }

		string IWorkflowClientModule.PortalUrl 
		{ 
			get
			{
				var url = PortalUrl;
				if(url != null && !url.EndsWith("/")) url += "/";
				return url;
			}
		}

		internal string PortalUrl
		{
			get
			{
				return ConnectionInfo?.PortalUrl;
			}
		}

		private OnlineProjectOpenType? projectOpenedFlag;
		OnlineProjectOpenType? IWorkflowClientModule.ProjectOpenedFromFlag { get=>projectOpenedFlag; set=>projectOpenedFlag=value; }


		internal WorkflowConnectionInfo ConnectionInfo { get; set; }

		#endregion IWorkflowClientModule

		//WEB SERVICES - THESE ARE USED BELOW IN THE STATIC API AND IN THE DOCKPANE VIEWMODEL
		#region IWorkflowClientModule Proxies

		private static readonly Action<string> lockerErrorHandler = msg => DialogHelper.ShowDialog(Resources.Running, msg, MessageType.Warning);

		ArcGIS.Desktop.Workflow.Client.Models.SupportClasses.IMapLocker IWorkflowClientModule.MapLocker => MapLocker;

		internal static IMapLocker MapLocker
		{
			get
			{
				if(mapLocker == null)
				{
					mapLocker = new MapLocker(lockerErrorHandler);
				}
				return mapLocker;
			}
			set{ mapLocker = value; }
		}
		private static IMapLocker mapLocker = null;

		internal static IProjectLocker ProjectLocker // singleton
		{
			get
			{
				if(projectLocker == null)
				{
					projectLocker = new ProjectLocker(lockerErrorHandler);
				}
				return projectLocker;
			}
			set{ projectLocker = value; }
		}
		private static IProjectLocker projectLocker = null;

		internal static IStepExecutor StepExecutor // singleton
		{
			get
			{
				if(stepExecutor == null)
				{
					stepExecutor = new StepExecutor();
				}
				return stepExecutor;
			}
			set { stepExecutor = value; }
		}
		private static IStepExecutor stepExecutor = null;

		internal readonly IProjectHelper projectHelper = new ProjectHelper();

		#endregion


		/// <summary>
		/// Indicates whether there is an active Workflow Manager connection
		/// </summary>
		public static bool IsConnected => This?.IsConnectedInternal ?? false;

		/// <summary>
		/// Returns the item ID for the active connection, or null if there is no active connection
		/// </summary>
		public static string ItemId => This?.ItemIdInternal;

		/// <summary>
		/// Returns the URL for the active connection, or null if there is no active connection
		/// </summary>
		public static string ServerUrl => This?.ServerUrlInternal;


		#region internal notifications api - Used By the Item Tasks

		/// <summary>
		/// The <see cref="INotificationManagerInternal" /> is an internal subscriber to
		/// registered notification events from the relevant Workflow Manager Server.
		/// <para>
		/// This object should only be used internally.
		/// </para>
		/// </summary>
		internal static INotificationManagerInternal NotificationManagerInternal
		{
			get 
			{
                if(notificationManager == null)
                {
                    notificationManager = new NotificationManager(This);
                    notificationManagers[notificationManager.SubscriberId] = new WeakReference<INotificationManagerInternal>(notificationManager);
                }
				return notificationManager;
			}
			set
            {
                notificationManager = value;
                notificationManagers[value.SubscriberId] = new WeakReference<INotificationManagerInternal>(value);
            }
                
		}

		/// <summary>
		/// Gets all the living <see cref="INotificationManagerInternal"/> weak references.
		/// XAML has no way to easily reference specific Notification Manager instances, so we have to use this.
		/// </summary>
		internal static IReadOnlyDictionary<string, WeakReference<INotificationManagerInternal>> NotificationManagers => 
			new System.Collections.ObjectModel.ReadOnlyDictionary<string, WeakReference<INotificationManagerInternal>>(notificationManagers);

		/// <summary>
		/// The <see cref="INotificationManagerInternal" /> is an internal subscriber to
		/// registered notification events from the relevant Workflow Manager Server.
		/// 
		/// This object should only be used internally.
		/// </summary>
		private static INotificationManagerInternal notificationManager = null;
		private static ConcurrentDictionary<string, WeakReference<INotificationManagerInternal>> notificationManagers = new ConcurrentDictionary<string, WeakReference<INotificationManagerInternal>>();

        /// <summary>
		/// The <see cref="IJobsManagerInternal" /> is an resource used to query for Jobs used internally.
		/// 
		/// This object should only be used internally.
		/// </summary>
		internal static IJobsManagerInternal JobsManagerInternal
		{
			get
			{
				if (jobsManager == null)
				{
					jobsManager = new JobsManager(This);
				}
				return jobsManager;
			}
			set
			{
				jobsManager = value;
			}
		}
		private static IJobsManagerInternal jobsManager = null;

		/// <summary>
		/// <see cref="IRoamingSettingsManager"/> Provides access to roaming user settings for the Workflow Client.
		/// </summary>
		internal static IRoamingSettingsManager RoamingSettingsManager
		{
			get
			{
				if(roamingSettingsManager == null)
				{
					roamingSettingsManager = new RoamingSettingsManager();
				}
				return roamingSettingsManager;
			}
			set
			{
				roamingSettingsManager = value;
			}
		}
		private static IRoamingSettingsManager roamingSettingsManager = null;

		#endregion

		#region Public Notification Manager API - EXTERNAL USERS

		/// <summary>
		/// The <see cref="INotificationManager"/> is an internal subscriber to
		/// registered notification events from the relevant Workflow Manager Server.
		/// </summary>
		public static INotificationManager NotificationManager
		{
			get
			{
                var notificationManager = new NotificationManager(This);
                notificationManagers[notificationManager.SubscriberId] = new WeakReference<INotificationManagerInternal>((INotificationManagerInternal)notificationManager);
                return notificationManager;
			}
		}

        /// <summary>
		/// The <see cref="IJobsManager"/> is an resource used to query for jobs.
		/// </summary>
		public static IJobsManager JobsManager => JobsManagerInternal;

		#endregion

		#region configuration API

		internal static IConfigurationManager ConfigurationManager // singleton
		{
			get
			{
				if(configurationManager == null)
				{
					configurationManager = new ConfigurationManager(This);
				}
				return configurationManager;
			}
			set { configurationManager = value; }
		}
		private static IConfigurationManager configurationManager = null;

		#endregion

		#region Portal and Server Manager API

		internal static IWorkflowPortalManager PortalManager // singleton
		{
			get
			{
				if(portalManager == null)
				{
					portalManager = new PortalManager();
				}
				return portalManager;
			}
			set { portalManager = value; }
		}
		private static IWorkflowPortalManager portalManager = null;

		#endregion

		#region member connecting - external users EXTERNAL USERS sole usage is for test framework

		internal static async Task ActivateConnection(WorkflowConnectionInfo connInfo, bool setDirty = true)
		{
			await This.ActivateConnection(connInfo, setDirty);
		}

		private readonly SemaphoreSlim activationLock = new SemaphoreSlim(1,1);

		private object connectingLock = new object();

		// number of places we ask the web socket to connect - if > 0 maintain connection; otherwise closed
		private int connectedEventCount = 0;

		internal static WorkflowPaneViewModel WorkflowPane => This.WorkflowPane;

		WorkflowPaneViewModel IWorkflowClientModule.WorkflowPane => WorkflowPaneFactory();

		/// <summary>
		/// Gets or Sets a flag from a wf item that got opened or ran. Will be used when processing a new project item
		/// </summary>
		internal static OnlineProjectOpenType? ProjectOpenenedFromFlag { get => This.ProjectOpenedFromFlag; set => This.ProjectOpenedFromFlag = value; }

		string IWorkflowClientModule.GetActivePortal()
		{
			return ArcGISPortalManager.Current.GetActivePortal()?.PortalUri?.ToString();
		}

		internal static string GetActivePortal()
		{
			return This.GetActivePortal();
		}

		internal static string GetLastOpenedPortal()
		{
			return This.LastOpenedPortal;
		}

		internal static void SetLastOpenedPortal(string portal)
		{
			This.LastOpenedPortal = portal;
		}

		internal static string GetLastUserSignedOnUsername()
		{
			return This.LastUserSignedOnUsername;
		}

		internal static int[] GetCurrentSchemaVersion()
		{
			return This.CurrentSchemaVersion;
		}

		internal static void SetLastUserSignedOnUsername(string currentUsername)
		{
			This.LastUserSignedOnUsername = currentUsername;
		}

		string IWorkflowClientModule.GetToken()
		{
			return PortalHelper.GetToken();
		}

		internal static string GetToken()
		{
			return This.GetToken();
		}

		internal static string GetPortalUrl()
		{
			return This.PortalUrl;
		}

		internal static Task<bool> TryReconnect()
		{
			return This.TryReconnect();
		}

		internal static Task<WorkflowConnectionInfo> GetProjectConnectionInfo(IInternalProject p = null)
		{
			return This.GetProjectConnectionInfo(p);
		}

		internal static Task SetProjectConnectionInfo(IInternalProject p, WorkflowConnectionInfo connInfo)
		{
			return This.SetProjectConnectionInfo(p, connInfo);
		}

		internal static void MessageSubscribed()
		{
			This.MessageSubscribed();
		}

		internal static void MessageUnsubscribed()
		{
			This.MessageUnsubscribed();
		}

		internal static void SetPortalAvailability(bool available)
		{
			This.SetPortalAvailability(available);
		}

		WorkflowConnectionInfo tempConnInfo;

		async Task<bool> IWorkflowClientModule.TryReconnect()
		{
			try
			{
				//After an error and being asked by end user to retry, take our conn info and recreate connection
				if(ConnectionInfo == null && tempConnInfo != null)
				{
					await ((IWorkflowClientModule)this).ActivateConnection(tempConnInfo, false);
				}
				else
				{
					await BackgroundTask.Run(() =>
					{
						var username = ConfigurationManager.GetCurrentUser().Username;
						ConfigurationManager.GetUser(username);
						MessageHandler.TryReconnectWebSocket();
					});
				}
				
				return true;
			}
			catch(Exception ex)
			{
				projectHelper.ShowNotification(Resources.Retry, Resources.UnableToReconnect, "GenericErrorStop32");
				Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), 3, nameof(TryReconnect));
				return false;
			}
		}

		void IWorkflowClientModule.MessageSubscribed()
		{
			lock(connectingLock)
			{
				if(connectedEventCount == 0)
				{
					if(ConnectionInfo == null || ConnectionInfo.ServerUrl == null)
					{
						Logger.Log(() => "Not connecting web socket as connection has not be set yet", 5, nameof(MessageSubscribed));
					}
					else
					{
						var path = ConnectionInfo.ServerUrl.TrimEnd('/');
						if(!String.IsNullOrEmpty(PortalHelper?.OrgId))
						{
							if(!MessageHandler.Open(path, PortalHelper?.OrgId, ConnectionInfo.ItemId, () => PortalHelper?.GetToken(), null))
							{
								Logger.Log(() => "Failed to connect to web socket", 3, nameof(MessageSubscribed));
							}
						}
						else
						{
							Logger.Log(() => "Failed to connect to websocket. Could not get the orgId", 5, nameof(MessageSubscribed));
						}
					}
				}
				connectedEventCount++;
			}
		}

		void IWorkflowClientModule.MessageUnsubscribed()
		{
			lock(connectingLock)
			{
				connectedEventCount--;
				if(connectedEventCount == 0)
				{
					MessageHandler.Close();
				}
			}
		}

		#endregion

		#region Connection Management

		async Task<WorkflowConnectionInfo> IWorkflowClientModule.GetProjectConnectionInfo(IInternalProject p)
		{
			if(p == null)
			{
				p = ArcGIS.Desktop.Core.Project.Current;
			}
			if(null == p)
			{
				return null;
			}
			Logger.Log(() => "Getting Workflow connection info from project", 5, nameof(GetProjectConnectionInfo));
			var settingsXml = await p.GetModuleSettingsAsync("workflow_client_module");
			if(settingsXml == null)
			{
				return null;
			}
			try
			{
				var element = XDocument.Parse(settingsXml).Element("PortalUrl");
				var url = element.Value;
				var serverUrl = element.Attribute("ServerUrl").Value;
				var itemId = element.Attribute("ItemId").Value;
				Logger.Log(() => "Project had saved connection info: " + settingsXml, 5, nameof(GetProjectConnectionInfo));
				return new WorkflowConnectionInfo(serverUrl, url, itemId);
			}
			catch(Exception ex)
			{
				Logger.Log(() => "Unable to read saved Workflow connection information: " + ex.Message, 4, nameof(GetProjectConnectionInfo));
				return null;
			}
		}

		Task IWorkflowClientModule.SetProjectConnectionInfo(IInternalProject p, WorkflowConnectionInfo connInfo)
		{
			var xml = new XDocument(new XElement("PortalUrl", connInfo.PortalUrl, new XAttribute("ServerUrl", connInfo.ServerUrl), new XAttribute("ItemId", connInfo.ItemId))).ToString(SaveOptions.DisableFormatting);
			Logger.Log(() => "Storing Workflow connection info into project: " + xml, 5, nameof(SetProjectConnectionInfo));
			return p.PutModuleSettingsAsync("workflow_client_module", xml);
		}

		async Task IWorkflowClientModule.ActivateConnection(WorkflowConnectionInfo connInfo, bool setDirty)
		{
			// to avoid conflics during login, we'll lock here
			await activationLock.WaitAsync();
			try
			{
				await ActivateInternal(connInfo, setDirty);
			}
			finally
			{
				activationLock.Release();
			}
		}

		private async Task ActivateInternal(WorkflowConnectionInfo connInfo, bool setDirty)
		{
			Logger.Log(() => "Activating connection to " + connInfo.PortalUrl + " item: " + connInfo.ItemId, 5, nameof(ActivateInternal));
			tempConnInfo = connInfo;
			var newPortalHelper = PortalHelperFactory(connInfo);

			if(!newPortalHelper.IsValidPortal())
			{
				Logger.Log(() => "Saved Workflow Portal " + connInfo.PortalUrl + " is not a valid portal.", 3, nameof(ActivateInternal));
				DialogHelper.ShowDialog(Resources.Error, String.Format(Resources.InvalidSavedPortal, connInfo.PortalUrl), MessageType.OK);
				return;
			}
			await newPortalHelper.Initialize();
			//Get the username AFTER you initialize.
			string username = null;
			await WorkflowBackgroundTask.Run(() =>
			{
				username = newPortalHelper.GetCurrentUsername();
			});

            if (this.IsConnectedInternal && ConnectionInfo == connInfo && (username == null || (username != LastUserSignedOnUsername) == false))
            {
                //If you're already connected, get out...
                Logger.Log(() => "Connection is the same as existing, no need to connect again", 5, nameof(ActivateInternal));
                return;
            }
            

			//Establish that we can successfully connect to the workflow manager server before proceeding
			ISwaggerApiFactory apiFactory = null;
			await WorkflowBackgroundTask.Run(() =>
			{
				Logger.Log(() => string.Format("Validating connection to server {0} associated with portal {1}", connInfo.ServerUrl, connInfo.PortalUrl), 5, nameof(ActivateInternal));
				var currentUsername = newPortalHelper.GetCurrentUsername();
				apiFactory = SwaggerApiFactoryProvider(connInfo.ServerUrl);
				var routesApi = apiFactory.GetApi<IRoutesApi>(u => new RoutesApi(u));
				routesApi.GetUser(currentUsername, newPortalHelper.OrgId, connInfo.ItemId, newPortalHelper.GetToken());

				var wfItem = routesApi.GetWorkflowItem(newPortalHelper.OrgId, connInfo.ItemId, newPortalHelper.GetToken());
				CurrentSchemaVersion = SchemaUtils.ParseItemVersion(wfItem.ItemVersion);
			});

			var allLatest25R2Version = SchemaUtils.Constants.Version25R2;
			Logger.Log(() => "Checking schema version for item " + connInfo.ItemId, 5, nameof(ActivateInternal));
			if(SchemaUtils.IsSchemaOutOfDate(CurrentSchemaVersion, allLatest25R2Version))
			{
				// skip the layer access checks for items older than the 25R2 schema
			}
			else
			{
				// check that we can access any layers referenced in the wf item
				var itemData = await PortalManager.GetWorkflowItemData(connInfo.PortalUrl, connInfo.ItemId);
				var itemIds = new List<string>() { itemData.WorkflowLocations.ItemId, itemData.ViewSchema.ItemId, itemData.WorkflowSchema.ItemId };
				var results = await Task.WhenAll(itemIds.Select(itemId =>
				{
					try
					{
						var task = PortalManager.GetPortalItemInfo(connInfo.PortalUrl, itemId);
						if(task == null)
						{
							Logger.Log(() => "Could not get portal item info for item ID: " + itemId, 5, nameof(ActivateInternal));
						}
						return task;
					}
					catch(Exception ex)
					{
						Logger.Log(() => "Received error while getting portal item info for item ID " + itemId + ": " + ex.Message, 5, nameof(ActivateInternal));
						return Task.FromResult((JToken)null);
					}
				}));
				// here results will be an array of type JToken where null indicates failed to get item
				if(results.Length != (itemIds.Count) || results.Any(r => r == null))
				{
					Logger.Log(() => "Unable to access all portal items for " + connInfo.ItemId + ": " + String.Join(", ", itemIds), 5, nameof(ActivateInternal));
					ConnectionInfo = null; // to ensure next time we do this check again
					throw new WorkflowLayerAccessException(Resources.UnableToAccessLayers);
				}

			}

			await WorkflowBackgroundTask.Run(() =>
			{
				//If currently connected, need to close websocket.  If not currently connected, 
				//  we'll let the OnProjectOpen or the portal availability handler take care of
				//  connecting the websocket.  We're using the MessageHandler.Open because if
				//  we're switching to a new server, we'll want to reopen a new websocket to 
				//  the new server.
				lock(connectingLock)
				{
					if(connectedEventCount > 0)
					{
						Logger.Log(() => $"Closing and reopening websocket connection to new server {connInfo}", 5, nameof(ActivateInternal));
						MessageHandler.Close();
						MessageHandler.Open( connInfo.ServerUrl.TrimEnd('/'), newPortalHelper.OrgId, connInfo.ItemId, ()=>newPortalHelper.GetToken(), null );
					}
				}
			});


			tempConnInfo = null;
			ConnectionInfo = connInfo;
			LastUserSignedOnUsername = username;
			PortalHelper = newPortalHelper;
			SwaggerApiFactory = apiFactory;

			try
			{
                Project.Current.SetDirty(setDirty);
            }
            catch (NullReferenceException)
            {
				Logger.Log(() => "No Project set as current", 5, nameof(ActivateInternal));
			}
			
			// tell the UI we are connected
			await OnConnectionChanged(new WorkflowConnectionChangedEventArgs() { IsSignedIn = true });
		}

		void IWorkflowClientModule.SetPortalAvailability(bool availability) //TESTING ONLY
		{
			//Raise Event
			OnPortalAvailabilityChanged(this, new PortalAvailabilityChangedEventArgs() { IsAvailable = availability });
		}

		internal Task OnConnectionChanged(WorkflowConnectionChangedEventArgs e)
		{
			return WorkflowConnectionChangedEvent.PublishAsync(e);
		}

		internal static event EventHandler<PortalAvailabilityChangedEventArgs> PortalAvailabilityChanged
		{
			add { This.PortalAvailabilityChanged += value; }
			remove { This.PortalAvailabilityChanged -= value; }
		}

		private EventHandler<PortalAvailabilityChangedEventArgs> portalAvailabilityChanged = (a,b)=> { };

		event EventHandler<PortalAvailabilityChangedEventArgs> IWorkflowClientModule.PortalAvailabilityChanged
		{
			add { portalAvailabilityChanged += value; }
			remove { portalAvailabilityChanged -= value; }
		}

		internal void OnPortalAvailabilityChanged(object sender, PortalAvailabilityChangedEventArgs e)
		{
			portalAvailabilityChanged(sender, e);
		}

		#endregion

		#region local sign in

		private async void OnSignOn(AGOLSignOnEventArgs e)
		{
			await UpdateLoginState(e.SignOn, e.PortalURL);
		}

		internal async Task UpdateLoginState(SignOn signOn, string URL)
		{
			if(URL == null || ConnectionInfo?.PortalUrl == null)
			{
				return;
			}
			var uri1 = new Uri(URL.Replace("https://", "http://"));    // WorkflowConnectionInfo always uses 'http...' even if site supports https
			var uri2 = new Uri(ConnectionInfo.PortalUrl.Replace("https://", "http://"));
			if(!uri1.AbsoluteUri.TrimEnd('/').Equals(uri2.AbsoluteUri.TrimEnd('/')))
			{
				return;
			}
			//Make sure we aren't signed on and in a different identity
			var isSignedIn = await signOn.GetIsSignedInAsync(URL, true);
			await OnConnectionChanged(new WorkflowConnectionChangedEventArgs() { IsSignedIn = isSignedIn });
		}

		/// <summary>
		/// Callback when project is saving. Write out the connection info
		/// </summary>
		/// <param name="args"></param>
		/// <returns></returns>
		private Task OnProjectSavingAsync(ProjectEventArgs args)
		{
			if(!IsConnectedInternal)
			{
				// don't overwrite in case they created and saved a project without going online
				return Task.CompletedTask;
			}
			return SetProjectConnectionInfo(args.Project, ConnectionInfo);
		}

		private Task OnProjectOpenedAsync(ProjectEventArgs arg)
		{
			return OnProjectOpenendInternal(arg.Project, arg.ProjectOpenMode != ProjectOpenMode.ExistingProject);
		}

		private async Task OnProjectOpenendInternal(ArcGIS.Desktop.Core.Project project, bool isNewProject)
		{
			string itemId = null;
			try
			{

				if(projectOpenedFlag is OnlineProjectOpenType.Internal)
				{
					// we are currently processing a wf item - ignore this event
					return;
				}

				var connInfo = await GetProjectConnectionInfo(project);
				if(connInfo != null)
				{
					LastOpenedPortal = connInfo.PortalUrl;
					itemId = connInfo.ItemId;
					await ActivateConnection(connInfo, setDirty: false);
				}
				else if(ConnectionInfo != null && !isNewProject)
				{
					// re-opening an existing project without connection - e.g. from a different client. drop our connection
					ConnectionInfo = null;
					PortalHelper = null;
					SwaggerApiFactory = null;
					await OnConnectionChanged(new WorkflowConnectionChangedEventArgs() { IsSignedIn = false });
				}
				else
				{
					// this is a new project. The user may have done a sign in (without wf) and have just created a new project
					if(await BackgroundTask.Run(() => ArcGISPortalManager.Current.GetActivePortal()?.IsSignedOn()) != true)
					{
						// No additional message. Just setting the pane to the WrongPortalSignedIn or SignedOut state
						WorkflowPane.HandleServerError(false);
					}
				}
			}
			catch(WorkflowManagerConnectionException ex)
			{
				Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), 3, nameof(OnProjectOpenendInternal));
				WorkflowPane.HandleServerError(true);
			}
			catch(SchemaUpgradeRequiredException ex)
			{
				if(itemId != null)
				{
					Logger.Log(() => String.Format("Workflow Item upgrade required for item {0}: {1}", itemId, ex.ToString()), 3, nameof(OnProjectOpenendInternal));
				}
				else
				{
					Logger.Log(() => String.Format("Workflow Item upgrade required: {0}", ex.ToString()), 3, nameof(OnProjectOpenendInternal));
				}
				WorkflowPane.HandleUpgradeError();
			}
			catch(WorkflowLayerAccessException)
			{
				WorkflowPane.HandleMissingPermissionsError();
			}
			catch(Exception ex)
			{
				Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(), 3, nameof(OnProjectOpenendInternal));
			}
		}

		#endregion
	}
}
