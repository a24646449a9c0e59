/*
 * Holds a user's privilege names together with their user level.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    class PortalUserInfo
    {
        public List<string> Privileges { get; set; }
        public UserLevel Level { get; set; }
    }
}
