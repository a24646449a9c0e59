/*
 * Wraps a native sign-on service, which is looked up once through ServiceManager and cached, so
 * the desktop can sign in to and out of portals, query the signed-on user and portal, and react to
 * the service's callbacks. The constructor registers the instance as the callback receiver through
 * Advise, and the finalizer unregisters it. Callbacks become published events and also update the
 * application states esri_core_isSignedIn and esri_core_isPortal. At startup
 * PerformStartupSignOnRoutine installs the dialog callbacks, may run a sign-in and license
 * check-in loop against the authorization portal, and then may sign in automatically. Most queries
 * swallow exceptions and return a neutral value, and many have an Async twin that runs the same
 * call through BackgroundTask.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows;

using ArcGIS.Core.Threading.Tasks;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Core.Events;

using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.Core
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Keeping prototype signatures")]
  public sealed class SignOn : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, IAGOSignOnSync
  {
    #region class members
    /// <summary>
    /// Dialog view model handed to the native service by SetSignOnDlgCallback; it is created once
    /// with the type and shared by every instance, so each call passes the same object.
    /// </summary>
    internal static ISignOnDialog signOnDlgCallback = new SignOnDialogViewModel();

    /// <summary>
    /// Set by the first EstablishInitialState call outside test mode, after which later calls
    /// return at once; IsInitialized exposes it read-only.
    /// </summary>
    private static bool _isInitialized = false;
    /// <summary>
    /// Backing field for SignOnNativeService; it stays null until the first successful lookup, and
    /// while it is null every access tries the lookup again.
    /// </summary>
    private static IAGOSignOnService _signInNativeService = null;
    /// <summary>
    /// Last task started by GetActivePortalAsync, kept so that callers arriving while it still runs
    /// share it instead of starting another lookup.
    /// </summary>
    private static Task<string> _activePortalTask = null;
    #endregion

    #region Public Methods

    /// <summary>
    /// Unregisters from the native service when the instance is finalized, pairing with the Advise
    /// call made in the constructor.
    /// </summary>
    ~SignOn()
    {
      Unadvise();
    }

    /// <summary>
    /// Registers the new instance as the receiver of the native service's IAGOSignOnSync callbacks;
    /// if the service does not implement IDesktopServiceRegisterSync, no callbacks are wired and
    /// the events below are never raised for this instance.
    /// </summary>
    internal SignOn()
    {
      Advise();
    }

    /// <summary>
    /// Sets the signed-in and portal application states once from the native service; in test mode,
    /// or on any call after the first, it does nothing.
    /// </summary>
    internal void EstablishInitialState()
    {
      if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode || _isInitialized)
        return;

      // The flag is set before the queries run, so a first attempt that throws is not retried by a
      // later call.
      _isInitialized = true;

      try
      {
        // The false argument fills attemptTokenRenewal, unlike the default of true used by the
        // other callers of GetIsSignedIn.
        bool isSignedIn = GetIsSignedIn("", false);
        bool isPortal = IsPortal("");

        UpdateState(isSignedIn, isPortal);
      }
      catch
      {
        // Any failure while querying leaves both application states deactivated.
        UpdateState(false, false);
      }
    }

    #endregion

    #region Internal Methods

    internal static void SetSignOnDlgCallback()
    {
      SignOnNativeService.SetSignOnDlgCallback(signOnDlgCallback);
    }

    /// <summary>
    /// Forwards straight to the native service with no try/catch, as SetSignOnDlgCallback does, so
    /// exceptions reach the caller.
    /// </summary>
    internal static void Init()
    {
      SignOnNativeService.Init();
    }

    /// <summary>
    /// Shows an error box with a single OK button. While the WPF dispatcher thread is running it
    /// uses the framework MessageBox, which takes the help ID; otherwise, or if that path throws
    /// (for example when Application.Current is null), it falls back to the plain WPF MessageBox,
    /// which has no help ID.
    /// </summary>
    internal static void ShowMessageBoxInternal(string message, string caption, string helpID = "")
    {
     
        try
        {
          if (System.Windows.Application.Current.Dispatcher.Thread.ThreadState == System.Threading.ThreadState.Running)
            MessageBox.Show(null, message, caption, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, helpID);
          else
            System.Windows.MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        catch
        {
          System.Windows.MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      

    }

    /// <summary>
    /// Installs the service-credentials, proxy-credentials, SSL-certificate and secure-URL dialog
    /// callbacks, may repair the license by signing in to an on-premises authorization portal, then
    /// signs in automatically when configured. It returns true on every path, including when
    /// anything throws, so its result cannot signal failure.
    /// </summary>
    internal static bool PerformStartupSignOnRoutine(LicenseManager.LicensingErrorCodes initialLicenseState, bool bWorkingOffline)
    {
      try
      {
        IServiceCredentialsDialog serviceCredentialsDlgCallback =
          new ServiceCredentialsDialogViewModel();
        SignOnNativeService.SetServiceCredentialsDlgCallback(serviceCredentialsDlgCallback);

        IProxyCredentialsDialog proxyCredentialsDlgCallback =
          new ProxyCredentialsDialogViewModel();
        SignOnNativeService.SetProxyCredentialsDlgCallback(proxyCredentialsDlgCallback);

        ISSLCertificateDialog sslCertificateDlgCallback =
          new SSLCertificateDialogViewModel();
        SignOnNativeService.SetSSLCertificateDlgCallback(sslCertificateDlgCallback);

        IIsSecureURLDialog isSecureURLDlgCallback =
          new IsSecureURLDialogViewModel();
        SignOnNativeService.SetIsSecureURLDlgCallback(isSecureURLDlgCallback);

        // Every sign-in, sign-out and availability check in this routine targets this
        // authorization portal URL.
        string authorizationSrvURL =
          LicenseManager.LicensingService.GetAuthorizationPortal();

        LicenseManager licenseManager = CoreModule.GetLicenseManager();
        LicenseManager.FulfillmentCodes fulfillmentSrc = licenseManager.GetFulfillmentSource();
        // Only single-use and concurrent-use fulfillment count as non-enterprise; the flag is
        // passed as the second argument of IsSignedOn and also gates automatic sign-in at the end.
        bool bIsEnterpriseLicense = true;

        if (fulfillmentSrc == LicenseManager.FulfillmentCodes.SINGLE_USE_AUTH ||
          fulfillmentSrc == LicenseManager.FulfillmentCodes.CONCURRENT_USE_AUTH)
        {
          bIsEnterpriseLicense = false;
        }

        LicenseManager.PortalSource portalSrc = licenseManager.GetLicensingPortalSourceSync();

        // The repair branch runs only when not working offline, the initial license state is
        // neither success nor hard application timeout, and the licensing portal is an on-premises
        // portal; all four must hold.
        if (bWorkingOffline == false &&          
          initialLicenseState != LicenseManager.LicensingErrorCodes.LICENSE_CODE_SUCCESS &&
          initialLicenseState != LicenseManager.LicensingErrorCodes.LICENSE_CODE_HARD_APPLICATION_TIMEOUT &&
          portalSrc == LicenseManager.PortalSource.PortalSrcOnPremPortal)
        {
          // The licensing file name depends on the product type: Pro and ProBasic share one file,
          // ProStandard has its own, and any other type uses the third; the repair runs only if
          // that file exists and is not empty.
          string esriLicensingFolder = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "ESRI_Licensing");
          string licensingFile;

          if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.IsRunningAsProProductType(ProProductType.Pro) ||
            ArcGIS.Desktop.Internal.Framework.FrameworkApplication.IsRunningAsProProductType(ProProductType.ProBasic))
            licensingFile = System.IO.Path.Combine(esriLicensingFolder, "lssd2m.dat");
          else if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.IsRunningAsProProductType(ProProductType.ProStandard))
            licensingFile = System.IO.Path.Combine(esriLicensingFolder, "lssallsource.dat");
          else
            licensingFile = System.IO.Path.Combine(esriLicensingFolder, "lss.dat");

          //This block is all about signing in to the corrupt license portal to re-check out the
          //authorization. We need to sign in to the portal using the user name found in
          //the lsd file. 
          //BUT - we can only be signed in to one portal at a time. If the user just
          //said they are in offline mode, we need to stay in offline mode while peforming
          //the sign in to the corrupt license portal and then set the license returning
          //to the corrupt license portal
          if (System.IO.File.Exists(licensingFile) && new System.IO.FileInfo(licensingFile).Length > 0)
          {
            //in this case we have to sign in and check in to the corrupt portal
            bool bCurrentlyShowingAsWorkingOffline = SignOnNativeService.IsPortalShowingAsWorkingOffline(authorizationSrvURL);
            // Saved so both catch handlers can restore CheckingForLicense, which each sign-in step
            // inside the loop switches off for its duration.
            bool bCurrentlyCheckingLicenses = licenseManager.CheckingForLicense;

            try
            {
              IntPtr appHandle = ProApp.GetApplicationHandle();
              string offlineLicenseUserName = licenseManager.GetLicenseUserSync();

              // The loop starts only when the authorization portal currently shows as working
              // offline, so otherwise the repair is skipped entirely. It ends when continueFlag is
              // cleared inside the dispatcher closure after a successful check-in, or when a step
              // throws into the catch handlers.
              bool continueFlag = bCurrentlyShowingAsWorkingOffline;

              while (continueFlag == true)
              {
                // Dispatcher.Invoke runs the dialog and the shutdown request synchronously on the
                // UI thread, so the loop waits for the user to close the message.
                if (!SignOnNativeService.IsPortalAvailable(authorizationSrvURL))
                {
                  Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                      MessageBox.Show(SignOnRes.CorruptLicensePortalUnreachable,
                      SignOnRes.CorruptLicensePortalUnreachableCaption);
                      (Application.Current as ArcGIS.Desktop.Core.Licensing.LicensedApplication)?.Shutdown();
                    }));
                }

                //do we need to login with a different authorization type
                PortalSecurityConfigType securityConfigType =
                  ArcGIS.Desktop.Core.PortalManager.Current.PortalManagerService.GetPortalSecurityConfigType(authorizationSrvURL);
                // HTTP basic and PKI portals get an explicit sign-in first, whatever the sign-in
                // setting says; CheckingForLicense is switched off around SignIn and then put back
                // to its earlier value rather than to true.
                if (securityConfigType == PortalSecurityConfigType.SECURITY_CONFIG_TYPE_HTTP_BASIC ||
                  securityConfigType == PortalSecurityConfigType.SECURITY_CONFIG_TYPE_PKI)
                {
                  //for http basic and pki we need to sign in at startup no matter what the sign in property says
                  bool currentCheckForLicense = licenseManager.CheckingForLicense;
                  licenseManager.CheckingForLicense = false;
                  SignOnNativeService.SignIn(appHandle, authorizationSrvURL);
                  licenseManager.CheckingForLicense = currentCheckForLicense;
                }

                // If still not signed on, the user is shown the user name the license expects;
                // Cancel requests shutdown, while OK goes on to a sign-in with the same
                // CheckingForLicense guard.
                if (!SignOnNativeService.IsSignedOn(authorizationSrvURL, bIsEnterpriseLicense))
                {
                  Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                      if (MessageBox.Show(String.Format(SignOnRes.CorruptLicenseSignInMsg, offlineLicenseUserName),
                        SignOnRes.CorruptLicenseSignInMsgCaption, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                      {
                        (Application.Current as ArcGIS.Desktop.Core.Licensing.LicensedApplication)?.Shutdown();
                      }
                    }));

                  //go ahead and sign in to continue
                  bool currentCheckForLicense = licenseManager.CheckingForLicense;
                  licenseManager.CheckingForLicense = false;
                  SignOnNativeService.SignIn(appHandle, authorizationSrvURL);
                  licenseManager.CheckingForLicense = currentCheckForLicense;
                }
                
                // A second failed sign-on requests shutdown with no further message.
                if (!SignOnNativeService.IsSignedOn(authorizationSrvURL, bIsEnterpriseLicense))
                {
                  Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                    {
                      (Application.Current as ArcGIS.Desktop.Core.Licensing.LicensedApplication)?.Shutdown();
                    }));
                }


                // The signed-on user must match the license user name, compared
                // case-insensitively, so 'Admin' matches 'admin'. On a mismatch, HTTP basic and
                // PKI portals show a message and request shutdown, and every type is then signed
                // out so the next pass of the loop starts from a fresh session.
                if (!string.Equals(SignOnNativeService.GetSignedOnUsername(authorizationSrvURL),
                  offlineLicenseUserName, StringComparison.OrdinalIgnoreCase))
                {
                  //in cases where the portal login used IWA or basic the login process will start with a login dialog.
                  //If the user choose to cancel the dialog, they will be signed in as an ANONYMOUS user.
                  //We don't want those ANONYMOUS credentials so we need to Sign out
                  if (securityConfigType == PortalSecurityConfigType.SECURITY_CONFIG_TYPE_HTTP_BASIC ||
                    securityConfigType == PortalSecurityConfigType.SECURITY_CONFIG_TYPE_PKI)
                  {
                    Application.Current.Dispatcher.Invoke(
                      new Action(() =>
                      {
                        MessageBox.Show(string.Format(SignOnRes.CorruptLicenseSignInMsgHttpBasic, offlineLicenseUserName),
                        SignOnRes.CorruptLicenseSignInMsgCaption);
                        (Application.Current as ArcGIS.Desktop.Core.Licensing.LicensedApplication)?.Shutdown();
                      }));
                  }
                  SignOnNativeService.SignOut(authorizationSrvURL);
                }
                else
                {
                  string message = "";
                  // With the expected user signed on, the license is checked in through
                  // SetWorkingModePortalOnly; its message output is not used, and a false result
                  // shows the check-in failure message and requests shutdown.
                  if (!licenseManager.SetWorkingModePortalOnly(appHandle, false, true, out message))
                  {
                    Application.Current.Dispatcher.Invoke(
                      new Action(() =>
                      {
                        MessageBox.Show(SignOnRes.CorruptLicenseCheckInFailure,
                        SignOnRes.CorruptLicenseCheckInFailureCaption);
                        (Application.Current as ArcGIS.Desktop.Core.Licensing.LicensedApplication)?.Shutdown();
                      }));
                  }
                  else
                  {
                    // On success the closure picks the IWA or HTTP basic wording or the general
                    // one, offers OK or Cancel, then signs out and, for PKI, IWA and HTTP basic,
                    // signs in again. Clearing continueFlag here works because the closure
                    // captures the same local that the while condition reads.
                    Application.Current.Dispatcher.Invoke(
                      new Action(() =>
                      {
                        string checkInMsg;
                        if (securityConfigType == PortalSecurityConfigType.SECURITY_CONFIG_TYPE_IWA ||
                        securityConfigType == PortalSecurityConfigType.SECURITY_CONFIG_TYPE_HTTP_BASIC)
                          checkInMsg = SignOnRes.CorruptLicenseCheckInSuccessIWA;
                        else
                          checkInMsg = SignOnRes.CorruptLicenseCheckInSuccess;

                        if (MessageBox.Show(checkInMsg,
                        SignOnRes.CorruptLicenseCheckInSuccessCaption, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                        {
                          (Application.Current as ArcGIS.Desktop.Core.Licensing.LicensedApplication)?.Shutdown();
                        }

                        //after signing in to the corrupt license portal checking out the
                        //authorization desired, see if we need to return to the portal
                        SignOnNativeService.SignOut(authorizationSrvURL);
                        if (securityConfigType == PortalSecurityConfigType.SECURITY_CONFIG_TYPE_PKI ||
                        securityConfigType == PortalSecurityConfigType.SECURITY_CONFIG_TYPE_IWA ||
                        securityConfigType == PortalSecurityConfigType.SECURITY_CONFIG_TYPE_HTTP_BASIC)
                        {
                          SignOnNativeService.SignIn(appHandle, authorizationSrvURL);
                        }

                        continueFlag = false; 
                      }));
                  }
                }
              }
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
              // Both handlers restore CheckingForLicense to the value saved before the loop; only
              // this COM error code also shows the unreachable-portal message and requests
              // shutdown, while any other COM error is dropped silently.
              licenseManager.CheckingForLicense = bCurrentlyCheckingLicenses;
              if (comEx.ErrorCode == unchecked((int)0x80040200))
              {
                Application.Current.Dispatcher.Invoke(
                  new Action(() =>
                  {
                    MessageBox.Show(SignOnRes.CorruptLicensePortalUnreachable,
                      SignOnRes.CorruptLicensePortalUnreachableCaption);
                    (Application.Current as ArcGIS.Desktop.Core.Licensing.LicensedApplication)?.Shutdown();
                  }));
              }
            }
            catch
            {
              licenseManager.CheckingForLicense = bCurrentlyCheckingLicenses;
            }
          }
        }

        // Offline startup stops here, after any repair above, without checking the session or
        // signing in automatically.
        if (bWorkingOffline)
          return true;

        //at startup, check to see if already signed in
        if (SignOnNativeService.IsSignedOn(authorizationSrvURL, bIsEnterpriseLicense))
        {
          return true;
        }

        // Automatic sign-in needs both the service's sign-in-automatically setting for the
        // authorization portal and an enterprise license; an existing session already returned
        // true above.
        bool startAutomatically = (SignOnNativeService.GetSignInAutomatically(authorizationSrvURL) && bIsEnterpriseLicense);
        if (startAutomatically)
        {
          SignOnNativeService.SignInAtStartup(authorizationSrvURL);
        }
      }
      catch (Exception)
      {
      }

      return true;
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Advise and Unadvise cast the cached service to IDesktopServiceRegisterSync and do nothing
    /// when the cast fails; Unadvise takes no argument, so it does not name this instance.
    /// </summary>
    private void Advise()
    {
      IDesktopServiceRegisterSync synRegister = SignOnNativeService as IDesktopServiceRegisterSync;
      if (synRegister != null)
      {
        synRegister.Advise(this);
      }
    }

    private void Unadvise()
    {
      IDesktopServiceRegisterSync synRegister = SignOnNativeService as IDesktopServiceRegisterSync;
      if (synRegister != null)
      {
        synRegister.Unadvise();
      }
    }

    /// <summary>
    /// Sends this instance as the event sender, together with the portal URL and the new signed-on
    /// flag.
    /// </summary>
    private void PublishSignedOnEvent(string portalURL, bool bSignedOn)
    {
      AGOLSignOnEvent.Publish(new AGOLSignOnEventArgs(this, portalURL, bSignedOn));
    }

    private void PublishPortalAvailableEvent(string portalURL, bool bAvailable)
    {
      PortalAvailableStateEvent.Publish(new PortalAvailableStateEventArgs(this,
                                        portalURL, bAvailable));
    }

    private void PublishPortalManagerEvent(string activePortalURL, bool bAvailable)
    {
      ActivePortalChangeEvent.Publish(new ActivePortalChangeEventArgs(this,
                                      activePortalURL, bAvailable));
    }
    private void PublishPortalConnectionAddEvent(string portalURL)
    {
      PortalConnectionAddEvent.Publish(new PortalConnectionAddEventArgs(this,
                                       new System.Uri(portalURL)));
    }

    /// <summary>
    /// Publishes the removal first, then counts the remaining portals on a background task. When
    /// none remain, the application states are recomputed on that task and, after the await, a
    /// signed-off event is published for the removed URL.
    /// </summary>
    private async void PublishPortalConnectionRemoveEvent(string portalURL)
    {
      PortalConnectionRemoveEvent.Publish(new PortalConnectionRemoveEventArgs(new System.Uri(portalURL)));

      int portalCount = 0;
      await BackgroundTask.Run(() => { portalCount = GetPortalList().Count(); if (portalCount == 0) UpdateSignOnState(); });

      if (portalCount == 0)
        PublishSignedOnEvent(portalURL, false);
    }

    private void PublishPortalConnectionEditEvent(string oldPortalURL, string newPortalURL)
    {
      PortalConnectionEditEvent.Publish(new PortalConnectionEditEventArgs(new System.Uri(oldPortalURL),
                                        new System.Uri(newPortalURL)));
    }

    /// <summary>
    /// Awaits all subscribers of PortalPreSignOutEvent on one shared args object; if any of them
    /// sets Cancel, the result is false and SignOut goes no further.
    /// </summary>
    private async Task<bool> PublishPortalPreSignOutEvent(string portalURL)
    {
      PortalPreSignOutEventArgs preSignOutEvent = new PortalPreSignOutEventArgs(this, portalURL);
      await PortalPreSignOutEvent.PublishAsync(preSignOutEvent);
      if (preSignOutEvent.Cancel)
        return false;

      return true;
    }

    //IAGOSignOnSync implementations
    void IAGOSignOnSync.OnSignedOnStateChanged(string strPortalURL, bool bSignedOn)
    {
      //WPF THREAD SYNC:
      //We are on a worker thread. So if we touch stuff and it opens dialogs (like SetPortal in FrameworkApplicationVM) it can
      //freeze the Pro UI.

      if (!ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode)
      {
        // The state updates run on a background task so this callback returns at once; the event
        // published below therefore goes out on the calling thread, possibly before those updates
        // finish.
        BackgroundTask.Run(() =>
        {
          //In some cases the portal URL will come back as http:// and not https://
          //and sometimes it is the reverse
          string strOtherPortalURL;
          if (strPortalURL.Substring(0, 8).Equals(
            "https://", StringComparison.OrdinalIgnoreCase))
            strOtherPortalURL = "http://" + strPortalURL.Substring(8, strPortalURL.Length - 8);
          else
            strOtherPortalURL = "https://" + strPortalURL.Substring(7, strPortalURL.Length - 7);

          // Only a change on the active portal, in either scheme, re-registers portal products and
          // refreshes the application states; changes on other portals produce only the event.
          string activePortal = GetActivePortal();
          if (string.Equals(strPortalURL, activePortal, StringComparison.OrdinalIgnoreCase) ||
              string.Equals(strOtherPortalURL, activePortal, StringComparison.OrdinalIgnoreCase))
          {
            bool isPortal = IsPortal("");

            FrameworkApplication.RegisterPortalProducts(bSignedOn, false);
            UpdateState(bSignedOn, isPortal);
          }
        });
      }

      //We publish an event whether the event was for the active 
      //portal (which means sign-in controls should be updated) 
      //or for any portal (so that sign-in settings can be updated).
      PublishSignedOnEvent(strPortalURL, bSignedOn);
    }

    /// <summary>
    /// Availability changes only publish an event and never touch the application states.
    /// </summary>
    void IAGOSignOnSync.OnAvailableStatusChanged(string strPortalURL, bool bAvailable)
    {
      PublishPortalAvailableEvent(strPortalURL, bAvailable);
    }

    /// <summary>
    /// There is no URL match here: every active-portal change re-reads the sign-in state for the
    /// new active portal, with token renewal left at its default, before products and states are
    /// updated.
    /// </summary>
    void IAGOSignOnSync.OnActivePortalChanged(string strActivePortalURL, bool bAvailable)
    {
      if (!ArcGIS.Desktop.Internal.Framework.FrameworkApplication.TestMode)
      {
        BackgroundTask.Run(() =>
        {
          //When PortalManager::SetPortal is called the signed-on state will change also so we need
          //to publish the event with the correct settings
          bool bSignedIn = GetIsSignedIn(strActivePortalURL);
          bool isPortal = IsPortal("");

          FrameworkApplication.RegisterPortalProducts(bSignedIn, false);
          UpdateState(bSignedIn, isPortal);
        });
      }

      PublishPortalManagerEvent(strActivePortalURL, bAvailable);
    }

    void IAGOSignOnSync.OnNewPortalAdded(string strPortalURL)
    {
      PublishPortalConnectionAddEvent(strPortalURL);
    }

    /// <summary>
    /// Removal goes through PublishPortalConnectionRemoveEvent, which may also refresh states; add
    /// and edit only publish their events.
    /// </summary>
    void IAGOSignOnSync.OnPortalRemoved(string strPortalURL)
    {
      PublishPortalConnectionRemoveEvent(strPortalURL);
    }

    void IAGOSignOnSync.OnPortalEdited(string oldPortalURL, string editedPortalURL)
    {
      PublishPortalConnectionEditEvent(oldPortalURL, editedPortalURL);
    }

    /// <summary>
    /// SetPortalAliasAsync also publishes this event after a local alias change, so subscribers can
    /// receive it from either path.
    /// </summary>
    void IAGOSignOnSync.OnAliasChanged(string portalURL, string alias)
    {
      PortalAliasChangeEvent.Publish(new PortalAliasChangeEventArgs(this, portalURL, alias));
    }

    /// <summary>
    /// Recomputes both states from the current active portal, using GetIsSignedIn's default of
    /// attempting token renewal.
    /// </summary>
    private void UpdateSignOnState()
    {
      string activePortal = GetActivePortal();
      bool bSignedIn = GetIsSignedIn(activePortal);
      bool isPortal = IsPortal("");

      UpdateState(bSignedIn, isPortal);
    }

    /// <summary>
    /// Each flag is applied in both directions, so a false value always deactivates its state
    /// instead of leaving an earlier activation in place.
    /// </summary>
    private void UpdateState(bool bSignedIn, bool bIsPortal)
    {
      if (bSignedIn)
        FrameworkApplication.State.Activate("esri_core_isSignedIn");
      else
        FrameworkApplication.State.Deactivate("esri_core_isSignedIn");

      if (bIsPortal)
        FrameworkApplication.State.Activate("esri_core_isPortal");
      else
        FrameworkApplication.State.Deactivate("esri_core_isPortal");
    }
    #endregion

    #region Properties

    /// <summary>
    /// The lookup happens on first access rather than when the type loads, and the result is reused
    /// by every instance and static method.
    /// </summary>
    internal static IAGOSignOnService SignOnNativeService
    {
      get
      {
        if (_signInNativeService == null)
        {
          _signInNativeService = ServiceManager.Find<IAGOSignOnService>();
        }

        return _signInNativeService;
      }
    }

    internal static bool IsInitialized
    {
      get
      {
        return _isInitialized;
      }
    }

    //Tasks
    internal async Task ToggleSignOnAsync(BackgroundProgressor progress, IntPtr appHwnd, string portalURL)
    {
      // Decides on a background task whether to sign out or sign in for the URL; only the sign-in
      // path can return a message, which is shown as an error box after the await.
      string message = null;
      await BackgroundTask.Run(() =>
      {
        if (GetIsSignedIn(portalURL))
        {
          SignOut(portalURL);
        }
        else
        {
          message = SignIn(appHwnd, portalURL);
        }
      },
      progress);
      
      if (!string.IsNullOrEmpty(message))
        ShowMessageBoxInternal(message, SignOnRes.SignInDialogTitle);
    }

    //Methods
    internal bool IsSetToSignInAutomatically(string portalURL)
    {
      // Any service error reads as not set to sign in automatically.
      try
      {
        return SignOnNativeService.GetSignInAutomatically(portalURL);
      }
      catch
      {
        return false;
      }
    }
      
    /// <summary>
    /// Any error reads as false; SetShowAtStartup likewise drops write errors without reporting
    /// them.
    /// </summary>
    internal bool GetShowAtStartup()
    {
      try
      {
        return SignOnNativeService.GetAlwaysShowAtStartup();
      }
      catch
      {
        return false;
      }
    }

    internal void SetShowAtStartup(bool bShowAtStart)
    {
      try
      {
        SignOnNativeService.SetAlwaysShowAtStartup(bShowAtStart);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Packs the service's success flag and its three out strings into a tuple in the order
    /// success, portal version, user role, user license type; if the call throws, the flag is
    /// false.
    /// </summary>
    internal System.Tuple<bool, string, string, string> GetUserEntitlements()
    {
      string portalVersion = "";
      string userRole = "";
      string userLicenseType = "";

      bool bSuccess = false;
      try
      {
        bSuccess = SignOnNativeService.GetUserEntitlements(out portalVersion,
          out userRole, out userLicenseType);
      }
      catch
      {
        bSuccess = false;
      }

      return new Tuple<bool, string, string, string>(bSuccess, portalVersion, userRole, userLicenseType);
    }

    internal Task<bool> RenewTokenAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return RenewToken(portalURL);
      });
    }

    /// <summary>
    /// Success means the service handed back a non-empty token; referer and expiration are read but
    /// discarded. Any exception, including one from reading the length of a null token, yields
    /// false.
    /// </summary>
    internal bool RenewToken(string portalURL)
    {
      string token;
      string referer;
      long expiration;
      bool bSuccess = false;

      try
      {
        SignOnNativeService.RenewToken(portalURL, out token,
          out referer, out expiration);

        if (token.Length > 0)
          bSuccess = true;
      }
      catch
      {
        bSuccess = false;
      }

      return bSuccess;
    }

    /// <summary>
    /// The out values are set to empty strings first so they hold a defined value even if the
    /// service throws before assigning them.
    /// </summary>
    internal bool LoadCredentialsFromVault(string url, out string user, out string password)
    {
      user = "";
      password = "";
      try
      {
        return SignOnNativeService.LoadCredentialsFromVault(url, out user, out password);
      }
      catch
      {
        return false;
      }
    }

    internal bool SaveCredentialsToVault(string url, string user, string password)
    {
      try
      {
        return SignOnNativeService.SaveCredentialsToVault(url, user, password);
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// As with Load and Save, failure is reported only as false, with no detail about the cause.
    /// </summary>
    internal bool DeleteCredentialsFromVault(string url)
    {
      try
      {
        return SignOnNativeService.DeleteCredentialsFromVault(url);
      }
      catch
      {
        return false;
      }
    }

    #endregion

    #region public
    /// <summary>
    /// Any exception gives an empty string, and SignOut and the parameterless async overloads pass
    /// that result on without checking it.
    /// </summary>
    public static string GetActivePortal()
    {
      try
      {
        return ArcGIS.Desktop.Core.PortalManager.Current.PortalManagerService.GetActivePortal();
      }
      catch
      {
        return "";
      }
    }

    /// <summary>
    /// Helper function to check task status
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    private static bool IsTaskRunning(Task t)
    {
      if (t == null)
        return false;

      // A task counts as running in every status except the three final ones, so a created or
      // waiting task also counts.
      if (t.Status == TaskStatus.Canceled || t.Status == TaskStatus.Faulted || t.Status == TaskStatus.RanToCompletion)
        return false;

      return true;
    }

    /// <summary>
    /// Overlapping callers share one background lookup: while the stored task is not final it is
    /// returned as is, and once it finishes the next call starts a new one. A caller may therefore
    /// get a result from a lookup started by someone else.
    /// </summary>
    static public Task<string> GetActivePortalAsync()
    {
      // we'll only run 1 call at a time. If we're already running 
      // this call, just return the running task
      if (IsTaskRunning(_activePortalTask))
        return _activePortalTask;

      _activePortalTask = BackgroundTask.Run(() =>
      {
        try
        {
          return GetActivePortal();
        }
        catch
        {
          return "";
        }
      });
      return _activePortalTask;
    }

    /// <summary>
    /// Copies the portal manager's array into a list, so later changes to the array do not affect
    /// the result; an exception gives an empty list.
    /// </summary>
    static public IEnumerable<string> GetPortalList()
    {
      List<string> listPortals = null;
      try
      {
        string[] arrayPortals = ArcGIS.Desktop.Core.PortalManager.Current.PortalManagerService.GetPortalList();
        if (arrayPortals != null)
          listPortals = new List<string>(arrayPortals);          
      }
      catch
      {
        listPortals = new List<string>();
      }
      return listPortals;
    }

    static public Task<IEnumerable<string>> GetPortalListAsync()
    {
      return BackgroundTask.Run(() =>
      {
        return GetPortalList();
      });
    }

    /// <summary>
    /// A null array and an exception both become a new empty array, so callers can iterate without
    /// null checks; GetUserGroups follows the same rule.
    /// </summary>
    public string[] GetUserTags(string portalURL)
    {
      try
      {
        string[] tags = SignOnNativeService.GetUSerTags(portalURL);
        if (tags == null)
          return new string[0];

        return tags;
      }
      catch
      {
        return new string[0];
      }
    }

    public string[] GetUserGroups(string portalURL)
    {
      try
      {
        string[] groups = SignOnNativeService.GetUserGroups(portalURL);
        if (groups == null)
          return new string[0];

        return groups;
      }
      catch
      {
        return new string[0];
      }
    }

    public Task<string[]> GetUserGroupsAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetUserGroups(portalURL);
      });
    }

    /// <summary>
    /// Returns 0.0 when the service throws, so zero cannot be told apart from a genuine zero value.
    /// </summary>
    public double GetSignInTime()
    {
      try
      {
        return SignOnNativeService.GetSignInTime();
      }
      catch
      {
        return 0.0;
      }
    }

    public Task<double> GetSignInTimeAsync()
    {
      return BackgroundTask.Run(() =>
      {
        return GetSignInTime();
      });
    }

    public string GetSignedOnOrganizationType(string portalURL)
    {
      try
      {
        return SignOnNativeService.GetSignedOnOrganizationType(portalURL);
      }
      catch
      {
        return "";
      }
    }

    public Task<string> GetSignedOnOrganizationTypeAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetSignedOnOrganizationType(portalURL);
      });
    }

    /// <summary>
    /// Returns an empty string on success. For one COM error code it writes ConfigLicense as the
    /// DWORD 1 under the sign-in settings key in HKEY_CURRENT_USER and returns the exception
    /// message; other COM errors return empty, and non-COM exceptions propagate.
    /// </summary>
    public string SignIn(System.IntPtr appHwnd, string portalURL)
    {
      string strErrorMessage = string.Empty;
      try
      {
        SignOnNativeService.SignIn(appHwnd, portalURL);
      }
      catch (COMException ex)
      {
        if (ex.ErrorCode == unchecked((int)0x80040200))
        {
          // OpenSubKey opened for writing returns null when the key does not exist, and the value
          // is then not written, but the message is still returned.
          RegistryKey key = Registry.CurrentUser.OpenSubKey(PortalRegistryManager._SignIn_SettingsRegPath, true);
          if (key != null)
          {
            key.SetValue("ConfigLicense", (uint)1, RegistryValueKind.DWord);
            key.Close();
          }
          if (ex.Message != null && ex.Message.Length != 0)
            strErrorMessage = ex.Message;
        }
      }

      return strErrorMessage;
    }

    /// <summary>
    /// Runs SignIn on a background task and, after the await, shows any returned message as an
    /// error box.
    /// </summary>
    public async Task SignInAsync(System.IntPtr appHwnd, string portalURL)
    {
      string strErrorMessage = string.Empty;
      await BackgroundTask.Run(() =>
      {
        strErrorMessage = SignIn(appHwnd, portalURL);
      });

      if (!string.IsNullOrEmpty(strErrorMessage))
        ShowMessageBoxInternal(strErrorMessage, SignOnRes.SignInDialogTitle);
    }

    // The calls for the active portal (the sharing part's panes sign in to it and ask about it).
    public Task SignInAsync() => SignInAsync(System.IntPtr.Zero, GetActivePortal());

    public Task SignInAsync(System.IntPtr appHwnd) => SignInAsync(appHwnd, GetActivePortal());

    /// <summary>
    /// These overloads read the active portal synchronously on the caller's thread before any
    /// background work starts, and an empty result is passed on unchanged.
    /// </summary>
    public Task<bool> GetIsSignedInAsync() => GetIsSignedInAsync(GetActivePortal());

    public Task<bool> IsPortalAsync() => IsPortalAsync(GetActivePortal());

    public Task<Version> GetPortalVersionAsync() => GetPortalVersionAsync(GetActivePortal());

    /// <summary>
    /// Same as the two-argument SignInAsync, except that progress is reported through prog.
    /// </summary>
    public async Task SignInAsync(BackgroundProgressor prog, System.IntPtr appHwnd, string portalURL)
    {
      string strErrorMessage = string.Empty;
      await BackgroundTask.Run(() =>
      {
        strErrorMessage = SignIn(appHwnd, portalURL);
      }, prog);

      if (!string.IsNullOrEmpty(strErrorMessage))
        ShowMessageBoxInternal(strErrorMessage, SignOnRes.SignInDialogTitle);
    }

    /// <summary>
    /// When supressErrorMessage is true, that COM error neither writes the registry value nor
    /// returns a message, so the result stays empty. A call with only two arguments binds to the
    /// two-parameter overload above, because C# prefers the candidate that needs no default
    /// arguments.
    /// </summary>
    public string SignIn(System.IntPtr appHwnd, string portalURL, bool supressErrorMessage=false)
    {
      string strErrorMessage = string.Empty;
      try
      {
        SignOnNativeService.SignIn(appHwnd, portalURL);
      }
      catch (COMException ex)
      {
        if (ex.ErrorCode == unchecked((int)0x80040200) && !supressErrorMessage)
        {
          RegistryKey key = Registry.CurrentUser.OpenSubKey(PortalRegistryManager._SignIn_SettingsRegPath, true);
          if (key != null)
          {
            key.SetValue("ConfigLicense", (uint)1, RegistryValueKind.DWord);
            key.Close();
          }
          if (ex.Message != null && ex.Message.Length != 0)
            strErrorMessage = ex.Message;
        }
      }

      return strErrorMessage;
    }

    /// <summary>
    /// By the same overload rule, a call with three arguments binds to the three-parameter
    /// SignInAsync, so this one is chosen only when the flag is passed explicitly.
    /// </summary>
    public async Task SignInAsync(BackgroundProgressor prog, System.IntPtr appHwnd, string portalURL, bool supressErrorMessage=false)
    {
      string strErrorMessage = string.Empty;
      await BackgroundTask.Run(() =>
      {
        strErrorMessage = SignIn(appHwnd, portalURL, supressErrorMessage);
      }, prog);

      if (!string.IsNullOrEmpty(strErrorMessage))
        ShowMessageBoxInternal(strErrorMessage, SignOnRes.SignInDialogTitle);
    }

    /// <summary>
    /// All errors are swallowed, so the caller learns the outcome only by querying the sign-in
    /// state afterwards.
    /// </summary>
    public void SignInWithCredentials(string portalURL, string username, string password)
    {
      try
      {
        SignOnNativeService.SignInWithCredentials(portalURL, username, password);
      }
      catch
      {
      }
    }

    public Task SignInWithCredentialsAsync(string portalURL, string username, string password, BackgroundProgressor progressor)
    {
      return BackgroundTask.Run(() =>
      {
        SignInWithCredentials(portalURL, username, password);
      }, progressor);
    }

    /// <summary>
    /// Blocks on Result until the pre-sign-out subscribers finish, and a cancel stops the sign-out.
    /// It is private, so other code reaches it through SignOutAsync or ToggleSignOnAsync, both of
    /// which run it on a background task.
    /// </summary>
    private void SignOut(string portalURL)
    {
      try
      {
        if (!PublishPortalPreSignOutEvent(portalURL).Result)
          return;

        // A null or empty URL is replaced by the active portal only after the event, so
        // subscribers see the URL exactly as it was passed in.
        if (string.IsNullOrEmpty(portalURL))
          portalURL = GetActivePortal();

        SignOnNativeService.SignOut(portalURL);
      }
      catch
      {

      }
    }

    /// <summary>
    /// A null progressor is replaced by BackgroundProgressor.None before the work is started.
    /// </summary>
    public Task SignOutAsync(string portalURL, BackgroundProgressor prog = null)
    {
      if (prog == null)
        prog = BackgroundProgressor.None;

      return BackgroundTask.Run(() =>
      {
        SignOut(portalURL);
      }, prog);
    }

    /// <summary>
    /// A null from the service and any exception both become an empty string; the organization
    /// name, role, token, geoenrichment URL, name, user id, subscription and alias getters below
    /// follow the same rule.
    /// </summary>
    public string GetSignedOnUsername(string portalURL)
    {
      try
      {
        string userName = SignOnNativeService.GetSignedOnUsername(portalURL);
        if (userName == null)
          return "";

        return userName;
      }
      catch
      {
        return "";
      }
    }

    public Task<string> GetSignedOnUsernameAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetSignedOnUsername(portalURL);
      });
    }

    public string GetSignedOnOrganizationName(string portalURL)
    {
      try
      {
        string orgName = SignOnNativeService.GetSignedOnOrganizationName(portalURL);
        if (orgName == null)
          return "";

        return orgName;
      }
      catch
      {
        return "";
      }
    }

    public Task<string> GetSignedOnOrganizationNameAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetSignedOnOrganizationName(portalURL);
      });
    }

    public string GetSignedOnUserRole(string portalURL)
    {
      try
      {
        // The role is read through the service's GetUserRole.
        string userRole = SignOnNativeService.GetUserRole(portalURL);
        if (userRole == null)
          return "";

        return userRole;
      }
      catch
      {
        return "";
      }
    }

    public Task<string> GetSignedOnUserRoleAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetSignedOnUserRole(portalURL);
      });
    }
    
    public string GetToken(string portalURL)
    {
      try
      {
        string token = SignOnNativeService.GetToken(portalURL);
        if (token == null)
          return "";

        return token;
      }
      catch
      {
        return "";
      }
    }

    public Task<string> GetTokenAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetToken(portalURL);
      });
    }

    public string GetGeoenrichmentServerURL(string portalURL)
    {
      try
      {
        string geoEnrichURL = SignOnNativeService.GetGeoenrichmentServerURL(portalURL);
        if (geoEnrichURL == null)
          return "";

        return geoEnrichURL;
      }
      catch
      {
        return "";
      }
    }

    public Task<string> GetGeoenrichmentServerURLAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetGeoenrichmentServerURL(portalURL);
      });
    }

    /// <summary>
    /// Credentials are built only when both a non-blank token and a non-blank user name come back;
    /// otherwise, or on any exception, the result is null. The token details are read through ref
    /// locals that start as empty strings and zero, and the SSL flag comes from the portal manager.
    /// </summary>
    public SignOnCredentials GetTokenCredentials(string portalURL)
    {
      try
      {
        string token = string.Empty, referer = string.Empty;
        int expiration = 0;
        SignOnNativeService.GetTokenInfo(portalURL, ref token, ref referer, ref expiration);
        if (string.IsNullOrWhiteSpace(token))
          return null;

        string username = SignOnNativeService.GetSignedOnUsername(portalURL);
        if (string.IsNullOrWhiteSpace(username))
          return null;

        bool isSSLEnabled = PortalManager.Current.PortalManagerService.IsSSLEnabled(portalURL);

        return new SignOnCredentials()
        {
          Expriration = expiration,
          Referer = referer,
          Token = token,
          UserName = username,
          IsSSLEnabled = isSSLEnabled
        };
      }
      catch
      {
        return null;
      }
    }

    public Task<SignOnCredentials> GetTokenCredentialsAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetTokenCredentials(portalURL);
      });
    }
    /// <summary>
    /// Any error reads as signed out. Token renewal is requested unless the caller passes false, as
    /// EstablishInitialState does.
    /// </summary>
    internal bool GetIsSignedIn(string portalURL, bool attemptTokenRenewal = true)
    {
      try
      {
        return SignOnNativeService.IsSignedOn(portalURL, attemptTokenRenewal);
      }
      catch
      {
        return false;
      }
    }

    public Task<bool> GetIsSignedInAsync(string portalURL, bool attemptTokenRenewal = true)
    {
      return BackgroundTask.Run(() =>
      {
        return GetIsSignedIn(portalURL, attemptTokenRenewal);
      });
    }

    internal bool IsUsingAuthAppID()
    {
      try
      {
        return SignOnNativeService.IsUsingAuthAppID();
      }
      catch
      {
        return false;
      }
    }

    public bool IsPortal(string portalURL)
    {
      bool bIsPortal = false;
      try
      {
        bIsPortal = PortalManager.Current.PortalManagerService.IsPortal(portalURL);
      }
      catch
      {
        return false;
      }

      return bIsPortal;
    }

    public Task<bool> IsPortalAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return IsPortal(portalURL);
      });
    }

    internal bool IsSSLEnabledPortal(string portalURL)
    {
      bool bIsSSLEnabledPortal = false;
      try
      {
        bIsSSLEnabledPortal = PortalManager.Current.PortalManagerService.IsSSLEnabled(portalURL);
      }
      catch
      {
        return false;
      }

      return bIsSSLEnabledPortal;
    }
    internal Task<bool> IsSSLEnabledPortalAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return IsSSLEnabledPortal(portalURL);
      });

    }
    /// <summary>
    /// Parses the portal manager's version string with System.Version, so '10.9.1' gives major 10,
    /// minor 9, build 1; a null or unparsable string throws and yields new Version(), which is 0.0.
    /// </summary>
    public Version GetPortalVersion(string portalURL)
    {
      try
      {
        string versionStr = ArcGIS.Desktop.Core.PortalManager.Current.PortalManagerService.GetPortalVersion(portalURL);
        Version version = new Version(versionStr);
        return version;
      }
      catch
      {
        var version = new Version();
        return version;
      }
    }

    public Task<Version> GetPortalVersionAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetPortalVersion(portalURL);
      });
    }

    /// <summary>
    /// This capability check, like the PKI, reverse-proxy, publish and scene-service checks that
    /// follow, reads false whenever the portal manager throws.
    /// </summary>
    public bool IsPortalPKIorIWAorHttpBasicEnabled(string portalURL)
    {
      bool bIsPortalPKIorIWAor = false;
      try
      {
        bIsPortalPKIorIWAor = ArcGIS.Desktop.Core.PortalManager.Current.PortalManagerService.IsPortalPKIorIWAorHttpBasicEnabled(portalURL);
      }
      catch
      {
        return false;
      }

      return bIsPortalPKIorIWAor;
    }

    public Task<bool> IsPortalPKIorIWAorHttpBasicEnabledAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return IsPortalPKIorIWAorHttpBasicEnabled(portalURL);
      });
    }

    public bool IsPortalPKIEnabled(string portalURL)
    {
      bool bIsPortalPKI = false;
      try
      {
        bIsPortalPKI = ArcGIS.Desktop.Core.PortalManager.Current.PortalManagerService.IsPortalPKIEnabled(portalURL);
      }
      catch
      {
        return false;
      }

      return bIsPortalPKI;
    }

    public Task<bool> IsPortalPKIEnabledAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return IsPortalPKIEnabled(portalURL);
      });
    }

    public bool IsReverseProxyPKIEnabled(string portalURL)
    {
      bool bIsReverseProxyPKI = false;
      try
      {
        bIsReverseProxyPKI = ArcGIS.Desktop.Core.PortalManager.Current.PortalManagerService.IsReverseProxyPKIEnabled(portalURL);
      }
      catch
      {
        return false;
      }

      return bIsReverseProxyPKI;
    }
    public Task<bool> IsReverseProxyPKIEnabledAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return IsReverseProxyPKIEnabled(portalURL);
      });
    }

    public bool IsPortalPublishSupported(string portalURL)
    {
      bool bIsPortalPublishSupported = false;
      try
      {
        bIsPortalPublishSupported = ArcGIS.Desktop.Core.PortalManager.Current.PortalManagerService.IsPortalPublishSupported(portalURL);
      }
      catch
      {
        return false;
      }

      return bIsPortalPublishSupported;
    }
    public Task<bool> IsPortalPublishSupportedAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return IsPortalPublishSupported(portalURL);
      });
    }

    public bool IsPortalSceneServiceSupported(string portalURL)
    {
      bool bIsPortalSceneServiceSupported = false;
      try
      {
        bIsPortalSceneServiceSupported = ArcGIS.Desktop.Core.PortalManager.Current.PortalManagerService.IsPortalSceneServiceSupported(portalURL);
      }
      catch
      {
        return false;
      }

      return bIsPortalSceneServiceSupported;
    }

    public Task<bool> IsPortalSceneServiceSupportedAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return IsPortalSceneServiceSupported(portalURL);
      });
    }

    /// <summary>
    /// Unlike most queries here it has no try/catch, so portal manager exceptions reach the caller,
    /// or fault the task returned by the Async version.
    /// </summary>
    internal PortalSecurityConfigType GetPortalSecurityConfigType(string portalURL)
    {
      return ArcGIS.Desktop.Core.PortalManager.Current.PortalManagerService.GetPortalSecurityConfigType(portalURL);
    }

    internal Task<PortalSecurityConfigType> GetPortalSecurityConfigTypeAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetPortalSecurityConfigType(portalURL);
      });
    }

    public bool HavePendingSharingJob(string portalURL)
    {
      bool hasSharingJob = false;
      try
      {
        hasSharingJob = SignOnNativeService.HavePendingSharingJob(portalURL);
      }
      catch
      {
        return false;
      }
      return hasSharingJob;
    }

    public Task<bool> HavePendingSharingJobAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return HavePendingSharingJob(portalURL);
      });
    }

    /// <summary>
    /// This is the same service call the startup routine uses to detect an unreachable
    /// authorization portal, but here any error reads as unavailable.
    /// </summary>
    public bool IsPortalAvailable(string portalURL)
    {
      bool isAvailable = false;
      try
      {
        isAvailable = SignOnNativeService.IsPortalAvailable(portalURL);
      }
      catch
      {
        return false;
      }
      return isAvailable;
    }

    public Task<bool> IsPortalAvailableAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return IsPortalAvailable(portalURL);
      });
    }

    /// <summary>
    /// Any error reads as not working offline.
    /// </summary>
    public bool IsPortalShowingAsWorkingOffline(string portalURL)
    {
      bool isWorkingOffline = false;
      try
      {
        isWorkingOffline = SignOnNativeService.IsPortalShowingAsWorkingOffline(portalURL);
      }
      catch
      {
        return false;
      }
      return isWorkingOffline;
    }

    public Task<bool> IsPortalShowingAsWorkingOfflineAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return IsPortalShowingAsWorkingOffline(portalURL);
      });
    }

    public string GetSignedOnFirstName(string portalURL)
    {
      try
      {
        string firstNameString = SignOnNativeService.GetSignedOnFirstName(portalURL);
        if (firstNameString == null)
          return "";

        return firstNameString;
      }
      catch
      {
        return "";
      }
    }

    public Task<string> GetSignedOnFirstNameAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetSignedOnFirstName(portalURL);
      });
    }

    public string GetSignedOnLastName(string portalURL)
    {
      try
      {
        string lastNameString = SignOnNativeService.GetSignedOnLastName(portalURL);
        if (lastNameString == null)
          return "";

        return lastNameString;
      }
      catch
      {
        return "";
      }
    }

    public Task<string> GetSignedOnLastNameAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetSignedOnLastName(portalURL);
      });
    }

    public string GetSignedOnFullName(string portalURL)
    {
      try
      {
        string fullNameString = SignOnNativeService.GetSignedOnFullName(portalURL);
        if(fullNameString == null)
          return "";

        return fullNameString;
      }
      catch
      {
        return "";
      }
    }

    public Task<string> GetSignedOnFullNameAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetSignedOnFullName(portalURL);
      });
    }

    public string GetSignedInUserId(string portalURL)
    {
      try
      {
        string userId = SignOnNativeService.GetSignedInUserId(portalURL);
        if (userId == null)
          return "";

        return userId;
      }
      catch
      {
        return "";
      }
    }

    public Task<string> GetSignedInUserIdAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetSignedInUserId(portalURL);
      });
    }

    internal bool IsNotLicensed()
    {
      try
      {
        return SignOnNativeService.IsNotLicensed();
      }
      catch
      {
        return false;
      }
    }
    /// <summary>
    /// Any error from the inner call gives false, so the returned task completes without faulting.
    /// </summary>
    public Task<bool> IsNotLicensedAsync()
    {
      return BackgroundTask.Run(() =>
      {
        try
        {
          return IsNotLicensed();
        }
        catch
        {
          return false;
        }
      });
    }

    public string GetSubscriptionInfo(string portalURL)
    {
      try
      {
        string subscriptonInfo = SignOnNativeService.GetSubscriptionInfo(portalURL);
        if (subscriptonInfo == null)
          return "";

        return subscriptonInfo;
      }
      catch
      {
        return "";
      }
    }
    public Task<string> GetSubscriptionInfoAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetSubscriptionInfo(portalURL);
      });
    }

    /// <summary>
    /// Any service error reads as false.
    /// </summary>
    internal bool GetIsEndeavour(string portalURL)
    {
      try
      {
        return SignOnNativeService.GetIsEndeavour(portalURL);
      }
      catch
      {
        return false;
      }
    }
    public Task<bool> GetIsEndeavourAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetIsEndeavour(portalURL);
      });
    }

    public string GetPortalAlias(string portalURL)
    {
      try
      {
        string @alias = SignOnNativeService.GetPortalAlias(portalURL);
        if (@alias == null)
          return "";

        return @alias;
      }
      catch
      {
        return "";
      }
    }
    public Task<string> GetPortalAliasAsync(string portalURL)
    {
      return BackgroundTask.Run(() =>
      {
        return GetPortalAlias(portalURL);
      });
    }

    /// <summary>
    /// Sets the alias on a background task and publishes the alias change only if the service call
    /// did not throw; every error is swallowed, so the returned task always completes without a
    /// fault.
    /// </summary>
    public Task SetPortalAliasAsync(string portalURL, string alias)
    {
      return BackgroundTask.Run(() =>
      {
        try
        {
          SignOnNativeService.SetPortalAlias(portalURL, alias);
          PortalAliasChangeEvent.Publish(new PortalAliasChangeEventArgs(this, portalURL, alias));
        }
        catch
        {
        }
      });
    }
    #endregion
  }
}
