/*
 * Turns a deserialized portal search result into a catalog Item. CreateModel flattens the record
 * into an ItemInfoValue: it joins the tags and keywords, builds a fallback content URL from the
 * base URL, packs the domain, owner, folder and base URL into property strings, and copies the
 * extent. It then lets the item info service and the group or folder branch adjust the type ID,
 * and passes the record and the ItemInfoValue to the online item factory. Last, ProcessBadges
 * copies the rating, view and membership fields onto the resulting OnlineItem and turns the
 * content status, keywords, group designations and access string into badge flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Portal;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
	#region OnlineItemDeserializeObject
	/// <summary>
	/// Property names mirror the portal's item fields. The string fields default to empty and the
	/// scales to NaN, so an absent value is never null. The lists, the extent and the fields after
	/// Extent have no default and stay null when absent.
	/// </summary>
	public class OnlineItemDeserializeObject
	{
		#region Properties
		public string ID { get; set; } = string.Empty;
		public string OrgID { get; set; } = string.Empty;
		public string Owner { get; set; } = string.Empty;
		public string OwnerFolder { get; set; } = string.Empty;
		public string GUID { get; set; } = string.Empty;
		public string Name { get; set; } = string.Empty;
		public string Title { get; set; } = string.Empty;
		public string Type { get; set; } = string.Empty;
		public string Description { get; set; } = string.Empty;
		public string Snippet { get; set; } = string.Empty;
		public string Thumbnail { get; set; } = string.Empty;
		public string Documentation { get; set; } = string.Empty;
		public string SpatialReference { get; set; } = string.Empty;
		public string AccessInformation { get; set; } = string.Empty;
		public string LicenseInfo { get; set; } = string.Empty;
		public string Culture { get; set; } = string.Empty;
		public string Url { get; set; } = string.Empty;
		public string Access { get; set; } = string.Empty;

		public double MinScale { get; set; } = Double.NaN;
		public double MaxScale { get; set; } = Double.NaN;

		public long Created { get; set; }
		public long Modified { get; set; }
		public List<string> TypeKeywords { get; set; }
		public List<string> Tags { get; set; }
		/// <summary>
		/// When present and of length 2, index 0 is read as the minimum corner and index 1 as the
		/// maximum, each as [x, y].
		/// </summary>
		public double[][] Extent { get; set; } // an array

		public long Size { get; set; }
		public string ContentStatus { get; set; }
		public bool IsRetired { get; set; }
		public bool IsPremium { get; set; }
		public bool Listed { get; set; }
		public string Origin { get; set; }
		public string GroupDesignations { get; set; }
		public List<string> Capabilities { get; set; }
		public string MembershipAccess { get; set; }
		public bool IsOpenData { get; set; }
		public long NumComments { get; set; }
		public long NumRatings { get; set; }
		public long AvgRating { get; set; }
		public long NumViews { get; set; }
		public long ScoreCompleteness { get; set; }
		/// <summary>
		/// Has a protected setter only, so within this class it stays false unless a derived type
		/// sets it; CreateModel forces "true" separately for groups and folders.
		/// </summary>
		public bool IsContainer { get; protected set; }
		public string SortOrder { get; set; }
		public string SortField { get; set; }
		public string PortalUrl { get; set; }
		#endregion

		#region Overridden Methods
		public override string ToString()
		{
			return String.Format(@"<{0} ""{1}"" ""{2}"">", this.ID, this.Name, this.Title);
		}
		/// <summary>
		/// The order matters: typeID is computed from the filled ItemInfoValue before the item info
		/// service updates it, then overwritten for groups and folders, and only then is the item
		/// created and its context menu and badges set from the final typeID.
		/// </summary>
		public Item CreateModel(OnlineItemType itemType, string baseUrl, string folderID = "", string domain = "")
		{
			// Tags are joined with ", ", for example ["roads", "city"] becomes "roads, city"; a
			// null list gives an empty string.
			string tagsConcat = "";
			if (this.Tags != null)
			{
				foreach (string tag in this.Tags)
				{
					if (!string.IsNullOrEmpty(tagsConcat))
						tagsConcat += ", ";
					tagsConcat += tag;
				}
			}

			// When the record has no URL, one is built from baseUrl: "base/sharing/rest" and
			// "base/sharing" both reduce to "base/", which gives
			// "base/sharing/rest/content/items/" plus the ID. Any other baseUrl has the suffix
			// appended as is.
			string url = this.Url;
			if (String.IsNullOrEmpty(url) && !string.IsNullOrEmpty(baseUrl))
			{
				// Remove -->('sharing' and 'sharing/rest') to end of URI, because it already exists in the catalogPath
				if (baseUrl.EndsWith("sharing"))
				{
					var index = baseUrl.LastIndexOf("sharing");
					url = baseUrl.Substring(0, index);
				}
				else if (baseUrl.EndsWith("sharing/rest"))
				{
					var index = baseUrl.LastIndexOf("sharing/rest");
					url = baseUrl.Substring(0, index);
				}
				else url = baseUrl;

				url += "sharing/rest/content/items/";
				url += this.ID;
			}

			// The values must stay in the same order as propertyNames below, because
			// ItemInfoHelper.GetPropertyValue later reads "domain" back by name. For example,
			// domain "myContent", owner "u1" and folder "f2" give "myContent,u1,f2,base".
			string propVals = domain + "," + this.Owner + "," + folderID + "," + baseUrl;
			ItemInfoValue iiv = new ItemInfoValue
			{
				accessConstraints = this.LicenseInfo ?? string.Empty,
				catalogPath = url,
				credits = this.AccessInformation ?? string.Empty,
				culture = this.Culture ?? string.Empty,
				description = this.Description ?? string.Empty,
				guid = this.ID,
				isContainer = this.IsContainer ? "true" : "false",
				lastModifiedTime = this.Modified.ToString(),
				creationTime = this.Created.ToString(),
				minScale = this.MinScale,
				maxScale = this.MaxScale,
				name = (string.IsNullOrEmpty(this.Name) ? this.Title : this.Name),
				propertyNames = "domain,owner,folderID,baseUrl",
				propertyValues = propVals,
				snippet = this.Snippet,
				spatialReference = this.SpatialReference ?? string.Empty,
				tags = tagsConcat,
				thumbnailPath = this.Thumbnail ?? string.Empty,
				title = this.Title,
				type = this.Type,
				typeKeywords = TypeKeywords == null ? string.Empty : string.Join(", ", TypeKeywords.ToArray()),
				typeInfo = string.Empty,
				physicalPath = string.Empty,
				workspaceFactoryID = string.Empty,
				browseDialogOnly = "false",
				portalUrl = PortalUrl ?? string.Empty
			};

			if (!string.IsNullOrEmpty(this.Url))
				iiv.url = this.Url;
			else
				iiv.url = url;

			// The indexes are assigned in order, so if an inner array has fewer than two entries
			// the exception is swallowed and any coordinates already assigned stay set.
			try
			{
				if (this.Extent != null && this.Extent.Length == 2)
				{
					iiv.xMax = this.Extent[1][0];
					iiv.xMin = this.Extent[0][0];
					iiv.yMax = this.Extent[1][1];
					iiv.yMin = this.Extent[0][1];
				}
			}
			catch { }
			iiv.typeID = OnlineTypes.GetInternalTypeId(iiv);
			GeoDatabaseModule.ItemInfoService.UpdatePortalItem(ref iiv, this.Name);

			// Groups and folders are forced to be containers with fixed type IDs, whatever
			// GetInternalTypeId returned. Groups also take Title as their name. Folders keep their
			// thumbnail path unchanged.
			if (itemType == OnlineItemType.Group)
			{
				iiv.isContainer = "true";
				iiv.typeID = "portal_group";
				iiv.name = this.Title;
				if (!string.IsNullOrEmpty(iiv.thumbnailPath))
					iiv.thumbnailPath = OnlineHelper.FixThumbnailPath(this.ID, baseUrl, iiv.thumbnailPath, true);
			}
			else if (itemType == OnlineItemType.Folder)
			{
				iiv.isContainer = "true";
				iiv.typeID = "portal_folder";
			}
			else
			{
				if (!string.IsNullOrEmpty(iiv.thumbnailPath))
					iiv.thumbnailPath = OnlineHelper.FixThumbnailPath(this.ID, baseUrl, iiv.thumbnailPath, false);
			}

			var item = OnlineItemFactory.Instance.CreateOnlineItem(this, iiv, baseUrl);

			// Items of these types that do not come from the user's own content ("myContent"
			// domain) get no context menu.
			if ((iiv.typeID == "portal_item") || (iiv.typeID == "portal_rpk") || (iiv.typeID == "portal_url_webtoolbox") || iiv.typeID.StartsWith("portal_url_datastore"))
			{
				if (ItemInfoHelper.GetPropertyValue(ref iiv, "domain") != "myContent")
					item.ContextMenuID = "esri_core_noContextMenu";
			}

			//only the folder menu has the badge and metadata node, so skip the below for rest of items
			if (!(item is OnlineFolder))
				ProcessBadges(item);

			return item;
		}

		/// <summary>
		/// Does nothing unless the factory produced an OnlineItem. Group-only fields are copied
		/// just for OnlineGroup; a null MembershipAccess becomes "none".
		/// </summary>
		private void ProcessBadges(Item item)
		{
			var onlineItem = item as OnlineItem;
			if (onlineItem == null)
				return;

			if (onlineItem is OnlineGroup)
			{
				onlineItem.Capabilities = this.Capabilities;
				if (this.MembershipAccess == null)
					onlineItem.MembershipAccess = "none";
				else
					onlineItem.MembershipAccess = this.MembershipAccess;
				onlineItem.IsOpenData = this.IsOpenData;
			}

			onlineItem.AvgRating = (int)this.AvgRating;
			onlineItem.NumViews = (int)this.NumViews;
			onlineItem.ScoreCompleteness = (int)this.ScoreCompleteness;
			onlineItem.OrgID = this.OrgID;

			// Badges are combined with OR, so several can apply at once; OpenData can come from
			// IsOpenData, an "opendata" group designation or Listed.
			if (this.IsOpenData)
				onlineItem.Badges |= Badges.OpenData;
			if (this.ContentStatus == @"org_authoritative")
				onlineItem.Badges |= Badges.Certified;
			if (this.ContentStatus == @"public_authoritative")
				onlineItem.Badges |= Badges.Official;
			if (this.ContentStatus == @"deprecated")
				onlineItem.Badges |= Badges.Archived;
			if (this.Type == @"solution")
				onlineItem.Badges |= Badges.Solution;
			if (TypeKeywords != null)
			{
				if (TypeKeywords.Contains("Public Data Collection"))
					onlineItem.Badges |= Badges.Public;
				if (TypeKeywords.Contains("Requires Subscription"))
					onlineItem.Badges |= Badges.Premium;
				if (TypeKeywords.Contains("Requires Credits"))
					onlineItem.Badges |= Badges.RequestUnlock;
			}
			if (IsRetired)
				onlineItem.Badges |= Badges.Retired;
			if (!string.IsNullOrEmpty(this.GroupDesignations))
			{
				// Entries are compared exactly, with no trimming, so "opendata, livingatlas"
				// matches "opendata" but not "livingatlas".
				var groupsArray = GroupDesignations.Split(',');
				if (groupsArray.Contains("opendata"))
					onlineItem.Badges |= Badges.OpenData;
				if (groupsArray.Contains("livingatlas"))
					onlineItem.Badges |= Badges.LivingAtlas;
			}
			if (Listed)
				onlineItem.Badges |= Badges.OpenData;
			if (!string.IsNullOrEmpty(this.Origin))
				onlineItem.Badges |= Badges.Shared;

			//override with the more accurate data from 'access'
			var btn = this.Access;
			// Any value other than these four, including an empty string, leaves the item's Access
			// as the factory set it.
			switch (btn)
			{
				case "org":
					onlineItem.Access = ArcGIS.Desktop.Core.Portal.Access.Organization;
					break;
				case "public":
					onlineItem.Access = ArcGIS.Desktop.Core.Portal.Access.Public;
					break;
				case "shared":
					onlineItem.Access = ArcGIS.Desktop.Core.Portal.Access.Shared;
					break;
				case "private":
					onlineItem.Access = ArcGIS.Desktop.Core.Portal.Access.Private;
					break;
			}
		}
		#endregion
	}
	#endregion
}
