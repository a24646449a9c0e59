/*
 * Wraps a native object handle that belongs to the thread which created or attached it. Construct
 * or Attach records the current thread and stores the handle, and ValidateCall rejects later calls
 * once the handle is zero, or when they come from another thread while the async-local bypass flag
 * is off. Disconnect clears the handle atomically, then either releases it at once on the owning
 * thread or hands it to the release list. Dispose and the finalizer both reach Disconnect at most
 * once. Copy makes a second wrapper holding its own reference to the same handle.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core
{
	public abstract class CoreObjectsBase : IDisposable
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal uint _parentThreadID;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _disposed;

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract Guid GetCLSID();

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected CoreObjectsBase()
		{
			
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Construct()
		{
			// The thread check runs before anything is recorded, so a rejected construction leaves
			// _handle at zero.
			ValidateThread();
			_parentThreadID = Interop.GetCurrentThreadId();
			_handle = Interop.CreateObject(GetCLSID());
			Interop.SweepReleaseList();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void Attach(IntPtr handle)
		{
			// Any handle already held is released first, so reattaching does not leak a reference;
			// the new handle is taken over without adding a reference.
			Disconnect();
			_parentThreadID = Interop.GetCurrentThreadId();
			_handle = handle;
			if (IsSafeThread())
				Interop.SweepReleaseList();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IntPtr _handle = IntPtr.Zero;

		public IntPtr Handle { 
			get
			{
				return _handle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsSafeThread()
		{
			return _parentThreadID == Interop.GetCurrentThreadId();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal uint ThreadID
		{
			get
			{
				return _parentThreadID;
			}
			set
			{
				_parentThreadID = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void ValidateCall()
		{
			// The zero-handle check comes first, so a disposed object reports disconnection even
			// when called from the wrong thread.
			if (_handle == IntPtr.Zero)
				throw new ObjectDisconnectedException();
			if (!BypassThreadAffinityChecks && !IsSafeThread())
				throw new CalledOnWrongThreadException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal static void ValidateThread()
		{
			if (Interop.IsRunningInElraVo() && Interop.IsRunningOnGUIThread())
				throw new ConstructedOnWrongThreadException();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void Disconnect()
		{
			// Only one caller can swap out the non-zero value, so racing Dispose, finalizer or
			// Disconnect calls release the handle at most once.
			IntPtr handle = Interlocked.Exchange(ref _handle, IntPtr.Zero);
			if (handle == IntPtr.Zero)
				return;

			if (IsSafeThread())
			{
				Interop.Unknown.DecrementReference(handle);
				Interop.SweepReleaseList();
			}
			else
			{
				// Off the owning thread, for example on the finalizer thread, the handle goes to
				// AddToReleaseList with the owning thread ID instead of being released here.
				Interop.AddToReleaseList(handle, _parentThreadID);
			}
		}

		~CoreObjectsBase()
		{
			// The disposing flag is not used by this class, so finalization and Dispose both
			// disconnect.
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
				return;

			Disconnect();
			_disposed = true;
		}

		private sealed class HandleDisposable : CoreObjectsBase
		{
			private readonly Guid _clsid;

			public HandleDisposable(CoreObjectsBase obj)
			{
				_clsid = obj.GetCLSID();
				// A disconnected source yields a wrapper with a zero handle whose calls fail
				// ValidateCall; otherwise the extra reference balances the copy's own Disconnect,
				// so disposing either wrapper leaves the other usable.
				if (obj.Handle != IntPtr.Zero)
				{
					if (!obj.IsSafeThread())
						throw new ConstructedOnWrongThreadException();
					Interop.IncrementReference(obj.Handle);
				}
				Attach(obj.Handle);
			}

			protected override Guid GetCLSID()
			{
				return _clsid;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal CoreObjectsBase Copy()
		{
			return new HandleDisposable(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private static readonly AsyncLocal<bool> _bypassThreadAffinityChecks = new AsyncLocal<bool>();

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static void InvokeWithoutThreadAffinity(Action action)
		{
			// Nested calls find the flag already set and run directly, so only the outermost call
			// clears it; AsyncLocal confines the flag to the current async flow.
			if (BypassThreadAffinityChecks)
			{
				action();
			}
			else
			{
				_bypassThreadAffinityChecks.Value = true;
				try
				{
					action();
				}
				finally
				{
					_bypassThreadAffinityChecks.Value = false;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static T InvokeWithoutThreadAffinity<T>(Func<T> func)
		{
			if (BypassThreadAffinityChecks)
			{
				return func();
			}
			else
			{
				_bypassThreadAffinityChecks.Value = true;
				try
				{
					return func();
				}
				finally
				{
					_bypassThreadAffinityChecks.Value = false;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static bool BypassThreadAffinityChecks => _bypassThreadAffinityChecks.Value;
	}
}
