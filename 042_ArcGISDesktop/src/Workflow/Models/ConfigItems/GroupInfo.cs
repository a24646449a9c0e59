/*
 * Holds a group's ID, name, description and member user names, and exposes the members only
 * through a read-only view.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
    public sealed class GroupInfo
    {
        List<string> users;

        internal GroupInfo(int id, string name, string description, List<string> users)
        {
            this.ID = id;
            this.Name = name;
            this.Description = description;
            this.users = users;
        }

        public int ID { get; internal set; }

        public string Name { get; internal set; }

        public string Description { get; internal set; }

        public IReadOnlyList<string> Users
        {
            get
            {
                // AsReadOnly wraps the list passed to the constructor rather than copying it, so
                // later changes to that list show through here.
                return users.AsReadOnly();
            }
        }
    }
}
