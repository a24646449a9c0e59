/*
 * Lets an administrator pick a workflow user and choose which groups that user belongs to, then
 * saves only the changes. Initialize fills the user list and the group check boxes from the
 * workflow configuration, checking the groups of the current user. Choosing a user runs
 * UserSelectionChangedCommand, which fetches that user's details and re-checks the boxes. Checking
 * a box sets IsDirty, and SaveAsync compares the checked groups with the user's stored groups,
 * sends the additions and removals, and resets any boxes the server did not change. The
 * configuration manager is cached, and when the connection changes the UserCreated handler is
 * moved to the new manager.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

using Logger = ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses.Logger;
using CheckBox = System.Windows.Controls.CheckBox;
using ArcGIS.Desktop.Workflow.Models.Exceptions;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Internal.Workflow.Configuration
{
	/// <summary>
	/// Editing is allowed only while CanUpdate is true, which needs the current user to be an
	/// administrator, and IsDirty tracks unsaved check box changes.
	/// </summary>
	class UserGroupsViewModel
		: PropertyChangedBase, IUserConfigurationViewModel
	{
		#region Constants

		/// <summary>
		/// Icon name passed with every notification raised from this view model.
		/// </summary>
		private const string GROUP_ICON = "Group_B_32";

		#endregion Constants

		#region Data Members

		/// <summary>
		/// User returned by WorkflowModule.GetUser, or the one given to SetUser; its
		/// IsAdministrator flag decides CanUpdate and its groups set the first check states.
		/// </summary>
		private UserDetails currentUser;
		/// <summary>
		/// Details fetched for the selected user; null when nothing is selected or the fetch
		/// failed, and SaveAsync reuses them when the user names match.
		/// </summary>
		private UserDetails selectedUserDetails;
		private bool canUpdate;
		private string title;
		private string prompt;
		private AssignmentComboBoxItem selectedUser;
		private ObservableCollection<AssignmentComboBoxItem> userList = new ObservableCollection<AssignmentComboBoxItem>();
		private ObservableCollection<GroupCheckBox> groupList = new ObservableCollection<GroupCheckBox>();
		private ConfigurationManager configManager;
		private bool isDirty;

		#endregion Data Members

		#region Properties

		public bool CanUpdate
		{
			get { return this.canUpdate; }
			set { this.SetProperty(ref this.canUpdate, value, () => this.CanUpdate); }
		}

		public string Title
		{
			get { return this.title; }
			set { this.SetProperty(ref this.title, value, () => this.Title); }
		}

		/// <summary>
		/// Message which appears at the top of the view
		/// </summary>
		public string Prompt
		{
			get { return this.prompt; }
			set { this.SetProperty(ref this.prompt, value, () => this.Prompt); }
		}

		public AssignmentComboBoxItem SelectedUser
		{
			get { return this.selectedUser; }
			set
			{
				this.SetProperty(ref this.selectedUser, value, () => this.SelectedUser);
			}
		}

		public ObservableCollection<AssignmentComboBoxItem> UserList
		{
			get { return this.userList; }
			set { this.SetProperty(ref this.userList, value, () => this.UserList); }
		}

		public ObservableCollection<GroupCheckBox> GroupList
		{
			get { return this.groupList; }
			set { this.SetProperty(ref this.groupList, value, () => this.GroupList); }
		}

		public RelayCommand UserSelectionChangedCommand { get; set; }

		public RelayCommand GroupSelectionChangedCommand { get; set; }

		/// <summary>
		/// Fetched on first use and kept; the connection change handler sets the field to null so
		/// the next access gets the manager for the new connection.
		/// </summary>
		private ConfigurationManager ConfigurationManager
		{
			get
			{
				if (this.configManager == null)
				{
					this.configManager = WorkflowModule.GetManager<ConfigurationManager>(WorkflowModule.Path);
				}

				return this.configManager;
			}
		}

		#endregion Properties

		public UserGroupsViewModel()
		{
			this.title = Internal.Workflow.Properties.Resources.Groups;

			Initialize();

			// On success the boxes mirror the fetched user's groups; on a failed fetch or no
			// selection every box is unchecked and editing is turned off.
			UserSelectionChangedCommand = new RelayCommand(async () =>
			{
				try
				{
					this.selectedUserDetails = this.SelectedUser == null ? null : await ConfigurationManager.GetUserAsync(this.SelectedUser.AssignedTo);
				}
				catch (Exception ex)
				{
					this.selectedUserDetails = null;
					Logger.Log(() => String.Format("Unable to retrieve user {0} : {1}", this.SelectedUser?.AssignedTo, ex.Message));
				}

				if (this.selectedUserDetails != null)
				{
					UpdateGroupSelection(this.selectedUserDetails.Groups.ToList());

					CanUpdate = this.currentUser != null && this.currentUser.IsAdministrator;
				}
				else
				{
					CanUpdate = false;
					UpdateGroupSelection();
				}
			});

			GroupSelectionChangedCommand = new RelayCommand(() => { this.IsDirty = true; });

			ConfigurationManager.UserCreated += OnUserCreated;

			// Order matters: the handler is removed from the cached manager before the field is
			// cleared, then reading the property fetches the new manager and subscribes to it, so
			// the old manager no longer adds users to this list.
			WorkflowModule.Current.ConnectionChanged += (s, e) =>
			{
				ConfigurationManager.UserCreated -= OnUserCreated;

				configManager = null;

				ConfigurationManager.UserCreated += OnUserCreated;
			};
		}

		/// <summary>
		/// Detaches OnUserCreated from whichever manager the property returns.
		/// </summary>
		~UserGroupsViewModel()
		{
			ConfigurationManager.UserCreated -= OnUserCreated;
		}

		/// <summary>
		/// Reloads the whole view; if either the configuration or the current user is missing, both
		/// lists end up empty, editing is off and the prompt tells which one failed.
		/// </summary>
		private void Initialize()
		{
			var config = WorkflowModule.GetWorkflowConfiguration(WorkflowModule.Path);

			this.currentUser = WorkflowModule.GetUser(WorkflowModule.Path);

			List<AssignmentComboBoxItem> users = new List<AssignmentComboBoxItem>();

			List<GroupCheckBox> groups = new List<GroupCheckBox>();

			string currentSelectedUser = null;

			if (config != null && currentUser != null)
			{
				currentSelectedUser = currentUser.UserName;

				foreach (UserInfo user in config.Users.Values.OrderBy(i => i.FullName))
				{
					var assignment = new AssignmentComboBoxItem(user.FullName, ArcGIS.Desktop.Workflow.Models.JobModels.JobAssignmentType.AssignedToUser, user.UserName);

					users.Add(assignment);
				}

				foreach (GroupInfo group in config.Groups)
				{
					GroupCheckBox checkBox = new GroupCheckBox(group);

					// The starting checks show the current user's membership, not the selected
					// user's, until the selection command runs.
					if (group.Users.Contains(this.currentUser.UserName))
					{
						checkBox.IsChecked = true;
					}
					else
					{
						checkBox.IsChecked = false;
					}

					groups.Add(checkBox);
				}

				CanUpdate = currentUser.IsAdministrator;

				Prompt = Internal.Workflow.Properties.Resources.SelectUserToAddToGroups;
			}
			else
			{
				CanUpdate = false;

				if (currentUser == null)
				{
					Prompt = Internal.Workflow.Properties.Resources.NoCurrentUser;
				}
				else
				{
					Prompt = Internal.Workflow.Properties.Resources.ErrorInitializingConfiguration;
				}
			}

			UserList.Clear();

			// Assigning a new collection raises a property change, so bound controls switch to the
			// new list.
			UserList = new ObservableCollection<AssignmentComboBoxItem>(users);

			if (currentSelectedUser != null)
			{
				// Matching ignores case, so a user name "Editor" selects the item assigned to
				// "editor"; with no match the selection is null.
				SelectedUser = UserList
					.Where(i => currentSelectedUser.Equals(i.AssignedTo, StringComparison.InvariantCultureIgnoreCase))
					.FirstOrDefault();
			}
			else
			{
				SelectedUser = null;
			}

			GroupList.Clear();

			GroupList = new ObservableCollection<GroupCheckBox>(groups);

			this.IsDirty = false;
		}

		/// <summary>
		/// Null is treated as an empty list, which unchecks every box; group names are matched with
		/// List.Contains, so case must agree.
		/// </summary>
		private void UpdateGroupSelection(List<string> userGroups = null)
		{
			if (userGroups == null)
			{
				userGroups = new List<string>();
			}

			foreach (var group in this.groupList)
			{
				if (userGroups.Contains(group.GroupName))
				{
					group.IsChecked = true;
				}
				else
				{
					group.IsChecked = false;
				}
			}

			// The boxes now match stored membership, so there is nothing left to save.
			this.IsDirty = false;
		}

		#region Event Handlers

		/// <summary>
		/// The new user is appended to a copy of the list, sorted by display text and set as a
		/// fresh collection; the selection and check boxes are left as they are.
		/// </summary>
		private void OnUserCreated(object sender, UserCreatedEventArgs args)
		{
			var user = args.User;

			var assignment = new AssignmentComboBoxItem(user.FullName, ArcGIS.Desktop.Workflow.Models.JobModels.JobAssignmentType.AssignedToUser, user.UserName);

			var users = new List<AssignmentComboBoxItem>(this.userList);

			users.Add(assignment);

			UserList = new ObservableCollection<AssignmentComboBoxItem>(users.OrderBy(i => i.Text));
		}

		#endregion Event Handlers

		#region IReloadableConfigurationViewModel Members

		/// <summary>
		/// The flag is not used; the view is always fully reloaded.
		/// </summary>
		public void Refresh(bool isPortalUserStore)
		{
			Initialize();
		}

		#endregion IReloadableConfigurationViewModel Members

		public bool IsDirty
		{
			get { return this.isDirty; }
			private set { this.SetProperty(ref this.isDirty, value, () => this.IsDirty); }
		}

		public void SetUser(UserDetails user)
		{
			// Compares references, so passing a different object for the same user still runs the
			// update below.
			if (this.currentUser == user)
			{
				return;
			}

			this.currentUser = user;

			// When the selected item is the current user, its display text takes the new full
			// name.
			if (this.SelectedUser != null && this.currentUser != null &&
				this.SelectedUser.AssignedTo.Equals(this.currentUser.UserName, StringComparison.InvariantCultureIgnoreCase))
			{
				// The display name might have changed
				this.SelectedUser.Text = this.currentUser.FullName;

				var currentUserGroups = this.currentUser.Groups;

				List<string> selectedGroups = new List<string>();

				foreach (GroupCheckBox group in this.GroupList)
				{
					if (group.IsChecked.HasValue)
					{
						if (group.IsChecked.Value)
						{
							selectedGroups.Add(group.GroupName);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns (success, refreshCurrentUser); with no pending changes it returns (true, false)
		/// and calls nothing.
		/// </summary>
		public async Task<Tuple<bool, bool>> SaveAsync()
		{
			bool success = true;

			bool refreshCurrentUser = false;

			if (this.isDirty)
			{
				// With no selection the current user's groups are saved.
				var username = (this.SelectedUser != null) ? this.SelectedUser.AssignedTo : this.currentUser.UserName;

				UserDetails userDetails = null;

				// Cached details are reused only for the same user name, ignoring case, so the
				// common path makes no extra fetch.
				if (this.selectedUserDetails != null && this.selectedUserDetails.UserName.Equals(username, StringComparison.InvariantCultureIgnoreCase))
				{
					userDetails = this.selectedUserDetails;
				}
				else if (this.currentUser != null && this.currentUser.UserName.Equals(username, StringComparison.InvariantCultureIgnoreCase))
				{
					userDetails = this.currentUser;
				}

				if (userDetails == null)
				{
					try
					{
						var user = await ConfigurationManager.GetUserAsync(username);

						userDetails = user;
					}
					catch (Exception ex)
					{
						success = false;

						Logger.Log(() => String.Format("Unable to update groups for {0} : {1}", username, ex.Message));

						string message = String.Format(Internal.Workflow.Properties.Resources.ErrorUpdatingGroups, username);

						if (ex is InvalidUserException)
						{
							message += ex.Message;
						}

						ShowNotification(message);
					}

					// A failed fetch has already logged and shown a notification, so nothing is
					// saved.
					if (userDetails == null)
					{
						return new Tuple<bool, bool>(false, false);
					}
				}

				var currentUserGroups = userDetails.Groups;

				var selectedGroups = new HashSet<string>();

				// An indeterminate box counts as unchecked.
				foreach (GroupCheckBox group in this.GroupList)
				{
					if (group.IsChecked.HasValue)
					{
						if (group.IsChecked.Value)
						{
							selectedGroups.Add(group.GroupName);
						}
					}
				}

				// Example: stored groups {A, B} and checked boxes {B, C} give remove {A} and add
				// {C}.
				var groupsToRemove = currentUserGroups.Except(selectedGroups);

				var groupsToAdd = selectedGroups.Except(currentUserGroups);

				List<string> groupsNotUpdated = new List<string>();

				// If this call throws, groupsNotUpdated stays empty, so no boxes are reset and
				// IsDirty stays true for another attempt.
				try
				{
					groupsNotUpdated = await userDetails.UpdateGroupsAsync(groupsToAdd.ToArray(), groupsToRemove.ToArray());

					// Tells the caller the current user's own groups changed and should be
					// reloaded.
					refreshCurrentUser = (currentUser != null && userDetails.UserName.Equals(currentUser.UserName, StringComparison.InvariantCultureIgnoreCase));

					this.IsDirty = false;
				}
				catch (Exception ex)
				{
					success = false;

					Logger.Log(() => String.Format("Unable to update groups for {0} : {1}", userDetails.UserName, ex.Message));

					string message = String.Format(Internal.Workflow.Properties.Resources.ErrorUpdatingGroups, userDetails.UserName);

					if (ex is InvalidUserException)
					{
						message += ex.Message;
					}

					ShowNotification(message);
				}

				// groupsNotUpdated names groups the server did not change; failed additions are
				// unchecked and failed removals rechecked, so adding C failing leaves C unchecked.
				if (groupsNotUpdated.Count() > 0)
				{
					success = false;

					var groupsNotAdded = groupsNotUpdated.Intersect(groupsToAdd);

					if (groupsNotAdded.Count() > 0)
					{
						foreach (var item in GroupList.Where(i => groupsNotAdded.Contains(i.GroupName)))
						{
							item.IsChecked = false;
						}

						string message = String.Format(Internal.Workflow.Properties.Resources.ErrorAddingUserToGroups,
							userDetails.UserName, String.Join(",", groupsNotAdded));

						ShowNotification(message);
					}

					var groupsNotRemoved = groupsNotUpdated.Intersect(groupsToRemove);

					if (groupsNotRemoved.Count() > 0)
					{
						foreach (var item in GroupList.Where(i => groupsNotRemoved.Contains(i.GroupName)))
						{
							item.IsChecked = true;
						}

						string message = String.Format(Internal.Workflow.Properties.Resources.ErrorRemovingingUserFromGroups,
							userDetails.UserName, String.Join(",", groupsNotRemoved));

						ShowNotification(message);
					}
				}
			}

			return new Tuple<bool, bool>(success, refreshCurrentUser);
		}

		/// <summary>
		/// Re-running the selection command fetches the user again and resets every box; with
		/// onHidden the selection is cleared first, so all boxes end unchecked and editing is off.
		/// </summary>
		public void Revert(bool onHidden = false)
		{
			if (onHidden)
			{
				this.SelectedUser = null;
			}

			this.UserSelectionChangedCommand.Execute(null);
		}

		#region Private Methods

		private void ShowNotification(string msg)
		{
			WorkflowModule.Current.ShowNotification(Internal.Workflow.Properties.Resources.UpdateUsersAndGroups, msg, GROUP_ICON);
		}

		#endregion Private Methods
	}

	/// <summary>
	/// Check box that carries the group name used to match it against a user's group names.
	/// </summary>
	class GroupCheckBox : CheckBox
	{
		private GroupInfo groupInfo;

		public string GroupName { get; set; }

		public GroupCheckBox(GroupInfo groupInfo)
		{
			this.groupInfo = groupInfo;

			this.GroupName = groupInfo.Name;
		}
	}
}
