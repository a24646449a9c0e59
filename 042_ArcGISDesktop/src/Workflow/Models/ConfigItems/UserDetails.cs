/*
 * Holds a user's admin flag, groups and privileges, and sends profile or group changes to the
 * ConfigurationManager found through the path given at construction. Privileges live in a
 * case-insensitive set that SetPrivileges fills, HasPrivilege checks and Privileges copies out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
	public sealed class UserDetails : UserInfo
	{
		private HashSet<System.String> priviledgeList;
		private System.String path;

		internal UserDetails( System.String path )
		{
			this.path = path;
		}

		public System.Boolean IsAdministrator
		{
			get; internal set;
		}

		public IReadOnlyList<System.String> Groups
		{
			get; internal set;
		}

		public IReadOnlyList<System.String> Privileges
		{
			get
			{
				// Builds a new list on each call, so callers cannot alter the set; stays null
				// until SetPrivileges receives a non-null array.
				return (priviledgeList != null) ? priviledgeList.ToList() : null;
			}
		}

		internal void SetPrivileges( System.String[] value )
		{
			// A null array keeps any existing privileges instead of clearing them.
			if (value != null)
			{
				if (priviledgeList == null)
					priviledgeList = new HashSet<System.String>( StringComparer.OrdinalIgnoreCase );
				else
					priviledgeList.Clear();

				// Names differing only in case, such as "Edit" and "EDIT", become one entry.
				foreach (System.String s in value)
					priviledgeList.Add( s );
			}
		}

		public System.Boolean HasPrivilege( System.String privilegeName )
		{
			if (priviledgeList != null && priviledgeList.Contains( privilegeName ))
				return true;
			else
				return false;
		}

		internal Task UpdateProfileAsync()
		{
			return WorkflowModule.GetManager<ConfigurationManager>( path )
							.UpdateUserProfileAsync( this );
		}

		internal Task<List<System.String>> UpdateGroupsAsync( System.String[] addedGroups, System.String[] removedGroups )
		{
			return WorkflowModule.GetManager<ConfigurationManager>( path )
							.UpdateUserGroupsAsync( UserName, addedGroups, removedGroups );
		}
	}
}
