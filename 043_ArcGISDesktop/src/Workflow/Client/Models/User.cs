/*
 * Extends a user description with group names, a set of privilege names and constants for those
 * names. Privileges are held in a hash set. Setting them drops duplicates and treats null as
 * empty, and reading them returns a fresh array. HasPrivilege tests membership by exact,
 * case-sensitive string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    class User : UserDescription
    {
        /// <summary>
        /// These values are compared exactly against the names stored in Privileges, so spelling
        /// and case must match.
        /// </summary>
        internal const string PRIV_ADMIN_BASIC = "adminBasic";
        internal const string PRIV_ADMIN_ADVANCED = "adminAdvanced";
        internal const string PRIV_JOB_ASSIGN_ANY = "jobAssignAny";
        internal const string PRIV_JOB_ASSIGN_GROUP = "jobAssignGroup";
        internal const string PRIV_JOB_ASSIGN_INDIVIDUAL = "jobAssignIndividual";
        internal const string PRIV_JOB_CREATE = "jobCreate";
        internal const string PRIV_JOB_FORCE_STOP = "jobForceStop";
        internal const string PRIV_VIEW_CREATE_PANEL = "viewCreatePanel";
        internal const string PRIV_VIEW_DETAILS_PANEL_PROPERTIES = "viewDetailsPanelProperties";
        internal const string PRIV_VIEW_DETAILS_PANEL_COMMENTS = "viewDetailsPanelComments";
        internal const string PRIV_VIEW_DETAILS_PANEL_ATTACHMENTS = "viewDetailsPanelAttachments";
        internal const string PRIV_VIEW_DETAILS_PANEL_DIAGRAM = "viewDetailsPanelDiagram";
        internal const string PRIV_VIEW_DETAILS_PANEL_NOTES = "viewDetailsPanelNotes";
        internal const string PRIV_VIEW_DETAILS_PANEL_LOCATION = "viewDetailsPanelLocation";
        internal const string PRIV_JOB_UPDATE_NOTES = "jobUpdateNotes";
        internal const string PRIV_JOB_UPDATE_DATE = "jobUpdateDate";
        internal const string PRIV_JOB_UPDATE_DESCRIPTION = "jobUpdateDescription";
        internal const string PRIV_JOB_UPDATE_NAME = "jobUpdateName";
        internal const string PRIV_JOB_UPDATE_OWNER = "jobUpdateOwner";
        internal const string PRIV_JOB_UPDATE_PARENTJOB = "jobUpdateParentJob";
        internal const string PRIV_JOB_UPDATE_PRIORITY = "jobUpdatePriority";
        internal const string PRIV_JOB_UPDATE_STATUS = "jobUpdateStatus";
        internal const string PRIV_JOB_UPDATE_EXTENDED_PROPERTIES = "jobUpdateExtendedProperties";
        internal const string PRIV_JOB_UPDATE_ATTACHMENTS = "jobUpdateAttachments";
        internal const string PRIV_WORKFLOW_SET_STEP_CURRENT = "workflowSetStepCurrent";

        public string[] Groups { get; internal set; }
        /// <summary>
        /// Each read copies the set into a new array, so editing that array leaves the user's
        /// privileges unchanged, and its order need not match the order that was set.
        /// </summary>
        public string[] Privileges { get { return privileges.ToArray(); } internal set { privileges = (value != null) ? new HashSet<string>(value) : new HashSet<string>(); } }

        public bool HasPrivilege(string privilegeName)
        {
            // Returns false for any name not present, for example jobCreate after Privileges was
            // set to null.
            return privileges?.Contains(privilegeName) ?? false;
        }

        /// <summary>
        /// Starts empty, so a user whose privileges were never set has none.
        /// </summary>
        private ISet<string> privileges = new HashSet<string>();
    }
}
