/*
 * Caches one workflow connection's configuration, read through a configuration service that is
 * looked up by the manager's Path on first use. Most lists arrive by callback: a Get method clears
 * its collection and calls the service, and the service reports each item through the
 * IConfigurationSync methods, which refill the collection. A read flag then keeps that collection
 * until a caller passes refresh. Hold types, statuses and properties come back as return values
 * and are cached by a null check instead. Callers get new collections, not the caches, and after
 * Dispose any service access throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using IConfigurationService = ServiceContracts.IConfigurationService;
using IConfigurationSync = ServiceContracts.IConfigurationSync;

namespace ArcGIS.Desktop.Workflow.Models
{
	/// <summary>
	/// The configuration of one workflow connection: its users and groups, job types, priorities,
	/// activity and hold types, statuses, data workspaces and settings. Lists that the service reports
	/// back one item at a time (IConfigurationSync) are kept until a caller asks for a refresh.
	/// </summary>
	public sealed class ConfigurationManager : IInternalWorkflowManager, IDisposable, IConfigurationSync
	{
		/// <summary>
		/// Set by Dispose; from then on ConfigurationService throws ObjectDisposedException.
		/// </summary>
		bool disposed;
		/// <summary>
		/// Null until ConfigurationService first finds the service, and null again after Dispose.
		/// </summary>
		IConfigurationService configurationService;

		/// <summary>
		/// Filled only by the IConfigurationSync callbacks while the matching Get call awaits the
		/// service; a later report with the same id replaces the earlier one.
		/// </summary>
		readonly Dictionary<string, JobTypeDescription> jobTypes = new Dictionary<string, JobTypeDescription>();
		/// <summary>
		/// Appended to on each callback, so it must be cleared before each read or it would hold
		/// duplicates.
		/// </summary>
		readonly List<JobPriority> priorities = new List<JobPriority>();
		/// <summary>
		/// Keyed by the activity type's name, not its id, so two types with the same name keep only
		/// the one reported last.
		/// </summary>
		readonly Dictionary<string, ActivityType> activityTypes = new Dictionary<string, ActivityType>();
		readonly Dictionary<string, DataWorkspaceInfo> dataWorkspaces = new Dictionary<string, DataWorkspaceInfo>();
		readonly List<GroupInfo> groups = new List<GroupInfo>();
		/// <summary>
		/// Keys ignore case, so "Bob" and "bob" are one entry and the later report wins.
		/// </summary>
		readonly Dictionary<string, UserInfo> users = new Dictionary<string, UserInfo>(StringComparer.InvariantCultureIgnoreCase);
		/// <summary>
		/// Null means not read yet; the service returns these lists whole rather than by callback.
		/// </summary>
		List<JobHoldType> holdTypes;
		List<JobStatus> statuses;
		/// <summary>
		/// Read once per manager and never refreshed; a null reply is stored as an empty dictionary
		/// so it is not read again.
		/// </summary>
		Dictionary<string, string> configurationProperties;
		/// <summary>
		/// Each flag is set only after its service call returns, so if the call throws, the flag
		/// stays false, the collection stays cleared and the next call reads again.
		/// </summary>
		bool jobTypesRead, prioritiesRead, activityTypesRead, dataWorkspacesRead, groupsRead, usersRead;

		string IInternalWorkflowManager.Path { get; set; }
		string Path => (this as IInternalWorkflowManager).Path;

		internal ConfigurationManager()
		{
		}

		/// <summary>
		/// Unadvise errors are swallowed so the manager is still marked disposed; a second Dispose
		/// finds no service and does nothing.
		/// </summary>
		public void Dispose()
		{
			try
			{
				(configurationService as IDesktopServiceRegisterSync)?.Unadvise();
			}
			catch
			{
			}
			configurationService = null;
			disposed = true;
		}

		IConfigurationService ConfigurationService
		{
			get
			{
				if (disposed)
					throw new ObjectDisposedException(nameof(ConfigurationService));
				// Advise registers this manager for the IConfigurationSync callbacks that the Get
				// methods rely on to fill their collections.
				if (configurationService == null)
				{
					// Looked up by Path on first use; this manager takes the service's callbacks.
					configurationService = ServiceRegistry.Find<IConfigurationService>(Path);
					(configurationService as IDesktopServiceRegisterSync)?.Advise(this);
				}
				return configurationService;
			}
		}

		#region Events

		/// <summary>
		/// Starting from an empty delegate lets the events be raised without a null check when
		/// nothing subscribes.
		/// </summary>
		EventHandler<UserCreatedEventArgs> userCreated = delegate { };
		internal event EventHandler<UserCreatedEventArgs> UserCreated
		{
			add => userCreated += value;
			remove => userCreated -= value;
		}

		EventHandler<UserUpdatedEventArgs> userUpdated = delegate { };
		internal event EventHandler<UserUpdatedEventArgs> UserUpdated
		{
			add => userUpdated += value;
			remove => userUpdated -= value;
		}

		EventHandler<EventArgs> groupsUpdated = delegate { };
		internal event EventHandler<EventArgs> GroupsUpdated
		{
			add => groupsUpdated += value;
			remove => groupsUpdated -= value;
		}

		EventHandler<RepositoryNameUpdatedEventArgs> repositoryNameUpdated = delegate { };
		internal event EventHandler<RepositoryNameUpdatedEventArgs> RepositoryNameUpdated
		{
			add => repositoryNameUpdated += value;
			remove => repositoryNameUpdated -= value;
		}

		internal void OnRepositoryNameUpdated(object sender, string name) => repositoryNameUpdated(sender, new RepositoryNameUpdatedEventArgs(name));

		#endregion

		#region Users and groups

		/// <summary>
		/// A null user name reads the connection's own workflow user.
		/// </summary>
		internal Task<UserDetails> GetUserAsync(string username) =>
			ConfigurationService.GetUserDetails(username ?? WorkflowModule.GetWorkflowUsername(Path));

		internal async Task UpdateUserProfileAsync(UserDetails user)
		{
			await ConfigurationService.UpdateUserProfiles(user);
			// The event carries the user as re-read from the service after the update, not the
			// object that was passed in.
			userUpdated(this, new UserUpdatedEventArgs(await GetUserAsync(user.UserName)));
		}

		internal async Task<List<string>> UpdateUserGroupsAsync(string username, string[] addedGroups, string[] removedGroups)
		{
			List<string> result = await ConfigurationService.UpdateUserGroups(username, addedGroups, removedGroups);
			// Clears the groups flag so the next group read shows the new membership; both events
			// are raised only after the user is re-read.
			groupsRead = false;
			userUpdated(this, new UserUpdatedEventArgs(await GetUserAsync(username)));
			groupsUpdated(this, EventArgs.Empty);
			return result;
		}

		/// <summary>
		/// Blocks the caller until the read finishes; GetAwaiter().GetResult() rethrows the
		/// service's own exception rather than an AggregateException.
		/// </summary>
		internal IReadOnlyDictionary<string, UserInfo> GetAllUsersDict(bool refresh) =>
			GetAllUsersDictAsync(refresh).GetAwaiter().GetResult();

		internal async Task<IReadOnlyDictionary<string, UserInfo>> GetAllUsersDictAsync(bool refresh = false)
		{
			if (refresh || !usersRead)
			{
				// Cleared before the call because OnAddUser refills the dictionary during the
				// await.
				users.Clear();
				await ConfigurationService.GetAllUsers();
				usersRead = true;
			}
			return new Dictionary<string, UserInfo>(users, StringComparer.InvariantCultureIgnoreCase);
		}

		internal IReadOnlyList<GroupInfo> GetAllGroups(bool refresh) =>
			GetAllGroupsAync(refresh).GetAwaiter().GetResult();

		internal async Task<IReadOnlyList<GroupInfo>> GetAllGroupsAync(bool refresh = false)
		{
			if (refresh || !groupsRead)
			{
				// Without this Clear, OnAddGroup would append a second copy of every group.
				groups.Clear();
				await ConfigurationService.GetAllGroups();
				groupsRead = true;
			}
			return groups.ToList();
		}

		internal Task<bool> CanUserViewUIElementAsync(UserDetails user, string elementGUID) =>
			QueuedTask.Run(() => user != null && ConfigurationService.CanUserViewUIElement(user.UserName, elementGUID, null));

		#endregion

		#region Job types, priorities, activity and hold types, statuses

		internal async Task<IReadOnlyCollection<JobTypeDescription>> GetVisibleJobTypesAsync(bool refresh = false)
		{
			if (refresh || !jobTypesRead)
			{
				jobTypes.Clear();
				// Called directly rather than on QueuedTask, unlike the priority, activity type
				// and data workspace reads.
				await ConfigurationService.GetVisibleJobTypes();
				jobTypesRead = true;
			}
			return jobTypes.Values.ToList();
		}

		internal async Task<IReadOnlyList<JobPriority>> GetJobPrioritiesAsync(bool refresh = false)
		{
			if (refresh || !prioritiesRead)
			{
				priorities.Clear();
				await QueuedTask.Run(() => ConfigurationService.GetJobPriorities());
				prioritiesRead = true;
			}
			return priorities.ToList();
		}

		internal async Task<Dictionary<string, ActivityType>> GetActivityTypesAsync(bool refresh = false)
		{
			if (refresh || !activityTypesRead)
			{
				activityTypes.Clear();
				await QueuedTask.Run(() => ConfigurationService.GetActivityTypes());
				activityTypesRead = true;
			}
			return new Dictionary<string, ActivityType>(activityTypes);
		}

		internal async Task<List<JobHoldType>> GetJobHoldTypesAsync(bool refresh = false)
		{
			if (refresh || holdTypes == null)
				holdTypes = await ConfigurationService.GetHoldTypes();
			return holdTypes.ToList();
		}

		/// <summary>
		/// Refresh defaults to true here, so each lookup reads the hold types again; for example
		/// GetJobHoldType(3) calls the service every time and gives null when no type has ID 3.
		/// </summary>
		internal async Task<JobHoldType> GetJobHoldTypeAsync(int holdTypeID, bool refresh = true) =>
			(await GetJobHoldTypesAsync(refresh)).FirstOrDefault(t => t.ID == holdTypeID);

		internal JobHoldType GetJobHoldType(int holdTypeID, bool refresh = true) =>
			GetJobHoldTypeAsync(holdTypeID, refresh).GetAwaiter().GetResult();

		internal async Task<List<JobStatus>> GetJobStatusesAsync(bool refresh = false)
		{
			if (refresh || statuses == null)
				statuses = await ConfigurationService.GetJobStatueses();
			return statuses.ToList();
		}

		/// <summary>
		/// Uses the cached statuses (no refresh); gives null when no status has the ID.
		/// </summary>
		internal JobStatus GetJobStatus(int statusID) =>
			GetJobStatusesAsync().GetAwaiter().GetResult().FirstOrDefault(s => s.ID == statusID);

		#endregion

		#region Data workspaces

		internal async Task<IReadOnlyDictionary<string, DataWorkspaceInfo>> GetDataWorkspacesAsync(bool refresh = false)
		{
			if (refresh || !dataWorkspacesRead)
			{
				dataWorkspaces.Clear();
				await QueuedTask.Run(() => ConfigurationService.GetDataWorkspaces());
				dataWorkspacesRead = true;
			}
			return new Dictionary<string, DataWorkspaceInfo>(dataWorkspaces);
		}

		internal Task<IReadOnlyList<JobVersionInfo>> GetDataWorkspaceVersionsAsync(string dataWorkspaceID) =>
			ConfigurationService.GetDataWorkspaceVersions(dataWorkspaceID);

		/// <summary>
		/// The stored database user name and password of a data workspace for a workflow user; null
		/// when none is stored.
		/// </summary>
		internal Task<Tuple<string, SecureString>> GetDataWorkspaceLoginAsync(string dataWorkspaceID, string username) =>
			QueuedTask.Run(() =>
			{
				// Entry 0 is the database user name and entry 1 the password; a reply with fewer
				// than two entries gives null.
				string[] login = ConfigurationService.GetDataWorkspaceLogin(dataWorkspaceID, username);
				if (login == null || login.Length < 2)
					return null;
				SecureString password = new SecureString();
				// A null password entry gives an empty SecureString.
				foreach (char c in login[1] ?? "")
					password.AppendChar(c);
				password.MakeReadOnly();
				return new Tuple<string, SecureString>(login[0], password);
			});

		internal Task<bool> TestDataWorkspaceLoginAsync(string dataWorkspaceID, string dbUsername, SecureString password, bool encrypted) =>
			QueuedTask.Run(() => WithPassword(password, bstr => ConfigurationService.TestDataWorkspaceLogin(dataWorkspaceID, dbUsername, bstr, encrypted)));

		internal Task AddDataWorkspaceLoginAsync(string dataWorkspaceID, string workflowUsername, string dbUsername, SecureString password, bool update) =>
			QueuedTask.Run(() => WithPassword(password, bstr =>
			{
				ConfigurationService.AddDataWorkspaceLogin(dataWorkspaceID, workflowUsername, dbUsername, bstr, update);
				return true;
			}));

		/// <summary>
		/// Hands the password to the service as a BSTR, freed (zeroed) when the call returns.
		/// </summary>
		static T WithPassword<T>(SecureString password, Func<IntPtr, T> call)
		{
			// A null password reaches the service as IntPtr.Zero.
			IntPtr bstr = password == null ? IntPtr.Zero : Marshal.SecureStringToBSTR(password);
			try
			{
				return call(bstr);
			}
			finally
			{
				// Runs even when the call throws, so the unmanaged copy of the password is always
				// zeroed and freed.
				if (bstr != IntPtr.Zero)
					Marshal.ZeroFreeBSTR(bstr);
			}
		}

		#endregion

		#region Settings, maps and task assistant workflows

		internal async Task<string> GetConfigurationPropertyAsync(string name, string defaultValue)
		{
			if (configurationProperties == null)
				configurationProperties = await ConfigurationService.GetConfigurationProperties() ?? new Dictionary<string, string>();
			return configurationProperties.TryGetValue(name, out string value) ? value : defaultValue;
		}

		/// <summary>
		/// A yes/no setting: the stored text is TRUE/FALSE or 1/0; a setting that is not stored gives defaultValue.
		/// </summary>
		internal async Task<bool> GetConfigurationPropertyAsync(string name, bool defaultValue)
		{
			// The cast to string selects the string overload rather than calling this one again.
			string value = await GetConfigurationPropertyAsync(name, (string)null);
			if (string.IsNullOrEmpty(value))
				return defaultValue;
			// For example "1", "True" or "TRUE" give true; "0", "false" or "yes" give false; an
			// empty or missing value gives defaultValue.
			return value == "1" || value.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Stores a map in the repository under its name; a map of that name is replaced only when
		/// overwrite is true. The map belongs to no workflow project (0).
		/// </summary>
		internal Task StoreMapInDatabaseAsync(string alias, string mapPath, bool overwrite = false) =>
			QueuedTask.Run(() => ConfigurationService.StoreMapInDatabase(alias, mapPath, 0, overwrite));

		internal Task<bool> TaskAssistantWorkflowExistsAsync(string alias) =>
			QueuedTask.Run(() => ConfigurationService.TaskAssistantWorkflowExists(alias));

		internal Task AddTaskAssistantWorkflowAsync(string alias, string filePath) =>
			QueuedTask.Run(() => ConfigurationService.AddTaskAssistantWorkflow(alias, filePath));

		internal Task ReplaceTaskAssistantWorkflowAsync(string alias, string filePath) =>
			QueuedTask.Run(() => ConfigurationService.ReplaceTaskAssistantWorkflow(alias, filePath));

		#endregion

		#region IConfigurationSync

		void IConfigurationSync.OnAddJobType(string id, string name, string category, string description, bool autoExecuteOnCreate) =>
			jobTypes[id] = new JobTypeDescription(id, name, category, description, autoExecuteOnCreate);

		void IConfigurationSync.OnAddJobPriority(int priorityValue, string name, string description) =>
			priorities.Add(new JobPriority(priorityValue, name, description));

		void IConfigurationSync.OnAddActivityType(int id, string name, string description, string message) =>
			activityTypes[name] = new ActivityType(id, name, description, message);

		void IConfigurationSync.OnAddDataWorkspace(string id, string name, string version, bool individual, bool isFS) =>
			dataWorkspaces[id] = new DataWorkspaceInfo(id, name, version, individual, isFS);

		/// <summary>
		/// A group reported with no user list gets an empty list, so GroupInfo always has one.
		/// </summary>
		void IConfigurationSync.OnAddGroup(int id, string name, string description, string[] groupUsers) =>
			groups.Add(new GroupInfo(id, name, description, groupUsers?.ToList() ?? new List<string>()));

		void IConfigurationSync.OnAddUser(UserDetails user)
		{
			// Users reported without a name are dropped, as they would have no key.
			if (user?.UserName != null)
				users[user.UserName] = user;
		}

		#endregion
	}
}
