using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core.Portal
{
	/// <summary>
	/// Each closed generic type, such as PortalAccess or PortalAccess?, keeps its own pair of
	/// lookup tables, built on first use and reused afterwards. The backing enum must have int as
	/// its underlying type, because every member value is cast to int.
	/// </summary>
	internal static class EnumSerializer<TEnum>
	{
		private static Dictionary<string, int> s_deserializeDictionary;
		private static Dictionary<string, string> s_serializeDictionary;

		/// <summary>
		/// Maps wire text to a member. Null, empty or unknown text gives default(TEnum), which is
		/// null when TEnum is a nullable enum. Matching is exact and case-sensitive.
		/// </summary>
		internal static TEnum Deserialize(string value)
		{
			var realType = Nullable.GetUnderlyingType(typeof(TEnum)) ?? typeof(TEnum);
			var result = default(TEnum);
			if (!string.IsNullOrEmpty(value))
			{
				// Only static fields are used here, because those are the enum members. Each is
				// keyed by its EnumMember value when it has one, otherwise by its field name. If
				// two members share a serialization name, ToDictionary throws.
				var dict = s_deserializeDictionary ??
					(s_deserializeDictionary = realType.GetTypeInfo().DeclaredFields.Where(f => f.IsStatic).
					ToDictionary(SerializationName, f => (int)f.GetValue(null)));
				// Unknown text leaves the default in place instead of throwing.
				if (dict.ContainsKey(value))
					result = (TEnum)Enum.ToObject(realType, dict[value]);
			}
			return result;
		}

		/// <summary>
		/// Maps a member back to its wire text. Text with no table entry, such as a combined flags
		/// string like "A, B", is returned unchanged. Empty text becomes null.
		/// </summary>
		internal static string Serialize(TEnum value)
		{
			var realType = Nullable.GetUnderlyingType(typeof(TEnum)) ?? typeof(TEnum);
			var text = value.ToString();
			if (!string.IsNullOrEmpty(text))
			{
				// This table is built from every declared field, keyed by field name, so member
				// names map to their serialization names.
				var dict = s_serializeDictionary ??
					(s_serializeDictionary = realType.GetTypeInfo().DeclaredFields.ToDictionary(f => f.Name, SerializationName));
				if (dict.ContainsKey(text))
					text = dict[text];
			}
			if (!string.IsNullOrEmpty(text))
				return text;
			return null;
		}

		/// <summary>
		/// The first EnumMember value wins. Without one, the plain field name is used.
		/// </summary>
		private static string SerializationName(System.Reflection.FieldInfo field)
		{
			return field.GetCustomAttributes(typeof(EnumMemberAttribute), false).Cast<EnumMemberAttribute>().Select(a => a.Value).FirstOrDefault() ?? field.Name;
		}
	}

	/// <summary>
	/// A folder of <see cref="PortalItem"/>s on an <see cref="ArcGISPortal"/> owned by an <see cref="OnlineUser"/>.
	/// </summary>
	public class PortalFolder : OnlineItem
	{
		#region Constructor
		/// Not intended for external consumption
		protected PortalFolder(ItemInfoValue iiv)
								: base(iiv)
		{
			// Folders take their address from catalogPath; items take it from url.
			this.ID = iiv.guid;
			GetItemInfoValue().url = iiv.catalogPath;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Folder ID
		/// </summary>
		public string FolderID
		{
			get { return this.ID; }
		}

		#endregion
	}

	/// <summary>
	/// A group of <see cref="PortalItem"/>s on an <see cref="ArcGISPortal"/> owned by an <see cref="OnlineUser"/>.
	/// </summary>
	public class PortalGroup : OnlineItem
	{
		#region Constructor
		/// Not intended for external consumption
		protected PortalGroup(ItemInfoValue iiv)
								: base(iiv)
		{
			this.ID = iiv.guid;
			GetItemInfoValue().url = iiv.catalogPath;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Public visibility of the group
		/// </summary>
		public PortalAccess Access
		{
			get
			{
				// Groups with no access text count as Private, while PortalInfo falls back to
				// Public.
				if (!string.IsNullOrEmpty(AccessInternal))
					return EnumSerializer<PortalAccess>.Deserialize(AccessInternal);
				return PortalAccess.Private;
			}
		}

		/// <summary>
		/// <para>Group sort field</para>
		/// <para>This property is not used.</para>
		/// </summary>
		public string PortalQuerySortField
		{
			get { return SortFieldInternal ?? ""; }
		}

		/// <summary>
		/// <para>Sort the order.</para>
		/// <para>This property is not used.</para>
		/// </summary>
		public PortalQuerySortOrder PortalQuerySortOrder
		{
			// Missing or unknown sort text becomes null, and GetValueOrDefault turns that into the
			// member with value 0.
			get { return EnumSerializer<PortalQuerySortOrder?>.Deserialize(SortOrderInternal).GetValueOrDefault(); }
		}

		/// <summary>
		/// Thumbnail <see cref="Uri"/> or null
		/// </summary>
		public Uri ThumbnailUri
		{
			get
			{
				return PortalHelper.ThumbnailPath(_itemInfoValue.thumbnailPath);
			}
		}

		/// <summary>
		/// <para>Group ID.</para>
		/// </summary>
		public string GroupID
		{
			get { return this.ID; }
		}

		/// <summary>
		/// <para>Group owner.</para>
		/// </summary>
		public string Owner
		{
			get { return this.OwnerNameInternal; }
		}
		#endregion

	}

	/// <summary>
	/// Featured Group Info.
	/// </summary>
	public sealed class PortalFeaturedGroupInfo
	{
		internal PortalFeaturedGroupInfo()
		{
		}

		internal static List<PortalFeaturedGroupInfo> Init(JArray groups)
		{
			var temp = new List<PortalFeaturedGroupInfo>();
			// Every element must be a JSON object, or the cast throws. Missing "owner" or "title"
			// properties come through as null. The array itself must not be null.
			foreach (JObject group in groups)
			{
				temp.Add(new PortalFeaturedGroupInfo()
				{
					OwnerName = group.Value<string>("owner"),
					GroupTitle = group.Value<string>("title")
				});
			}
			return temp;
		}

		/// <summary>
		/// The owner or username who created this group on the portal.
		/// </summary>
		public string OwnerName { get; internal set; }

		/// <summary>
		/// The title of the group.
		/// </summary>
		public string GroupTitle { get; internal set; }
	}

	/// <summary>
	/// Contains the information about the connected portal organization or standalone portal sign-in and the selected ongdemand content provider
	/// </summary>
	/// <returns>Information about the portal and the current content provider.</returns>
	/// <remarks>
	/// <para>For an ArcGIS Online organization, the portal URL is http://www.arcgis.com/ and the returned thumbnail URL points to the image at http://www.arcgis.com/portals/a123/resources/thumbnail.png.</para>
	/// <para>For an ArcGIS Online organization  on a custom host, the portal URL at sign-in may be different from the portal URL present after signing in. For example, the portal URL during sign in could be customorg.maps.arcgis.com, which is sometimes referred to as the portal sign-in URL. The portal URL after signing in could be http://custominstanceid.maps.arcgis.com/.</para>
	/// <para>For a portal organization, the returned thumbnail URL points to the image at portals/a456/resources/thumbnail.png below the portal URL.</para>
	/// </remarks>
	public sealed class PortalInfo
	{

		#region private
		private object _thisLock = new object();

		internal PortalInfo() { }

		/// <summary>
		/// Keys read through the indexer (portalName, portalHostname, portalMode, isPortal,
		/// portalThumbnail, featuredGroups) must be present, or a KeyNotFoundException is thrown.
		/// Keys read through SafeToString(info, key, default) may be absent. A null value falls
		/// back to the default in both cases.
		/// </summary>
		internal PortalInfo Init(ArcGISPortal portal, Dictionary<string, object> info, string json)
		{

			Portal = portal;

			RawJson = json;

			// Portal name
			PortalName = SafeToString(info["portalName"]);

			// Portal Enterprise this portal is a member of.
			PortalHostName = SafeToString(info["portalHostname"]);

			// Portal mode
			// Possible values: 
			// arcGISOnline 
			// multiTenantOrganization
			// multiTenantStandaloneServer
			// multiTenantStandaloneHostedServer
			// singleTenantOrganization            
			PortalModeInternal = SafeToString(info["portalMode"]);

			// Tells if this is a portal or ArcGIS Online
			// True for Portal, False for ArcGIS Online
			IsPortal = bool.Parse(SafeToString(info["isPortal"], "False"));

			// Search Public Setting
			// True or False
			CanSearchPublic = bool.Parse(SafeToString(info, "canSearchPublic", "True"));

			// Share Public Setting
			// True or False
			CanSharePublic = bool.Parse(SafeToString(info, "canSharePublic", "True"));

			// Access Level of the combined configuration of the portal.
			// Possible values: 
			// Shared Update – Users can share items they create with their organizational groups and edit items from within the organization.
			// Org – Users can share items with the entire organization from ArcGIS Online. This includes share with everyone within the organization and with specified organizational groups. ArcGIS Enterprise portal users can also share with the owning group and with everyone within the organization.
			//  Everyone – Users can share items with everyone outside the organization from the portal. This includes share with everyone outside the organization and with public groups.
			//  Authenticated – Users can share items with authenticated users in Portal for ArcGIS only.
			//  public – Users can share with the portal community.
			//  org – Users can share with peoples in trusted portals.
			//  private – Users can share with only self.

			AccessInternal = SafeToString(info, "access", "public");

			// Portal Culture and dialect.
			// Examples: en, en-us
			Culture = SafeToString(info, "culture", "en");

			// URL of thumbnail associated with portal.
			PortalThumbnail = SafeToString(info["portalThumbnail"]);

			// Useful for deciding how to render web maps. This property applies to applications that integrate with the ArcGIS platform, rather than the portal API.
			// True for vector basemaps in web maps, False for tile-based basemaps in web maps.
			UseVectorBasemaps = bool.Parse(SafeToString(info, "useVectorBasemaps", "False"));

			// Version of the application.
			// Possible pattern: \d{1,}\.\d{1,} (1.3)
			CurrentVersion = SafeToString(info, "currentVersion", "");

			// When present indicates the portal has been configured as an organization.
			OrganizationId = SafeToString(info, "id", "");

			// Organization Geographical location.
			// Example: USA
			OrganizationRegion = SafeToString(info, "region", "");

			// Organization Name.
			OrganizationName = SafeToString(info, "name", "");

			// Usage description of organization.
			OrganizationDescription = SafeToString(info, "description", "");

			// Organization is the Web address prefix.
			OrganizationSubdomain = SafeToString(info, "urlKey", "");

			// Orgainzations thumbnail url.
			if (!string.IsNullOrEmpty(PortalThumbnail))
				PortalThumbnailUri = new Uri(GetResourcesUrl(OrganizationId, PortalThumbnail), UriKind.Absolute);

			// This property applies to portal.
			// Custom URL for web sites hosted on the site.
			CustomBaseUrl = SafeToString(info, "customBaseUrl", "");

			// Featured groups of the portal.
			var featuredGroups = info["featuredGroups"] as JArray;
			// If featuredGroups is not a JArray, the "as" cast yields null and the list is left
			// empty.
			FeaturedGroupsInternal = featuredGroups != null ? PortalFeaturedGroupInfo.Init(featuredGroups) : new List<PortalFeaturedGroupInfo>();

			//Maximum time in minutes that a token can be valid on this portal for long-expiration tokens.
			MaxTokenExpirationMinutes = int.Parse(SafeToString(info, "maxTokenExpirationMinutes", "-1"));

			//Group Query fields and values
			GroupQueriesInternal = new Dictionary<string, string>();

			var groupProps = new List<string>()
						{  "analysisLayersGroupQuery"
						,"basemapGalleryGroupQuery"
						,"colorSetsGroupQuery"
						,"featuredItemsGroupQuery"
						,"galleryTemplatesGroupQuery"
						,"homePageFeaturedContent"
						,"layerTemplatesGroupQuery"
						,"livingAtlasGroupQuery"
						,"stylesGroupQuery"
						,"symbolSetsGroupQuery"
						,"templatesGroupQuery"
						,"vectorBasemapGalleryGroupQuery"};

			// Every listed query key is always present in GroupQueries. Keys that are missing in
			// the settings map to "".
			foreach (var item in groupProps)
				GroupQueriesInternal.Add(item, SafeToString(info, item, ""));
			return this;
		}



		/// <summary>
		/// Null becomes the default. Anything else uses ToString, so a JSON boolean arrives as
		/// "True" or "False", which bool.Parse accepts. Text that is not a boolean or an integer
		/// makes the later bool.Parse or int.Parse throw.
		/// </summary>
		internal static string SafeToString(object val, string defaultVal = "")
		{
			if (val == null)
				return defaultVal;
			return val.ToString();
		}

		/// <summary>
		/// The default is returned both when the key is absent and when it maps to null.
		/// </summary>
		internal static string SafeToString(Dictionary<string, object> dict, string key, string defaultVal = "")
		{
			if (!dict.ContainsKey(key))
				return defaultVal;
			var val = dict[key];
			return SafeToString(val, defaultVal);
		}

		private const string PortalUrlPath = "portals/{0}";
		internal const string SelfPortalUrlPath = "portals/self";

		private const string ThumbnailUrlSubPath = "/resources/{0}";

		private string GetResourcesUrl(string organizationId, string resourceName)
		{
			// http://www.arcgis.com/sharing/rest/ + portals/26162476c6b10142/resources/Picture1.png
			var path = Portal.PortalUri.AbsoluteUri.TrimEnd('/') + "/sharing/rest/";

			// With no organization id, the address falls back to the signed-in portal's own self
			// path.
			if (string.IsNullOrEmpty(organizationId))
				path += PortalInfo.SelfPortalUrlPath;
			else
			{
				// the organizationId is both the org id and the portal id
				var portal = string.Format(PortalUrlPath, organizationId);
				path += portal;
			}
			// resourceName is inserted as given, without escaping.
			return path + string.Format(ThumbnailUrlSubPath, resourceName);
		}

		#endregion

		#region Properties


		/// <summary>
		/// The <see cref="ArcGISPortal"/> this portal info was retrieved from, or null if not created by this a portal.
		/// </summary>
		public ArcGISPortal Portal { get; internal set; }

		/// <summary>
		/// <para>Name of the portal.</para>
		/// </summary>
		public string PortalName { get; internal set; }

		/// <summary>
		/// Portal Enterprise this portal is a member of.
		/// </summary>
		public string PortalHostName { get; internal set; }

		internal string PortalModeInternal { get; set; }

		/// <summary>
		/// Portal mode.
		/// </summary>
		public PortalMode PortalMode
		{
			get
			{
				// Missing or unrecognised mode text gives the enum's default member.
				return EnumSerializer<PortalMode>.Deserialize(PortalModeInternal);
			}
		}

		internal string AccessInternal { get; set; }
		/// <summary>
		/// Access level is the level of public access.
		/// </summary>
		public PortalAccess Access
		{
			get
			{
				// Portal-level access defaults to Public. Init already substitutes "public" when
				// the key is missing.
				if (!string.IsNullOrEmpty(AccessInternal))
					return EnumSerializer<PortalAccess>.Deserialize(AccessInternal);
				return PortalAccess.Public;
			}
		}

		/// <summary>
		/// Tells if this is a portal or not.
		/// </summary>
		/// True for Portal, False for ArcGIS Online
		public bool IsPortal { get; internal set; }

		/// <summary>
		/// Indicates if content available outside your organization can appear in searches performed by people in your organization.
		/// </summary>
		public bool CanSearchPublic { get; internal set; }

		/// <summary>
		/// Indicates whether users can share content they create and publish with everyone on the internet or to specific organizational groups.
		/// </summary>
		public bool CanSharePublic { get; internal set; }

		/// <summary>
		/// Useful for deciding how to render webmaps.  This property applies to applications that integrate with the ArcGIS platform, rather than the portal API.
		/// </summary>
		public bool UseVectorBasemaps { get; internal set; }

		/// <summary>
		/// Portal culture and dialect.
		/// </summary>
		/// Examples: en, en-us
		public string Culture { get; internal set; }

		/// <summary>
		/// URL of portal image.
		/// </summary>
		/// Example: portals/3ef/resources/thumbnail.png
		public string PortalThumbnail { get; internal set; }

		/// <summary>
		/// URL of portal image.
		/// </summary>
		/// https://www.arcgis.com/sharing/rest/portals/3ef/resources/thumbnail.png
		public Uri PortalThumbnailUri { get; internal set; }

		/// <summary>
		/// Organization ID
		/// </summary> 
		/// Example: 1DfA436c95bd35C0
		public string OrganizationId { get; internal set; }

		/// <summary>
		/// Organization name.
		/// </summary>
		public string OrganizationName { get; internal set; }

		/// <summary>
		/// Geographical region.
		/// </summary>
		/// Examples:USA, EUR1.  Use the CloudHelper class for easy access to region info.
		public string OrganizationRegion { get; internal set; }

		/// <summary>
		/// Organization description
		/// </summary>
		public string OrganizationDescription { get; internal set; }

		/// <summary>
		/// Organization url portion before .arcgis.com
		/// </summary>
		/// Example: foo if the base organization url is https://foo.maps.arcgis.com/
		/// This is sometimes used when applications are sharing credentials.  Use the CloudHelper class for easy access to create urls.
		public string OrganizationSubdomain { get; internal set; }

		/// <summary>
		/// Organization custom URL for web sites hosted on the site.
		/// </summary>
		public string CustomBaseUrl { get; internal set; }

		/// <summary>
		/// Version of the application
		/// </summary>
		/// patten: \d{1,}\.\d{1,}  version 1.3
		public string CurrentVersion { get; internal set; }

		internal List<PortalFeaturedGroupInfo> FeaturedGroupsInternal { get; set; }
		/// <summary>
		/// Featured group list.
		/// </summary>
		public IReadOnlyList<PortalFeaturedGroupInfo> FeaturedGroups
		{
			get
			{
				// This exposes the internal list without copying it, so the result is read-only
				// only through its interface type.
				return FeaturedGroupsInternal;
			}
		}

		/// <summary>
		/// Maximum time in minutes that a token can be valid on this portal for long-expiration tokens.
		/// </summary>
		public int MaxTokenExpirationMinutes { get; internal set; }

		internal Dictionary<string, string> GroupQueriesInternal { get; set; }

		/// <summary>
		/// Group Query fields and values
		/// </summary>
		public IReadOnlyDictionary<string, string> GroupQueries
		{
			get
			{
				// This exposes the internal dictionary without copying it.
				return GroupQueriesInternal;
			}
		}


		/// <summary>
		/// The raw json from request.
		/// </summary>
		public string RawJson { get; internal set; }
		#endregion

	}

	/// <summary>
	/// An item on a portal, such as maps, applications and websites.
	/// </summary>
	public class PortalItem : OnlineItem
	{
		#region Constructor
		/// Not intended for external consumption
		protected PortalItem(ItemInfoValue iiv)
								: base(iiv)
		{
			this.ID = iiv.guid;
			GetItemInfoValue().url = iiv.url;
		}
		#endregion


		#region Properties
		/// <summary>
		/// Security model defining who can access the item.
		/// </summary>
		public PortalAccess Access
		{
			get
			{
				// Items with no access text are treated as Private.
				if (!string.IsNullOrEmpty(AccessInternal))
					return EnumSerializer<PortalAccess>.Deserialize(AccessInternal);
				return PortalAccess.Private;
			}
		}

		/// <summary>
		/// The parent folder of the item, or null if it is not in a folder
		/// </summary>
		public string FolderID
		{
			get { return FolderIdInternal; }
		}

		/// <summary>
		/// The item id, a read-only property.
		/// </summary>
		public string ItemID
		{
			get
			{
				return this.ID;
			}
		}

		/// <summary>
		/// The user name of the owner of the item.
		/// </summary>
		public string Owner
		{
			get { return OwnerNameInternal; }
		}

		/// <summary>
		/// The item type.
		/// </summary>
		/// <returns> The <see cref="PortalItemType"/> of the item.</returns>
		public PortalItemType PortalItemType
		{
			get
			{
				return PortalHelper.PortalItemTypeFromString(_itemInfoValue.type);
			}
		}
		/// <summary>
		/// Item resource <see cref="Uri"/>.
		/// </summary>
		/// <returns>The <see cref="Uri"/> of the resource, or null if null or empty string.</returns>
		public Uri ItemUri
		{
			get
			{
				return PortalHelper.UrlToUri(_itemInfoValue.url);
			}
		}

		/// <summary>
		/// Thumbnail <see cref="Uri"/> or null
		/// </summary>
		public Uri ThumbnailUri
		{
			get
			{
				return PortalHelper.ThumbnailPath(_itemInfoValue.thumbnailPath);
			}
		}

		/// <summary>
		/// When created (the portal's "created" time stamp)
		/// </summary>
		public DateTime Created
		{
			get
			{
				return PortalHelper.ConvertPortalTimeStamp(CreatedInternal);
			}
		}

		/// <summary>
		/// The portal the item was read from, or null when it is not known.
		/// </summary>
		public Uri PortalUri
		{
			get
			{
				return PortalHelper.UrlToUri(BaseUrlInternal);
			}
		}

		/// <summary>
		/// When last updated
		/// </summary>
		public DateTime LastModified
		{
			get
			{
				return PortalHelper.ConvertPortalTimeStamp(_itemInfoValue.lastModifiedTime);
			}
		}
		/// <summary>
		/// The tags.
		/// </summary>
		public IReadOnlyList<string> ItemTags
		{
			get
			{
				return PortalHelper.ItemValueAsStrings(_itemInfoValue.tags);
			}
		}

		/// <summary>
		/// The keywords.
		/// </summary>
		public IReadOnlyList<string> ItemKeywords
		{
			get
			{
				return PortalHelper.ItemValueAsStrings(_itemInfoValue.typeKeywords);
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Gets the item data from the portal.
		/// </summary>
		/// <param name="fileName">The filename to save to.</param>
		/// <returns>A <see cref="Task&lt;bool&gt;"/> true if successful, otherwise false.</returns>
		public Task<bool> GetItemDataAsync(string fileName)
		{
			// The result is true on success and false otherwise. The file name is passed through
			// to PortalHelper.
			return PortalHelper.GetDataAsync(this, fileName);
		}
		#endregion
	}
}
