using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts
{
	/// <summary>
	/// Only the most recent action runs; earlier calls made during the wait return without running
	/// anything.
	/// </summary>
	public class SerialDelayedInvoker
	{
		bool _waiting;
		long _lastValue;
		int _delay;
		Action _lastAction;
		Func<Task> _lastFunction;
		/// <summary>
		/// Execution happens after the specified delay, but only if no new invokations have been received.  
		/// Will always call the most recent action.
		/// </summary>
		/// <param name="delay"></param>
		public SerialDelayedInvoker(int delay = 200)
		{
			_delay = delay;
			_lastValue = 0;
		}

		public async Task Invoke(Action action)
		{
			_lastAction = action;
			long val;
			do
			{
				// Each call bumps the shared counter. A call that arrives while another is waiting
				// returns at once, and the waiting call then loops and waits again.
				val = ++_lastValue;
				if (_waiting)
				{
					return;
				}
				_waiting = true;
				await Task.Delay(_delay);
				_waiting = false;
			} while (val != _lastValue);

			// This runs the latest stored action, not necessarily the one passed to this call.
			_lastAction();
		}
		public async Task InvokeTask(Func<Task> function)
		{
			_lastFunction = function;
			long val;
			while (true)
			{
				val = ++_lastValue;
				if (_waiting)
				{
					return;
				}
				// A delay of zero skips the wait and runs at once.
				if (_delay > 0)
				{
					_waiting = true;
					await Task.Delay(_delay);
					_waiting = false;
					if (val != _lastValue)
						continue;
				}

				_waiting = true;
				try
				{
					await _lastFunction();
				}
				finally
				{
					_waiting = false;
				}
				// Calls that arrive while the function runs cause another pass with the latest
				// function.
				if (val == _lastValue)
					break;
			}
		}
	}
}
