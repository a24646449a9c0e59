/*
 * Loads and caches, for one workflow path, the current user, all users and groups, and the users
 * and groups the current user may assign jobs to. InitializeAsync funnels concurrent callers into
 * one shared task. InternalInitializeAsync fetches the current user first, then the user and group
 * lists, sets the individual data workspace state and subscribes to configuration manager change
 * events. Those event handlers rebuild the lists synchronously and raise UsersAndGroupsUpdated.
 * The assignable sets are derived from CurrentUser, Users and Groups, so they are always rebuilt
 * after those are loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using System.Collections.ObjectModel;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;


namespace ArcGIS.Desktop.Workflow
{
	internal class WorkflowConfiguration
	{
		/// <summary>
		/// Guards reads and writes of initializationTask so that only one initialization task is
		/// started at a time.
		/// </summary>
		object initLockObj = new object();

		public UserDetails CurrentUser { get; private set; }
		public IReadOnlyList<GroupInfo> Groups { get; private set; }
		public IReadOnlyDictionary<string, UserInfo> Users { get; private set; }
		public IReadOnlyDictionary<string, GroupInfo> AssignableGroups { get; private set; }
		public IReadOnlyDictionary<string, UserInfo> AssignableUsers { get; private set; }

		/// <summary>
		/// The accessors forward to a private delegate that starts as a no-op, so raising the event
		/// needs no null check.
		/// </summary>
		internal event EventHandler<System.EventArgs> UsersAndGroupsUpdated
		{
			add { usersAndGroupsUpdated += value; }
			remove { usersAndGroupsUpdated -= value; }
		}
		/// <summary>
		/// An exception from a subscriber is logged instead of propagated; any handlers after the
		/// throwing one in the invocation list are not called.
		/// </summary>
		internal void OnUsersAndGroupsUpdated(object sender, System.EventArgs e)
		{
			try
			{
				usersAndGroupsUpdated(sender, e);
			}
			catch (Exception ex)
			{
				Internal.Workflow.Models.SupportClasses.Logger.Log(() =>
				{
					return string.Format("Unable to refresh users and groups: {0}", ex.Message);
				}, Logger.Priority.HIGH);
			}
		}

		private EventHandler<System.EventArgs> usersAndGroupsUpdated = (a, b) => { };

		Task initializationTask = null;
		string initializedPath = null;
		/// <summary>
		/// Returns at once if this path is already initialized. Otherwise it awaits the running
		/// task, or starts one if none is running. A caller that arrives during a run awaits that
		/// same task, whatever path it was started for. For example, two overlapping calls for "A"
		/// share one fetch, and both then record "A". The finally block clears the task even when
		/// it faults, so the next call can start a fresh run.
		/// </summary>
		internal async Task InitializeAsync(string path)
		{
			try
			{
				Task task;
				lock (initLockObj)
				{
					if (initializedPath == path) return;
					task = initializationTask;
					if (task == null)
					{
						// Server paths run the initialization directly; any other path is run
						// through QueuedTask.Run.
						if (WorkflowModule.IsServerPath(path))
							initializationTask = InternalInitializeAsync(path);
						else
							initializationTask = QueuedTask.Run(() => { return InternalInitializeAsync(path); });
						task = initializationTask;
					}
				}

				await task;
				initializedPath = path;
			}
			finally
			{
				lock (initLockObj)
				{
					initializationTask = null;
				}
			}
		}

		/// <summary>
		/// CurrentUser must be set before the user and group lists are built, because the privilege
		/// conditions and the assignable sets read it.
		/// </summary>
		private async Task InternalInitializeAsync(string path)
		{
			Internal.Workflow.Models.SupportClasses.Logger.Log(() => { return "InitializingConfiguration"; }, Logger.Priority.HIGH);

			var configManager = WorkflowModule.GetManager<ConfigurationManager>(path);

			CurrentUser = await configManager.GetUserAsync(null);
			await InitializeUsersAndGroupsAsync(path);

			// Check for individual Data Workspaces
			var dw = (await configManager.GetDataWorkspacesAsync(false)).FirstOrDefault(dw => dw.Value.Individual);
			// FirstOrDefault yields a default pair with a null Key when no workspace is marked
			// Individual, which deactivates the state.
			if (dw.Key != null)
				FrameworkApplication.State.Activate("esri_workflow_workflowIndividualDataWorkspaceState");
			else
				FrameworkApplication.State.Deactivate("esri_workflow_workflowIndividualDataWorkspaceState");

			// These handlers are added on every run of this method, and they rebuild from
			// WorkflowModule.Path rather than the path argument.
			configManager.UserCreated += (o, e) =>
			{
				InitializeUsersAndGroups(WorkflowModule.Path);
				OnUsersAndGroupsUpdated(this, new System.EventArgs());
			};

			configManager.UserUpdated += (o, e) =>
			{
				var user = e.User;
				// Reacts only when the updated user is the current user (names compared
				// case-insensitively) and arrives as a different object. The user is then replaced
				// and the lists are rebuilt, because privileges and groups may have changed.
				if (user != null && CurrentUser.UserName.Equals(user.UserName, StringComparison.InvariantCultureIgnoreCase))
				{
					if (!ReferenceEquals(CurrentUser, user))
					{
						CurrentUser = user;
						InitializeUsersAndGroups(WorkflowModule.Path);
						OnUsersAndGroupsUpdated(this, new System.EventArgs());
					}
				}
			};

			configManager.GroupsUpdated += (o, e) =>
			{
				InitializeUsersAndGroups(WorkflowModule.Path);
				OnUsersAndGroupsUpdated(this, new System.EventArgs());
			};

			Internal.Workflow.Models.SupportClasses.Logger.Log(() => { return "~InitializingConfiguration"; }, Logger.Priority.HIGH);
		}

		/// <summary>
		/// Synchronous twin of InitializeUsersAndGroupsAsync, used by the change event handlers.
		/// </summary>
		private void InitializeUsersAndGroups(string path)
		{
			// Put user privilege conditions in WorkflowState
			WorkflowState.SetUserPrivilegeConditions(CurrentUser);

			var configManager = WorkflowModule.GetManager<ConfigurationManager>(path);
			Groups = configManager.GetAllGroups(true);
			Users = configManager.GetAllUsersDict(true);
			AssignableGroups = GetAssignableGroups();
			AssignableUsers = GetAssignableUsers();
		}

		private async Task InitializeUsersAndGroupsAsync(string path)
		{
			// Put user privilege conditions in WorkflowState
			WorkflowState.SetUserPrivilegeConditions(CurrentUser);

			var configManager = WorkflowModule.GetManager<ConfigurationManager>(path);
			Groups = await configManager.GetAllGroupsAync(true);
			Users = await configManager.GetAllUsersDictAsync(true);
			AssignableGroups = GetAssignableGroups();
			AssignableUsers = GetAssignableUsers();
		}

		/// <summary>
		/// Checks each user against the current user's privileges in order: AssignAnyJob admits
		/// everyone, GroupJobAssign admits members of the current user's groups, and
		/// IndividualJobAssign admits only the current user. The name match for the last case is
		/// case-sensitive. For example, with only GroupJobAssign, a user who shares no group with
		/// the current user is left out.
		/// </summary>
		private IReadOnlyDictionary<string, UserInfo> GetAssignableUsers()
		{
			var assUsers = new Dictionary<string, UserInfo>(StringComparer.CurrentCultureIgnoreCase);

			foreach (var user in Users.Values)
			{
				if (CurrentUser.HasPrivilege("AssignAnyJob"))
				{
					// Add all users if current user's privilege is AssignAnyJob
					assUsers.Add(user.UserName, user);
				}
				else if (CurrentUser.HasPrivilege("GroupJobAssign") && IsUserInMyGroups(user.UserName))
				{
					// Add all the users in user's groups if privilege is GroupJobAssign
					assUsers.Add(user.UserName, user);
				}
				else if (CurrentUser.HasPrivilege("IndividualJobAssign") &&
						 user.UserName == CurrentUser.UserName)
				{
					// if current user's privilege is IndividualJobAssign, then just add ourself
					assUsers.Add(user.UserName, user);
				}
			}

			return new ReadOnlyDictionary<string, UserInfo>(assUsers);
		}

		/// <summary>
		/// With AssignAnyJob every group is included; otherwise only groups whose names appear in
		/// CurrentUser.Groups, matched ignoring case. When names repeat, the first group with that
		/// name is kept.
		/// </summary>
		private IReadOnlyDictionary<string, GroupInfo> GetAssignableGroups()
		{
			var assGroups = new Dictionary<string, GroupInfo>(StringComparer.CurrentCultureIgnoreCase);

			Dictionary<string, bool> currentUserGroupsDic = new Dictionary<string, bool>(StringComparer.CurrentCultureIgnoreCase);
			if (!CurrentUser.HasPrivilege("AssignAnyJob"))
				foreach (var g in CurrentUser.Groups) currentUserGroupsDic[g] = true;

			foreach (var grp in Groups)
			{
				// Avoid duplicates
				if (assGroups.TryGetValue(grp.Name, out var val))
					continue;

				if (CurrentUser.HasPrivilege("AssignAnyJob"))
					assGroups.Add(grp.Name, grp);
				else if (currentUserGroupsDic.TryGetValue(grp.Name, out var cval))
					assGroups.Add(grp.Name, grp);
			}

			return new ReadOnlyDictionary<string, GroupInfo>(assGroups);
		}

		/// <summary>
		/// Tries the cached Users first, then asks the server for the initialized path. It falls
		/// back to the username itself when the server knows no such user, and returns null if any
		/// step throws.
		/// </summary>
		internal async Task<string> GetUserFullNameAsync(string username)
		{
			try
			{
				if (Users.TryGetValue(username, out var user))
					return user.FullName;

				var userInfo = await WorkflowModule.GetManager<ConfigurationManager>(initializedPath).GetUserAsync(username);
				if (userInfo != null)
					return userInfo.FullName;

				// The user no longer exists
				return username;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Uses exact, case-sensitive comparisons of group names and user names. Scans every group
		/// for each of the current user's groups and stops at the first match.
		/// </summary>
		public bool IsUserInMyGroups(string usernameToFind)
		{
			foreach (string groupName in CurrentUser.Groups)
			{
				foreach (var item in Groups)
				{
					if (groupName == item.Name)
					{
						foreach (string user in item.Users)
						{
							if (usernameToFind == user)
							{
								return true;
							}
						}
					}

				}

			}

			return false;
		}
	}
}
