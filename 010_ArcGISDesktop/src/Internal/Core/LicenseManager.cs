using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.Licensing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
namespace ArcGIS.Desktop.Internal.Core
{
  internal sealed class LicenseManager : PropertyChangedBase, ILicensingSync
  {
		#region nested enums

		public enum ExtensionCodes { esri_extension_GEOSTATISTICAL_ANALYST = 6, esri_extension_NETWORK_ANALYST = 8,
			esri_extension_3D_ANALYST = 9, esri_extension_SPATIAL_ANALYST = 10, esri_extension_WORKFLOW_MANAGER = 40,
			esri_extension_DATA_REVIEWER = 47, esri_extension_STREETMAP_PREMIUM_NORTH_AMERICA = 72, esri_extension_STREETMAP_PREMIUM_EUROPE = 73
		};

		public enum ExtensionErrorCodes { esri_extension_ErrorCode_PEM_NO_ERROR = 0, esri_extension_ErrorCode_PEM_FAILURE = 1, esri_extension_ErrorCode_PEM_NOT_INITIALIZED = -4001,
			esri_extension_ErrorCode_PEM_ALREADY_INITIALIZED = -4002, esri_extension_ErrorCode_PEM_NOT_CONCURRENT_USE = -4003,
			esri_extension_ErrorCode_PEM_BAD_PRODUCT_CODE = -4004, esri_extension_ErrorCode_PEM_LIC_SERVICE_NOT_INSTALLED = -4005,
			esri_extension_ErrorCode_PEM_LM_NO_BORROW = -4006, esri_extension_ErrorCode_PEM_NO_RETURN = -4013, esri_extension_ErrorCode_PEM_RETURN_NO_PERSIST = -4014,
			esri_extension_ErrorCode_PEM_NO_RETURN_NO_PERSIST = -4015, esri_extension_ErrorCode_PEM_INVALID_DATA_STRUCT = -4012, esri_extension_ErrorCode_PEM_LM_INVALID_BORROW_DAYS = -4007,
			esri_extension_ErrorCode_PEM_LM_CHCKOUTFAIL_ALL_IN_USE = -4008, esri_extension_ErrorCode_PEM_LM_CHCKOUTFAIL_NOT_AVAIL = -4009, esri_extension_ErrorCode_PEM_LM_CHCKOUTFAIL_EXPIRED = -4010,
			esri_extension_ErrorCode_PEM_LM_CHCKOUTFAIL_UNKNOWN = -4011
		};

		public enum FulfillmentCodes { NOT_AUTHORIZED = 0, 
																	NAMED_USER_AUTH_AGOL = 1, 
																	NAMED_USER_AUTH_ONPREMISE = 2, 
																	SINGLE_USE_AUTH = 3, 
																	CONCURRENT_USE_AUTH = 4, 
																	SINGLE_USE_RLM_AUTH = 5
		};

		public enum LicensingErrorCodes { LICENSE_CODE_SUCCESS = 0, LICENSE_CODE_NONE = LICENSE_CODE_SUCCESS, LICENSE_CODE_ALL_LICENSES_IN_USE = 1, LICENSE_CODE_FEATURE_DOES_NOT_EXISTS = 2, LICENSE_CODE_TIMED_OUT = 3,
				LICENSE_CODE_UNKNOWN = 4, LICENSE_CODE_CLOCK_ROLLBACK_DETECTED = 5, LICENSE_CODE_HARD_APPLICATION_TIMEOUT = 6, LICENSE_CODE_CU_HOST_DOWN = 7,
				LICENSE_CODE_LM_CLOCK_ROLLBACK_DETECTED = 8, LICENSE_CODE_INVALID_LMGR = 9, LICENSE_CODE_LMGR_NOT_RUNNING = 10, LICENSE_CODE_OLD_VENDOR_DAEMON = 11,
				LICENSE_CODE_ESLF_INVALID_HASH = 101, LICENSE_CODE_ESLF_FILE_EXPIRED = 102, LICENSE_CODE_ESLF_INVALID_PASSWD = 103,
				LICENSE_CODE_ESLF_NO_MATCH_MAC_ADDRESS = 104, LICENSE_CODE_ESLF_NO_MATCH_HOST_NAME = 105, LICENSE_CODE_ESLF_NO_MATCH_IP_ADDRESS = 106, LICENSE_CODE_ESLF_NO_MATCH_DOMAIN = 107,
				LICENSE_CODE_ESLF_NO_MATCH_UMN = 108,
				LICENSE_CODE_NOT_SIGNED_IN = 200, LICENSE_CODE_UNAUTHORIZED_USER_SIGNED_IN = 201,
				LICENSE_CODE_AUTHORIZE_ESLF = 300,
        LICENSE_CODE_REAUTHORIZE_ESLF = 301};

		/// <summary>What the engine's repair check answers: the authorization must be repaired, or it holds.</summary>
		public enum LicensingRepairCodes { LICENSE_CODE_REPAIR_MORE = 0, LICENSE_CODE_REPAIR_ENOUGH = 1 };

		public enum OrgExtensions { Indoors = 1000, IndoorsMaps = 1001, IndoorsSpaces = 1002, Workflow = 1003, IPS = 1004 };

