using ArcGIS.Desktop.Framework;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administrator Settings Related to Authentication
  /// </summary>
  public static class AuthenticationSettings
  {
    /// <summary>
    /// Authentication connections to restrict sign-in to
    /// </summary>
    public static List<AdministratorSetting<string>> AuthConnections
    {
      get
      {
        // Returns a list holding one string setting per connection. Each access calls
        // GetAuthenticationSetting again.
        return FrameworkApplication.AdministratorSettings.GetAuthenticationSetting();
      }
    }

	/// <summary>
	/// Setting to opt sign in to OneDrive and Office 365
	/// </summary>
	public static AdministratorSetting<bool> OptInOneDrive
    {
      get
      {
        // OptInOneDrive uses ReadSetting, unlike AuthConnections.
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Authentication/OptInOneDrive");
      }
    }
  }
}
