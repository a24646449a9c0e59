/*
 * Wraps an action or function as a queued callback whose outcome is exposed as a Task<T>.
 * Construction registers the progressor under a per-instance ID and passes the callback with its
 * priority to DADFLib.TSQueueCallbackEx. OnExecute makes the progressor current, completes the
 * task with the delegate's result or exception, then unregisters and clears the progressor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Core.Internal.Threading.Tasks
{
	internal class BackgroundCallback<T> : IExecuteCallback
	{
		// static ID counter
		internal static int _sIDCounter = 0;

		public BackgroundCallback(ArcGIS.Core.Threading.Tasks.TaskPriority priority, Action action,
			ArcGIS.Core.Threading.Tasks.BackgroundProgressor progressor, TaskContinuationOptions options)
		{
			_action = action;
			_progressor = progressor;
			_completion = new TaskCompletionSource<T>(options);
			Updater.RegisterProgressor(_ID, _progressor);
			// Queued last so the completion source and registration already exist when OnExecute
			// uses them.
			QueueCallback(priority);
		}

		public BackgroundCallback(ArcGIS.Core.Threading.Tasks.TaskPriority priority, Func<T> func,
			ArcGIS.Core.Threading.Tasks.BackgroundProgressor progressor, TaskContinuationOptions options)
		{
			_function = func;
			_progressor = progressor;
			_completion = new TaskCompletionSource<T>(options);
			Updater.RegisterProgressor(_ID, _progressor);
			QueueCallback(priority);
		}

		public Task<T> Task => _completion.Task;

		void IExecuteCallback.SetID(uint requestID)
		{
			var source = _progressor.GetSource();
			source?.Bind(requestID);
		}

		void IExecuteCallback.OnExecute()
		{
			try
			{
				ArcGIS.Core.Threading.Tasks.BackgroundProgressor.SetCurrent(_progressor);
				if (_function == null)
				{
					_action.Invoke();
					// The action path completes with default(T), for example null when T is a
					// reference type.
					_completion.TrySetResult(default!);
				}
				else
				{
					var result = _function.Invoke();
					_completion.TrySetResult(result);
				}
			}
			catch (Exception exception)
			{
				// Exceptions fault the task instead of propagating to the caller of OnExecute.
				_completion.TrySetException(exception);
			}
			finally
			{
				// This runs on both success and failure, so the progressor is never left
				// registered or current.
				Updater.UnregisterProgressor(_ID);
				ArcGIS.Core.Threading.Tasks.BackgroundProgressor.SetCurrent(null);
			}
		}

		internal void QueueCallback(ArcGIS.Core.Threading.Tasks.TaskPriority priority)
		{
			DADFLib.TSQueueCallbackEx(priority, this);
		}

		/// <summary>
		/// Field initializers run before constructor bodies, so _ID is set before
		/// RegisterProgressor uses it.
		/// </summary>
		private readonly int _ID = Interlocked.Increment(ref _sIDCounter);
		private ArcGIS.Core.Threading.Tasks.BackgroundProgressor _progressor;
		private readonly TaskCompletionSource<T> _completion;
		private readonly Action _action;
		private readonly Func<T> _function;
	}
}
