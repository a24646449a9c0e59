// Stand-in for the embedded browser library's handler contracts (namespaces CefSharp and
// CefSharp.Handler): the interfaces, callbacks and enums with the members that the program's
// handlers implement or call. The engine that would call them is not rebuilt.
using System;
using System.Security.Cryptography.X509Certificates;

namespace CefSharp
{
    public enum WindowOpenDisposition { Unknown, CurrentTab, SingletonTab, NewForegroundTab, NewBackgroundTab, NewPopup, NewWindow, SaveToDisk, OffTheRecord, IgnoreAction }
    public enum CefFocusSource { FocusSourceNavigation, FocusSourceSystem }
    public enum CefErrorCode { None = 0, Failed = -2, Aborted = -3, CertCommonNameInvalid = -200, CertDateInvalid = -201, CertAuthorityInvalid = -202 }
    public enum CefTerminationStatus { AbnormalTermination, ProcessWasKilled, ProcessCrashed, OutOfMemory }
    public enum CefMenuCommand { NotFound = -1, Back = 100, Forward = 101, Reload = 102, StopLoad = 104, Copy = 111, SelectAll = 117, Print = 131 }
    [Flags]
    public enum CefEventFlags { None = 0, ShiftDown = 2, ControlDown = 4, AltDown = 8, LeftMouseButton = 16 }

    public interface IBrowser : IDisposable { int Identifier { get; } bool IsPopup { get; } }
    public interface IFrame : IDisposable { string Url { get; } string Name { get; } bool IsMain { get; } }
    public interface IRequest { string Url { get; set; } string Method { get; set; } }
    public interface IPopupFeatures { }
    public interface IWindowInfo { }
    public interface IBrowserSettings { }
    public interface ISslInfo { }
    public interface IContextMenuParams { }
    public interface IMenuModel { }
    public interface IRunContextMenuCallback : IDisposable { void Cancel(); }
    public interface IAuthCallback : IDisposable { void Continue(string username, string password); void Cancel(); }
    public interface IRequestCallback : IDisposable { void Continue(bool allow); void Cancel(); }
    public interface ISelectClientCertificateCallback : IDisposable { void Select(X509Certificate2 cert); }
    public interface IBeforeDownloadCallback : IDisposable { void Continue(string downloadPath, bool showDialog); }
    public interface IDownloadItemCallback : IDisposable { void Cancel(); }
    public interface IResourceRequestHandler : IDisposable { }

    /// <summary>What a download is.</summary>
    public class DownloadItem
    {
        public string Url { get; set; }
        public string SuggestedFileName { get; set; }
        public string FullPath { get; set; }
        public bool IsComplete { get; set; }
    }

    /// <summary>Opens, closes and refuses popup windows.</summary>
    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName,
            WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo,
            IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);
        void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser);
        bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
        void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
    }

    /// <summary>Hears focus move into and out of the page.</summary>
    public interface IFocusHandler
    {
        void OnGotFocus(IWebBrowser chromiumWebBrowser, IBrowser browser);
        bool OnSetFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFocusSource source);
        void OnTakeFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, bool next);
    }

    /// <summary>Decides where downloads go.</summary>
    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    /// <summary>Builds and runs the page's context menu.</summary>
    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    /// <summary>Hears the browser's requests.</summary>
    public interface IRequestHandler
    {
        bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback);
        IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling);
        bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect);
        bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback);
        bool OnOpenUrlFromTab(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture);
        void OnPluginCrashed(IWebBrowser chromiumWebBrowser, IBrowser browser, string pluginPath);
        bool OnQuotaRequest(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, long newSize, IRequestCallback callback);
        void OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status);
        void OnRenderViewReady(IWebBrowser chromiumWebBrowser, IBrowser browser);
        bool OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser, bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback);
    }
}

namespace CefSharp.Handler
{
    /// <summary>
    /// A request handler whose steps a subclass overrides; by default it lets every navigation go on,
    /// answers no credential challenge and refuses certificate errors.
    /// </summary>
    public class RequestHandler : IRequestHandler
    {
        protected virtual bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback) => false;
        protected virtual IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling) => null;
        protected virtual bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect) => false;
        protected virtual bool OnCertificateError(IWebBrowser chromiumWebBrowser, IBrowser browser, CefErrorCode errorCode, string requestUrl, ISslInfo sslInfo, IRequestCallback callback) => false;
        protected virtual bool OnOpenUrlFromTab(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, WindowOpenDisposition targetDisposition, bool userGesture) => false;
        protected virtual void OnPluginCrashed(IWebBrowser chromiumWebBrowser, IBrowser browser, string pluginPath) { }
        protected virtual bool OnQuotaRequest(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, long newSize, IRequestCallback callback) => false;
        protected virtual void OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status) { }
        protected virtual void OnRenderViewReady(IWebBrowser chromiumWebBrowser, IBrowser browser) { }
        protected virtual bool OnSelectClientCertificate(IWebBrowser chromiumWebBrowser, IBrowser browser, bool isProxy, string host, int port, X509Certificate2Collection certificates, ISelectClientCertificateCallback callback) => false;

        bool IRequestHandler.GetAuthCredentials(IWebBrowser w, IBrowser b, string o, bool p, string h, int port, string r, string s, IAuthCallback c) => GetAuthCredentials(w, b, o, p, h, port, r, s, c);
        IResourceRequestHandler IRequestHandler.GetResourceRequestHandler(IWebBrowser w, IBrowser b, IFrame f, IRequest r, bool n, bool d, string i, ref bool x) => GetResourceRequestHandler(w, b, f, r, n, d, i, ref x);
        bool IRequestHandler.OnBeforeBrowse(IWebBrowser w, IBrowser b, IFrame f, IRequest r, bool u, bool i) => OnBeforeBrowse(w, b, f, r, u, i);
        bool IRequestHandler.OnCertificateError(IWebBrowser w, IBrowser b, CefErrorCode e, string u, ISslInfo s, IRequestCallback c) => OnCertificateError(w, b, e, u, s, c);
        bool IRequestHandler.OnOpenUrlFromTab(IWebBrowser w, IBrowser b, IFrame f, string t, WindowOpenDisposition d, bool u) => OnOpenUrlFromTab(w, b, f, t, d, u);
        void IRequestHandler.OnPluginCrashed(IWebBrowser w, IBrowser b, string p) => OnPluginCrashed(w, b, p);
        bool IRequestHandler.OnQuotaRequest(IWebBrowser w, IBrowser b, string o, long n, IRequestCallback c) => OnQuotaRequest(w, b, o, n, c);
        void IRequestHandler.OnRenderProcessTerminated(IWebBrowser w, IBrowser b, CefTerminationStatus s) => OnRenderProcessTerminated(w, b, s);
        void IRequestHandler.OnRenderViewReady(IWebBrowser w, IBrowser b) => OnRenderViewReady(w, b);
        bool IRequestHandler.OnSelectClientCertificate(IWebBrowser w, IBrowser b, bool p, string h, int port, X509Certificate2Collection c, ISelectClientCertificateCallback cb) => OnSelectClientCertificate(w, b, p, h, port, c, cb);
    }
}
