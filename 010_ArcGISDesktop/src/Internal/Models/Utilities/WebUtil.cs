/*
 * Wraps WebClient calls that start a download and report through a callback, and JSON helpers that
 * read a DataContract object from a stream or write an object through JsonSerializer. It also
 * passes cached item URL lookups on to the search assistant extension.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using ArcGIS.Desktop.Internal.Search;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
	public class WebUtil
	{
		public static void OpenReadAsync(System.Uri uri, System.Net.OpenReadCompletedEventHandler callback)
		{
			using (System.Net.WebClient client = new System.Net.WebClient())
			{
				client.OpenReadCompleted += (sender, e) => callback.Invoke(sender, e);
				client.OpenReadAsync(uri);
			}
		}

		#region JSON Serialize/Deserialize Helper

		public static T? ReadObject<T>(Stream stream) where T : class
		{
			try
			{
				DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(T));
				// Any exception during reading returns null, as does a result that is not a T, so
				// a null result does not show which of the two happened.
				object? obj = deserializer.ReadObject(stream);
				return obj as T;
			}
			catch
			{
				return null;
			}
		}

		public static string SaveObject<T>(T? obj) where T : class
		{
			JsonSerializer jsonSerializer = new JsonSerializer();
			return jsonSerializer.SaveObject(obj);
		}

		#endregion

		public static void DownloadStringAsync(string url, object? userState, System.Net.DownloadStringCompletedEventHandler callback)
		{
			// Builds a Uri from the string first, so a malformed or null URL throws before any
			// request starts.
			DownloadStringAsync(new System.Uri(url), userState, callback);
		}

		public static void DownloadStringAsync(System.Uri uri, object? userState, System.Net.DownloadStringCompletedEventHandler callback)
		{
			using (System.Net.WebClient client = new System.Net.WebClient())
			{
				// The handler is attached directly, and userState comes back to it through the
				// event arguments.
				client.DownloadStringCompleted += callback;
				client.DownloadStringAsync(uri, userState);
			}
		}

		public static string? GetCachedItemUrl(string displayUrl)
		{
			return SearchAssistantExtension.GetCachedItemUrl(displayUrl);
		}

	}

}
