// Stand-in: the licence service of the native engine, which is not part of this build. The start
// registers it (ServiceManager) when the engine offers no licence service. It holds no licence
// and authorizes nothing: every check refuses (not signed in, no feature, not authorized), and no
// file, portal answer or setting changes that.
namespace ArcGIS.Desktop.Internal.Core.Licensing
{
  /// <summary>
  /// Every member answers at once without blocking, and every out string or array is filled with an
  /// empty value rather than null, so callers can read lengths and texts without null checks.
  /// </summary>
  internal sealed class NoEngineLicensingService : ILicensingService
  {
    // The codes of LicenseManager.LicensingErrorCodes and FulfillmentCodes that the engine answers.
    private const int NotSignedIn = 200;      // LICENSE_CODE_NOT_SIGNED_IN
    private const int NoFeature = 2;          // LICENSE_CODE_FEATURE_DOES_NOT_EXISTS
    private const int NotAuthorized = 0;      // FulfillmentCodes.NOT_AUTHORIZED
    private const int NamedUserPortal = 1;    // FulfillmentCodes.NAMED_USER_AUTH_AGOL

    /// <summary>
    /// The only state: the portal and session name are held in memory and never reach the engine;
    /// setters turn null into an empty string, so the getters always return a string.
    /// </summary>
    private string _authorizationPortal = string.Empty;
    private string _sessionName = string.Empty;

