using ArcGIS.Core.Internal;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.SystemCore
{
  /// <summary>
  /// Class that provides access to the connectivity state of the machine
  /// </summary>
  /// <remarks>Provides access to some connectivity APIs</remarks>
  public static class Connectivity
  {
    #region Nested Types
    /// <summary>
    /// The connection status of the machine
    /// </summary>
    public enum ConnectionStatus
    {
      /// <summary>
      /// The order of these members must follow the numbers the native call returns, since the enum
      /// is marshalled directly.
      /// </summary>
      statusDisconnected,
      statusPrivate,
      statusPublic
    }
    #endregion

    #region WinAPI
    /// <summary>
    /// These imports are resolved from AfCore.dll when first called, so a missing library fails at
    /// that call rather than at load.
    /// </summary>
    [DllImport("AfCore.dll", PreserveSig = true), EditorBrowsable(EditorBrowsableState.Never)]
    static extern ConnectionStatus IsInternetConnectionAvailableEx(int timeout);

    [DllImport("AfCore.dll", PreserveSig = true), EditorBrowsable(EditorBrowsableState.Never)]
    [return: MarshalAs(UnmanagedType.I1)]
    static extern bool IsDeviceMobile();

    [DllImport("AfCore.dll", PreserveSig = true), EditorBrowsable(EditorBrowsableState.Never)]
    [return: MarshalAs(UnmanagedType.I1)]
    static extern bool InAirplaneMode();

    [DllImport("AfCore.dll", PreserveSig = true), EditorBrowsable(EditorBrowsableState.Never)]
    [return: MarshalAs(UnmanagedType.I1)]
    static extern bool IsUrlDomainDisallowed([In, MarshalAs(UnmanagedType.BStr)] string urlDomain);

    [DllImport("AfCore.dll", PreserveSig = true), EditorBrowsable(EditorBrowsableState.Never)]
    [return: MarshalAs(UnmanagedType.I1)]
    static extern bool IsUrlDisallowed([In, MarshalAs(UnmanagedType.BStr)] string urlDomain);
#endregion

#region Static

    /// <summary>
    /// Whether external traffic (outside of ArcGIS stack) is disabled
    /// </summary>
    public static bool DisableExternalTraffic  { get; private set; }

    /// <summary>
    /// Initializes map services and identify environment variables
    /// </summary>
    /// <param name="disableExternalTraffic">When true no third party service connections are allowed</param>
    public static void Initialize(bool disableExternalTraffic)
    {
      // Only the first call takes effect; later calls, even with a different value, are ignored.
      if (_isInitialized)
        return;

      _isInitialized = true;

      DisableExternalTraffic = disableExternalTraffic;
    }

    private static bool _isInitialized = false;
    #endregion

    /// <summary>
    /// Returns the connection status of the machine
    /// </summary>
    /// <param name="timeout">Length of time in milliseconds to attempt connection</param>
    /// <returns>A value indicating the internet connection status</returns>
    /// <remarks>The timeout value is an approximate time period where the test for an active connection stops</remarks>
    public static ConnectionStatus GetInternetConnectionStatus(int timeout = 900)
    {
      // The default of 900 ms is approximate; the native check may run somewhat past it.
      return IsInternetConnectionAvailableEx(timeout);
    }

    /// <summary>
    /// Determines if the device is in airplane mode
    /// </summary>
    /// <returns>True if the machine is in airplane mode</returns>
    /// <remarks>This method has limited usage (desktops generally)</remarks>
    public static bool IsInAirplaneMode()
    {
      return InAirplaneMode();
    }

    /// <summary>
    /// Determines if the current machine is a mobile device
    /// </summary>
    /// <returns>Returns true if machine is a mobile device, false if desktop machine</returns>
    /// <remarks>Checks for presence of stylus digitizer</remarks>
    public static bool IsMobileDevice()
    {
      return IsDeviceMobile();
    }

    /// <summary>
    /// The domain is marshalled as a BSTR, so the native side receives a length-prefixed string.
    /// </summary>
    public static bool IsDisallowedDomain(string urlDomain)
    {
      return IsUrlDomainDisallowed(urlDomain);
    }

    public static bool IsDisallowedUrl(string url)
    {
      return IsUrlDisallowed(url);

    }
  }
}
