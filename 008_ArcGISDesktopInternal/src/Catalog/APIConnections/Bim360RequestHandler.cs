/*
 * Handles requests for an embedded CefSharp browser used in a sign-in flow. OnBeforeBrowse looks
 * at each navigation URL, pulls out the value after "code=" and raises AuthCodeReceived with it;
 * the page still loads. GetAuthCredentials answers proxy authentication challenges with the
 * credential given to the constructor. The other overrides deny storage quota requests, cancel
 * URLs opened from a tab, and leave certificates and resource loading to CefSharp's default
 * handling or refusal.
 */
using CefSharp;
using CefSharp.Handler;
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace ArcGIS.Desktop.Internal.Catalog.APIConnections
{
	internal class Bim360RequestHandler : RequestHandler
	{
		/// <summary>
		/// Optional proxy login; when it is null, every authentication challenge is refused.
		/// </summary>
		private System.Net.NetworkCredential _credential;

		public Bim360RequestHandler(System.Net.NetworkCredential credential = null)
		{
			_credential = credential;
		}
		/// <summary>
		/// Subscribers must attach before the browser navigates, because the event fires during
		/// OnBeforeBrowse and no code is stored for later.
		/// </summary>
		public event EventHandler<ReceivedAuthCodeEventArgs> AuthCodeReceived;

		protected override bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser,
			string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
		{
			// Only proxy challenges are answered; server challenges, or any challenge when no
			// credential was given, return false, which cancels the authentication request.
			if (isProxy && (_credential != null))
			{
				callback.Continue(_credential.UserName, _credential.Password);
				return true;
			}
			return false;
		}

		protected override IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser,
			IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
		{
			// Returning null leaves resource loading to CefSharp's default handling.
			return null;
		}

		protected override bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
			IRequest request, bool userGesture, bool isRedirect)
		{
			var url = request.Url;
			// The text from the first "code=" up to the next '&' is taken, so later query
			// parameters are dropped; for "cb?code=ab&s=1" the code becomes "ab".
			if (url.Contains("code="))
			{
				var index = url.IndexOf("code=");
				// Index 0 is rejected, so a URL that starts with "code=" raises no event.
				if(index > 0 && index < url.Length)
				{
					var temp = url.Substring(index);
					if (!string.IsNullOrWhiteSpace(temp))
					{
						var code = temp.Replace("code=", string.Empty);
						var ampIndex = code.IndexOf('&');
						if (ampIndex >= 0)
							code = code.Substring(0, ampIndex);
						AuthCodeReceived?.Invoke(this, new ReceivedAuthCodeEventArgs { Code = code });
					}
				}
			}
			// False lets the navigation go on after the code has been read.
			return false;
        }

		protected override bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode,
			string requestUrl, ISslInfo sslInfo, IRequestCallback callback)
		{
			// False cancels a request whose certificate fails validation, rather than allowing it.
			return false;
		}

		protected override bool OnOpenUrlFromTab(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
			string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture)
		{
			// True cancels opening the URL in a new tab or window.
			return true;
		}

		protected override void OnPluginCrashed(IWebBrowser chromiumWebBrowser, IBrowser browser, string pluginPath)
		{
		}

		protected override bool OnQuotaRequest(IWebBrowser chromiumWebBrowser, IBrowser browser,
			string originUrl, long newSize, IRequestCallback callback)
		{
			// True means the quota request is handled here by this handler, which denies it.
			callback.Continue(false);
			return true;
		}

		protected override void OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status)
		{
		}

		protected override void OnRenderViewReady(IWebBrowser chromiumWebBrowser, IBrowser browser)
		{
		}

		protected override bool OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser,
			bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback)
		{
			// False leaves client certificate selection to CefSharp's default handling.
			return false;
		}
	}
}
