/*
 * Builds OnlineItem objects for portal content through one shared instance. Each creator fills an
 * ItemInfoValue and hands it to CreateOnlineItemPrivate, which obtains the item from the item
 * cache factory. It then passes a dictionary of string settings to Init, whose result is returned.
 * CreatePortalItem first downloads the item's JSON with GetContentItemJson, adding the portal
 * token when signed on, and parses it with InitValueFromJson. CreatePortalFolder builds from an
 * already deserialized object, and CloneOnlineItem builds from an existing item.
 */
using ArcGIS.Desktop.Core;
using static ArcGIS.Desktop.Core.CoreModule;
using ArcGIS.Desktop.Core.Portal;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;

namespace ArcGIS.Desktop.Internal.Core.Portal
{
	internal class OnlineItemFactory
	{
		#region Private Variables

		private static readonly OnlineItemFactory _instance = new OnlineItemFactory();

		#endregion Private Variables

		#region Constructor

		/// <summary>
		/// Hide the constructor since this is a singleton
		/// </summary>
		private OnlineItemFactory()
		{
		}

		#endregion Constructor

		#region Public Members

		/// <summary>
		/// Return the singleton instance
		/// </summary>
		public static OnlineItemFactory Instance { get { return _instance; } }

		public OnlineItem CreatePortalFolder(OnlineProjectDeserializeObject deserializeObj, string baseUri)
		{
			// Reset is called before filling, so fields not set here are left as Reset leaves
			// them.
			ItemInfoValue itemInfoVal = new ItemInfoValue();
			itemInfoVal.Reset();
			itemInfoVal.guid = deserializeObj.ID;
			itemInfoVal.typeID = "portal_folder";
			itemInfoVal.name = itemInfoVal.title = deserializeObj.Title;
			itemInfoVal.isContainer = "true";

			var item = this.CreateOnlineItemPrivate(itemInfoVal);
			// All three creators add the same seven base keys, so Init gets the same base set
			// whichever path built the item; Add throws on a repeated key.
			Dictionary<string, string> settings = new Dictionary<string, string>();
			settings.Add("access", deserializeObj.Access);
			settings.Add("baseurl", baseUri);

			// created stays empty unless Created is positive; otherwise only the digit characters
			// of its text form are kept, so a text form of 1234.5 would become 12345.
			string isoCreated = "";
			if (deserializeObj.Created > 0)
				isoCreated = new string(deserializeObj.Created.ToString().Where(char.IsDigit).ToArray());
			settings.Add("created", isoCreated);
			settings.Add("owner", deserializeObj.Owner);
			settings.Add("ownerFolder", deserializeObj.OwnerFolder);
			settings.Add("sortOrder", "");
			settings.Add("sortField", "");

			return item.Init(settings);
		}

		public OnlineItem CreatePortalItem(string baseUri, string itemUri)
		{
			// Download and parsing happen before anything is created, so an HTTP failure or an
			// error payload throws before the item cache is used.
			var result = InitValueFromJson(this.GetContentItemJson(itemUri), baseUri, itemUri);
			ItemInfoValue itemInfoVal = result.Item1;
			Dictionary<string, string> settings = result.Item2;

			var item = this.CreateOnlineItemPrivate(itemInfoVal);
			return item.Init(settings);
		}

		public OnlineItem CloneOnlineItem(OnlineItem onlineItem)
		{
			// The new item is built from the source item's ItemInfoValue, and its settings are
			// read back from the source's internal properties.
			var item = this.CreateOnlineItemPrivate(onlineItem.ItemInfoValue);

			Dictionary<string, string> settings = new Dictionary<string, string>();
			settings.Add("access", onlineItem.AccessInternal);
			settings.Add("baseurl", onlineItem.BaseUrlInternal);
			settings.Add("created", onlineItem.CreatedInternal);
			settings.Add("owner", onlineItem.OwnerNameInternal);
			settings.Add("ownerFolder", onlineItem.FolderIdInternal);
			settings.Add("sortOrder", onlineItem.SortOrderInternal);
			settings.Add("sortField", onlineItem.SortFieldInternal);

			return item.Init(settings);
		}

