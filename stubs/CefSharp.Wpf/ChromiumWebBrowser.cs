// Stand-in for the embedded browser library's WPF browser control (namespaces CefSharp and
// CefSharp.Wpf). No browser engine runs here: the control keeps its address and handlers, asks its
// request handler before each navigation (as the engine would), tells the frame load start and end,
// and keeps the objects registered for page scripts; it renders no page and runs no script.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CefSharp.Structs
{
    /// <summary>A rectangle in pixels.</summary>
    public struct Rect
    {
        public Rect(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
        public int X { get; }
        public int Y { get; }
        public int Width { get; }
        public int Height { get; }
    }
}

namespace CefSharp
{
    /// <summary>Copies memory between buffers.</summary>
    public static class NativeMethodWrapper
    {
        public static unsafe void MemoryCopy(IntPtr dest, IntPtr src, int numberOfBytes)
        {
            Buffer.MemoryCopy((void*)src, (void*)dest, numberOfBytes, numberOfBytes);
        }
    }

    /// <summary>Tells a request for an object name that a page script made.</summary>
    public class JavascriptBindingEventArgs : EventArgs
    {
        public JavascriptBindingEventArgs(IJavascriptObjectRepository objectRepository, string name)
        {
            ObjectRepository = objectRepository;
            ObjectName = name;
        }

        public IJavascriptObjectRepository ObjectRepository { get; }
        public string ObjectName { get; }
    }

    /// <summary>The objects that page scripts may call, by name.</summary>
    public interface IJavascriptObjectRepository
    {
        event EventHandler<JavascriptBindingEventArgs> ResolveObject;
        void Register(string name, object objectToBind, bool isAsync = false, object options = null);
        bool UnRegister(string name);
        bool IsBound(string name);
    }

    /// <summary>The objects registered for page scripts; a name not yet registered is asked of ResolveObject.</summary>
    public class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>();

        public event EventHandler<JavascriptBindingEventArgs> ResolveObject;

        public void Register(string name, object objectToBind, bool isAsync = false, object options = null)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("An object needs a name.", nameof(name));
            if (_objects.ContainsKey(name))
                throw new ArgumentException($"An object is already registered under {name}.", nameof(name));
            _objects[name] = objectToBind ?? throw new ArgumentNullException(nameof(objectToBind));
        }

        public bool UnRegister(string name) => _objects.Remove(name);

        public bool IsBound(string name) => _objects.ContainsKey(name);

        /// <summary>The object under a name, asking ResolveObject first when none is registered.</summary>
        public object GetObject(string name)
        {
            if (!_objects.ContainsKey(name))
                ResolveObject?.Invoke(this, new JavascriptBindingEventArgs(this, name));
            return _objects.TryGetValue(name, out var value) ? value : null;
        }
    }

    /// <summary>Tells that a frame began or finished loading.</summary>
    public class FrameLoadStartEventArgs : EventArgs
    {
        public FrameLoadStartEventArgs(IBrowser browser, IFrame frame) { Browser = browser; Frame = frame; Url = frame?.Url; }
        public TransitionType TransitionType { get; } = TransitionType.Explicit;
        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public string Url { get; }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IBrowser browser, IFrame frame, int httpStatusCode) { Browser = browser; Frame = frame; Url = frame?.Url; HttpStatusCode = httpStatusCode; }
        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public string Url { get; }
        public int HttpStatusCode { get; }
    }

    /// <summary>A browser control.</summary>
    public interface IWebBrowser : IDisposable
    {
        string Address { get; }
        bool IsBrowserInitialized { get; }
        IJavascriptObjectRepository JavascriptObjectRepository { get; }
        IRequestHandler RequestHandler { get; set; }
        ILifeSpanHandler LifeSpanHandler { get; set; }
        IFocusHandler FocusHandler { get; set; }
        IDownloadHandler DownloadHandler { get; set; }
        IContextMenuHandler MenuHandler { get; set; }
        event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        void Load(string url);
    }

    /// <summary>Runs scripts in a browser's page (no engine here, so the scripts go nowhere).</summary>
    public static class WebBrowserExtensions
    {
        public static void ExecuteScriptAsync(this IWebBrowser browser, string script)
        {
        }

        public static void Reload(this IWebBrowser browser)
        {
            if (!string.IsNullOrEmpty(browser.Address))
                browser.Load(browser.Address);
        }
    }

    internal sealed class StandInBrowser : IBrowser
    {
        private static int _next;
        public int Identifier { get; } = ++_next;
        public bool IsPopup => false;
        public void Dispose() { }
    }

    internal sealed class StandInFrame : IFrame
    {
        public StandInFrame(string url) { Url = url; }
        public string Url { get; }
        public string Name => string.Empty;
        public bool IsMain => true;
        public void Dispose() { }
    }

    internal sealed class StandInRequest : IRequest
    {
        public string Url { get; set; }
        public string Method { get; set; } = "GET";
    }
}

