/*
 * Lazily builds one ResourceManager over the resources with the class's base name in its own
 * assembly. Each string property then looks up the key equal to its own name. Every lookup uses
 * the UI culture of the thread reading the property, so one property can give different text on
 * threads with different cultures. No string is cached here, so each read goes back to the
 * manager.
 */
namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The strings of the OAuth connections and the cloud drive (their pages, dialogs and messages),
  /// looked up by name in the culture of the calling thread.
  /// </summary>
  internal static class OAuthConnectionsRes
  {
    /// <summary>
    /// Null until the first string is read; after that it holds the one manager every lookup uses.
    /// </summary>
    private static global::System.Resources.ResourceManager _resourceManager;

    /// <summary>
    /// The ?? assignment creates the manager on first use and stores it for later reads. The base
    /// name must match the embedded resources' name, or lookups throw
    /// MissingManifestResourceException.
    /// </summary>
    private static global::System.Resources.ResourceManager ResourceManager =>
      _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Internal.Core.OAuthConnectionsRes", typeof(OAuthConnectionsRes).Assembly));

    /// <summary>
    /// The culture passed is the calling thread's at the moment of the read. ResourceManager falls
    /// back through parent cultures to the neutral resources, and returns null when no resource has
    /// the key.
    /// </summary>
    private static string GetResourceString(string key) =>
      ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

    /// <summary>
    /// Recomputed on each read, so the text follows the thread's current UI culture. The key string
    /// must stay equal to the resource name even if the property is renamed.
    /// </summary>
    public static string AddConnection => GetResourceString("AddConnection");

    public static string AddOAuthConnectionGenericFailureMsg => GetResourceString("AddOAuthConnectionGenericFailureMsg");

    public static string CloseApplicationMessage => GetResourceString("CloseApplicationMessage");

    public static string ContinueMessage => GetResourceString("ContinueMessage");

    public static string CustomType => GetResourceString("CustomType");

    public static string DiscardCheckoutErrorMessage => GetResourceString("DiscardCheckoutErrorMessage");

    public static string DiscardCheckoutErrorTitle => GetResourceString("DiscardCheckoutErrorTitle");

    public static string DiscardCheckoutTitle => GetResourceString("DiscardCheckoutTitle");

    public static string DiscardingCheckoutsDialogMessage => GetResourceString("DiscardingCheckoutsDialogMessage");

    public static string EditConnection => GetResourceString("EditConnection");

    public static string EditOAuthConnectionGenericFailureMsg => GetResourceString("EditOAuthConnectionGenericFailureMsg");

    public static string GoogleOAuthConnectionType => GetResourceString("GoogleOAuthConnectionType");

    public static string InvalidOneDriveAccoutMessage => GetResourceString("InvalidOneDriveAccoutMessage");

    public static string LoadingDialogMessage => GetResourceString("LoadingDialogMessage");

    public static string MicrosoftAzureAD => GetResourceString("MicrosoftAzureAD");

    public static string MultipleInstancesRunningTitle => GetResourceString("MultipleInstancesRunningTitle");

    public static string MultipleProInstancesErrorMessage => GetResourceString("MultipleProInstancesErrorMessage");

    public static string OAuthConnectionNameExistMsg => GetResourceString("OAuthConnectionNameExistMsg");

    public static string OAuthConnectionNameInValidCharMsg => GetResourceString("OAuthConnectionNameInValidCharMsg");

    public static string OneDriveItemsDiscardCheckoutDisabledMissingOneDriveConnectionToolTip => GetResourceString("OneDriveItemsDiscardCheckoutDisabledMissingOneDriveConnectionToolTip");

    public static string OneDriveItemsDiscardCheckoutDisabledMultipleInstancesToolTip => GetResourceString("OneDriveItemsDiscardCheckoutDisabledMultipleInstancesToolTip");

    public static string OptOutOneDriveTitle => GetResourceString("OptOutOneDriveTitle");

    public static string OptOutOneDriveWarningMessage => GetResourceString("OptOutOneDriveWarningMessage");

    public static string ShutdownRequiredTitle => GetResourceString("ShutdownRequiredTitle");

    public static string SignInToMicrosoftOneDriveToProceedText => GetResourceString("SignInToMicrosoftOneDriveToProceedText");
  }
}