		#endregion Public Members

		#region Internal Members

		/// <summary>
		/// The cache factory supplies the item for this value; a null result or an object that is
		/// not an OnlineItem becomes an InvalidOperationException naming the typeID.
		/// </summary>
		internal OnlineItem CreateOnlineItemPrivate(ItemInfoValue iiv)
		{
			OnlineItem item = ItemCacheFactory.Current.CreateCachedProjectItem(iiv) as OnlineItem;
			if (item == null)
				throw new InvalidOperationException($"{iiv.typeID} is not an {nameof(OnlineItem)}");
			return item;
		}

		#endregion Internal Members

		#region Private Members

		/// <summary>
		/// f=json is appended with a leading question mark, so itemUri is expected to carry no
		/// query string of its own. When no portal is active, or it is not signed on, the request
		/// is sent without a token.
		/// </summary>
		public string GetContentItemJson(string itemUri)
		{
			// Always as for json when getting item details
			itemUri += "?f=json";

			var portal = ArcGISPortalManager.Current.GetActivePortal();
			// if we are not signed in to the portal, the item should be publicly viewable
			if (portal != null && portal.IsSignedOn())
			{
				string token = portal.GetToken();
				itemUri = $"{itemUri}&token={token}";
			}

			var client = new EsriHttpClient();
			var response = client.Get(itemUri);
			// A non-success status throws HttpRequestException carrying the status code, and the
			// body is not read in that case.
			if (!response.IsSuccessStatusCode)
				throw new HttpRequestException($"Request failed: status code {response.StatusCode}");

			// Result blocks the calling thread until the whole body has been read.
			return response.Content.ReadAsStringAsync().Result;
		}

