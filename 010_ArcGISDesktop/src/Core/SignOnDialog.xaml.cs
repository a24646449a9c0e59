/*
 * Handles browser events for the OAuth sign-on dialog's embedded Chromium browser. Each navigation
 * is checked: a URL carrying a social-login provider parameter is handed to the view model's
 * sign-in and the browser load is cancelled, while any other URL is reported to the view model and
 * loads normally. HTTP and proxy authentication challenges open a basic-authentication dialog that
 * is prefilled from the credential vault, for at most five challenges per handler instance. The
 * vault is then updated to match the user's remember choice. Client-certificate requests use the
 * Windows certificate picker.
 */
using System;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Net;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows.Interop;
using CefSharp;
using CefSharp.Handler;
using System.Threading;
using ArcGIS.Desktop.Framework;
using Newtonsoft.Json.Linq;
using ArcGIS.Core;
using System.Net.Http;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Web;
using ArcGIS.Core.Internal;
using System.Security.Cryptography.X509Certificates;

namespace ArcGIS.Desktop.Core
{
	internal class SignOnRequestHandler : RequestHandler
	{
        /// <summary>
        /// Serves as the owner of the credential dialog and receives every navigation and social
        /// sign-in URL.
        /// </summary>
        private OAuthSignOnDlgViewModel oAuthSignOnDlgViewModel;
        /// <summary>
        /// Counts authentication challenges over the handler's whole lifetime, because nothing
        /// shown resets it.
        /// </summary>
        private int authAttempts;

        /// <summary>
        /// Shows a credential dialog for hostName and blocks until it closes. networkCredential
        /// stays null on cancel. On OK it holds the entered user name and password, with Domain set
        /// to hostName.
        /// </summary>
        private void GetCredentials(string hostName, string realm, bool isProxy, out NetworkCredential networkCredential)
        {
            networkCredential = null;
            SignOn signOn = ((IInternalCoreModule)CoreModule.Current).GetSignOn();
            string userName;
            string password;
            // isSaved records whether the vault already held an entry, so that entry can be
            // deleted later if the user unticks remember.
            bool isSaved = signOn.LoadCredentialsFromVault(hostName, out userName, out password);
            const bool rememberCredentials = true;
            var dlgInfo = new ProxyBasicAuthenticationDlgInfo();
            dlgInfo.isProxy = isProxy;
            dlgInfo.hostName = hostName;
            dlgInfo.userName = userName;
            dlgInfo.password = password;
            dlgInfo.basicRealm = realm;
            dlgInfo.rememberCredentials = rememberCredentials;
            // An empty or null realm switches the dialog to IWA mode, and a named realm means
            // plain basic authentication.
            if(string.IsNullOrEmpty(dlgInfo.basicRealm))
            {
                dlgInfo.isIWA = true;
            }
            else
            {
                dlgInfo.isIWA = false;
            }
            dlgInfo.isOK = false;
            var ov = new ProxyBasicAuthenticationDlgViewModel(dlgInfo);
            ov.UserName = userName;
            // Remember is pre-ticked only when the vault returned a non-empty password.
            if (!string.IsNullOrEmpty(password))
            {
                ov.Password = new SecureString();
                foreach (char c in password)
                {
                    ov.Password.AppendChar(c);
                }
                ov.RememberCredentials = true;
            }

            // If the UI scheduler is a FrameworkScheduler, the dialog runs on a new STA thread
            // that is joined. Otherwise it is invoked synchronously on the application dispatcher.
            // Both paths block, so ov.IsOK is only read after the dialog closes. Any exception
            // during the check selects the dispatcher path.
            bool onUIThread = true;
            try
            {
                onUIThread = ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.UIScheduler.GetType()
                    == typeof(ArcGIS.Desktop.Framework.Threading.Tasks.FrameworkScheduler);
            }
            catch
            {
                onUIThread = false;
            }
            if (onUIThread)
            {
                Thread thread = new Thread(() => { DialogManager.ShowDialog(ov, oAuthSignOnDlgViewModel, null); });
                // WPF windows require an STA thread, so the apartment state must be set before
                // Start.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                thread.Join();
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() => { DialogManager.ShowDialog(ov, oAuthSignOnDlgViewModel, null); });
            }
            if (!ov.IsOK)
                return;

