/*
 * Collects portal items and folders through internal add methods and exposes each list through a
 * read-only view.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Core.Portal
{
	public sealed class PortalUserContent
	{
		private List<PortalItem> _userItems;
		private List<PortalFolder> _userFolders;

		internal PortalUserContent()
		{
			_userItems = new List<PortalItem>();
			_userFolders = new List<PortalFolder>();
		}

		internal void AddFolder(PortalFolder folder)
		{
			// Null folders, and null items in AddItem, are skipped without error, so neither
			// exposed list holds a null entry.
			if (folder != null)
				this._userFolders.Add(folder);
		}

		internal void AddItem(PortalItem portalitem)
		{
			if (portalitem != null)
				this._userItems.Add(portalitem);
		}

		public IReadOnlyList<PortalItem> PortalItems
		{
			get { return _userItems; }
		}

		public IReadOnlyList<PortalFolder> PortalFolders
		{
			get { return _userFolders; }
		}
	}
}
