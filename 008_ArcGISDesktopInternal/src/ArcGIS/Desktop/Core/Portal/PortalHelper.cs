using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core.Portal
{
	/// <summary>
	/// Reads a portal item's record values (type text, urls, portal time stamps, comma lists) and
	/// downloads its data.
	/// </summary>
	internal static class PortalHelper
	{
		internal static PortalItemType PortalItemTypeFromString(string type) => PortalQueryParameters.PortalItemTypeFromString(type);

		internal static Uri UrlToUri(string url) => string.IsNullOrEmpty(url) ? null : new Uri(url, UriKind.RelativeOrAbsolute);

		internal static Uri ThumbnailPath(string path) => UrlToUri(path);

		/// <summary>Portal time stamps are milliseconds since 1970 (UTC); anything else gives DateTime.MinValue.</summary>
		internal static DateTime ConvertPortalTimeStamp(string stamp) =>
			long.TryParse(stamp, out var ms) ? DateTimeOffset.FromUnixTimeMilliseconds(ms).UtcDateTime : DateTime.MinValue;

		/// <summary>The record keeps lists joined with commas, each value possibly in its JSON quotes.</summary>
		internal static IReadOnlyList<string> ItemValueAsStrings(string value) =>
			(value ?? "").Split(',').Select(s => s.Trim().Trim('"')).Where(s => s.Length > 0).ToList();

		/// <summary>Saves the item's data (its /data resource, with the sign-in token when signed on) to the file.</summary>
		internal static Task<bool> GetDataAsync(PortalItem item, string fileName)
		{
			return Task.Run(() =>
			{
				try
				{
					string uri = item.BaseUrlInternal.TrimEnd('/') + "/sharing/rest/content/items/" + item.ItemID + "/data";
					var portal = ArcGISPortalManager.Current.GetActivePortal();
					if (portal != null && portal.IsSignedOn())
						uri += "?token=" + portal.GetToken();
					var response = new EsriHttpClient().Get(uri);
					if (!response.IsSuccessStatusCode)
						return false;
					File.WriteAllBytes(fileName, response.Content.ReadAsByteArrayAsync().Result);
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			});
		}
	}
}