            dlgInfo.userName = ov.UserName;
            networkCredential = new NetworkCredential
            {
                Password = SignOnDialogViewModel.SecureStringToString(ov.Password),
                UserName = ov.UserName,
                Domain = hostName
            };
            // A ticked remember box overwrites any stored entry. An unticked box deletes the entry
            // only when one was loaded at the start.
            if (ov.RememberCredentials)
            {
                signOn.SaveCredentialsToVault(hostName, networkCredential.UserName, networkCredential.Password);
            }
            else if (isSaved && (!ov.RememberCredentials))
            {
                signOn.DeleteCredentialsFromVault(hostName);
            }
		}

		public SignOnRequestHandler(OAuthSignOnDlgViewModel oAuthSignOnDlgViewModel)
		{
            this.oAuthSignOnDlgViewModel = oAuthSignOnDlgViewModel;
            this.authAttempts = 0;
		}

        /// <summary>
        /// Answers a CEF authentication challenge through the dialog. authAttempts is checked
        /// before it is incremented, so challenges one to five show the dialog and the sixth
        /// returns false at once. Returning false cancels the request.
        /// </summary>
        protected override bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
        {
            if (authAttempts > 4)
                return false;

            authAttempts += 1;

            NetworkCredential networkCredential;
            GetCredentials(host, realm, isProxy, out networkCredential);
            if (networkCredential != null)
            {
                // If the dialog is cancelled or either field is empty, false is returned, which
                // cancels the request.
                if (!string.IsNullOrEmpty(networkCredential.UserName) && !string.IsNullOrEmpty(networkCredential.Password))
                {
                    // Returning true after Continue tells CEF that the callback has supplied the
                    // credentials.
                    callback.Continue(networkCredential.UserName, networkCredential.Password);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returning null leaves resource loading to CEF's default handling.
        /// </summary>
        protected override IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
        {
            return null;
        }

        protected override bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            if (string.IsNullOrEmpty(request.Url))
            {
                return false; // use default rendering behavior
            }

            // The full URL goes to SignInFromBrowser, and returning true cancels the navigation,
            // so the page is never loaded in the browser.
            if (request.Url.Contains("socialLoginProviderName="))
            {
                this.oAuthSignOnDlgViewModel.SignInFromBrowser(request.Url, true);
                return true;
            }
            else
            { 
                // Every other non-empty URL updates the view model's source and navigation state
                // before loading continues.
                this.oAuthSignOnDlgViewModel.SetSourceURI(request.Url);
                this.oAuthSignOnDlgViewModel.OnNavigated(request.Url);
            }

            return false; // use default rendering behavior
        }

        /// <summary>
        /// Returning false makes CEF cancel the request immediately on any certificate error.
        /// </summary>
        protected override bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
        {
            return false;
        }

        /// <summary>
        /// Returning true cancels the open-in-new-tab navigation, so the dialog's browser never
        /// opens extra tabs or windows.
        /// </summary>
        protected override bool OnOpenUrlFromTab(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture)
        {
            return true;
        }

        protected override void OnPluginCrashed(IWebBrowser chromiumWebBrowser, IBrowser browser, string pluginPath)
        {
            // As we're not using plugins, we can ignore this. This callback is only for the old NPAPI plugins.
        }

        // Called by CEF when a site has requested permission to exceed the current storage quota. 
        protected override bool OnQuotaRequest(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, long newSize, IRequestCallback callback)
        {
            return true;
        }

        protected override void OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status)
        {
        }

        protected override void OnRenderViewReady(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        // Called on the UI thread to select a client certificate to authenticate the connection. 
        // It is recommended that selection of certificates be done asynchronously when possible.
        protected override bool OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser,
            bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback
            )
        {
            // A null or empty certificate list returns before the picker is shown, and no
            // certificate is selected.
            if (certificates == null || certificates.Count < 1)
            {
                return true;
            }

            // The prompt names the endpoint as host and port. For example, host "server" with port
            // 443 yields "server:443".
            string selectPrompt = string.Format(ArcGIS.Desktop.Core.SignOnRes.PkiInstructionMsg, host + ":" + port.ToString());
            var selectedCerts = X509Certificate2UI.SelectFromCollection(certificates,
                ArcGIS.Desktop.Core.SignOnRes.SelectACertificate,
                selectPrompt,
                X509SelectionFlag.SingleSelection
                );

            // Only a single chosen certificate is passed to CEF. If the picker is cancelled,
            // callback.Select is not called.
            if (selectedCerts != null && selectedCerts.Count == 1)
            {
                callback.Select(selectedCerts[0]);
            }

            return true;
        }
    }
}