		/// <summary>
		/// Parse the supplied JSON into an ItemInfoValue and its settings
		/// </summary>
		/// <param name="json"></param>
		/// <param name="baseUri"></param>
		/// <param name="sourceUri"></param>
		/// <returns></returns>
		private static Tuple<ItemInfoValue, Dictionary<string, string>> InitValueFromJson(string json, string baseUri, string sourceUri)
		{
			Dictionary<string, string> settings = new Dictionary<string, string>();
			ItemInfoValue itemInfoVal = new ItemInfoValue();
			itemInfoVal.Reset();

			// A payload with a top-level error key throws HttpRequestException with the raw JSON
			// as its message.
			var o = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
			if (o.ContainsKey("error"))
			{
				throw new HttpRequestException(json);
			}

			// Keys read with the indexer must be present, because Dictionary throws
			// KeyNotFoundException for a missing key; only a present null falls back to the
			// default.
			itemInfoVal.name = SafeToString(o["name"], SafeToString(o["title"], "")); // name may be NULL, in that case use the title
			itemInfoVal.title = SafeToString(o["title"], "");
			itemInfoVal.type = SafeToString(o["type"], "");
			itemInfoVal.credits = SafeToString(o["owner"], "");
			itemInfoVal.culture = SafeToString(o["culture"], "");
			itemInfoVal.description = SafeToString(o["description"], "");
			itemInfoVal.guid = SafeToString(o["id"], "");
			itemInfoVal.lastModifiedTime = SafeToString(o["modified"], "");
			itemInfoVal.snippet = SafeToString(o["snippet"], "");
			itemInfoVal.spatialReference = SafeToString(o["spatialReference"], "");
			itemInfoVal.thumbnailPath = SafeToString(o["thumbnail"], "");
			itemInfoVal.typeKeywords = "";
			// A JArray is joined with commas from each element's text, so ["a","b"] gives a,b; a
			// value that is not a JArray leaves the field empty.
			var t1 = o["typeKeywords"] as JArray;
			if (t1 != null)
			{
				itemInfoVal.typeKeywords = String.Join(",", t1);
			}
			itemInfoVal.tags = "";
			var t2 = o["tags"] as JArray;
			if (t2 != null)
			{
				itemInfoVal.tags = String.Join(",", t2);
			}
			// This must run after name, type and typeKeywords are set, because those three fields
			// are what the type ID is computed from.
			itemInfoVal.typeID = OnlineTypes.GetInternalTypeId(itemInfoVal);
			// When there is no url, the item's own request URI is used for both catalogPath and
			// url.
			string url = SafeToString(o["url"], "");
			if (!String.IsNullOrEmpty(url))
			{
				itemInfoVal.catalogPath = url;
				itemInfoVal.url = url;
			}
			else
			{
				itemInfoVal.catalogPath = sourceUri;
				itemInfoVal.url = sourceUri;
			}
			itemInfoVal.xMin = 0;
			itemInfoVal.yMin = 0;
			itemInfoVal.xMax = 0;
			itemInfoVal.yMax = 0;
			// Extent is read only as two two-element arrays: the first pair goes to xMin and yMin,
			// and the second goes to xMax and yMax. Any other shape leaves all four at 0. An
			// InvalidCastException stops the conversions, and bounds converted before it keep
			// their values.
			var extent = o["extent"] as JArray;
			if (extent != null && extent.Count == 2)
			{
				var xyMax = extent[0] as JArray;
				var xyMin = extent[1] as JArray;
				if (xyMax != null && xyMax.Count == 2 && xyMin != null && xyMin.Count == 2)
				{
					try
					{
						itemInfoVal.xMin = Convert.ToDouble(xyMax[0]);
						itemInfoVal.yMin = Convert.ToDouble(xyMax[1]);
						itemInfoVal.xMax = Convert.ToDouble(xyMin[0]);
						itemInfoVal.yMax = Convert.ToDouble(xyMin[1]);
					}
					catch (InvalidCastException) { }
				}
			}

			settings.Add("access", SafeToString(o["access"], ""));
			settings.Add("baseurl", baseUri);
			settings.Add("created", SafeToString(o["created"], ""));
			settings.Add("owner", SafeToString(o["owner"], ""));
			// ownerFolder is checked with ContainsKey, so its absence gives an empty string
			// instead of the exception the indexer reads above would throw.
			string ownerFolder = "";
			if (o.ContainsKey("ownerFolder"))
				ownerFolder = SafeToString(o["ownerFolder"], "");
			settings.Add("ownerFolder", ownerFolder);
			settings.Add("sortOrder", "");
			settings.Add("sortField", "");
			// What the item record has no place for, read by the item under the portal's names.
			foreach (var key in new[] { "avgRating", "numViews", "scoreCompleteness", "orgId", "contentStatus", "accessInformation", "membershipAccess" })
				settings.Add(key, SafeToString(o, key));
			// capabilities is kept only when it is an array, joined with commas; a missing key or
			// any other value gives an empty string.
			settings.Add("capabilities", o.TryGetValue("capabilities", out var caps) && caps is JArray capsArray ? string.Join(",", capsArray) : "");

			return new Tuple<ItemInfoValue, Dictionary<string, string>>(itemInfoVal, settings);
		}

		/// <summary>
		/// Returns the default when the key is missing and otherwise defers to the value overload,
		/// so a present null also gives the default.
		/// </summary>
		private static string SafeToString(Dictionary<string, Object> dict, string key, string defaultVal = "")
		{
			if (!dict.ContainsKey(key))
				return defaultVal;

			return SafeToString(dict[key], defaultVal);
		}
		private static string SafeToString(Object val, string defaultVal = "")
		{
			// This works with a null source
			if (val == null)
				return defaultVal;

			// Any non-null value is converted with its own ToString, with no format argument.
			return val.ToString();
		}
		#endregion Private Members
	}
}
