using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// The connected workflow item's configuration as the client reads it: its users and groups (all, and those work
    /// may be assigned to), the signed-in user, its job templates and lookup tables, and whether the item answers.
    /// Dictionaries are keyed by username, group id and job template id.
    /// </summary>
    internal interface IConfigurationManager
    {
        IReadOnlyDictionary<string, UserDescription> GetUsers();
        IReadOnlyDictionary<string, UserDescription> GetAssignableUsers();
        IReadOnlyDictionary<string, Group> GetGroups();
        IReadOnlyDictionary<string, Group> GetAssignableGroups();
        User GetCurrentUser();
        User GetUser(string username);
        /// <summary>extProps asks for the template's extended property table definitions as well.</summary>
        JobTemplate GetJobTemplate(string jobTemplateId, bool extProps);
        /// <summary>forceReload reads the templates from the server again instead of the ones kept.</summary>
        IReadOnlyDictionary<string, JobTemplateDescription> GetJobTemplates(bool forceReload);
        IEnumerable<LookUpTableEntry> GetLookUpTable(string lookupType);
        /// <summary>False when the workflow item does not answer.</summary>
        bool CheckStatus();
    }
}
