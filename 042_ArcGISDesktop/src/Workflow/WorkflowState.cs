/*
 * Tracks which framework states were activated from a user's privileges so they can be turned off
 * again. SetUserPrivilegeConditions first deactivates every recorded state. It then activates an
 * administrator state, one state per privilege, and two enabled states derived from privilege
 * states, recording each in one shared list.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow
{
    internal static class WorkflowState
    {
        #region Private Members

        /// <summary>
        /// Every state activated here is recorded, so ClearAllStates can deactivate those states
        /// later; the list persists across calls.
        /// </summary>
        private static List<string> stateStrings = new List<string>();

        #endregion Private Members

        #region Internal Members

        internal static void ClearAllStates()
        {
            foreach (string state in stateStrings)
                FrameworkApplication.State.Deactivate(state);

            stateStrings.Clear();
        }

        internal static void SetUserPrivilegeConditions(UserDetails currentUser)
        {
            // Clearing first keeps a previous user's states from lingering.
            ClearAllStates();

            if (currentUser.IsAdministrator)
            {
                stateStrings.Add("esri_workflow_workflowAdministratorUserPrivilegeState");
                FrameworkApplication.State.Activate("esri_workflow_workflowAdministratorUserPrivilegeState");
            }

            IReadOnlyList<string> privileges = currentUser.Privileges;
            if (privileges == null)
                return;

            foreach (string privilege in privileges)
            {
                // For example, a privilege named CloseJob yields
                // esri_workflow_workflowCloseJobUserPrivilegeState.
                string stateString = string.Format("esri_workflow_workflow{0}UserPrivilegeState", privilege);
                stateStrings.Add(stateString);
                FrameworkApplication.State.Activate(stateString);
            }

            // This relies on the privilege loop above having already activated that state.
            if (FrameworkApplication.State.Contains("esri_workflow_workflowCloseJobUserPrivilegeState"))
            {
                stateStrings.Add("esri_workflow_CloseJobEnabledState");
                FrameworkApplication.State.Activate("esri_workflow_CloseJobEnabledState");
            }

            if (FrameworkApplication.State.Contains("esri_workflow_workflowCanReopenClosedJobsUserPrivilegeState"))
            {
                stateStrings.Add("esri_workflow_ReopenJobEnabledState");
                FrameworkApplication.State.Activate("esri_workflow_ReopenJobEnabledState");
            }
        }



        #endregion Internal Members

    }
}
