/*
 * Feeds async jobs that return T values into an EventQueue and gives each caller a Task<T> for its
 * own job. Add wraps the job with a TaskCompletionSource and enqueues it, optionally through a
 * caller-supplied starter that chooses where the enqueue runs. The queue's callback,
 * CallBackInternal, runs the job and completes that source with its result, a cancellation or the
 * exception.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Editing
{
    //this version is for func's; allowing us to return results to the caller.
    internal sealed class TaskFuncQueue<T>
    {
        /// <summary>
        /// If startInThread is null, the enqueue runs directly on the calling thread.
        /// </summary>
        internal TaskFuncQueue(Func<Func<Task>, Task> startInThread = null)
        {
            _startInThread = startInThread;
            WrappedEventQueue = new EventQueue<TaskFuncData>(CallBackInternal);
        }
        private Func<Func<Task>, Task> _startInThread { get; } = null;
        private EventQueue<TaskFuncData> WrappedEventQueue { get; } = null;

        internal Task<T> Add(Func<Task<T>> f)
        {
            var d = new TaskFuncData(f);
            AddInThread(d);
            // The returned task completes only after the job runs; if the job throws or is
            // cancelled, this task is faulted or cancelled accordingly.
            return d.Completion.Task;
        }
        /// <summary>
        /// Clears the wrapped queue; this code does not touch the completion sources of removed
        /// items.
        /// </summary>
        internal void Clear()
        {
            WrappedEventQueue.Clear();
        }
        private sealed class TaskFuncData
        {
            internal TaskFuncData(Func<Task<T>> f)
            {
                WrappedF = f;
                Completion = new TaskCompletionSource<T>();
            }
            internal TaskCompletionSource<T> Completion { get; }
            internal Func<Task<T>> WrappedF { get; }
        };

        private Task StartInThread(Func<Task> f)
        {
            if (_startInThread != null)
                return _startInThread.Invoke(f);
            else
                return f.Invoke();
        }

        private void AddInThread(TaskFuncData d)
        {
            // The enqueue task is not awaited, so a failure while enqueuing does not reach the
            // task returned by Add.
            EditUtil.NonAwaitCall(StartInThread(() => WrappedEventQueue.Add(d)));
        }
        private static async Task CallBackInternal(TaskFuncData d)
        {
            // Null items fail the assertion and are then skipped without completing anything.
            EditUtil.Assert(d != null);
            if (d == null)
                return;

            try
            {
                var t = await d.WrappedF.Invoke();
                d.Completion.SetResult(t);
            }
            catch (OperationCanceledException)
            {
                d.Completion.TrySetCanceled();
            }
            catch (Exception ex)
            {
                d.Completion.TrySetException(ex);
            }
        }

    }
}
