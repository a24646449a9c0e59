using System;

namespace ArcGIS.Desktop.Internal.Core.Properties;

internal partial class Resources
{
	/// <summary>The name of the user name and password option of the service credentials dialog.</summary>
	public static string ServerAuthentication => GetResourceString("ServerAuthentication", Array.Empty<string>());
}
