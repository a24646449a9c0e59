/*
 * Holds a proxy server's name together with a user name and password for it.
 */
namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
	internal struct ProxyCredentialInfo
	{
		public string Server { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
	}
}