		public enum PortalSource { PortalSrcUnknown = 0, PortalSrcDevExt = 1, PoralSrcQAExt = 2, PortalSrcProdAGOL = 3, PortalSrcOnPremPortal = 4 };

		public enum ProductCodes { esri_product_PEM_DESKTOP_ADVANCED = 1, esri_product_PEM_DESKTOP_STANDARD = 3, esri_product_PEM_DESKTOP_BASIC = 11 };

		public enum SwitchAuthModes { NAMED_USER = 1, TRUSTED_STORAGE = 2 };

		#endregion nested enums

		#region private members

		private bool _workOffline;
		private bool _checkingForLicense;
		internal LicensingBackstageViewModel _license_backstage_vm;
		private static ILicensingService _licensingService;
    private static string _authorizationPortalURL;
    static bool _applicationCloseInProgress;
		#endregion private members

		#region constructor
		internal LicenseManager()
		{
			// Registers this instance as the licensing DLL's callback target. The finalizer
			// unregisters it.
			if (LicensingService is IDesktopServiceRegisterSync handlerSync)
			{
				handlerSync.Advise(this);
			}
		}

		~LicenseManager()
		{ 
			if (LicensingService is IDesktopServiceRegisterSync handlerSync)
			{
				handlerSync.Unadvise();
			}
    }
		#endregion constructor

		#region properties


		public bool WorkOffline
		{
			get
			{
				return _workOffline;
			}

			set
			{
				SetProperty(ref _workOffline, value, () => WorkOffline);
			}
		}

		public bool CheckingForLicense
		{
			get { return _checkingForLicense; }
			set 
			{
				SetProperty(ref _checkingForLicense, value, () => CheckingForLicense);
			}
		}

		internal LicensingBackstageViewModel LicenseBackstageVM
		{
			get
			{
				return _license_backstage_vm;
			}

			set
			{
				SetProperty(ref _license_backstage_vm, value, () => LicenseBackstageVM);
			}
		}
		#endregion properties

		#region public static methods
		public static LicenseManager CreateLicenseManager(Progressor progressor)
		{
			var retVal = new LicenseManager();
			try
			{
				// retrieve current Working Mode on ArcGIS Pro startup
				retVal.WorkOffline = LicensingService.GetWorkingMode();

				AGOLSignOnEvent.Subscribe(retVal.OnSignOnEvent, false);
				PortalAvailableStateEvent.Subscribe(retVal.OnPortalAvailableStateEvent, false);
			}
			catch
			{
				// exception from talking to the service - treat as talking with a portal
				retVal.WorkOffline = false;
			}

			return retVal;
		}
		#endregion public static methods

		#region internal static properties

    internal static ILicensingService LicensingService
    {
      get
      {
        // Resolved lazily and cached for the process. If the lookup returns null it is retried on
        // the next access.
        if (_licensingService == null)
          _licensingService = ServiceManager.Find<ILicensingService>();

        return _licensingService;
      }
    }

    #endregion internal static properties

    #region sync methods

    /// <summary>
    /// This synchronous method returns the portal source derived from Sign On and Licensing
    /// </summary>
    /// <returns>Licensing source</returns>
    public PortalSource GetLicensingPortalSourceSync()
    {
      var authorizationPortal = GetAuthorizationPortal();

      var signOn = CoreModule.Current is IInternalCoreModule coreModule ? coreModule.GetSignOn() : null;
      if (signOn is null)
        return PortalSource.PortalSrcUnknown;

      // Sign-on state is established before IsPortal is asked about the authorization portal.
      signOn.EstablishInitialState();

      // This check never fires through GetAuthorizationPortal, which always returns a non-empty
      // URL.
      if (String.IsNullOrWhiteSpace(authorizationPortal))
        return PortalSource.PortalSrcUnknown;
      if (signOn.IsPortal(authorizationPortal))
        return PortalSource.PortalSrcOnPremPortal;
      else
      {
        Uri uri = null;
        // An unparsable portal URL is treated as production ArcGIS Online.
        try
        {
          uri = new Uri(authorizationPortal);
        }
        catch 
        {
          return PortalSource.PortalSrcProdAGOL;
        }
        // DevOps testing is different from production
        if (uri.Host.Equals("devext.arcgis.com",StringComparison.OrdinalIgnoreCase))
          return PortalSource.PortalSrcDevExt;
        if (uri.Host.EndsWith(".mapsdevext.arcgis.com",StringComparison.OrdinalIgnoreCase))
          return PortalSource.PortalSrcDevExt;
        // QA testing is different from production
        if (uri.Host.Equals("qaext.arcgis.com",StringComparison.OrdinalIgnoreCase))
          return PortalSource.PoralSrcQAExt;
        if (uri.Host.EndsWith(".mapsqa.arcgis.com",StringComparison.OrdinalIgnoreCase))
          return PortalSource.PoralSrcQAExt;
        // default to production environment
        return PortalSource.PortalSrcProdAGOL;
      }
    }

    #endregion

    #region Internal/Private Licensing methods

