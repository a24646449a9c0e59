/*
 * Runs application startup licensing in a WPF-hosted framework application. InitializeLicensing
 * takes a named cross-process mutex, initializes the native license state, may show the
 * configuration dialog, and then hands off to CheckForLicenseAsync. That method either accepts a
 * license that is already valid, or signs the user on to the authorization portal and requests a
 * named-user license. On failure it loops through error messages and the configuration dialog
 * until the application may run or the user closes it. Registry values under the sign-in settings
 * key carry the license-warning flag and the ConfigLicense setting between these steps, and
 * concurrent-use state gathered here is released by InternalOnExit when Shutdown runs.
 */
namespace ArcGIS.Desktop.Core.Licensing
{
  using ArcGIS.Core.Threading.Tasks;
  using ArcGIS.Desktop.Framework;
  using ArcGIS.Desktop.Framework.Contracts;
  using ArcGIS.Desktop.Framework.Dialogs;
  using ArcGIS.Desktop.Framework.Events;
  using ArcGIS.Desktop.Framework.Registry;
  using ArcGIS.Desktop.Framework.Threading.Tasks;
  using ArcGIS.Desktop.Internal.Core;
  using ArcGIS.Desktop.Internal.Core.Licensing;
  using ArcGIS.Desktop.Internal.Core.Licensing.Configuration;
  using ArcGIS.Desktop.Internal.Framework;
  using Microsoft.Win32;
  using Newtonsoft.Json;
  using Newtonsoft.Json.Linq;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Threading;
  using System.Threading.Tasks;
  using System.Windows;
  using System.Windows.Threading;
  using LicenseManager = ArcGIS.Desktop.Internal.Core.LicenseManager;
  using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
  using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

  /// <summary>
  /// Base for applications whose startup must pass a license check; derived classes can change the
  /// mutex name, the configuration validation, product registration and the monetized-extension
  /// behavior through the virtual members at the end.
  /// </summary>
  public abstract class LicensedApplication : FrameworkApplication
  {
    /// <summary>
    /// Read only in CloseApp, where true selects the technical-preview timeout message over the
    /// generic error.
    /// </summary>
    private bool _techPreviewTimedOut = false;
    /// <summary>
    /// Set when the user cancels the configuration dialog or ValidateConfigurationManager rejects
    /// startup; CloseApp then skips the generic initialization error message.
    /// </summary>
    protected bool _userClosingExplicitly = false;

    /// <summary>When set, a closing project closes without the save prompt (and without saving).</summary>
    internal bool BlockSavePromptOnProjectClose { get; set; }

    /// <summary>
    /// Selects the entitlement-based path in GetNamedUserAuthLicense when true, and the tags and
    /// organization path when false.
    /// </summary>
    protected bool _enableAdvLicense = true;

    /// <summary>
    /// Passed to the configuration view; when true, CloseApp also leaves the user signed in.
    /// </summary>
    protected static bool _showESLFOption = false;

    //Concurrent ElraVo info
    private int _maxBorrowDays = 0;   //licensed max borrow days
    /// <summary>
    /// Set by every concurrent-use branch; InternalOnExit ends the extension manager only when this
    /// is true.
    /// </summary>
    protected bool _isConcurrentUse = false;
    /// <summary>
    /// Filled from the extension manager results; CheckForLicenseAsync treats a nonzero first
    /// element as failure.
    /// </summary>
    private int[] _licenseExtensionErrors = null;
    /// <summary>
    /// Guard so EUEILogLicenseType writes its log entry at most once per instance.
    /// </summary>
    private bool _startupLicenseLogged = false;

    /// <summary>
    /// Null until a concurrent-use extension manager initialization supplies an array.
    /// </summary>
    internal int[] LicenseErrors
    {
      get { return _licenseExtensionErrors; }
    }

    /// <summary>
    /// Zero until concurrent-use initialization sets it from the extension manager results, or to
    /// 29 when those results are null.
    /// </summary>
    internal int MaxBorrowDays
    {
      get { return _maxBorrowDays; }
    }

    #region Licensing Methods
    /// <summary>
    /// This coroutine is called from within the license safe wrapper in FrameworkApplication.
    /// The derived app has to call CheckLicense asynchronously in OnCheckLicense in the license safe wrapper.
    /// The derived app also has to call SetProductId() ASAP in the Application startup sequence since the license mechanism is
    /// not usable until the application's product id is set
    /// For more info see FrameworkApplication.RunLicensedCode. 
    /// </summary>
    /// <returns></returns>
    protected internal override Task OnCheckLicenseAsync()
    {
      // The returned task is the whole mutex-guarded startup sequence; its failure paths request
      // shutdown and return rather than throw.
      return InitializeLicensing();
    }

