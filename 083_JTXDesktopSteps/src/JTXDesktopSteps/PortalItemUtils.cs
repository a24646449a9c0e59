using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using JTXDesktopSteps.Properties;
using System;
using System.IO;
using System.Linq;
using System.Web;

namespace JTXDesktopSteps
{
	internal class PortalItemUtils
	{
		private const string portalNotification = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/PortalConnectionActive32.png";
		internal const string PORTAL_MAPX = "portal_mapx";
		internal const string PORTAL_PAGX = "portal_pagx";

		/// <summary>
		/// A portal counts as a match only by host name, compared ignoring case. Scheme, port and
		/// path are not compared.
		/// </summary>
		private static bool CheckActivePortal(Uri portalUrl)
		{
			var activePortal = ArcGISPortalManager.Current.GetActivePortal();

			// check if the active portal is the one in the input
			var found = activePortal?.PortalUri.Host.Equals(portalUrl.Host, StringComparison.CurrentCultureIgnoreCase);

			// attempt to sign in to return the item if required
			if (found == true)
				activePortal.SignIn();

			return found == true;
		}

		/// <summary>
		/// Only runs when the active portal does not match. The first registered portal with the
		/// same host becomes active, and the user is notified of the switch.
		/// </summary>
		private static bool SwitchActivePortal(Uri portalUrl)
		{
			// portalUrl is not the active portal, look through the others
			// find one that matches the same host as input portal url
			foreach (var portal in ArcGISPortalManager.Current.GetPortals())
			{
				if (portal.PortalUri.Host.Equals(portalUrl.Host, StringComparison.CurrentCultureIgnoreCase))
				{
					FrameworkApplication.AddNotification(new ArcGIS.Desktop.Framework.Notification()
					{
						Title = Resources.ActivePortalSwitch,
						Message = string.Format(Resources.ActivePortalSwitchMsg, portalUrl.Host),
						ImageUrl = portalNotification
					});
					// The portal is made active before signing in, so the item below is looked up
					// on the matching portal.
					ArcGISPortalManager.Current.SetActivePortal(portal);
					portal.SignIn();
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Instantiates an ArcGIS Desktop PortalItem object for the input portal mapx/pagx url
		/// </summary>
		/// <param name="mapUrl">url to portal mapx/pagx</param>
		/// <returns>OnlineItem</returns>
		internal static OnlineItem CreatePortalItem(Uri mapUrl)
		{
			// first try active portal, if input is not a known portal then show a dialog
			if (!CheckActivePortal(mapUrl) && !SwitchActivePortal(mapUrl))
			{
				ArcGISPortal unknownPortal = ArcGISPortalManager.Current.GetActivePortal();
				if (unknownPortal == null && ArcGISPortalManager.Current.GetPortals().Count() == 0)
					DialogHelper.ShowDialog(Resources.Error, string.Format(Resources.NoPortal, mapUrl.Host), ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error_OK);
				else
					DialogHelper.ShowDialog(Resources.Error, string.Format(Resources.InvalidPortal, mapUrl.Host), ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error_OK);

				return null;
			}

			// use query parameter "?id=" to get item guid
			string itemID = HttpUtility.ParseQueryString(mapUrl.Query).Get("id");
			// The item ID comes from the "id" query parameter, for example "...?id=abc" gives
			// "abc". A missing parameter passes null, and a null or non-online item shows the
			// missing-item dialog and returns null.
			var item = ItemFactory.Instance.Create(itemID, ItemFactory.ItemType.PortalItem) as OnlineItem;
			if (item == null)
				DialogHelper.ShowDialog(Resources.Error, Resources.MissingPortalItem, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error_OK);

			return item;
		}

		/// <summary>
		/// Downloads the portal item from portal to a temp file on local disk
		/// </summary>
		/// <param name="portalItem">mapx or pagx portal item</param>
		/// <returns>file path to local mapx or pagx file</returns>
		internal static string DownloadItemFromPortal(OnlineItem portalItem)
		{
			if (portalItem != null)
			{
				// Only map (mapx) and layout (pagx) portal items can be downloaded. Any other type
				// is rejected with a dialog.
				if (portalItem.TypeID == PORTAL_MAPX || portalItem.TypeID == PORTAL_PAGX)
				{
					var browseService = ServiceManager.Find<IAGOBrowseService>();
					if (browseService != null)
					{
						// The extension is appended to a new temp file name. The download is saved
						// to that longer path, and the empty file that GetTempFileName creates is
						// deleted.
						string tempFile = Path.GetTempFileName();
						File.Delete(tempFile);
						string itemPath = tempFile + (portalItem.TypeID == PORTAL_MAPX ? ".mapx" : ".pagx");
						return browseService.GetContentItemsData(portalItem.ID, string.Empty, itemPath);
					}
					else
						Logger.Log(() => "ArcGIS Online Service missing", 3, "DownloadItemFromPortal");
				}
				else
				{
					DialogHelper.ShowDialog(Resources.Error, Resources.NotAMapItem, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error_OK);
					return null;
				}
			}
			// Reached for a null item and for a missing browse service. The message assumes a null
			// item means the user is not signed in, unless the active portal reports a signed-on
			// user.
			DialogHelper.ShowDialog(Resources.Error, ArcGISPortalManager.Current.GetActivePortal()?.IsSignedOn() == true ? Resources.MissingPortalItem : Resources.NotSignedIn, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error_OK);

			return null;
		}
	}
}