    /// <summary>
    /// This method returns the portal source derived from Sign On and Licensing
    /// </summary>
    /// <returns>Licensing source</returns>
    public Task<PortalSource> GetLicensingPortalSource()
    {
      return BackgroundTask.Run<PortalSource>(TaskPriority.normal, () =>
      {
        return GetLicensingPortalSourceSync();
      }, BackgroundProgressor.None);
    }

    //This method returns information as to whether or not this current instance of the application is
    //allowed to run given the login credentials that have been supplied through sign on.
    public LicensingErrorCodes CanApplicationRun()
		{
			try
			{
				int retCode = LicensingService.CanApplicationRun();
				// Negative service codes are folded to positive, so -3 and 3 both map to
				// LICENSE_CODE_TIMED_OUT. Values outside the enum pass through unnamed.
				if (retCode < 0)
					retCode *= -1;

				return (LicensingErrorCodes)retCode;
			}
			catch
			{
				return LicensingErrorCodes.LICENSE_CODE_UNKNOWN;
			}
		}

		/// <summary>
		/// Method that calls into the licensing service to switch us to Online/Offline
		/// </summary>
		/// <param name="bWorkOffline"></param>
		/// <returns></returns>
    public bool SetWorkingMode(nint handle, bool bWorkOffline, bool bInformLicensingPortal, out string error_code)
		{
			error_code = "";
			try
			{
        // WorkOffline is updated only after the service confirms the switch, so the property never
        // shows a mode the service rejected.
        if (LicensingService.SetWorkingMode(handle, bWorkOffline, bInformLicensingPortal, out error_code))
				{
					WorkOffline = bWorkOffline;
					return true;
				}
			}
			catch
			{
				;
			}

			return false;
		}

    /// <summary>
    /// Sets the application environment using portal credentials only; set portal as host
    /// </summary>
    /// <param name="bWorkOffline">Offline flag</param>
    /// <param name="error_code">Any errors encountered</param>
    /// <returns></returns>
    public bool SetWorkingModePortalOnly(nint handle, bool bWorkOffline, bool bInformLicensingPortal, out string error_code)
		{
      error_code = "";
			try
			{
        // bInformLicensingPortal is accepted but not passed to the portal-only service call.
        if (LicensingService.SetWorkingModePortalOnly(handle, bWorkOffline, out error_code))
        {
          WorkOffline = bWorkOffline;
          return true;
        }
      }
      catch
			{
				;
			}

			return false;
		}

    /// <summary>
    /// Set custom timeout value for licensing polling thread in seconds
    /// </summary>
    /// <param name="timeout"></param>
    public void SetCustomTimeoutOnPrem(int timeout)
    {
      try
      {
        LicensingService.SetCustomTimeoutOnPrem(timeout);
      }
      catch
      {
        ;
      }
      return;
    }

    //This api will be noticeably slow so the UI needs to take that into account and 
    //run this on a background thread
    /// <summary>
    /// Authorize ArcGIS Pro with the specified text, environment and fulfillment.
    /// 
    /// </summary>
    /// <param name="userEntitlements">The user entitlements string which should contain all of the provisioned ArcGIS Pro entitlements 
    /// for the named user for the given authorization environment type.
    ///</param>
    /// <param name="signature">The digital signature with hexadecimal encoding which was taken from current sign on item index.
    /// Maybe <see langword="null"/>, in which case the <paramref name="userEntitlements"/> is a digitally signed string of 
    /// entitlements (such as the one provided by SignOn.</param>
    /// <param name="environment">The environment to authorize with. Must be one of the following values:
    /// <list type="bullet">
    /// <item>PortalSrcUnknown = 0</item>
    /// <item>PortalSrcDevExt = 1</item>
    /// <item>PoralSrcQAExt = 2</item>
    /// <item>PortalSrcProdAGOL = 3</item>
    /// <item>PortalSrcOnPremPortal = 4</item>
    /// </list>
    /// </param>
    /// <param name="progressor">Progressor with hookups for cancellation.</param>
    /// <returns></returns>
    public int GetProLicensseUsingAGOL(string userEntitlements, string signature, LicenseManager.PortalSource environment, Progressor progressor)
		{
			try
			{
        return LicensingService.GetProLicenseUsingAGOL2(userEntitlements, signature, (int)environment);
      }
      catch
			{
				;
			}

			// -20 is what the caller receives when the service call throws. Otherwise the service
			// code is returned unchanged.
			return -20;
		}

    /// <summary>
    /// Authorize ArcGIS Pro with the specified named user properties.
    /// This method will be noticeably slow so the UI needs to take that into account and run this on a background thread.
    /// </summary>
    /// <param name="userID">The named user ID to authenticate with.</param>
    /// <param name="orgName">The organization name of the named user to authenticate with.</param>
    /// <param name="orgType">The organization type of the named user to authenticate with.</param>
    /// <param name="userTags">The user tags associated with the named user of the organization to authenticate with.</param>
    /// <param name="progressor">Progressor with hookups for cancellation.</param>
    /// <returns></returns>
    public bool GetProLicensseUsingAGOL(string userID, string orgName, string orgType, List<string> userTags, Progressor progressor)
    {
      try
      {
        // get the user tags
        var userTagsArr = new string[userTags.Count];
        int i = 0;
        foreach (var userTag in userTags)
          userTagsArr[i++] = userTag;
   
        // authorize
        LicensingService.GetProLicenseUsingAGOL(userID, orgName, orgType, userTagsArr, userTags.Count);
        // True only means the call did not throw. The service result is not inspected.
        return true;
      }
      catch
      {
        ;
      }

      return false;
    }