    /// <summary>
    /// Both sign-in paths answer NotSignedIn, the same code LastLicenseCheckoutError and
    /// CanApplicationRun give, so the reported error matches what the start saw.
    /// </summary>
    public int InitProLicense() => NotSignedIn;
    public int GetProLicenseUsingAGOL2(string userEntitlements, string signature, int environment) => NotSignedIn;
    /// <summary>
    /// A licence file is answered with NoFeature rather than NotSignedIn, whatever the path or
    /// password.
    /// </summary>
    public int GetProLicenseFromFile(string licenseFilePath, string password) => NoFeature;
    public void GetProLicenseUsingAGOL(string userID, string orgName, string orgType, string[] userTags, int numberOfTags) { }
    /// <summary>
    /// The offline request is ignored, so GetWorkingMode keeps returning false; error_code carries
    /// NotSignedIn as decimal text, "200".
    /// </summary>
    public bool SetWorkingMode(System.IntPtr pHwnd, bool bWorkOffline, bool bInformLicensingPortal, out string error_code)
    {
      error_code = NotSignedIn.ToString();
      return false;
    }
    public bool SetWorkingModePortalOnly(System.IntPtr pHwnd, bool bWorkOffline, out string error_code)
    {
      error_code = NotSignedIn.ToString();
      return false;
    }
    public int[] ExtensionManager_ReturnOrganizationalCapabilities() => new int[0];
    /// <summary>
    /// Empty arrays rather than null, so a caller that pairs fIds with exps by index finds no
    /// pairs.
    /// </summary>
    public int GetProductDetails(string featureName, out string[] fIds, out string[] exps)
    {
      fIds = new string[0];
      exps = new string[0];
      return NoFeature;
    }
    public bool GetWorkingMode() => false;
    public int CanApplicationRun() => NotSignedIn;
    public bool IsPasswordProtectedESLFFile(string filePath) => false;
    public void StartApplicationHeartBeat(bool offlineToOnline) { }
    public void PerformHealthCheck(bool bLicensingSrvSignedOn, bool bAvailable) { }
    public string GetAuthorizationPortal() => _authorizationPortal;
    public void SetAuthorizationPortal(string authorizationPortalURL) => _authorizationPortal = authorizationPortalURL ?? string.Empty;
    public bool IsAuthorizedWithESLF() => false;
    public string GetLicenseUser() => string.Empty;
    public void ResetAuthorizationPortal() => _authorizationPortal = string.Empty;
    public string GetSessionName() => _sessionName;
    public void SetSessionName(string sessionName) => _sessionName = sessionName ?? string.Empty;
    public int FulfillmentSource() => NotAuthorized;
    public void SwitchAuthMode(int mode) { }
    public int ExtensionManager_Init() => 0;
    public void ExtensionManager_End() { }
    /// <summary>
    /// CheckOutExtension does nothing, so this stays false: LicensingModel.CheckOutExtensionAsync
    /// then yields false, and ReturnExtensionAsync yields true because nothing is held.
    /// </summary>
    public bool ExtensionManager_IsExtensionCheckedOut(int extensionCode) => false;
    public void ExtensionManager_CheckOutExtension(int extensionCode) { }
    public void ExtensionManager_ReturnExtension(int extensionCode) { }
    /// <summary>
    /// With persisted, checked out and borrowed (0, which LicensingModel tests with != 0) all
    /// false, GetExtensionItemsWithCoreProduct leaves every extension row unchecked.
    /// </summary>
    public bool ExtensionManager_IsExtensionPersisted(int extensionCode) => false;
    public bool ExtensionManager_PersistExtension(int extensionCode) => false;
    public bool ExtensionManager_RemovePersistedExtension(int extensionCode) => false;
    public int ExtensionManager_IsFeatureBorrowed(int coreOrExtensionCode) => 0;
    public int ExtensionManager_BorrowFeature(int coreOrExtensionCode, int days) => NoFeature;
    public int ExtensionManager_ReturnBorrowedFeature(int coreOrExtensionCode) => NoFeature;
    public bool ExtensionManager_CheckIndoorsExtension(bool bPortalStateChange) => false;
    /// <summary>
    /// One element, NoFeature, so a caller walking the results sees a single failure instead of an
    /// empty list.
    /// </summary>
    public int[] ExtensionManager_InitExtensionsAfterAppStartUp() => new[] { NoFeature };
    public int[] ExtensionManager_PersistedExtensions() => new int[0];
    public int GetLicenseExpirationDate(int code, out string date, bool lmOffline)
    {
      date = string.Empty;
      return NoFeature;
    }
    /// <summary>
    /// Both false, so LicensingModel.AreExtensionsAvailable is false for any numeric code, and
    /// UpdateAvailability's default branch marks the row unavailable.
    /// </summary>
    public bool IsExtensionLicenseAvailable(int code) => false;
    public bool IsCUExtensionLicenseAvailable(int code, bool lmOffline) => false;
    /// <summary>
    /// Level 0 here and in both core level getters, so the three readings agree.
    /// </summary>
    public int GetLicenseLevel() => 0;
    public int AuthConfiguration_VerifyLM(string LM) => NoFeature;
    public int AuthConfiguration_GetLM(out string primaryLM, out string backupLM)
    {
      primaryLM = string.Empty;
      backupLM = string.Empty;
      return NoFeature;
    }
    public int AuthConfiguration_SetLM(string primaryLM, string backupLM) => NoFeature;
    public int AuthConfiguration_GetCoreLevel() => 0;
    public int AuthConfiguration_GetCoreLevelSingleUse() => 0;
    public int AuthConfiguration_SetCoreLevel(int coreProductCode) => NoFeature;
    /// <summary>
    /// Returns LICENSE_CODE_FEATURE_DOES_NOT_EXISTS, not LICENSE_CODE_NONE, which
    /// UpdateAvailability tests for: a concurrent row shows unavailable with no expiration and a
    /// count of 0, and CreateCoreItem leaves the core row unchecked.
    /// </summary>
    public int AuthConfiguration_CheckFeatureAvailabilityConcurrentUse(int coreFeatureOrExtension, string LM, out string expiration, out int availableCount)
    {
      expiration = string.Empty;
      availableCount = 0;
      return NoFeature;
    }
    public int AuthConfiguration_SetAuthorizationMode(int authMode) => NoFeature;
    /// <summary>
    /// Same refusal for single use: UpdateAvailability sets IsAvailable false and Expiration to
    /// empty.
    /// </summary>
    public int AuthConfiguration_CheckFeatureAvailabilitySingleUse(int coreFeatureOrExtension, out string expiration)
    {
      expiration = string.Empty;
      return NoFeature;
    }
    public string AuthConfiguration_AuthorizationOptionsForSAW(int coreProductCode) => string.Empty;
    public string AuthConfiguration_DeauthorizationOptionsForSAW() => string.Empty;
    // The named user licence (a portal sign-in) is the mode the start tries; nobody is signed in.
    public int AuthConfiguration_GetAttemptedAuthorizationMode() => NamedUserPortal;
    public int AuthConfiguration_GetOnPremMode() => 0;
    public bool IsLicenseServiceInstalled() => false;
    public int CurrentUserAvailSeats(int product) => 0;
    // Nothing to repair: a zero would ask the start to authorize again on its own.
    public int CheckRepair(out string options)
    {
      options = string.Empty;
      return NoFeature;
    }
    public bool LicenseSettingsOverriden() => false;
    public bool LockAllLicensingSettings() => false;
    public int LastLicenseCheckoutError() => NotSignedIn;
    public void UpdateSessionNameUIOnly(string session_name) { }
    public int GetFulfillmentID(string featureName, out string fulfillmentID)
    {
      fulfillmentID = string.Empty;
      return NoFeature;
    }
    public int GetSUFeatureName(int productCode, out string featureName)
    {
      featureName = string.Empty;
      return NoFeature;
    }
    /// <summary>
    /// False, in line with the refused sign-in: no portal is reachable.
    /// </summary>
    public bool CanConnectToAuthPortal() => false;
    public void UseAltID() { }
    public void ResetLMJob() { }
    /// <summary>
    /// Both licence manager names come back empty, matching AuthConfiguration_GetLM.
    /// </summary>
    public void GetOnPremLM(out string lm) => lm = string.Empty;
    public void GetActiveCULM(out string lm) => lm = string.Empty;
    public void RefreshSignOnState() { }
    public bool CanIRunDrone2MapAdvanced() => false;
    /// <summary>
    /// The Drone2Map checks refuse like the feature checks, with an empty expiration.
    /// </summary>
    public int AuthConfiguration_CheckDrone2MapAdvAvailabilitySingleUse(out string expiration)
    {
      expiration = string.Empty;
      return NoFeature;
    }
    public int AuthConfiguration_CheckDrone2MapStdAvailabilitySingleUse(out string expiration)
    {
      expiration = string.Empty;
      return NoFeature;
    }
    public void SetCustomTimeoutOnPrem(int timeout) { }
  }
}