    /// <summary>
    /// Returns (success, extensionsWarning). Item2 is true only when the last named-user license
    /// request returned -5, which InitializeLicensing turns into the extensions-not-available
    /// message. A failed license never returns true in Item1: the retry loop below exits only when
    /// CanApplicationRun reports success.
    /// </summary>
    internal async Task<Tuple<bool, bool>> CheckForLicenseAsync(LicenseManager licenseMgr, LicenseManager.LicensingErrorCodes initialLicenseState)
    {
      // With no manager there is nothing to check, so failure is reported without showing any
      // message.
      if (licenseMgr == null) 
        return new Tuple<bool, bool>(false, false);
      bool licenseSuccess = false;

      bool checkLicenseWarning = false;
      bool autoAuthorizeLicense = false;

      bool skipErrorMessages = false;
      bool signedInWithLicPortal = false; 
      bool skipConfigWindow = false;

      LicenseManager.LicensingErrorCodes errorCode = initialLicenseState;
      // A success here can still be overridden by autoAuthorizeLicense below, which forces the
      // sign-on path.
      licenseSuccess = (errorCode == LicenseManager.LicensingErrorCodes.LICENSE_CODE_SUCCESS);

      LicenseManager.FulfillmentCodes licenseFulfillment = licenseMgr.GetFulfillmentSource();

      // Kept so DisplayLicensingError can tell concurrent-use failures apart, for example -15
      // versus -83.
      int lastCanIRunArcProCheckoutError = LicenseManager.LicensingService.LastLicenseCheckoutError();
      int lastAuthArcPro2CheckoutError = 0;
      int lastGetProLicenseError = 0;

      String errorAfterSignIn = "";

      string bCanResumeTokenChecking = "";
      // A zero result from CheckRepair makes the method re-authorize through sign-on even when the
      // initial state was success.
      int resumeError = LicenseManager.LicensingService.CheckRepair(out bCanResumeTokenChecking);
      if (resumeError == 0)
      {
        autoAuthorizeLicense = true;
      }

	  // Check for Prerelease Timeout immediately - we don't want to look for login information for Prerelease Timeout
	  if (errorCode == LicenseManager.LicensingErrorCodes.LICENSE_CODE_HARD_APPLICATION_TIMEOUT)
	  {
	    // This case is handled before any sign-on work and shows its own message;
	    // DisplayLicensingError shows nothing for this code.
	    MessageBox.Show(LicensingRes.LicenseErrorPrereleaseTimeout, LicensingRes.LicensingMsgBoxCaption, MessageBoxButton.OK, MessageBoxImage.Error);
	    OnShowSplashScreen(false);
	    this.Shutdown();
	    Close();
	  }

      //re-authorize Software license during the application run
      //clear license warning status
      RegistryKey signOn_setting = Registry.CurrentUser.OpenSubKey(PortalRegistryManager._SignIn_SettingsRegPath, true);
      // Clearing the flag here means CheckLicenseWarning later shows the overdraft message only if
      // the value becomes nonzero after this point.
      if (signOn_setting != null)
      {
        signOn_setting.SetValue("LicenseWarning", 0, RegistryValueKind.DWord);
        signOn_setting.Close();
      }

      // Fast path. For example, an initial state of success with CheckRepair returning nonzero and
      // a single-use source returns (true, false) without any sign-on.
      if (licenseSuccess && !autoAuthorizeLicense)
      {
        // check Concurrent Licensing        
        if (licenseFulfillment == LicenseManager.FulfillmentCodes.CONCURRENT_USE_AUTH)
        {
          // Concurrent use must also initialize the extension manager, which supplies the borrow
          // limit and the extension error codes.
          _isConcurrentUse = true;

          // check extension codes
          var emResults = licenseMgr.ExtensionManger_Initialize();
          // Without results the borrow limit falls back to 29 and the check fails, so the caller
          // takes its failure path.
          if (emResults == null)
          {
            _maxBorrowDays = 29;
            return new Tuple<bool, bool>(false, false);
          }
          _maxBorrowDays = emResults.MaxDays;
          if (emResults.ExtensionErrors != null)
          {
            // The array is stored before the test, so LicenseErrors shows the codes even when this
            // check fails.
            this._licenseExtensionErrors = emResults.ExtensionErrors;
            // the base application calls this in InitializeLicensing, so if we fail here
            // we have some other issue with extension manager/nc/elm
            // return failure instead of attempting authorization again
            // assuming Parent application is CheckExit set, it just exits
            if (_licenseExtensionErrors[0] != 0)
              return new Tuple<bool, bool>(false, false);
          }
        }

        // software license, done
        return new Tuple<bool, bool>(true, false);
      }

      // The mode is re-read from the native configuration, because the fulfillment source above
      // reflects only a license already obtained.
      licenseFulfillment = (LicenseManager.FulfillmentCodes)LicenseManager.LicensingService.AuthConfiguration_GetAttemptedAuthorizationMode();

      //workaround for the User SignOn
      SignOn signOnModel = ((IInternalCoreModule)ArcGIS.Desktop.Core.CoreModule.Current).GetSignOn();
      // The portal URL is passed to every sign-on and sign-out call below, so both act on the same
      // portal.
      string authorizationPortalUrl = licenseMgr.GetAuthorizationPortal();
      
      // the NativeLib license check code does not actually know how to get a license for NamedUser with
      // on prem license attempts
      //  Single Use, Concurrent Use are AGOL satisfied fulfillment modes
      //  SINGLE_USE_RLM fulfillment mode is only used for bundled Arc on the RMS
      if (licenseFulfillment == LicenseManager.FulfillmentCodes.NAMED_USER_AUTH_AGOL ||
          licenseFulfillment == LicenseManager.FulfillmentCodes.NAMED_USER_AUTH_ONPREMISE ||
          licenseFulfillment == LicenseManager.FulfillmentCodes.NOT_AUTHORIZED)
      {
        // for any on prem attempt or AGOL attempt, sign on
        licenseSuccess = await PerformSignOn(licenseMgr, signOnModel, authorizationPortalUrl);
        (licenseSuccess, lastAuthArcPro2CheckoutError, errorAfterSignIn, checkLicenseWarning, lastGetProLicenseError, skipErrorMessages, skipConfigWindow) = await HandleSignOnResult(licenseSuccess, licenseMgr, 
          signOnModel, authorizationPortalUrl, lastAuthArcPro2CheckoutError, 
          errorAfterSignIn, checkLicenseWarning, lastGetProLicenseError, skipErrorMessages, skipConfigWindow);
        // After a failed named-user attempt, a "timestamp invalid" error is reported as clock
        // rollback, and a download failure suppresses the first error message because the license
        // request has already failed with its own text.
        if (!licenseSuccess)
        {
          if (errorAfterSignIn == "timestamp invalid")
          {
            errorCode = LicenseManager.LicensingErrorCodes.LICENSE_CODE_CLOCK_ROLLBACK_DETECTED;
          }
          else if (errorAfterSignIn == "ArcGIS Pro was not able to download license from the licensing portal.")
          {
            skipErrorMessages = true;
          }
        }
        else
        {
          // Even after a successful named-user license, the run check decides the final result and
          // refreshes the checkout error used for messages.
          errorCode = licenseMgr.CanApplicationRun();
          lastCanIRunArcProCheckoutError = LicenseManager.LicensingService.LastLicenseCheckoutError();
          licenseSuccess = (errorCode == LicenseManager.LicensingErrorCodes.LICENSE_CODE_SUCCESS);
        }

        // An overdraft result (-5) sets checkLicenseWarning even when counted as success, so the
        // stored warning flag is looked at in both cases.
        if (licenseSuccess || checkLicenseWarning)
        {
          CheckLicenseWarning();
        }
      }

      // Retry loop: each pass may show the error, may show the configuration dialog, re-reads the
      // chosen mode, retries sign-on for named-user modes, and re-runs the run check.
      if (!licenseSuccess)
      {
        // Taken before the loop so the first error message describes the mode that was actually
        // attempted.
        LicenseManager.FulfillmentCodes newFulfillment = (LicenseManager.FulfillmentCodes)LicenseManager.LicensingService.AuthConfiguration_GetAttemptedAuthorizationMode();

        do
        {
          // The skip flags set by HandleSignOnResult apply to one pass only and are cleared right
          // after use.
          if (!skipErrorMessages)
          {
            DisplayLicensingError(errorCode, newFulfillment, lastAuthArcPro2CheckoutError, lastCanIRunArcProCheckoutError);
          }
          // Reset here so the next pass shows its error again unless a new sign-on result sets the
          // flag.
          skipErrorMessages = false;

          // show the configuration manager here to 
          if (!skipConfigWindow && !ShowConfigurationDialog(errorCode))
          {
            OnShowSplashScreen(false);

            // User said to close app
            this.Shutdown();
            Close();
          }
          // Cleared for the same reason as skipErrorMessages: the config window is skipped at most
          // once per sign-on result.
          skipConfigWindow = false;

          // now for startup, check what we want with the new config
          newFulfillment = (LicenseManager.FulfillmentCodes)LicenseManager.LicensingService.AuthConfiguration_GetAttemptedAuthorizationMode();

          // The user may have picked a named-user mode in the dialog, so the portal is looked up
          // again and sign-on is repeated.
          if (newFulfillment == LicenseManager.FulfillmentCodes.NAMED_USER_AUTH_AGOL ||
            newFulfillment == LicenseManager.FulfillmentCodes.NAMED_USER_AUTH_ONPREMISE || 
            newFulfillment == LicenseManager.FulfillmentCodes.NOT_AUTHORIZED)
          {
            // Reset so a failed sign-on on this pass cannot carry over a success from an earlier
            // pass.
            signedInWithLicPortal = false;
            authorizationPortalUrl = licenseMgr.GetAuthorizationPortal();
            
            // make sure we are signed out before doing signon again - just to make sure we get the login UI instead
            // of an auto login (this mainly fixes the case in which immediately after a changed the login method,
            // it will allow us to successfully sign in without telling us we need to restart)
            licenseMgr.RefreshSignOnState();
            // Sign-out is skipped for PKI, IWA or HTTP Basic portals; other portals are signed out
            // so the login UI appears.
            if (!(await signOnModel.IsPortalPKIorIWAorHttpBasicEnabledAsync(authorizationPortalUrl)))
            {
              if (await signOnModel.GetIsSignedInAsync(authorizationPortalUrl, true))
                await signOnModel.SignOutAsync(authorizationPortalUrl, BackgroundProgressor.None);
            }

            // PerformSignOn signs in only when no usable session exists; otherwise it reuses the
            // current one.
            signedInWithLicPortal = await PerformSignOn(licenseMgr, signOnModel, authorizationPortalUrl);

            (signedInWithLicPortal, lastAuthArcPro2CheckoutError, errorAfterSignIn, checkLicenseWarning, lastGetProLicenseError, skipErrorMessages, skipConfigWindow) = await HandleSignOnResult(signedInWithLicPortal, licenseMgr,
          signOnModel, authorizationPortalUrl, lastAuthArcPro2CheckoutError,
          errorAfterSignIn, checkLicenseWarning, lastGetProLicenseError, skipErrorMessages, skipConfigWindow);

            // Same overdraft handling as the first sign-on attempt.
            if (signedInWithLicPortal || checkLicenseWarning)
            {
              CheckLicenseWarning();
            }	
          }
          else if (newFulfillment == LicenseManager.FulfillmentCodes.CONCURRENT_USE_AUTH ||
                   newFulfillment == LicenseManager.FulfillmentCodes.SINGLE_USE_AUTH)
          {
            //only requiring a restart for server - LMs not defined during startup
            if (licenseFulfillment != LicenseManager.FulfillmentCodes.NAMED_USER_AUTH_AGOL &&
              licenseFulfillment != LicenseManager.FulfillmentCodes.NAMED_USER_AUTH_ONPREMISE &&
              MessageBox.Show(LicensingRes.RestartRequired, LicensingRes.Attention, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
              // This prompt appears only when the original attempted mode was not named-user;
              // answering Yes hides the splash screen and shuts down.
              OnShowSplashScreen(false);

              // User said to close app and come back later
              this.Shutdown();
              Close();
            }
          }

          // The run check is skipped after a timestamp error so the next pass reports clock
          // rollback and not a generic code.
          if (errorAfterSignIn == "timestamp invalid")
          {
            errorCode = LicenseManager.LicensingErrorCodes.LICENSE_CODE_CLOCK_ROLLBACK_DETECTED;
          }
          else
          {
            errorCode = licenseMgr.CanApplicationRun();
          }

          // Cleared so a stale sign-in error cannot force clock-rollback handling on a later pass.
          errorAfterSignIn = "";
          // Refreshed on every pass so the next DisplayLicensingError call sees the checkout error
          // of this attempt.
          lastCanIRunArcProCheckoutError = LicenseManager.LicensingService.LastLicenseCheckoutError();
        }
        while (errorCode != LicenseManager.LicensingErrorCodes.LICENSE_CODE_SUCCESS);
      }

      // Reaching this line means the application may run.
      return new Tuple<bool, bool>(true, (lastGetProLicenseError == -5));
    }

    /// <summary>
    /// Combines a sign-on outcome with a named-user license request and returns updated copies of
    /// the caller's state; parameters the branch does not touch are passed back unchanged.
    /// </summary>
    private async Task<(bool success, int authError, string asePortalError, bool checkLicWarning, int getProLicError, bool skipErrors, bool skipConfig)> HandleSignOnResult(bool signedOn, LicenseManager licenseMgr, SignOn signOnModel, string authPortal,
          int lastAuthCheckoutError, string signInError, bool checkLicWarn, int lastGetProLicError, bool skipErrors, bool skipConfig)
    {
      bool success = false;
      bool checkLicenseWarning = checkLicWarn;
      int ConfigLicense = 0;

      // Check for unlicensed account
      bool unlicensedAccount = signOnModel.IsNotLicensed();
      // A failed sign-on shuts the application down unless ConfigLicense is 1. In that case the
      // error message is skipped, and the configuration window is also skipped for an account
      // marked as not licensed.
      if (!signedOn)
      {
        // Returns 1 when the settings key is missing, so a fresh install keeps retrying rather
        // than closing.
        ConfigLicense = GetConfigLicenseValue();
        if (ConfigLicense == 1)
        {
          skipErrors = true;
          skipConfig = unlicensedAccount;
        }
        else
        {
          OnShowSplashScreen(false);
          this.Shutdown();
          FrameworkApplication.Close();
        }
      }
      else
      {
        (success, signInError, checkLicenseWarning, lastGetProLicError) = await GetNamedUserAuthLicense(licenseMgr, _enableAdvLicense, signInError, checkLicenseWarning, lastGetProLicError);
        // Read right after the license request so the caller's messages use this attempt's
        // checkout code.
        lastAuthCheckoutError = LicenseManager.LicensingService.LastLicenseCheckoutError();

        // Skipping the config window on a failed license lets the retry loop go straight back to
        // sign-on for portals without PKI, IWA or HTTP Basic.
        if ((!success) && (!signOnModel.IsPortalPKIorIWAorHttpBasicEnabled(authPortal)))
        {
          skipConfig = true;
        }
      }
      return (success, lastAuthCheckoutError, signInError, checkLicenseWarning, lastGetProLicError, skipErrors, skipConfig);
    }

    /// <summary>
    /// Returns true when a portal session exists after the steps below. An existing session is kept
    /// only when it uses the authorization app ID; otherwise it is signed out and a fresh sign-in
    /// is started.
    /// </summary>
    private async Task<bool> PerformSignOn(LicenseManager licenseMgr, SignOn signOnModel, string authPortal)
    {
      // Checked on the queued task thread through IsNamedUserAuthSignedOn.
      bool signedOn = await IsNamedUserAuthSignedOn(licenseMgr);

      // check app id mode
      if ((signedOn) && (!signOnModel.IsUsingAuthAppID()))
      {
        // sign out
        await signOnModel.SignOutAsync(authPortal);
        // Marks the session as gone so the sign-in branch below runs.
        signedOn = false;
      }

      if (!signedOn)
      {
        // pass in a null handle so that the sign-in window remains topmost.
        await signOnModel.SignInAsync(IntPtr.Zero, authPortal);
        // The sign-in call's own result is not used; the session state is queried again instead.
        signedOn = await IsNamedUserAuthSignedOn(licenseMgr);
      }
      return (signedOn);
    }

    /// <summary>
    /// For example, a key that exists but has no ConfigLicense value gives Convert.ToInt32(null),
    /// which is 0, so HandleSignOnResult shuts down.
    /// </summary>
    private int GetConfigLicenseValue()
    {
      int val = (int)1;
      RegistryKey SignOn = Registry.CurrentUser.OpenSubKey(PortalRegistryManager._SignIn_SettingsRegPath, false);
      if (SignOn != null)
      {
        val = Convert.ToInt32(SignOn.GetValue("ConfigLicense"));
        SignOn.Close();
      }
      return val;
    }

    /// <summary>
    /// Writes a DWORD and does nothing when the settings key cannot be opened for writing.
    /// </summary>
    private void SetConfigLicenseValue(int value)
    {
      RegistryKey SignOn = Registry.CurrentUser.OpenSubKey(PortalRegistryManager._SignIn_SettingsRegPath, true);
      if (SignOn != null)
      {
        SignOn.SetValue("ConfigLicense", value, RegistryValueKind.DWord);
        SignOn.Close();
      }
    }

    /// <summary>
    /// Maps a run-check error, the attempted mode and the two checkout errors to at most one error
    /// message box; several combinations show nothing.
    /// </summary>
    private void DisplayLicensingError(LicenseManager.LicensingErrorCodes error, LicenseManager.FulfillmentCodes fulfillment, int authArcPro2Error, int canIRunError)
    {
      // True only for the online named-user mode; on-premises named user has its own flag.
      bool AGOL_or_Portal = (fulfillment == LicenseManager.FulfillmentCodes.NAMED_USER_AUTH_AGOL);
      bool ONPREM = (fulfillment == LicenseManager.FulfillmentCodes.NAMED_USER_AUTH_ONPREMISE);
      bool CU = (fulfillment == LicenseManager.FulfillmentCodes.CONCURRENT_USE_AUTH);
      // Tells the on-premises named-user message apart between the native mode and the other mode.
      bool isOnPrem = (LicenseManager.LicensingService.AuthConfiguration_GetOnPremMode() == (int)Configuration.AuthorizationInfo.OnPremiseLicenseMode.E4FA);

      switch (error)
      {
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_ALL_LICENSES_IN_USE:
          LicenseErrorMessageBox(LicensingRes.LicensesInUseMsg);
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_FEATURE_DOES_NOT_EXISTS:
          {
            // Named-user failures are explained by the authorization checkout error; every other
            // mode gets the generic core-not-found message.
            if ((AGOL_or_Portal) || ONPREM)
            {
              // The specific checkout codes are tested before the overdraft and unknown cases, so
              // for example -15 shows the portal license manager message in both named-user modes.
              if (authArcPro2Error == -4)
              {
                LicenseErrorMessageBox(LicensingRes.LicensesInUseMsg);
              }
              else if (authArcPro2Error == -5)
              {
                LicenseErrorMessageBox(LicensingRes.LicenseCoreNotFound);
              }
              else if (authArcPro2Error == -15)
              {
                LicenseErrorMessageBox(LicensingRes.LicenseFailureMsgPortalLMDown);
              }
              else if (authArcPro2Error == -83)
              {
                LicenseErrorMessageBox(LicensingRes.LicenseWarningLMTooOldPortal);
              }
              else if(authArcPro2Error == -96)
              {
                LicenseErrorMessageBox(LicensingRes.LicenseFailureMsgPortalLMInvalid);
              }
              // for named user - check for overdraft or over subscribed
              else if (AGOL_or_Portal)
              {
                // overdraft error codes: -8000, -8001 and -8002
                if ((authArcPro2Error == -8000) ||
                  (authArcPro2Error == -8001) ||
                  (authArcPro2Error == -8002))
                {
                  LicenseErrorMessageBox(LicensingRes.LicenseOverdraftMsg);
                }
                else
                {
                  LicenseErrorMessageBox(LicensingRes.LicenseErrorUnknownAGOL);
                }
              }
              else if (ONPREM)
              {
                // An on-premises failure with a checkout code not listed above picks its message
                // by the on-premises mode.
                if (isOnPrem)
                {
                  LicenseErrorMessageBox(LicensingRes.LicenseErrorUnknownOnPremiseNative);
                }
                else
                {
                  LicenseErrorMessageBox(LicensingRes.LicenseErrorUnknownOnPremise);
                }
              }
            }
            else
            {
              LicenseErrorMessageBox(LicensingRes.LicenseCoreNotFound);
            }
          }
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_TIMED_OUT:
          LicenseErrorMessageBox(LicensingRes.LicenseExpiredMsg);
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_UNKNOWN:
          {
            // For concurrent use only -15, -83 and -34 produce a message; other codes, and modes
            // other than the three tested, show nothing.
            if (AGOL_or_Portal)
            {
              LicenseErrorMessageBox(LicensingRes.LicenseErrorUnknownAGOL);
            }
            else if (ONPREM)
            {
              LicenseErrorMessageBox(LicensingRes.LicenseErrorUnknownOnPremise);
            }
            else if (CU)
            {
              if (canIRunError == -15)
              {
                LicenseErrorMessageBox(LicensingRes.LicenseFailureMsgLMDown);
              }
              else if (canIRunError == -83)
              {
                LicenseErrorMessageBox(LicensingRes.LicenseWarningLMTooOldCU);
              }
              else if (canIRunError == -34)
              {
                LicenseErrorMessageBox(LicensingRes.LicenseErrorClockRollback);
              }
            }
          }
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_CLOCK_ROLLBACK_DETECTED:
          {
            if (ONPREM)
            {
              LicenseErrorMessageBox(LicensingRes.LicenseErrorClockRollbackOnPrem);
            }
            else
            {
              LicenseErrorMessageBox(LicensingRes.LicenseErrorClockRollback);
            }
          }
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_LM_CLOCK_ROLLBACK_DETECTED:
          LicenseErrorMessageBox(LicensingRes.LicenseFailureMsgLMClockRollback);
          break;
        // The hard timeout already showed its own message in CheckForLicenseAsync before any
        // sign-on.
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_HARD_APPLICATION_TIMEOUT:
          // no messagebox
          break;
        case LicenseManager.LicensingErrorCodes.LICENSE_CODE_CU_HOST_DOWN:
          break;
        default:
          break;
      }
    }

    private void LicenseErrorMessageBox(string licenseError)
    {
      MessageBox.Show(licenseError, LicensingRes.LicensingMsgBoxCaption, MessageBoxButton.OK, MessageBoxImage.Error);
    }

    /// <summary>
    /// Runs on the queued task thread and reports whether the authorization portal has a signed-in
    /// session; a null manager gives false at once.
    /// </summary>
    private Task<bool> IsNamedUserAuthSignedOn(ArcGIS.Desktop.Internal.Core.LicenseManager licenseMgr)
    {
      if (licenseMgr == null)
        return Task.FromResult(false);
      return QueuedTask.Run<bool>(() =>
      {
        SignOn signOnModel = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
        LicenseManager.PortalSource environment = licenseMgr.GetLicensingPortalSourceSync();
        string portalUrl = licenseMgr.GetAuthorizationPortal();
        bool PKIorIWAorHttpBasic = signOnModel.IsPortalPKIorIWAorHttpBasicEnabled(portalUrl);
        return (signOnModel.GetIsSignedIn(portalUrl, true));
      });
    }

    /// <summary>
    /// Requests a named-user license for the signed-in account and returns updated copies of the
    /// caller's state. Success also covers the -5 overdraft result, which sets checkLicenseWarning.
    /// </summary>
    private async Task<(bool success, string signInError, bool checkLicenseWarning, int getProLicenseError)> 
      GetNamedUserAuthLicense(ArcGIS.Desktop.Internal.Core.LicenseManager licenseMgr, bool enableAdvLicense, string signInError, 
                              bool checkLicenseWarning, int getProLicenseError)
    {
      bool success = false;
      // Always cleared, so a sign-in error from an earlier attempt never reaches the caller.
      signInError = "";
      if (licenseMgr == null)
        return (success, signInError, checkLicenseWarning, getProLicenseError);

      SignOn signOnModel = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
      // The portal source is read on the queued task thread and then passed to the
      // entitlement-based license request.
      var environment = await QueuedTask.Run(() =>
      {
        return licenseMgr.GetLicensingPortalSourceSync();
      });

      string authorizationPortalUrl = string.Empty;
      bool PKIorIWAorHttpBasic = false;
      await QueuedTask.Run(() =>
      {
        authorizationPortalUrl = licenseMgr.GetAuthorizationPortal();
        PKIorIWAorHttpBasic = signOnModel.IsPortalPKIorIWAorHttpBasicEnabled(authorizationPortalUrl);
      });

      // The entitlement path yields a numeric error code; the other path yields only a bool and
      // leaves getProLicenseError unchanged.
      if (enableAdvLicense)
      {
        Tuple<bool, string, string, string> result = null;
        await QueuedTask.Run(() =>
        {
          result = signOnModel.GetUserEntitlements();
        });

        if (result == null)
          return (success, signInError, checkLicenseWarning, getProLicenseError);

        // A failed entitlement lookup carries its error text in Item4, but that text is kept only
        // for portals without PKI, IWA or HTTP Basic.
        if (!result.Item1)
        {
          if (!PKIorIWAorHttpBasic)
            signInError = result.Item4;
          return (success, signInError, checkLicenseWarning, getProLicenseError);
        }
        getProLicenseError = licenseMgr.GetProLicensseUsingAGOL(result.Item2, result.Item3, environment, Progressor.None);
        checkLicenseWarning = (getProLicenseError == -5);
        // For example, -5 gives success true and checkLicenseWarning true, while 0 gives success
        // with no warning.
        success = (getProLicenseError == 0) || (getProLicenseError == -5);
      }
      else
      {
        string userID = "";
        string orgName = "";
        string orgType = "";
        List<string> userTags = new List<string>();

        // All sign-on queries run in one queued task, so the values come from the same session.
        await QueuedTask.Run(() =>
        {
          userTags = new List<string>(signOnModel.GetUserTags(authorizationPortalUrl));
          userID = signOnModel.GetSignedOnUsername(authorizationPortalUrl);
          orgName = signOnModel.GetSignedOnOrganizationName(authorizationPortalUrl);
          orgType = signOnModel.GetSignedOnOrganizationType(authorizationPortalUrl);
        });

        success = licenseMgr.GetProLicensseUsingAGOL(userID, orgName, orgType, userTags, Progressor.None);
      }
      return (success, signInError, checkLicenseWarning, getProLicenseError);
    }

    // ways to get into this function:
    // 1) CheckLicense()
    // 2) InitializeLicensing()
    private void CheckLicenseWarning()
    {
      // A nonzero LicenseWarning value shows the overdraft warning once and is then reset to zero,
      // so the warning does not repeat until the value is set again.
      RegistryKey signOn_setting = Registry.CurrentUser.OpenSubKey(PortalRegistryManager._SignIn_SettingsRegPath, true);

      if (signOn_setting != null)
      {
        if (Convert.ToInt32(signOn_setting.GetValue("LicenseWarning", 0)) > 0)
        {
          MessageBox.Show(LicensingRes.LicenseOverdraftMsg, LicensingRes.LicensingMsgBoxCaption, MessageBoxButton.OK, MessageBoxImage.Warning);

          signOn_setting.SetValue("LicenseWarning", (UInt16)0, RegistryValueKind.DWord); //reset warning
        }
        signOn_setting.Close();
      }
    }

    private void EUEILogLicenseType(LicenseManager.FulfillmentCodes code)
    {
      // Lock the user log entry to once per session
      if (_startupLicenseLogged)
      {
        return;
      }
      _startupLicenseLogged = true;

      int licenseLevel = LicenseManager.LicensingService.GetLicenseLevel();
      // For example, a concurrent license at level 200 logs "CONCURRENT_USE_AUTH:200".
      String licenseType = code.ToString() + ":" + licenseLevel.ToString();

      UserExperienceImprovementLog.EUEILog3(UserExperienceEventType.STARTUP_BEHAVIORAL_DATA, "STARTUP", licenseType);
    }


	/// <summary>
	/// Coroutine that wraps InitializeLicensing() in a license guard mutex.
	/// </summary>
	/// <returns></returns>
	protected async Task InitializeLicensing()
    {
      // Processes that use the same mutex name run this sequence one at a time; ReleaseMutex in
      // finally runs only when the wait succeeded.
      using (var license_guard = new Mutex(false, LicenseGuardMutexId))
      {
        bool hasHandle = false;
        try
        {
          try
          {
            //init license against abandoned exception
            hasHandle = license_guard.WaitOne(10000);
          }
          catch (AbandonedMutexException)
          {
            //abandoned on functional exit, we know the last code is complete
            //so this is safe to do
          }
          // If the mutex was not obtained within 10 seconds, startup is stopped.
          if (!hasHandle)
          {
            this.Shutdown();
            Close();
          }

          // Measures from mutex acquisition to product registration and stores the result in
          // _licenseAcquireTime.
          Stopwatch watch = new Stopwatch();
          watch.Start();

          LicenseManager.LicensingErrorCodes initialLicenseState = LicenseManager.InitProLicense();

          LicenseManager licenseMgr = ArcGIS.Desktop.Core.CoreModule.GetLicenseManager();
          // Stays true until the license check and warnings are finished, and is cleared just
          // before product processing.
          licenseMgr.CheckingForLicense = true;

          // Perform auto-login for launching ArcGIS Pro through ArcGIS Portal
          SignOn.PerformStartupSignOnRoutine(initialLicenseState, licenseMgr.WorkOffline);

          // Initialize LibUtilsEsriCCAdapter for Concurrent Licensing to handle the auttorizatoin mode
          // change from Not_Authorized to Concurrent_Use
          bool initCULibUtilsEsriCCAdapter = false;

          // The mode the user configured, read before any license is in place.
          LicenseManager.FulfillmentCodes fulfillment = (ArcGIS.Desktop.Internal.Core.LicenseManager.FulfillmentCodes)LicenseManager.LicensingService.AuthConfiguration_GetAttemptedAuthorizationMode();

          if ((fulfillment == LicenseManager.FulfillmentCodes.SINGLE_USE_AUTH) ||
              (fulfillment == LicenseManager.FulfillmentCodes.CONCURRENT_USE_AUTH) ||
              (fulfillment == LicenseManager.FulfillmentCodes.SINGLE_USE_RLM_AUTH))    // Not Used with ArcGIS Pro, but if receive in the message handle it
          {
            // A software mode with no feature available goes to the configuration dialog first. If
            // the dialog is confirmed and the run check succeeds, the license is taken as obtained
            // here and CheckForLicenseAsync is skipped.
            if (initialLicenseState == LicenseManager.LicensingErrorCodes.LICENSE_CODE_FEATURE_DOES_NOT_EXISTS)
            {
              //configuration manager: 
              bool keepGoing = ShowConfigurationDialog(initialLicenseState);
              if (keepGoing && licenseMgr.CanApplicationRun() == LicenseManager.LicensingErrorCodes.LICENSE_CODE_SUCCESS)
              {
                fulfillment = licenseMgr.GetFulfillmentSource();
                // Concurrent use must initialize the extension manager; null results fail startup
                // with the borrow limit set to 29.
                if (fulfillment == LicenseManager.FulfillmentCodes.CONCURRENT_USE_AUTH)
                {
                  _isConcurrentUse = true;
                  var emResults = licenseMgr.ExtensionManger_Initialize();
                  if (emResults == null)
                  {
                    keepGoing = false;
                    _maxBorrowDays = 29;  //to be safe
                  }
                  else
                  {
                    _maxBorrowDays = emResults.MaxDays;
                    this._licenseExtensionErrors = emResults.ExtensionErrors;
                    // Setting this flag skips CheckForLicenseAsync, so licenseChkResult stays
                    // (false, false) and no expiry or extension warning is shown on this path.
                    initCULibUtilsEsriCCAdapter = true;
                  }
                }
                else if ((fulfillment == LicenseManager.FulfillmentCodes.SINGLE_USE_AUTH) || 
                         (fulfillment == LicenseManager.FulfillmentCodes.SINGLE_USE_RLM_AUTH))
                {
                  initCULibUtilsEsriCCAdapter = true;
                }
              }

              // Reached on a cancelled dialog, a failed run check or missing extension results;
              // CloseApp signs out and shuts down.
              if (!keepGoing)
              {
                await CloseApp(licenseMgr);
                return;
              }
            }
          }

          // before the base application checks license, let Pro continue if no config/auth setting
          if (!ValidateConfigurationManager())
          {
            // Marked explicit so CloseApp does not add the generic initialization error.
            _userClosingExplicitly = true;
            await CloseApp(licenseMgr);
            return;
          }

          Tuple<bool, bool> licenseChkResult = new Tuple<bool, bool>(false, false);
          // Runs the full check and its retry loop unless the configuration branch above already
          // obtained the license.
          if (!initCULibUtilsEsriCCAdapter)
          {
            licenseChkResult = await CheckForLicenseAsync(licenseMgr, initialLicenseState);
          }

          if (licenseChkResult.Item1)
          {
            // Expiry warnings appear only after a successful check.
            CheckLicenseExpireWarning();
          }

          // Item2 comes from a -5 named-user license result.
          if (licenseChkResult.Item2)
          {
            MessageBox.Show(LicensingRes.ExtensionsNotAvailable, LicensingRes.LicensingMsgBoxCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
          }

          licenseMgr.CheckingForLicense = false;

          ProcessProductCodes();

          watch.Stop();
          // Elapsed time includes any time the user spends in sign-on and configuration dialogs.
          _licenseAcquireTime = watch.Elapsed;

          LicenseManager.FulfillmentCodes licenseType = licenseMgr.GetFulfillmentSource();
          // Named-user and concurrent licenses start the heartbeat; single-use licenses do not.
          if ((licenseType == LicenseManager.FulfillmentCodes.NAMED_USER_AUTH_AGOL) ||
            (licenseType == LicenseManager.FulfillmentCodes.NAMED_USER_AUTH_ONPREMISE) ||
            (licenseType == LicenseManager.FulfillmentCodes.CONCURRENT_USE_AUTH))
          {
            licenseMgr.StartApplicationHeartBeat();
          }

          EUEILogLicenseType(licenseType);

          // Checks the configured mode, not the obtained source, so the extension manager is
          // initialized again here even if an earlier branch already did it, and the borrow limit
          // and errors are refreshed.
          if (LicenseManager.LicensingService.AuthConfiguration_GetAttemptedAuthorizationMode() == (int)Configuration.AuthorizationInfo.SoftwareAuthorizationOption.SOFTWARE_AUTHORIZATION_CONCURRENT_USE)
          {
            _isConcurrentUse = true;

            // doesn't return a failure code.  instead sets what the licensed extensions and max days are to empty
            var emResults = licenseMgr.ExtensionManger_Initialize();
            if (emResults == null)
            {
              _maxBorrowDays = 29;  // to be safe
            }
            else
            {
              _maxBorrowDays = emResults.MaxDays;
              _licenseExtensionErrors = emResults.ExtensionErrors;
            }
          }

          // Runs only after licensing completes, followed by the portal and OAuth manager
          // initialization, which are awaited in order.
          licenseMgr.UseAltID();

          licenseMgr.CanConnectToAuthPortal();

          await PortalManager.Current.InitAsync();
          await OAuthConnectionManager.Current.InitAsync();
        }
        finally
        {
          if (hasHandle)
            license_guard.ReleaseMutex();
        }
      }
    }

    /// <summary>
    /// Collects the product expiry warning and the monetized extension expiry warnings and shows
    /// them together in one dialog; test mode skips all of it.
    /// </summary>
    private void CheckLicenseExpireWarning()
    {
      if (FrameworkApplication.TestMode)
        return;

      string warningMsg = String.Empty;
      bool showWarnings = false;
      DateTime dateExpire;
      string strDateExpire;

      bool noConnect = false;   // needed to boil down to two calls
      // For concurrent use, noConnect is true when working disconnected or when neither the
      // primary license manager nor the secondary one passes verification; an empty secondary
      // counts as failure.
      if (LicenseManager.LicensingService.AuthConfiguration_GetAttemptedAuthorizationMode() == (int)Configuration.AuthorizationInfo.SoftwareAuthorizationOption.SOFTWARE_AUTHORIZATION_CONCURRENT_USE)
      {
        bool workingMode = LicenseManager.LicensingService.GetWorkingMode();
        if (workingMode)
        {
          // disconnected work mode
          noConnect = true;
        }
        else
        {
          string strLM;
          string strCULM;
          LicenseManager.LicensingService.AuthConfiguration_GetLM(out strLM, out strCULM);
          int retVal = LicenseManager.LicensingService.AuthConfiguration_VerifyLM(strLM);
          if (retVal != 0) // failed
          {
            if (!String.IsNullOrEmpty(strCULM))
            {
              retVal = LicenseManager.LicensingService.AuthConfiguration_VerifyLM(strCULM);
              if (retVal != 0)  // failed
              {
                noConnect = true;
              }
            }
            else
            {
              noConnect = true;
            }
          }
          // success we can connect, continue
        }
      }

      // Single use while connected may override the 15-day window with "expirationWarningDays"
      // from the disconnect settings JSON; any parse or lookup failure keeps 15.
      int expirationWarningTime = 15; // This is the default for ArcGIS Single Use
      if (LicenseManager.LicensingService.AuthConfiguration_GetAttemptedAuthorizationMode() == (int)Configuration.AuthorizationInfo.SoftwareAuthorizationOption.SOFTWARE_AUTHORIZATION_SINGLE_USE)
      {
        // check if the warning time settings are set from the configuration json file
        if (!LicenseManager.LicensingService.GetWorkingMode())  //not disconnected workmode
        {
          try
          {
            JObject joDisconnectSettings = JsonConvert.DeserializeObject<JObject>(SignOn.SignOnNativeService.GetDisconnectSettings());
            expirationWarningTime = (int)joDisconnectSettings["expirationWarningDays"];
          }
          catch (Exception)
          {
          }
        }
      }

      // Checks all products and extensions from the configuration manager to determine the license status
      int productLevel = LicenseManager.LicensingService.GetLicenseLevel();
      string productCaption = "No Product";
      // Only levels 100, 200 and 300 map to a caption resource; other levels keep "No Product".
      switch (productLevel)
      {
        case 200:
          productCaption = LicensingRes.LicenseElraVoStandard;
          break;
        case 100:
          productCaption = LicensingRes.LicenseElraVoBasic;
          break;
        case 300:
          productCaption = LicensingRes.LicenseElraVo;
          break;
      }

      // Show product expiration information
      if (LicenseManager.LicensingService.GetLicenseExpirationDate(productLevel, out strDateExpire, noConnect) == 0)
      {
        // The product warning goes into warningMsg first, so it stays at the top of the dialog
        // above the extension lines.
        dateExpire = LicensingBackstageViewModel.ParseDateTime(strDateExpire);
        string message;
        string caption = productCaption;

        // Without monetized extensions the message names the application, not the product level.
        if (!ApplicationHasMonetizedExtensions)
        {
           caption = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName;
        }
        if (GetExpireWarningMsg(dateExpire, caption, expirationWarningTime, out message, !ApplicationHasMonetizedExtensions))
        {
          showWarnings = true;
          warningMsg = message;
        }
      }

      // Show licensed extension expiration information sorted by expiration date
      List<string> extensionWarningMessages = new List<string>();

      Dictionary<string, Record> dicExtension = FrameworkApplication.CustomizationRegistry.GetCustomizationRecords(esriCustomizationRecordType.esriCustomizationRecordTypeMonetizedExtension);
      if (dicExtension != null && ApplicationHasMonetizedExtensions)
      {
        foreach (var extension in dicExtension)
        {
          ProductRecord product = extension.Value as ProductRecord;

          // AreExtensionsAvailable overwrites productLevel with the extension's level; -1 is
          // excluded from the expiry lookup below.
          if (!String.IsNullOrEmpty(product.Code) && LicensingModel.AreExtensionsAvailable(product.Code, noConnect, out productLevel))
          {
            if ((LicenseManager.LicensingService.GetLicenseExpirationDate(productLevel, out strDateExpire, noConnect) == 0) && (productLevel != -1))
            {
              dateExpire = LicensingBackstageViewModel.ParseDateTime(strDateExpire);
              string message;
              if (GetExpireWarningMsg(dateExpire, product.Caption, expirationWarningTime, out message, true))
              {
                showWarnings = true;
                extensionWarningMessages.Add(message);
              }
            }
          }
        }
      }

      if ((showWarnings) && (ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.ShowExpireWarnings))
      {
        // Orders the extension lines by their text before they are joined under the product line,
        // separated by newlines.
        extensionWarningMessages.Sort();
        foreach (var message in extensionWarningMessages)
        {
          if (!String.IsNullOrEmpty(warningMsg))
            warningMsg += "\n";
          warningMsg += message;
        }
        // Shown only when a warning exists and the ShowExpireWarnings user setting is on.
        DialogManager.ShowDialog(new LicenseExpireMessageBoxViewModel(LicensingRes.LicensingMsgBoxCaption, warningMsg), null, null);
      }
    }

    private bool GetExpireWarningMsg(DateTime expireDate, string feature, int daysBeforeExpiration, out string warningMsg, bool isExtension = false)
    {
      warningMsg = string.Empty;
      // Days is whole days from today's midnight. For example, expiry three days ahead at 18:00
      // gives 3, and with a 15-day window this builds the three-day message; 16 days or a past
      // date returns false.
      TimeSpan span = expireDate - DateTime.Today;

      if(span.Days > daysBeforeExpiration || span.Days < 0)
      {
        return false;
      }

      // Zero days uses the expires-today text and one day uses the tomorrow text; only the general
      // text includes the day count.
      if (span.Days == 0)
      {
        warningMsg = String.Format(isExtension ? LicensingRes.LicenseExpireTodayWarningExtensionMsg : LicensingRes.LicenseExpireTodayWarningMsg, feature);
      }
      else if (span.Days == 1)
      {
        warningMsg = String.Format(isExtension ? LicensingRes.LicenseExpireTomorrowWarningExtensionMsg : LicensingRes.LicenseExpireTomorrowWarningMsg, feature);
      }
      else
      {
        warningMsg = String.Format(isExtension ? LicensingRes.LicenseExpireWarningExtensionMsg : LicensingRes.LicenseExpireWarningMsg, feature, span.Days);
      }
      return true;
    }

	/// <summary>
	/// Show config manger window if licensing failed
	/// </summary>
	/// <returns>True - configuration successful; False - canceled out</returns>
	private bool ShowConfigurationDialog(LicenseManager.LicensingErrorCodes errorCode)
    {
      // The dialog starts with an unknown authorization option, and the user's choice takes effect
      // through the native configuration that callers re-read afterwards.
      Configuration.AuthorizationInfo configChoice = new Configuration.AuthorizationInfo() { optionToAuthorize = Configuration.AuthorizationInfo.SoftwareAuthorizationOption.SOFTWARE_AUTHORUZATION_UNKNOWN };

      Configuration.ConfigureView configWindow = new Configuration.ConfigureView(errorCode, configChoice, _showESLFOption, true)
      {
        ShowInTaskbar = true
      };
      var result = configWindow.ShowDialog();

      // ShowDialog returns a nullable bool; both null and false count as cancel and set
      // _userClosingExplicitly.
      if (result == null || (bool)result == false)
      {
        _userClosingExplicitly = true;
        return (false);
      }
      else
      {
        return (true);
      }
    }

    /// <summary>
    /// Final failure path: signs out of the authorization portal, shows a message outside test
    /// mode, then shuts down.
    /// </summary>
    private async Task CloseApp(LicenseManager licenseMgr)
    {     
      SignOn signOnModel = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
      string authorizationPortal = licenseMgr.GetAuthorizationPortal();

      //testability - don't close or display unusual messages
      if (signOnModel != null && !_showESLFOption)
      {
        // Sign-out is skipped when the sign-on model is null or _showESLFOption is set.
        await signOnModel.SignOutAsync(authorizationPortal);
      }
      // Test mode skips the splash screen change and all messages, but the shutdown below still
      // runs.
      if (!FrameworkApplication.TestMode)
      {
        OnShowSplashScreen(false);

        if (_techPreviewTimedOut)
        {
          MessageBox.Show(LicensingRes.TechPreviewTimeoutMsg, LicensingRes.LicensingMsgBoxCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        else if (!_userClosingExplicitly) //only display generic error if user's not closing
        {
          MessageBox.Show(LicensingRes.LicenseInitializeErrorMsg, LicensingRes.LicensingMsgBoxCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }

      // Runs InternalOnExit and then shuts down the WPF application, followed by the framework
      // Close.
      this.Shutdown();
      Close();
    }

    #endregion

    /// <summary>
    /// Runs the exit cleanup and WPF shutdown on the dispatcher thread; callers on other threads
    /// block in Invoke until it finishes.
    /// </summary>
    public void Shutdown()
    {
      Action shutdownLambda = (() =>
      {
        InternalOnExit();
        System.Windows.Application.Current.Shutdown();
      });
      // CheckAccess is true on the UI thread, so the work runs inline there to avoid invoking into
      // the same dispatcher.
      if (System.Windows.Application.Current.Dispatcher.CheckAccess())
      {
        shutdownLambda();
        return;
      }
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        shutdownLambda();
        return;
      });
    }

    /// <summary>
    /// Hides the base overload: runs the cleanup on the calling thread, then passes the exit code
    /// to the base shutdown without any dispatcher marshalling.
    /// </summary>
    public new void Shutdown(int exitCode)
    {
      InternalOnExit();
      base.Shutdown(exitCode);
    }

    protected virtual void InternalOnExit()
    {
      // Only concurrent-use sessions started the extension manager; any exception while ending it
      // is swallowed so shutdown continues.
      if (_isConcurrentUse)
      {
        try
        {
          ArcGIS.Desktop.Internal.Core.LicenseManager.LicensingService.ExtensionManager_End();
        }
        catch (Exception)
        { }
      }
    }

    /// <summary>
    /// Hook called before the license check; returning false closes the application as an explicit
    /// user close.
    /// </summary>
    protected virtual bool ValidateConfigurationManager()
    {
      return true;
    }

    /// <summary>
    /// Unlicensed products are always registered; portal products are registered only when an
    /// active portal exists, and failures there are ignored.
    /// </summary>
    protected virtual void ProcessProductCodes()
    {
      // Register unlicensed products
      FrameworkApplication.RegisterUnlicensedProducts();
      // Register products of the active portal
      if (ArcGISPortalManager.Current.GetActivePortal() != null)
      {
        try
        {
          FrameworkApplication.RegisterPortalProducts(SignOn.SignOnNativeService.IsSignedOn(),true);
        }
        catch
        { }
      }

    }

    /// <summary>
    /// Name of the cross-process mutex that serializes InitializeLicensing; override it to give a
    /// derived application its own guard.
    /// </summary>
    protected virtual string LicenseGuardMutexId => "661B962B-6EE6-47C6-B226-E5561B2BAE19";

    /// <summary>
    /// When false, the product expiry message uses the application name and extension expiry
    /// warnings are not collected.
    /// </summary>
    protected virtual bool ApplicationHasMonetizedExtensions => false;
  }
}