    //This method will be noticeably slow so the UI needs to take that into account and run this on a background thread
    //This method takes the encrypted path to a license file that contains data and file format validation.  This function
    //will return a status code indicating the current status of the license check
    public LicenseManager.LicensingErrorCodes GetProLicenseFromFile(string licenseFilePath, string password, Progressor progressor)
		{
			try
			{
				int licenseReturnCode = LicensingService.GetProLicenseFromFile(licenseFilePath, password);
				// Same sign folding as CanApplicationRun: the service may report a code negated,
				// and the enum lists only positive values.
				if (licenseReturnCode < 0)
					licenseReturnCode *= -1;

				return (LicensingErrorCodes)licenseReturnCode;
			}
			catch
			{
				return LicensingErrorCodes.LICENSE_CODE_UNKNOWN;
			}
		}

    /// <summary>
    /// Initialize ArcGIS Pro level licensing by authenticating with the current sign-on infomation (if any) or to use the
    /// last failure (e.g. product license does not exist) if there is no session credentials. The license initialization happens only once and all subsequent calls will simply
    /// return the initialization status.
    /// </summary>
    /// <returns></returns>
    public static LicenseManager.LicensingErrorCodes InitProLicense()
		{
			try
			{
				int licenseReturnCode = LicensingService.InitProLicense();
				// Same sign folding as CanApplicationRun.
				if (licenseReturnCode < 0)
					licenseReturnCode *= -1;

				return (LicensingErrorCodes)licenseReturnCode;
			}
			catch
			{
				return LicensingErrorCodes.LICENSE_CODE_UNKNOWN;
			}
		}

    public bool IsPasswordProtectedESLFFile(string filePath)
    {
      try
      {
        return LicensingService.IsPasswordProtectedESLFFile(filePath);
      }
      catch
      {
      }

      return false;
    }

    public Task<bool> IsPasswordProtectedESLFFileAsync(string filePath)
    {
      return Task.Run(() => IsPasswordProtectedESLFFile(filePath));
    }

    /// <summary>
    /// Determines whether this ArcGIS Pro instance has been authorized using an ESLF file.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if yes; otherwise, <c>false</c>.
    /// </returns>
    public bool IsAuthorizedWithESLF()
    {
      try
      {
        return LicensingService.IsAuthorizedWithESLF();
      }
      catch
      {
        ;
      }

      return false;
    }

    /// <summary>
    /// Internally called to retrieve the licensing name for GetLicenseUserAsync
    /// </summary>
    /// <returns></returns>
    internal string GetLicenseUserSync()
    {
      try
      {
        return LicensingService.GetLicenseUser();
      }
      catch
      {
        ;
      }

      return "";
    }

    public Task<string> GetLicenseUserAsync()
		{
			return Task.Run(() =>
		 {
			 try
			 {
				 return LicensingService.GetLicenseUser();
			 }
			 catch
			 {
				 ;
			 }

			 return "";
		 });
		}

		//This method can be called to retrieve the session name which is how we track who has the license.
		public string GetSessionName()
		{
			try
			{
				return LicensingService.GetSessionName();
			}
			catch
			{
				;
			}

			return "";
		}

		//This method will tell the licensing service what name to use to track the license
		public Task SetSessionNameAsync(string sessionName)
		{
			if (string.IsNullOrWhiteSpace(sessionName))
				return null;

			return BackgroundTask.Run(TaskPriority.normal, () =>
			{
				try
				{
					LicensingService.SetSessionName(sessionName);
				}
				catch
				{
					;
				}
			}, BackgroundProgressor.None);
		}

		//called before signin so that we can reset this value to empty
		public Task ResetAuthorizationPortalAsync()
		{
			return BackgroundTask.Run(TaskPriority.normal, () =>
		  {
			  try
			  {
				  LicensingService.ResetAuthorizationPortal();
			  }
			  catch
			  {
				  ;
			  }
		  }, BackgroundProgressor.None);
		}

    //Make call to have the licensing service start this heartbeat.  This call is non blocking.  It just triggers
    //the licensing service to start the background thread that monitors the licensing status.
    public void StartApplicationHeartBeat()
    {
      try
      {
        LicensingService.StartApplicationHeartBeat(false);
      }
      catch
      {
        ;
      }
    }

    public string GetAuthorizationPortal()
		{
			string defaultPortal = "https://www.arcgis.com/";
			try
			{
				string sURL = LicensingService.GetAuthorizationPortal();
				// An empty or failing service answer falls back to the public ArcGIS Online
				// portal, so callers always get a non-empty URL.
				if (String.IsNullOrEmpty(sURL))
					return defaultPortal;
				else
					return sURL;
			}
			catch
			{
				;
			}
			return defaultPortal;
		}

		//Asynchronous method to query the teh authorization portal (BIL located portal name)
		public Task<string> GetAuthorizationPortalAsync(Progressor progressor)
		{
			return Task.Run(() =>
			{
				return GetAuthorizationPortal();
			});
    }

