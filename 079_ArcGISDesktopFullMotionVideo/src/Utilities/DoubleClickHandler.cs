/*
 * Tells single clicks from double clicks using a timer set to the system double-click time and a
 * shared counter: 0 idle, 1 waiting after a first click, 2 running a handler. A second click
 * within the interval runs the double-click delegate. If the timer fires first, the single-click
 * delegate runs on the UI thread. Clicks are ignored while a handler runs, and Handle resets the
 * counter to 0 afterwards.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.Internal.Mapping.Win32;

using Timer = System.Timers.Timer;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
	internal class DoubleClickHandler
	{
		public DoubleClickHandler()
		{
			_timer.Elapsed += HandleSingleClick;
		}

		public DoubleClickHandler(Delegate singleClick, Delegate doubleClick) : this()
		{
			Update(singleClick, doubleClick);
		}

		~DoubleClickHandler()
		{
			_timer.Elapsed -= HandleSingleClick;
			_timer.Close();
		}

		public bool IsExecuting => _count == 2;

		#region Implementation

		private int _count;
		private Delegate _singleClick;
		private Delegate _doubleClick;

		private readonly Timer _timer = new Timer(Win32Helper.GetDoubleClickTime()) { AutoReset = false };

		/// <summary>
		/// Runs only Action and Func&lt;Task&gt; delegates; any other delegate, or null, is skipped
		/// but still resets the counter.
		/// </summary>
		private async Task Handle<T>(T func) where T : Delegate
		{
			_timer.Stop();
			try
			{
				switch (func)
				{
					case Action syncMethod:
						syncMethod();
						break;
					case Func<Task> asyncMethod:
						await asyncMethod();
						break;
				}
			}
			finally
			{
				_count = 0;
			}
		}

		#endregion

		#region Action

		internal async Task Click()
		{
			if (Interlocked.CompareExchange(ref _count, 1, 0) == 0)
			{
				_timer.Start();
				return;
			}

			if (Interlocked.CompareExchange(ref _count, 2, 1) != 1)
			{
				return;
			}

			await Handle(_doubleClick);
		}

		internal void Update(Delegate singleClick, Delegate doubleClick)
		{
			_singleClick = singleClick;
			_doubleClick = doubleClick;
		}

		private async void HandleSingleClick(object sender, EventArgs args)
		{
			if (Interlocked.CompareExchange(ref _count, 2, 1) != 1)
			{
				return;
			}

			await GeneralUtil.RunOnUIThread<Task>(() => Handle(_singleClick)).Unwrap();
		}

		#endregion
	}
}