namespace CefSharp.Wpf
{
    /// <summary>Tells that the browser drew a frame into its buffer.</summary>
    public class PaintEventArgs : EventArgs
    {
        public PaintEventArgs(bool isPopup, Structs.Rect dirtyRect, IntPtr buffer, int width, int height)
        {
            IsPopup = isPopup; DirtyRect = dirtyRect; Buffer = buffer; Width = width; Height = height;
        }

        public bool IsPopup { get; }
        public Structs.Rect DirtyRect { get; }
        public IntPtr Buffer { get; }
        public int Width { get; }
        public int Height { get; }
        public bool Handled { get; set; }
    }

    /// <summary>A browser control of WPF.</summary>
    public interface IWpfWebBrowser : IWebBrowser, IInputElement
    {
    }

    /// <summary>
    /// The browser control. It is initialized once it is loaded (no engine to wait for); Load asks the
    /// request handler first and, unless the handler cancels, takes the address and tells the frame
    /// load start and end.
    /// </summary>
    public class ChromiumWebBrowser : Control, IWpfWebBrowser
    {
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(
            nameof(Address), typeof(string), typeof(ChromiumWebBrowser), new PropertyMetadata(null, OnAddressChanged));

        public static readonly DependencyProperty IsBrowserInitializedProperty = DependencyProperty.Register(
            nameof(IsBrowserInitialized), typeof(bool), typeof(ChromiumWebBrowser), new PropertyMetadata(false, OnIsBrowserInitializedChanged));

        private readonly IBrowser _browser = new StandInBrowser();
        private bool _navigating;

        public ChromiumWebBrowser()
        {
            Loaded += (_, _) => { if (!IsDisposed) IsBrowserInitialized = true; };
        }

        public ChromiumWebBrowser(string initialAddress) : this()
        {
            Address = initialAddress;
        }

        public string Address
        {
            get => (string)GetValue(AddressProperty);
            set => SetValue(AddressProperty, value);
        }

        public bool IsBrowserInitialized
        {
            get => (bool)GetValue(IsBrowserInitializedProperty);
            private set => SetValue(IsBrowserInitializedProperty, value);
        }

        public bool IsDisposed { get; private set; }

        /// <summary>The element whose unloading disposes this browser.</summary>
        public FrameworkElement CleanupElement
        {
            get => _cleanupElement;
            set
            {
                if (_cleanupElement != null)
                    _cleanupElement.Unloaded -= OnCleanupElementUnloaded;
                _cleanupElement = value;
                if (_cleanupElement != null)
                    _cleanupElement.Unloaded += OnCleanupElementUnloaded;
            }
        }
        private FrameworkElement _cleanupElement;

        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();
        public IRequestHandler RequestHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IFocusHandler FocusHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }

        /// <summary>The pixel format of the frames that the browser draws.</summary>
        public PixelFormat PixelFormat => PixelFormats.Bgra32;

        /// <summary>The scale of device pixels to WPF units.</summary>
        public float DpiScaleFactor => (float)VisualTreeHelper.GetDpi(this).DpiScaleX;

        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<PaintEventArgs> Paint;
        public event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged;

        /// <summary>Navigates to an address, unless the request handler cancels it.</summary>
        public void Load(string url)
        {
            if (IsDisposed || string.IsNullOrEmpty(url))
                return;
            var frame = new StandInFrame(url);
            var request = new StandInRequest { Url = url };
            if (RequestHandler?.OnBeforeBrowse(this, _browser, frame, request, false, false) == true)
                return;
            _navigating = true;
            try { Address = url; }
            finally { _navigating = false; }
            FrameLoadStart?.Invoke(this, new FrameLoadStartEventArgs(_browser, frame));
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(_browser, frame, 200));
        }

        /// <summary>Hands a drawn frame to the Paint listeners.</summary>
        protected virtual bool OnPaint(PaintEventArgs e)
        {
            Paint?.Invoke(this, e);
            return e.Handled;
        }

        protected virtual void OnIsBrowserInitializedChanged(bool oldValue, bool newValue)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            if (isDisposing)
                CleanupElement = null;
        }

        private void OnCleanupElementUnloaded(object sender, RoutedEventArgs e) => Dispose();

        private static void OnAddressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var browser = (ChromiumWebBrowser)d;
            if (!browser._navigating && e.NewValue is string url)
                browser.Load(url);
        }

        private static void OnIsBrowserInitializedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var browser = (ChromiumWebBrowser)d;
            browser.OnIsBrowserInitializedChanged((bool)e.OldValue, (bool)e.NewValue);
            browser.IsBrowserInitializedChanged?.Invoke(browser, e);
        }
    }
}