    //
    // Normalizes the given url and compares it with the current authorization portal.
    // Then calls to update BIL with the new value and resets the what is considered the signed on portal
    //
    public Task<bool> SetAuthorizationPortalAsync(string authorizationPortalURL)
    {
      return Task.Run(() =>
      {
        try
        {
          // first make sure this URL has a trailing /
          // always trim trailing and preceding spaces
          authorizationPortalURL = authorizationPortalURL.Trim();
          if (!authorizationPortalURL.EndsWith("/"))
            authorizationPortalURL += "/";

          // The cached portal is read from the licensing service only on first use; later calls
          // compare against the last value this method stored.
          if (_authorizationPortalURL is null)
          {
            _authorizationPortalURL = GetAuthorizationPortal();
          }

          if (String.Equals(_authorizationPortalURL, authorizationPortalURL, StringComparison.OrdinalIgnoreCase))
          {
            return true;
          }

          // Change http vs https
          string addrToCheck;
          // Swaps the scheme so an http and an https form of the same portal count as equal.
          // Substring(0, 8) throws for a URL shorter than 8 characters, which the outer catch
          // turns into a false result.
          if (authorizationPortalURL.Substring(0, 8).Equals("https://",StringComparison.OrdinalIgnoreCase))
            addrToCheck = "http://" + authorizationPortalURL.Substring(8, authorizationPortalURL.Length - 8);
          else
            addrToCheck = "https://" + authorizationPortalURL.Substring(7, authorizationPortalURL.Length - 7);
          if (String.Equals(_authorizationPortalURL, addrToCheck, StringComparison.OrdinalIgnoreCase))
          {
            return true;
          }

          // Sign-out runs before the new portal is stored. Its failure is swallowed so that an
          // offline machine can still switch portals.
          try
          {
						SignOn.SignOnNativeService.SignOut(authorizationPortalURL);
					}
					catch
          {
            // Can't sign out when there is no connection so ignore
          }

          // set the new URL in BIL
          LicensingService.SetAuthorizationPortal(authorizationPortalURL);

          // We need to update any sign-on portal object so that the new portal can be signed on
          _authorizationPortalURL = authorizationPortalURL;

          return true;
        }
        catch
        {
          return false;
        }
      });
    }

		public FulfillmentCodes GetFulfillmentSource()
		{
			try
			{
				return (FulfillmentCodes)LicensingService.FulfillmentSource();
			}
			catch
			{
				return FulfillmentCodes.NOT_AUTHORIZED;
			}
		}

		/// <summary>
		/// Initialize the ExtensionManager.
		/// 
		/// Calls ExtensionManger.Reset() first then ExtensionManager.Init() with the value of ExtensionManger.MaxBorrowDays.
		/// If there is an error calling Init() then 0 is returned.
		/// 
		/// Returns 0 = borrow disabled, 1 = borrow enabled.
		/// </summary>
		/// <returns></returns>
		public int ExtensionManager_Init()
		{
			try
			{
				return LicensingService.ExtensionManager_Init();
			}
			catch
			{
				return 0;
			}
		}

    /// <summary>
    /// Call to free resources held by ExtensionManager.  Either this or End will clear all
    /// of the data structures and bring the system back into a state where Init will work as
    /// expected.
    /// 
    /// If the ExtensionManager hasn't been initalized then the call is ignored.
    /// </summary>
    public void ExtensionManager_End()
		{
			try
			{
				LicensingService.ExtensionManager_End();
			}
			catch
			{
				;
			}
		}

		/// <summary>
		/// Determine if an extension has been checked out by this application
		/// </summary>
		/// <param name="code"></param>
		/// <returns></returns>
		public bool ExtensionManager_IsExtensionCheckedOut(int code)
		{
			try
			{
				return LicensingService.ExtensionManager_IsExtensionCheckedOut(code);
			}
			catch
			{
				return false;
			}
		}

    /// <summary>
    /// Attempt to check out a specific extension from the list of available extensions.
    /// </summary>
    /// <param name="extensionCode">The extension to borrow</param>
    /// <returns>void</returns>
    public void ExtensionManager_CheckOutExtension(int extensionCode)
		{
			try
			{
				LicensingService.ExtensionManager_CheckOutExtension(extensionCode);
			}
			catch
			{
				// Ignore:  The caller is responsible for determining state
			}
		}

    /// <summary>
    /// Return a currently checked-out extension.
    /// </summary>
    /// <param name="extensionCode"></param>
    /// <returns></returns>
    public void ExtensionManager_ReturnExtension(int extensionCode)
		{
			try
			{
				LicensingService.ExtensionManager_ReturnExtension(extensionCode);
			}
			catch
			{
				// Ignore:  The caller is responsible for determining state
			}
		}

