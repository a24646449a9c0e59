/*
 * Keeps the progress state of background work (message, status, value and max), a cancellation
 * token source, and a set of native request IDs added through Bind. When the token is cancelled,
 * each bound native request is cancelled through DADFLib. BackgroundProgressor is a thin facade
 * that forwards to its source, and with no source its getters return empty or zero. A thread-local
 * slot holds one current progressor per thread. BackgroundTask wraps an action or function in a
 * BackgroundCallback and returns that callback's Task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Core.Internal.Threading.Tasks
{
	public class BackgroundProgressorSource : IDisposable
	{
		private bool disposedValue;

		public BackgroundProgressorSource()
		{
			_progressor = new BackgroundProgressor(this);
			// Calling GetToken here registers the cancel callback on the token from the start, so
			// a cancellation reaches any native request bound later.
			GetToken();
		}

		public BackgroundProgressorSource(System.Action<BackgroundProgressor> callback)
		{
			_progressor = new BackgroundProgressor(this);
			GetToken();
			_callback = callback;
		}

		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}

		public string Status
		{
			get { return _status; }
			set { _status = value; }
		}

		public uint Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public uint Max
		{
			get { return _max; }
			set { _max = value; }
		}

		internal string GetMessage()
		{
			return _message;
		}

		public BackgroundProgressor Progressor => _progressor;

		public CancellationTokenSource CancellationTokenSource => _ctSource;

		/// <summary>
		/// The callback runs on every update. On completion, the linked IDs are cleared and
		/// _cancelRegistered is reset, so the next GetToken call registers a fresh cancel callback
		/// on the same token source.
		/// </summary>
		internal void FireUpdate(bool completed)
		{
			if (_callback != null)
				_callback(_progressor);

			if (completed)
			{
				lock (_lockObj)
				{
					_linkedNativeRequests.Clear();
					_cancelRegistered = false;
				}
			}
		}

		internal CancellationToken GetToken()
		{
			var token = _ctSource.Token;

			// The flag allows one registration per cycle. If the token is already cancelled,
			// Register runs CancelLinkedRequests at once on this thread.
			if (!_cancelRegistered)
			{
				_cancelRegistered = true;


				var registration = token.Register(() =>
				{
					CancelLinkedRequests();
				});
			}
			return _ctSource.Token;
		}

		/// <summary>
		/// The IDs are cancelled and cleared under the lock, so a request bound at the same moment
		/// is either cancelled or kept, never lost halfway. A second cancellation finds an empty
		/// set.
		/// </summary>
		internal void CancelLinkedRequests()
		{
			lock (_lockObj)
			{
				foreach (var id in _linkedNativeRequests)
					DADFLib.TSCancelRequestByID(id);
				_linkedNativeRequests.Clear();
				_cancelRegistered = false;
			}
		}

		internal void Register(System.Action<BackgroundProgressor> callback)
		{
			_callback = callback;
		}

		/// <summary>
		/// A status set through UpdateStatus takes precedence. Only when it is null or empty are
		/// the linked native requests asked, each into a 1024-character buffer, and the first that
		/// succeeds is returned. HashSet order is unspecified, so with several requests it is not
		/// fixed which one answers. If none answers, the null or empty _status is returned.
		/// </summary>
		internal string GetStatus()
		{
			if (string.IsNullOrEmpty(_status))
			{
				//try to get it from native
				lock (_lockObj)
				{
					foreach (var reqID in _linkedNativeRequests)
					{
						var sb = new StringBuilder(1024);
						if (DADFLib.TSGetStatusMessageByID(reqID, sb, 1024))
						{
							return sb.ToString();
						}
					}
				}
			}
			return _status;
		}

		/// <summary>
		/// Binding the same ID twice has no effect, because the set ignores duplicates.
		/// </summary>
		internal void Bind(uint requestID)
		{
			lock (_lockObj)
				_linkedNativeRequests.Add(requestID);
		}

		internal void UpdateMessage(string message)
		{
			_message = message;
		}

		internal void UpdateStatus(string status)
		{
			_status = status;
		}

		internal void UpdateValue(uint value)
		{
			_value = value;
		}

		internal void UpdateMax(uint max)
		{
			_max = max;
		}

		internal uint GetValue()
		{
			return _value;
		}

		internal uint GetMax()
		{
			return _max;
		}

		internal BackgroundProgressor _progressor = null;
		internal System.Action<BackgroundProgressor> _callback = null;

		internal CancellationTokenSource _ctSource = new CancellationTokenSource();
		internal volatile bool _cancelRegistered = false;
		internal object _lockObj = new object();
		internal HashSet<uint> _linkedNativeRequests = new HashSet<uint>();

		internal string _message = null;
		internal string _status = null;

		internal uint _value = 0;
		internal uint _max = 0;

		internal void Cancel()
		{
		}

		/// <summary>
		/// The disposedValue guard makes repeated Dispose calls do nothing. Linked IDs are cleared
		/// only on the disposing path.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					lock (_lockObj)
					{
						_linkedNativeRequests.Clear();
					}
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
			Dispose(disposing: true);
		}
	}

	public class BackgroundProgressor
	{
		private BackgroundProgressorSource _progSource = null;

		public string Status
		{
			get
			{
				if (_progSource == null)
					return string.Empty;
				return _progSource.GetStatus();
			}
			set
			{
				if (_progSource != null)
					_progSource.UpdateStatus(value);
			}
		}

		public uint Value
		{
			get
			{
				if (_progSource == null)
					return 0;
				return _progSource.GetValue();
			}
			set
			{
				if (_progSource != null)
					_progSource.UpdateValue(value);
			}
		}

		public uint Max
		{
			get
			{
				if (_progSource == null)
					return 0;
				return _progSource.GetMax();
			}
			set
			{
				if (_progSource != null)
					_progSource.UpdateMax(value);
			}
		}

		public string Message
		{
			get
			{
				if (_progSource == null)
					return string.Empty;
				return _progSource.GetMessage();
			}
			set
			{
				if (_progSource != null)
					_progSource.UpdateMessage(value);
			}
		}

		/// <summary>
		/// Each access creates a new source-less progressor, so its setters are ignored and its
		/// getters return empty strings and zero.
		/// </summary>
		public static BackgroundProgressor None => new BackgroundProgressor(null);

		private static System.Threading.ThreadLocal<object> _tlsCurrent = new System.Threading.ThreadLocal<object>();

		public static BackgroundProgressor Current => GetCurrent();

		internal static void SetCurrent(BackgroundProgressor current)
		{
			_tlsCurrent.Value = current;
		}

		/// <summary>
		/// Checking IsValueCreated avoids creating a slot on threads that never called SetCurrent.
		/// On those threads, and wherever SetCurrent was given null, the result is null.
		/// </summary>
		internal static BackgroundProgressor GetCurrent()
		{
			if (!_tlsCurrent.IsValueCreated)
				return null;
			return _tlsCurrent.Value as BackgroundProgressor;
		}

		internal BackgroundProgressor() { }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal BackgroundProgressor(BackgroundProgressorSource progressorSource)
		{
			_progSource = progressorSource;
		}

		internal void Cancel()
		{
			if (_progSource != null)
				_progSource.Cancel();
		}

		internal void FireUpdate(bool completed)
		{
			if (_progSource != null)
				_progSource.FireUpdate(completed);
		}

		internal BackgroundProgressorSource GetSource()
		{
			return _progSource;
		}
	}

	public static class BackgroundTask
	{
		/// <summary>
		/// The Action overloads use BackgroundCallback&lt;bool&gt;, and overloads without a
		/// priority use TaskPriority.normal.
		/// </summary>
		public static System.Threading.Tasks.Task Run(System.Action action, BackgroundProgressor progressor, TaskContinuationOptions options = TaskContinuationOptions.None)
		{
			var bgAction = new BackgroundCallback<bool>(TaskPriority.normal, action, progressor, options);
			return bgAction.Task;
		}

		public static System.Threading.Tasks.Task Run(TaskPriority priority, System.Action action, BackgroundProgressor progressor, TaskContinuationOptions options = TaskContinuationOptions.None)
		{
			var bgAction = new BackgroundCallback<bool>(priority, action, progressor, options);
			return bgAction.Task;
		}

		public static System.Threading.Tasks.Task<T> Run<T>(TaskPriority priority, System.Func<T> function, BackgroundProgressor progressor, TaskContinuationOptions options = TaskContinuationOptions.None)
		{
			var bgFunc = new BackgroundCallback<T>(priority, function, progressor, options);
			return bgFunc.Task;
		}

		public static System.Threading.Tasks.Task<T> Run<T>(System.Func<T> function, BackgroundProgressor progressor, TaskContinuationOptions options = TaskContinuationOptions.None)
		{
			var bgFunc = new BackgroundCallback<T>(TaskPriority.normal, function, progressor, options);
			return bgFunc.Task;
		}

		/// <summary>
		/// PoolSize and Busy query the native shared pool on every read, so consecutive reads can
		/// differ.
		/// </summary>
		public static uint PoolSize => DADFLib.TSGetSharedPoolSize();

		public static bool Busy => DADFLib.TSGetSharedPoolBusy();
	}
}
