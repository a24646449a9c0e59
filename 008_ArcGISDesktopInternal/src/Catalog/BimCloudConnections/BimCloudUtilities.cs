/*
 * Tests whether the system default proxy sends a fixed test address through a proxy.
 */
using System;
using System.Net;

namespace ArcGIS.Desktop.Internal.Catalog.BimCloudConnections
{
	internal class BimCloudUtilities
	{
		private const string TEST_URL = "https://www.arcgis.com/sharing/rest";
		protected internal static bool IsProxyActive()
		{
			var proxy = WebRequest.DefaultWebProxy;

			if (proxy is null)
				return false;

			// GetProxy returns the destination itself when no proxy applies; a null result also
			// falls back to the test URL and counts as no proxy.
			return (proxy.GetProxy(new Uri(TEST_URL))?.AbsoluteUri ?? TEST_URL) != TEST_URL;
		}
	}
}