    /// <summary>
    /// Determine if the extension has been marked for persistence.
    /// </summary>
    /// <param name="extensionCode"></param>
    /// <returns></returns>
    public bool ExtensionManager_IsExtensionPersisted(int extensionCode)
		{
			try
			{
				return LicensingService.ExtensionManager_IsExtensionPersisted(extensionCode);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Return the current list of extensions that have been persisted
		/// </summary>
		/// <returns></returns>
		public int[] ExtensionManager_PersistedExtensions()
		{
			try
			{
				return LicensingService.ExtensionManager_PersistedExtensions();
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Mark an extension as persistable.
		/// 
		/// If a borrowed extension is marked as persistable then it will survive normal
		/// shutdown and will be reserved for the new session.
		/// 
		/// Returns true if the extension is already persisted or the application was able
		/// to persist it.  Returns false if the extension is not already persisted and the
		/// request to persist it failed.  Use HasExtension to determine if the extension
		/// is already available.
		/// 
		/// Failure occurs when the system doesn't have another free extension that could
		/// replace the one to be persisted IE the application is the only one using the
		/// license.
		/// </summary>
		/// <param name="extensionCode"></param>
		/// <returns></returns>
		public bool ExtensionManager_PersistExtension(int extensionCode)
		{
			try
			{
				return LicensingService.ExtensionManager_PersistExtension(extensionCode);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Remove an extension from the persistent list.
		/// 
		/// If there aren't any free extensions then this call will fail and return false
		/// because we always require a free extension to check later on.
		/// </summary>
		/// <param name="extensionCode"></param>
		/// <returns></returns>
		public bool ExtensionManager_RemovePersistedExtension(int extensionCode)
		{
			try
			{
				return LicensingService.ExtensionManager_RemovePersistedExtension(extensionCode);
			}
			catch
			{
				return false;
			}
		}


		/// <summary>
		/// Call ExtensionManager_Init() followed by ExtensionManager_InitExtensionsAfterAppStartUp()
		/// </summary>
		/// <returns></returns>
		public ExtensionMangerResults ExtensionManger_Initialize()
		{
			ExtensionMangerResults results = new ExtensionMangerResults();

			try
			{
				// ExtensionManager_Init returns the borrow flag, and it is stored as MaxDays.
				// Failure of either call returns null instead of a partial result.
				results.MaxDays = LicensingService.ExtensionManager_Init();
				results.ExtensionErrors = LicensingService.ExtensionManager_InitExtensionsAfterAppStartUp();
			}
			catch
			{
				return null;
			}

			return results;
		}

		/// <summary>
		/// Initialize requested extensions immediately after startup is completed
		/// </summary>
		/// <returns></returns>
		public Dictionary<int, int> ExtensionManager_InitExtensionsAfterAppStartUp()
		{
			try
			{
				Dictionary<int, int> dictionary = new Dictionary<int, int>();
				int[] codes = LicensingService.ExtensionManager_InitExtensionsAfterAppStartUp();
				if (codes == null)
					return null;

				// Every returned code maps to 0, and duplicate codes collapse into one key. A null
				// array from the service gives null, not an empty dictionary.
				for (int iter = 0; iter < codes.Length; ++iter)
					dictionary[codes[iter]] = 0;

				return dictionary;
			}
			catch
			{
				return null;
			}
		}

		public int ExtensionManager_isFeatureBorrowed(int code)
		{
			try
			{
				return LicensingService.ExtensionManager_IsFeatureBorrowed(code);
			}
			catch
			{
				return 0;
			}
		}

    public int ExtensionManager_BorrowFeature(int code, int days)
		{
			try
			{
				return LicensingService.ExtensionManager_BorrowFeature(code, days);
			}
			catch
			{
				return 0;
			}
		}

    public int ExtensionManager_ReturnBorrowedFeature(int coreOrExtensionCode)
		{
			try
			{
				return LicensingService.ExtensionManager_ReturnBorrowedFeature(coreOrExtensionCode);
			}
			catch
			{
				return 0;
			}
		}

    public bool ExtensionManager_CheckIndoorsExtension(bool bPortalStateChange)
		{
			try
			{
				return LicensingService.ExtensionManager_CheckIndoorsExtension(bPortalStateChange);
			}
			catch
			{
				return false;
			}
		}

    public void SwitchAuthMode(SwitchAuthModes mode)
		{
			try
			{
				LicensingService.SwitchAuthMode((int)mode);
			}
			catch
			{
				;
			}
		}

		//This method can be called to retrieve the single use name of the license
		public Task<string> GetSUFeatureNameAsync(int code)
		{
			return QueuedTask.Run(() =>
		  {
			  try
			  {
				  LicensingService.GetSUFeatureName(code, out string name);
				  return name;
			  }
			  catch
			  {
				  ;
			  }
			  return "";
		  }, System.Threading.Tasks.TaskCreationOptions.None);
		}

		public Task<Dictionary<string, string>> GetProductDetailsAsync(string feature)
		{
			return QueuedTask.Run(() =>
		  {
			  try
			  {
				  Dictionary<string, string> details = new Dictionary<string, string>();
				  LicensingService.GetProductDetails(feature, out string[] detailNames, out string[] detailValues);
				  // Names and values are paired by index. A values array shorter than the names,
				  // or a duplicate name, throws, and that yields an empty dictionary.
				  for (int iDetail = 0; iDetail < detailNames.Length; iDetail++)
					  details.Add(detailNames[iDetail], detailValues[iDetail]);
				  return details;
			  }
			  catch
			  {
				  ;
			  }
			  return new Dictionary<string, string>();
		  }, System.Threading.Tasks.TaskCreationOptions.None);
		}
		
    public bool CanConnectToAuthPortal()
		{
			try
			{
				return LicensingService.CanConnectToAuthPortal();
			}
			catch
			{
				return false;
			}
		}

		public Task<bool> CanConnectToAuthPortalAsync()
		{
			return Task.Run(() =>
			{
				return CanConnectToAuthPortal();
			});
		}

		
    public void UseAltID()
    {
      try
      {
        LicensingService.UseAltID();
      }
      catch
      {
        ;
      }
    }

    public string GetOnPremLM()
    {
  
      try
      {
        LicensingService.GetOnPremLM(out string lmhost);
        return lmhost;
      }
      catch
      {
        return "";
      }
    }

    public Task<string> GetOnPremLMAsync()
    {
      return Task.Run(() =>
      {
        return GetOnPremLM();
      });
    }

    /// <summary>
    /// Returns 0, 1, 3, 11 depending on borrowed level of the product
    /// </summary>
    /// <returns></returns>
    public int GetCUBorrowedLevel()
		{
			int level = 0;
			// Checks the product codes in order 1, 3, 11 and returns the first one borrowed. Any
			// borrow result other than 1 counts as not borrowed.
			int isBorrowed = LicensingService.ExtensionManager_IsFeatureBorrowed(1);
			if (isBorrowed == 1)
				level = 1;
			else
			{
				isBorrowed = LicensingService.ExtensionManager_IsFeatureBorrowed(3);
				if (isBorrowed == 1)
					level = 3;
				else
				{
					isBorrowed = LicensingService.ExtensionManager_IsFeatureBorrowed(11);
					if (isBorrowed == 1)
						level = 11;
				}
			}
			return level;
		}

    /// <summary>
    /// This method is called when a perpetual license has the account signed in but does not have the FlexNetLicensing
    /// feature provisioned yet.  You can call this method after the provisioning process is complete
    /// </summary>
    public void RefreshSignOnState()
    {
      try
      {
        LicensingService.RefreshSignOnState();
      }
      catch
      {
        ;
      }
    }

    #endregion

    #region ILicensingSync
    //Implemented by the desktop side to surface a notification message stemming from the licensing DLL  User on
    //the client screen
    void ILicensingSync.ShowLicenseNotificationMessage(string strMessage)
		{
			// Empty messages are dropped. BeginInvoke is used because the licensing DLL may call
			// from a non-UI thread.
			if (strMessage.Length > 0 && Application.Current != null)
			{
				Application.Current.Dispatcher.BeginInvoke((Action) (() =>
				{
					FrameworkApplication.AddNotification(new ArcGIS.Desktop.Framework.Notification()
					{
						Title = ArcGIS.Desktop.Framework.Properties.Resources.AppName,
						Message = strMessage,
						ImageSource = Application.Current.Resources["License_ToastBlue48"] as System.Windows.Media.ImageSource
					});
				}));
			}

    }

    //Implemented by the desktop side to shutdown onthe client screen
    //NOTE: if you call this need to trigger Application.RequestShutdown client side to complete close
    async void ILicensingSync.ShutDownApplication()
    {
      // don't show the dialog twice
      if (_applicationCloseInProgress)
        return;
      _applicationCloseInProgress = true;

      // get valid info for the current authorizing portal (if any)
      ArcGIS.Desktop.Core.PortalItemViewModel authPortal = null;
      string authorizationPortalURL = LicensingService.GetAuthorizationPortal();
      bool isSignedOn = true;
      // Both flags default to true, so with no authorization portal the plain OK dialog is shown
      // and the sign-in option never is.
      bool isPortalPKIorIWAorHttpBasicEnabled = true;
      if (!String.IsNullOrEmpty(authorizationPortalURL))
      {
        try
        {
          isSignedOn = SignOn.SignOnNativeService.IsSignedOn(authorizationPortalURL, false);
          _ = SignOn.SignOnNativeService.IsPortalAvailable(authorizationPortalURL);
          isPortalPKIorIWAorHttpBasicEnabled = ArcGIS.Desktop.Core.PortalManager.Current.PortalManagerService.IsPortalPKIorIWAorHttpBasicEnabled(authorizationPortalURL);
        }
        catch
        {
          // Any sign-on or portal query failure counts as signed out, which offers the sign-in
          // choice unless the portal check had already set PKI, IWA or basic auth.
          isSignedOn = false;
        }
      }

      // The dialogs must run on the UI thread. The portal state above is gathered before
      // switching, on the calling thread.
      await Application.Current.Dispatcher.BeginInvoke((Action)(async () =>
      {
        ArcGIS.Desktop.Core.PortalManager portalManager = CoreModule.Current.GetPortalManager();

        bool bClosed = false;
        // The loop repeats only while ShutdownAsync returns false, that is, while the shutdown has
        // not completed.
        while (!bClosed)
        {
          MessageBoxResult result = MessageBoxResult.OK;
          // A user who is signed in, or whose portal uses PKI, IWA or basic auth, gets only OK. In
          // that case the loop tries one sign-in and then shuts down if it fails.
          if (isSignedOn || isPortalPKIorIWAorHttpBasicEnabled)
          {
            result = DialogManager.ShowMessageBox(Internal.Core.Licensing.LicensingRes.ApplicationShutdownMsg,
              Internal.Core.Licensing.LicensingRes.LicensingMsgBoxCaption,
              MessageBoxButton.OK, MessageBoxImage.Error);
          }
          else
          {
            result = DialogManager.ShowMessageBox(Internal.Core.Licensing.LicensingRes.ApplicationShutdownMsg,
              Internal.Core.Licensing.LicensingRes.LicensingMsgBoxCaption,
              MessageBoxButton.OKCancel, Internal.Core.Licensing.LicensingRes.SignInDialogText,
              Internal.Core.Licensing.LicensingRes.CloseDialogText, "", "",
              MessageBoxImage.Error);
          }
          // In the two-button dialog Cancel carries the Close text, so it ends the application. OK
          // means sign in again.
          if (result == MessageBoxResult.Cancel)
          {
            // Close
            bClosed = await FrameworkApplication.ShutdownAsync();
          }
          else
          {
            // try again
            try
            {
              authPortal = portalManager.GetAuthorizationPortal();
              await portalManager.SignInToPortalInternalAsync(authPortal);
              isSignedOn = SignOn.SignOnNativeService.IsSignedOn(authorizationPortalURL, false);
            }
            catch
            {
              isSignedOn = false;
            }

            if (!isSignedOn)
            {
              result = DialogManager.ShowMessageBox(Internal.Core.Licensing.LicensingRes.ApplicationShutdownMsg,
                Internal.Core.Licensing.LicensingRes.LicensingMsgBoxCaption,
                MessageBoxButton.OK, MessageBoxImage.Error);
              // A failed retry shows the message once more and then shuts down without offering
              // another sign-in.
              bClosed = await FrameworkApplication.ShutdownAsync();
            }
            else
            {
              // just return
              _applicationCloseInProgress = false;
              break;
            }
          }

        }
      }));
    }

		//Call when we need to inform C# that a session name has changed
		void ILicensingSync.OnSessionNameChanged(string session_name)
    {
      if (LicenseBackstageVM != null)
        LicenseBackstageVM.SessionName = session_name;
    }
    #endregion

    #region event subscriptions

    private async void OnSignOnEvent(EventArgs eventArgs)
    {
			// Sign-on events are skipped while CheckingForLicense is set, which keeps health
			// checks from overlapping a license check.
			if (!CheckingForLicense)
			{
				// The event args are cast without a check. Another args type would throw inside
				// this async void handler.
				string portalUrl = ((AGOLSignOnEventArgs)eventArgs).PortalURL;
				await PerformHealthCheck(portalUrl, true);
			}
    }

    private async void OnPortalAvailableStateEvent(EventArgs eventArgs)
    {
      string portalUrl = ((PortalAvailableStateEventArgs)eventArgs).PortalURL;
      bool bAvailable = ((PortalAvailableStateEventArgs)eventArgs).Available;
      await PerformHealthCheck(portalUrl, bAvailable);
    }

    private Task PerformHealthCheck(string portalURL, bool bAvailable)
    {
      return BackgroundTask.Run(TaskPriority.normal, () =>
      {
        // Standardize the input
        if (!portalURL.EndsWith("/"))
          portalURL += "/";
        string authPortalURL = GetAuthorizationPortal();
        if (!authPortalURL.EndsWith("/"))
          authPortalURL += "/";

        // Verify this event is for the internals of the current authorization portal
        bool bOurPortalURL = false;
        if (String.Equals(authPortalURL, portalURL,StringComparison.OrdinalIgnoreCase))
        {
          bOurPortalURL = true;
        }
        else
        {
          // http vs. https
          string addrToCheck;
          if (portalURL.Substring(0, 8).Equals("https://",StringComparison.OrdinalIgnoreCase))
            addrToCheck = "http://" + portalURL.Substring(8, portalURL.Length - 8);
          else
            addrToCheck = "https://" + portalURL.Substring(7, portalURL.Length - 7);
          if (String.Equals(authPortalURL, addrToCheck,StringComparison.OrdinalIgnoreCase))
          {
            bOurPortalURL = true;
          }
        }

        // Verify the sign-in states are still OK
        var fullfillmentSource = GetFulfillmentSource();
        // Events for other portals are ignored. Only named-user fulfillment depends on a portal
        // sign-in, so only it triggers a health check.
        if (bOurPortalURL)
        {
          if (fullfillmentSource == FulfillmentCodes.NAMED_USER_AUTH_AGOL || fullfillmentSource == FulfillmentCodes.NAMED_USER_AUTH_ONPREMISE)
          {
            // Passing true as the second argument differs from the false used by IsSignedOn in
            // ShutDownApplication.
            bool bSignedIn = ((IInternalCoreModule)CoreModule.Current).GetSignOn().GetIsSignedIn(authPortalURL, true);
            LicensingService.PerformHealthCheck(bSignedIn, bAvailable);
          }
        }
      }, BackgroundProgressor.None);
    }
    #endregion
  }

	#region STRUCTs
	internal class ExtensionMangerResults
	{
		internal int[] ExtensionErrors;
		internal int MaxDays;
	}
	#endregion STRUCTs
}
