/*
 * Puts decoded video frames onto a WPF surface through two interchangeable IRenderer
 * implementations, backed by lock-scope helpers, exception types and an unload hook for the native
 * module. Renderer is the facade that callers bind to: it forwards RenderFrame, Clear and
 * ImageSource to whichever renderer is active, falls back from the hardware renderer to the
 * software one when a render reports failure, and turns renderer events into PropertyChanged
 * notifications. D3DRenderer drives a native Direct3D surface through Module1 calls, guarded by a
 * per-instance monitor and a sticky error flag. It presents that surface on each
 * CompositionTarget.Rendering tick and pauses or resumes as the D3DImage front buffer comes and
 * goes. SoftwareRenderer instead copies each Bgr24 frame from the Player into a WriteableBitmap on
 * the UI thread, and ModuleUninitializer keeps a stack of handlers that run when the app domain
 * unloads or the process exits.
 */
namespace std
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The layout pins the struct at 16 bytes even though only one 8-byte field is declared, so
    /// native code sees storage of the full declared size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct exception_ptr
    {
        private long __ptr;

        /// <summary>
        /// Passes both raw pointers unchanged, and in the same order, to the native copy routine;
        /// the caller must supply valid storage for both.
        /// </summary>
        public static unsafe void CopyFrom(exception_ptr* A_0, exception_ptr* A_1)
        {
            Module1.__ExceptionPtrCopy((void*) A_0, (void*) A_1);
        }

        /// <summary>
        /// Hands the pointer to the native destroy routine, which works on the struct's storage in
        /// place.
        /// </summary>
        public static unsafe void Destroy(exception_ptr* A_0)
        {
            Module1.__ExceptionPtrDestroy((void*) A_0);
        }
    }
}
namespace AvDLL.Renderer
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media;
    using c;
    using Color = System.Drawing.Color;
    using Rectangle = System.Drawing.Rectangle;
    using Size = System.Drawing.Size;

    public partial class D3DRenderer : IRenderer
    {
        /// <summary>
        /// Backing delegate for ImageSourceChanged; the synchronized add and remove accessors below
        /// are the only writers.
        /// </summary>
        private IRenderer.ImageSourceChangedHandler _ImageSourceChanged;

        /// <summary>
        /// Null means the native context has already been released, and ReleaseNative uses this to
        /// make a second release a no-op.
        /// </summary>
        private unsafe std.NativeRendererContext* opaquePtr;

        /// <summary>
        /// Handle passed to every AvDLL_D3DRendererImpl call; it is cleared together with opaquePtr
        /// so the render callback can detect release.
        /// </summary>
        private unsafe void* opaque;

        private readonly D3DImage imageSource;

        /// <summary>
        /// Sticky error flag: any nonzero native return sets it. From then on RenderFrame returns
        /// false, which lets Renderer fall back, and Clear, ClearColor, Start, Stop and the render
        /// callback skip their native calls.
        /// </summary>
        private bool isError;

        private Player player;

        private RenderHandler renderHandler;

        private FrontBufferAvailableHandler frontBufferAvailableHandler;

        /// <summary>
        /// Last known pixel format and frame and surface sizes. Stop resets the sizes to -1, so the
        /// next RenderFrame always sees a size mismatch and resizes before drawing.
        /// </summary>
        private RendererConfig state;

        private void Destruct()
        {
            this.ReleaseNative();
        }

        /// <summary>
        /// Holds the instance lock for the whole release. Stop takes the same lock again, which
        /// works because Monitor is reentrant. The front-buffer and per-frame handlers are stopped
        /// before the native context is destroyed, so no callback can use it during or after
        /// destruction.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            using (new ScopeMonitor(this))
            {
                if (this.opaquePtr == null)
                {
                    return;
                }
                this.frontBufferAvailableHandler.Stop();
                this.Stop();
                bool dispatched = false;
                // Off the UI thread, for example from a finalizer, destruction is posted to the
                // dispatcher. If Application.Current is null, the caller is already on the UI
                // thread, or the dispatcher throws, dispatched stays false and destruction runs
                // synchronously below.
                try
                {
                    Application application = Application.Current;
                    if (application != null && !application.Dispatcher.CheckAccess())
                    {
                        object[] args = new object[1];
                        // The pointer is captured as an IntPtr before the fields are nulled, so a
                        // posted DestroyNative still receives the live context.
                        args[0] = new IntPtr(this.opaquePtr);
                        application.Dispatcher.BeginInvoke((Action<IntPtr>) this.DestroyNative, args);
                        dispatched = true;
                    }
                }
                catch (Exception)
                {
                }
                if (!dispatched)
                {
                    this.DestroyNative(new IntPtr(this.opaquePtr));
                }
                this.opaquePtr = null;
                this.opaque = null;
            }
        }

        /// <summary>
        /// Returns false only when the error flag is already set, or when UpdateFrameImpl reports
        /// failure; Renderer treats false as a cue to switch to software rendering.
        /// </summary>
        public virtual bool RenderFrame(Player player)
        {
            if (isError)
            {
                return false;
            }
            Rectangle region = default(Rectangle);
            Size surfaceSize = default(Size);
            // Asks the player for the frame region to draw and the surface size it needs; both are
            // compared against the cached state below.
            player.GetFrameWindow(out region, out surfaceSize);
            // Example: after Stop, surfaceWidth is -1. A player reporting a width of 1280 differs
            // from it, so this frame is spent on resizing and nothing is drawn until the next
            // call.
            if (state.surfaceWidth != surfaceSize.Width || state.surfaceHeight != surfaceSize.Height)
            {
                // ResizeSurface must run on the dispatcher thread. From another thread it is
                // queued rather than run, and true is returned immediately so the caller does not
                // treat the skipped frame as a failure.
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    object[] args = new object[1];
                    args[0] = player;
                    Application.Current.Dispatcher.BeginInvoke((Action<Player>) ResizeSurface, args);
                }
                else
                {
                    ResizeSurface(player);
                }
                return true;
            }
            // Serialises frame upload with the per-frame render callback, Clear and release, which
            // all lock the same instance.
            using (new ScopeMonitor(this))
            {
                return UpdateFrameImpl(player, region, surfaceSize);
            }
        }

        public virtual unsafe void Clear()
        {
            using (new ScopeMonitor(this))
            {
                if (isError)
                {
                    return;
                }
                // The |= keeps an earlier failure recorded; a nonzero result from the native reset
                // sets the flag.
                isError |= Module1.AvDLL_D3DRendererImpl_reset(this.opaque, AvDLL_D3DRendererImpl_PixelFormat.RGBX, 0, 0) != 0;
            }
        }

        public virtual ImageSource ImageSource
        {
            get
            {
                return this.imageSource;
            }
        }

        public virtual unsafe Color ClearColor
        {
            set
            {
                using (new ScopeMonitor(this))
                {
                    if (isError)
                    {
                        return;
                    }
                    // Plain assignment here has the same effect as |= because the early return
                    // guarantees isError is false at this point. The colour is passed as a packed
                    // ARGB integer.
                    isError = Module1.AvDLL_D3DRendererImpl_setClearColor(this.opaque, value.ToArgb()) != 0;
                }
            }
        }

        public virtual event IRenderer.ImageSourceChangedHandler ImageSourceChanged
        {
            // Synchronized instance accessors lock on this, the same object ScopeMonitor(this)
            // locks, so subscribing waits while a native call holds the lock.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._ImageSourceChanged = (IRenderer.ImageSourceChangedHandler) Delegate.Combine(this._ImageSourceChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._ImageSourceChanged = (IRenderer.ImageSourceChangedHandler) Delegate.Remove(this._ImageSourceChanged, value);
            }
        }

        protected virtual void raise_ImageSourceChanged(IRenderer renderer)
        {
            // Copying the delegate to a local means a concurrent remove cannot null it between the
            // check and the call.
            IRenderer.ImageSourceChangedHandler handler = this._ImageSourceChanged;
            if (handler != null)
            {
                handler(renderer);
            }
        }

        /// <summary>
        /// Does nothing unless the D3DImage front buffer is available. A null native surface sets
        /// the error flag and returns before per-frame rendering starts. SetBackBuffer runs inside
        /// a D3DImageLock because D3DImage requires Lock before its back buffer is changed.
        /// </summary>
        private unsafe void Start()
        {
            if (imageSource.IsFrontBufferAvailable)
            {
                using (new ScopeMonitor(this))
                {
                    if (isError)
                    {
                        return;
                    }
                    void* surfaceABI = Module1.AvDLL_D3DRendererImpl_getSurface(this.opaque);
                    if (surfaceABI == null)
                    {
                        isError = true;
                        return;
                    }
                    using (new D3DImageLock(this.imageSource))
                    {
                        IntPtr surfaceABIptr = new IntPtr(surfaceABI);
                        this.imageSource.SetBackBuffer(D3DResourceType.IDirect3DSurface9, surfaceABIptr);
                    }
                }
                // Started outside the instance lock; RenderHandler.Start ignores repeated calls,
                // so resuming more than once subscribes only once.
                this.renderHandler.Start();
            }
        }

        private unsafe void Stop()
        {
            // The per-frame callback is detached before the native release so no further render
            // ticks reach a released surface.
            this.renderHandler.Stop();
            using (new ScopeMonitor(this))
            {
                if (isError)
                {
                    return;
                }
                // After a successful release, every cached size is set to -1 and the pixel format
                // back to RGBX, forcing a full resize on the next RenderFrame.
                isError |= Module1.AvDLL_D3DRendererImpl_release(this.opaque) != 0;
                this.state.pixfmt = AvDLL_D3DRendererImpl_PixelFormat.RGBX;
                this.state.frameWidth = -1;
                this.state.frameHeight = -1;
                this.state.surfaceWidth = -1;
                this.state.surfaceHeight = -1;
            }
        }

        /// <summary>
        /// Explicit disposal and finalization take the same path; ReleaseNative decides whether
        /// destruction happens on this thread or on the dispatcher.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseNative();
            }
            else
            {
                this.ReleaseNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Holds its owner only through a WeakReference because CompositionTarget.Rendering is a
        /// static event, and a strong delegate target would keep the renderer reachable for as long
        /// as it stays subscribed.
        /// </summary>
        private class RenderHandler
        {
            private readonly WeakReference renderer;

            private EventHandler handler;

            /// <summary>
            /// Makes Start and Stop idempotent, so the handler is never added to or removed from
            /// the static event twice.
            /// </summary>
            private bool started;

            internal RenderHandler(D3DRenderer owner)
            {
                this.renderer = new WeakReference(owner);
                this.started = false;
                this.handler = new EventHandler(this.OnRendering);
            }

            public void Start()
            {
                if (!this.started)
                {
                    CompositionTarget.Rendering += this.handler;
                    this.started = true;
                }
            }

            public void Stop()
            {
                if (this.started)
                {
                    CompositionTarget.Rendering -= this.handler;
                    this.started = false;
                }
            }

            /// <summary>
            /// Runs on the UI thread once per WPF frame. If the owner has been collected,
            /// unsubscribing is posted to the dispatcher instead of being done inside the event
            /// raise. Otherwise, when the front buffer is available, it takes the owner lock, then
            /// the image lock, renders natively and marks the image dirty.
            /// </summary>
            private unsafe void OnRendering(object sender, EventArgs e)
            {
                D3DRenderer owner = (D3DRenderer) this.renderer.Target;
                if (owner == null)
                {
                    object[] args = new object[0];
                    Application.Current.Dispatcher.BeginInvoke((Action) this.Stop, args);
                }
                else if (owner.imageSource.IsFrontBufferAvailable)
                {
                    using (new ScopeMonitor(owner))
                    {
                        // A null handle means ReleaseNative has run, and the error flag means an
                        // earlier native call failed; either way nothing is rendered.
                        if (owner.opaque == null || owner.isError)
                        {
                            return;
                        }
                        using (new D3DImageLock(owner.imageSource))
                        {
                            int result = Module1.AvDLL_D3DRendererImpl_render(owner.opaque);
                            // The dirty rectangle spans the whole image, so the entire surface is
                            // presented again each tick rather than only changed areas.
                            Int32Rect updateRect = new Int32Rect(0, 0, (int) owner.imageSource.Width, (int) owner.imageSource.Height);
                            owner.imageSource.AddDirtyRect(updateRect);
                            // The result is checked only after the dirty rect is added, so this
                            // frame is still marked; every later tick then returns at the error
                            // check.
                            owner.isError |= result != 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same weak-owner pattern as RenderHandler, but subscribes to the D3DImage's
        /// instance event. Start and Stop need a live owner to reach that event, so once the owner
        /// is collected Stop does nothing and started stays true.
        /// </summary>
        private class FrontBufferAvailableHandler
        {
            private readonly WeakReference renderer;

            private DependencyPropertyChangedEventHandler handler;

            private bool started;

            internal FrontBufferAvailableHandler(D3DRenderer owner)
            {
                this.renderer = new WeakReference(owner);
                this.started = false;
                this.handler = new DependencyPropertyChangedEventHandler(this.OnIsFrontBufferAvailableChanged);
            }

            public void Start()
            {
                D3DRenderer owner = (D3DRenderer) this.renderer.Target;
                if (!this.started && owner != null)
                {
                    owner.imageSource.IsFrontBufferAvailableChanged += this.handler;
                    this.started = true;
                }
            }

            public void Stop()
            {
                D3DRenderer owner = (D3DRenderer) this.renderer.Target;
                if (this.started && owner != null)
                {
                    owner.imageSource.IsFrontBufferAvailableChanged -= this.handler;
                    this.started = false;
                }
            }

            /// <summary>
            /// Couples native rendering to front-buffer availability: when it becomes available,
            /// Start reattaches the native surface and resumes ticks; when it becomes unavailable,
            /// Stop releases native resources and resets the cached sizes so the next RenderFrame
            /// resizes.
            /// </summary>
            private void OnIsFrontBufferAvailableChanged(object sender, DependencyPropertyChangedEventArgs e)
            {
                D3DRenderer owner = (D3DRenderer) this.renderer.Target;
                if (owner == null)
                {
                    object[] args = new object[0];
                    Application.Current.Dispatcher.BeginInvoke((Action) this.Stop, args);
                }
                else if (owner.imageSource.IsFrontBufferAvailable)
                {
                    owner.Start();
                }
                else
                {
                    owner.Stop();
                }
            }
        }

        /// <summary>
        /// Cached renderer settings compared on each RenderFrame; a value of -1 for a size marks it
        /// as unknown.
        /// </summary>
        private struct RendererConfig
        {
            public AvDLL_D3DRendererImpl_PixelFormat pixfmt;

            public int frameWidth;

            public int frameHeight;

            public int surfaceWidth;

            public int surfaceHeight;
        }
    }
}
namespace c
{
    using System;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Interop;

    /// <summary>
    /// Consumer for raw frame pixels: each RawFrame call forwards the pixel pointer and the stored
    /// region to the native updateFrame. The err flag accumulates with |=, so one failure stays
    /// recorded across later frames for whoever reads err afterwards.
    /// </summary>
    internal class FrameUpdater : AvDLL.IRawFrameConsumer
    {
        public bool err;

        private AvDLL.Player player;

        private unsafe void* impl;

        private Rectangle region;

        public unsafe FrameUpdater(AvDLL.Player player_, void* impl_, Rectangle region_)
        {
            this.err = false;
            this.player = player_;
            this.impl = impl_;
            this.region = region_;
        }

        public virtual unsafe void RawFrame(IntPtr pixels)
        {
            // The pointer from the IntPtr is passed straight through; the region's X, Y, Width and
            // Height are fixed when the object is constructed.
            this.err |= Module1.AvDLL_D3DRendererImpl_updateFrame(this.impl, (byte*) pixels.ToPointer(), this.region.X, this.region.Y, this.region.Width, this.region.Height) != 0;
        }
    }

    /// <summary>
    /// Enters the monitor in the constructor and exits it in Dispose, so it must be used in a using
    /// block on one thread. Exit runs even when the body throws, and Dispose must run exactly once
    /// per construction, because each Monitor.Exit releases one level of entry.
    /// </summary>
    internal class ScopeMonitor : IDisposable
    {
        private object @lock;

        public ScopeMonitor(object lock_)
        {
            this.@lock = lock_;
            Monitor.Enter(this.@lock);
        }

        private void Release()
        {
            Monitor.Exit(this.@lock);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Monitor.Exit(this.@lock);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Pairs D3DImage.Lock with Unlock in the same using-scope fashion; the back buffer may only be
    /// set or marked dirty while the image is locked.
    /// </summary>
    internal class D3DImageLock : IDisposable
    {
        private D3DImage imageSource;

        public D3DImageLock(D3DImage imageSource_)
        {
            this.imageSource = imageSource_;
            this.imageSource.Lock();
        }

        private void Release()
        {
            this.imageSource.Unlock();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.imageSource.Unlock();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace b
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.ConstrainedExecution;
    using System.Runtime.Serialization;
    using System.Security;
    using System.Threading;

    /// <summary>
    /// Thin exception type that passes message, inner exception and serialization data straight to
    /// System.Exception.
    /// </summary>
    [Serializable]
    internal class Exception : System.Exception
    {
        protected Exception(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
        }

        public Exception(string message, System.Exception innerException)
        : base(message, innerException)
        {
        }

        public Exception(string message)
        : base(message)
        {
        }
    }

    [Serializable]
    internal class ModuleLoadException : System.Exception
    {
        /// <summary>
        /// Message text for a failure that happens while an earlier module-load failure is being
        /// handled.
        /// </summary>
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        protected ModuleLoadException(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
        }

        public ModuleLoadException(string message, System.Exception innerException)
        : base(message, innerException)
        {
        }

        public ModuleLoadException(string message)
        : base(message)
        {
        }
    }

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// Placeholders are filled by ToString in this order: {0} the runtime type, {1} the
        /// message, {2} the primary (inner) exception and {3} the nested exception.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

        private System.Exception nestedException;

        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
            // Reads back the value GetObjectData stored under the same "NestedException" key;
            // renaming either key would break round-tripping.
            this.NestedException = (System.Exception) info.GetValue("NestedException", typeof(System.Exception));
        }

        public ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException)
        : base(message, innerException)
        {
            this.NestedException = nestedException;
        }

        public System.Exception NestedException
        {
            get
            {
                return this.nestedException;
            }
            set
            {
                this.nestedException = value;
            }
        }

        /// <summary>
        /// Null parts become empty strings, so the template always formats. Example: with no nested
        /// exception, the nested section prints between its markers as an empty line.
        /// </summary>
        public override string ToString()
        {
            string innerExceptionString = this.InnerException != null ? this.InnerException.ToString() : string.Empty;
            string nestedExceptionString = this.NestedException != null ? this.NestedException.ToString() : string.Empty;
            return string.Format(ModuleLoadExceptionHandlerException.formatString, this.GetType(), this.Message != null ? this.Message : string.Empty, innerExceptionString != null ? innerExceptionString : string.Empty, nestedExceptionString != null ? nestedExceptionString : string.Empty);
        }

        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stores the nested exception alongside the base data so the serialization constructor
            // can restore it.
            info.AddValue("NestedException", this.NestedException, typeof(System.Exception));
        }
    }

    /// <summary>
    /// A process-wide stack of EventHandlers that run when the domain unloads or the process exits.
    /// The single instance is built in the static constructor, and both AddHandler and the unload
    /// callback take the shared static lock.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class ModuleUninitializer : Stack
    {
        private static object @lock;

        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            // PrepareConstrainedRegions before the try marks a constrained execution region, so
            // the finally that releases the lock is prepared ahead of time. Passing lockTaken by
            // ref lets finally exit only if Enter actually acquired the lock.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
                // Pre-prepares the handler so it can be invoked during unload without further JIT
                // preparation.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(ModuleUninitializer.@lock);
                }
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            // The lock is created before the singleton, so it exists by the time any handler is
            // added.
            ModuleUninitializer.@lock = new object();
            ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler executeHandlersDelegate = new EventHandler(this.SingletonDomainUnload);
            // The same delegate is attached to both DomainUnload and ProcessExit, so whichever
            // event fires runs the registered handlers.
            AppDomain.CurrentDomain.DomainUnload += executeHandlersDelegate;
            AppDomain.CurrentDomain.ProcessExit += executeHandlersDelegate;
        }

        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
                // Enumerating a Stack goes from the most recently pushed item to the oldest, so
                // handlers run in reverse order of registration. The lock is held throughout, so
                // AddHandler calls from other threads wait until every handler has run.
                IEnumerator enumerator = this.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ((EventHandler) enumerator.Current)(source, arguments);
                    }
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(ModuleUninitializer.@lock);
                }
            }
        }
    }

    /// <summary>
    /// Exception type with no message of its own; it carries only the base serialization support.
    /// </summary>
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : System.Exception
    {
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context)
        : base(info, context)
        {
        }

        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }
}
namespace AvDLL.Renderer
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Color = System.Drawing.Color;

    /// <summary>
    /// Single binding target for the UI: holds an optional hardware and a software renderer,
    /// forwards calls to the active one, and raises PropertyChanged for IsHardwareRenderer,
    /// ImageSource and ClearColor.
    /// </summary>
    public sealed class Renderer : IDisposable, INotifyPropertyChanged
    {
        private PropertyChangedEventHandler _PropertyChanged;

        private IRenderer active;

        private IRenderer hw;

        private IRenderer sw;

        /// <summary>
        /// The software renderer must exist before IsHardwareRenderer is set. With hw null, the
        /// setter picks sw, makes it active and fires its notifications; if sw were still null,
        /// active would stay null and every forwarded call would throw.
        /// </summary>
        public Renderer()
        {
            this.active = null;
            this.hw = null;
            this.sw = null;
            this.hw = null;
            Console.WriteLine("Hardware Rendering is not available");
            this.sw = new SoftwareRenderer();
            // Lets a replaced software bitmap surface as an ImageSource property change, but only
            // while sw is the active renderer.
            this.sw.ImageSourceChanged += new IRenderer.ImageSourceChangedHandler(this.ImageSourceChanged);
            IsHardwareRenderer = this.hw != null;
        }

        private void Destruct()
        {
            this.DisposeRenderers();
        }

        private void DisposeRenderers()
        {
            IDisposable hwDisposable = this.hw;
            if (hwDisposable != null)
            {
                hwDisposable.Dispose();
            }
            IDisposable swDisposable = this.sw;
            if (swDisposable != null)
            {
                swDisposable.Dispose();
            }
        }

        /// <summary>
        /// Trace: the hardware renderer is active and returns false, so the loop sets
        /// IsHardwareRenderer to false, which makes sw active, then retries this frame on sw.
        /// Because active no longer equals hw, the loop ends even if that retry fails. A failure
        /// from the software renderer never enters the loop.
        /// </summary>
        public void RenderFrame(Player player)
        {
            if (!this.active.RenderFrame(player))
            {
                while (this.active == this.hw)
                {
                    IsHardwareRenderer = false;
                    if (this.active.RenderFrame(player))
                    {
                        break;
                    }
                }
            }
        }

        public void Clear()
        {
            this.active.Clear();
        }

        public ImageSource ImageSource
        {
            get
            {
                return this.active.ImageSource;
            }
        }

        public Color ClearColor
        {
            // Applied to both renderers so the colour survives a later switch between hardware and
            // software.
            set
            {
                if (this.hw != null)
                {
                    this.hw.ClearColor = value;
                }
                this.sw.ClearColor = value;
                this.NotifyPropertyChanged("ClearColor");
            }
        }

        public bool IsHardwareRenderer
        {
            get
            {
                return this.active == this.hw;
            }
            set
            {
                // Requests for a renderer that is null or already active are ignored without
                // notifications; with hw null, setting true is a no-op.
                IRenderer next = value ? this.hw : this.sw;
                if (next != null && next != this.active)
                {
                    this.active = next;
                    this.NotifyPropertyChanged("IsHardwareRenderer");
                    // ImageSource is announced too because the getter forwards to the newly active
                    // renderer, whose image object differs.
                    this.NotifyPropertyChanged("ImageSource");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._PropertyChanged = (PropertyChangedEventHandler) Delegate.Combine(this._PropertyChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._PropertyChanged = (PropertyChangedEventHandler) Delegate.Remove(this._PropertyChanged, value);
            }
        }

        private void raise_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = this._PropertyChanged;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            this.raise_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Events from the inactive renderer are dropped because its image is not the one currently
        /// exposed.
        /// </summary>
        private void ImageSourceChanged(IRenderer renderer)
        {
            if (renderer == this.active)
            {
                this.raise_PropertyChanged(this, new PropertyChangedEventArgs("ImageSource"));
            }
        }

        /// <summary>
        /// Both explicit disposal and finalization dispose the hardware and software renderers the
        /// same way.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DisposeRenderers();
            }
            else
            {
                this.DisposeRenderers();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Software path: RenderFrame only queues work, and UpdateFrame then runs on the dispatcher
    /// thread, pulling the newest frame from the Player and copying it into a Bgr24
    /// WriteableBitmap. The bitmap is replaced when the frame size changes, and ImageSourceChanged
    /// is raised so bindings pick up the new object.
    /// </summary>
    public class SoftwareRenderer : IRenderer
    {
        private struct FrameData
        {
            /// <summary>
            /// Frame buffer obtained from Player.GetFrame; a nonzero pointer must be handed back
            /// with Player.ReleaseFramePointer.
            /// </summary>
            public IntPtr pointer;

            public int length;
        }

        private IRenderer.ImageSourceChangedHandler _ImageSourceChanged;

        private WriteableBitmap bitmap;

        private FrameData frameData;

        private Color clearColor;

        /// <summary>
        /// Set on the caller's thread and cleared on the UI thread, so it is volatile to make each
        /// change visible across threads.
        /// </summary>
        private volatile bool frameUpdateInProgress;

        public SoftwareRenderer()
        {
            Color transparent;
            PixelFormat pixelFormat = PixelFormats.Bgr24;
            // A 1x1 placeholder keeps ImageSource non-null before the first frame and gives
            // UpdateFrame a size to compare against.
            this.bitmap = new WriteableBitmap(1, 1, 1.0, 1.0, pixelFormat, null);
            transparent = Color.Black;
            // The clear colour starts as black; the ClearColor setter only stores it, and the
            // shown Clear method does not use it.
            this.clearColor = transparent;
            this.frameData.pointer = IntPtr.Zero;
            this.frameData.length = 0;
            this.Clear();
        }

        private void Destruct()
        {
            this.ReleaseFrame();
        }

        /// <summary>
        /// Returns the frame buffer to the Player, resets its length and drops the bitmap
        /// reference.
        /// </summary>
        private void ReleaseFrame()
        {
            if (this.frameData.pointer != IntPtr.Zero)
            {
                Player.ReleaseFramePointer(ref this.frameData.pointer);
                this.frameData.length = 0;
            }
            if (this.bitmap != null)
            {
                this.bitmap = null;
            }
        }

        /// <summary>
        /// Returns true on every call, so Renderer never treats the software path as failed and
        /// never needs a further fallback.
        /// </summary>
        public virtual bool RenderFrame(Player player)
        {
            // While an update is queued or running, no further update is queued, so a slow UI
            // thread drops frames instead of building a backlog.
            if (!this.frameUpdateInProgress)
            {
                this.frameUpdateInProgress = true;
                object[] args = new object[1];
                args[0] = player;
                Application.Current.Dispatcher.BeginInvoke((Action<Player>) this.UpdateFrame, args);
            }
            return true;
        }

        public virtual void Clear()
        {
        }

        public virtual ImageSource ImageSource
        {
            get
            {
                return this.bitmap;
            }
        }

        public virtual Color ClearColor
        {
            set
            {
                this.clearColor = value;
            }
        }

        public virtual event IRenderer.ImageSourceChangedHandler ImageSourceChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this._ImageSourceChanged = (IRenderer.ImageSourceChangedHandler) Delegate.Combine(this._ImageSourceChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this._ImageSourceChanged = (IRenderer.ImageSourceChangedHandler) Delegate.Remove(this._ImageSourceChanged, value);
            }
        }

        protected virtual void raise_ImageSourceChanged(IRenderer renderer)
        {
            IRenderer.ImageSourceChangedHandler handler = this._ImageSourceChanged;
            if (handler != null)
            {
                handler(renderer);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Catch and report all non-critical exceptions in renderer")]
        private void UpdateFrame(Player player)
        {
            // The flag is set again here and cleared in finally, so an exception from GetFrame or
            // WritePixels cannot leave it stuck and block every later frame.
            this.frameUpdateInProgress = true;
            try
            {
                int frameWidth;
                int frameHeight;
                bool sizeChanged;
                // GetFrame may return the same buffer or a different one. Trace: the first call
                // passes Zero and receives P, so nothing is released and P is adopted. A later
                // call passing P that gets Q back releases P before Q is adopted.
                IntPtr fp = this.frameData.pointer;
                player.GetFrame(ref fp, ref this.frameData.length, out frameWidth, out frameHeight);
                if (fp != this.frameData.pointer)
                {
                    if (this.frameData.pointer != IntPtr.Zero)
                    {
                        Player.ReleaseFramePointer(ref this.frameData.pointer);
                    }
                    this.frameData.pointer = fp;
                }
                // If no buffer was obtained, nothing is drawn and the current bitmap stays as it
                // is.
                if (this.frameData.pointer != IntPtr.Zero)
                {
                    sizeChanged = false;
                    // Example: the 1x1 placeholder against a 1920x1080 frame creates a new bitmap
                    // and sets sizeChanged.
                    if (this.bitmap.PixelWidth != frameWidth || this.bitmap.PixelHeight != frameHeight)
                    {
                        PixelFormat pixelFormat = PixelFormats.Bgr24;
                        this.bitmap = new WriteableBitmap(frameWidth, frameHeight, 1.0, 1.0, pixelFormat, null);
                        sizeChanged = true;
                    }
                    try
                    {
                        Int32Rect updateRect = new Int32Rect(0, 0, frameWidth, frameHeight);
                        // Bgr24 uses 3 bytes per pixel, so the stride is width*3 and the buffer
                        // size is width*height*3; for 640x480 that is a stride of 1920 and 921600
                        // bytes. The rows must be tightly packed, with no padding.
                        this.bitmap.WritePixels(updateRect, this.frameData.pointer, frameWidth * frameHeight * 3, frameWidth * 3);
                        // The event fires only after the pixels are written, so subscribers get a
                        // filled bitmap; a throw from WritePixels skips it.
                        if (sizeChanged)
                        {
                            this.raise_ImageSourceChanged(this);
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure, including one from an ImageSourceChanged subscriber, is
                        // written to Trace and not rethrown; that frame is simply not shown.
                        Trace.WriteLine(e.ToString());
                    }
                }
            }
            finally
            {
                this.frameUpdateInProgress = false;
            }
        }

        /// <summary>
        /// Disposing and finalizing both end in ReleaseFrame, since Destruct only calls
        /// ReleaseFrame.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Destruct();
            }
            else
            {
                this.ReleaseFrame();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
