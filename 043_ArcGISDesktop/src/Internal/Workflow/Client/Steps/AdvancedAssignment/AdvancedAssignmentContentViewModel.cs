/*
 * Backs a workflow step where the user picks who a job is assigned to. Only the user-defined
 * assignment method is supported; any other method makes the constructor throw. With a group id,
 * the group name comes from ConfigurationManager for the prompt, and the group's members are
 * fetched from the portal on a task that the constructor starts but does not await. UsersInGroup
 * therefore starts out null and is filled later through its notifying setter. Without a group id,
 * every configured user is listed, sorted by full name, and SelectedUser holds the choice.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Client.Views;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Steps;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps.AdvancedAssignment
{
    class AdvancedAssignmentContentViewModel : StepViewModelBase
    {
        private ObservableCollection<UserDescription> usersInGroup;
        private UserDescription selectedUser;

        /// <summary>
        /// Used only to show error notifications from the constructor and its background lookup.
        /// </summary>
        private IProjectHelper projectHelper = new ProjectHelper();

        public AdvancedAssignmentContentViewModel(string jobId,
            string userPrompt, string helpText, string helpLink, bool canComment, bool commentRequired,
            AssignmentMethod assignmentMethod,
            UserDefinedAssignmentOptions userDefinedAssignmentOptions) :
            base(jobId, userPrompt, helpText, helpLink, canComment, commentRequired)
        {
            AssignmentMethod = assignmentMethod;

            if (AssignmentMethod == AssignmentMethod.UserDefined)
            {
                if (!string.IsNullOrEmpty(userDefinedAssignmentOptions.GroupId))
                {
                    try
                    {
                        var groups = WorkflowClientModule.ConfigurationManager.GetGroups();
                        // Any failure in reading the groups or finding this id goes to the outer
                        // catch, which leaves AbleToFindGroup false.
                        AssignUserFromGroupMessage = string.Format(Properties.Resources.SelectUserFromGroupMessage, groups[userDefinedAssignmentOptions.GroupId].Name);
                        // Set before the member fetch starts, so it stays true even if that fetch
                        // later fails.
                        AbleToFindGroup = true;
                        // Not awaited: the constructor returns at once, and exceptions from the
                        // fetch are handled only by the inner catch.
                        WorkflowBackgroundTask.Run(async () =>
                        {
                            try
                            {
                                UsersInGroup = await GetUsersFromGroup(userDefinedAssignmentOptions.GroupId);
                            }
                            catch (Exception ex)
                            {
                                // There may have been problems getting users.
                                Logger.Log(() => "Failed to get users from group: " + ex.ToString(), Logger.Severity.Error, ".ctor");
                                projectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.UnableToGetUsersInGroup, "GenericErrorStop32");
                                // The message contains the group id, not the group name.
                                UnableToGetGroupError = string.Format(Properties.Resources.GroupAssignmentError, userDefinedAssignmentOptions.GroupId);
                            }
                        });
                    }
                    catch (Exception e)
                    {
                        // There may have been problems getting users.
                        Logger.Log(() => "Failed to get users from group: " + e.ToString(), Logger.Severity.Error, ".ctor");
                        projectHelper.ShowNotification(Properties.Resources.Error, Properties.Resources.UnableToGetUsersInGroup, "GenericErrorStop32");
                        AbleToFindGroup = false;
                        UnableToGetGroupError = string.Format(Properties.Resources.GroupAssignmentError, userDefinedAssignmentOptions.GroupId);
                    }
                }
                else
                {
                    // Lists all configured users ordered by full name, copying only the username
                    // and full name.
                    UsersInGroup = new ObservableCollection<UserDescription>(WorkflowClientModule.ConfigurationManager.GetUsers().ToList().OrderBy(u => u.Value.FullName).Select(u => new UserDescription { Username = u.Value.Username, FullName = u.Value.FullName }));
                    // An empty user list falls back to a single entry for the current user, so the
                    // list is never empty on this path.
                    if (UsersInGroup.Count == 0)
                    {
                        // There's a problem here; add the current user.
                        var user = WorkflowClientModule.ConfigurationManager.GetCurrentUser();
                        UsersInGroup.Add(new UserDescription { Username = user.Username, FullName = user.FullName });
                    }
                    AssignUserFromGroupMessage = Properties.Resources.SelectUserMessage;
                    AbleToFindGroup = true;
                }
            }
            else
            {
                // Every method other than UserDefined is rejected before any property is set.
                throw new NotSupportedException();
            }
        }

        private async Task<ObservableCollection<UserDescription>> GetUsersFromGroup(string groupId)
        {
            // Each portal tuple holds the username in Item1 and the full name in Item2. The list
            // is sorted by full name, so ("u2","Ann") comes before ("u1","Bob").
            return new ObservableCollection<UserDescription>((await WorkflowClientModule.PortalManager.GetUsersInGroup(WorkflowClientModule.GetPortalUrl(), groupId))
                .ToList().OrderBy(u => u.Item2)
                .Select(u => new UserDescription { Username = u.Item1, FullName = u.Item2 }));
        }

        public AssignmentMethod AssignmentMethod { get; internal set; }

        /// <summary>
        /// Get-only, so it can be set only in the constructor.
        /// </summary>
        public bool AbleToFindGroup { get; }

        public string UnableToGetGroupError
        {
            get;
            set;
        }

        public string AssignUserFromGroupMessage { get; }

        public ObservableCollection<UserDescription> UsersInGroup
        {
            get
            {
                return this.usersInGroup;
            }
            set
            {
                // Raises a change notification, which is how the list fetched after construction
                // reaches the view.
                this.SetProperty(ref this.usersInGroup, value, () => UsersInGroup);
            }
        }

        public UserDescription SelectedUser {
            get
            {
                return this.selectedUser;
            }
            set
            {
                this.SetProperty(ref this.selectedUser, value, () => SelectedUser);
            }
        }
    }
}
