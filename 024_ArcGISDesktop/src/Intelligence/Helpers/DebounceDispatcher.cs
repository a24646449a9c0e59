using System;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    /// <summary>
    /// Runs an action once a burst of calls has stopped: each call restarts the wait and replaces
    /// the action still pending.
    /// </summary>
    internal sealed class DebounceDispatcher
    {
        private DispatcherTimer _timer;

        public void Debounce(int delay, Action action)
        {
            Debounce(action, delay);
        }

        public void Debounce(Action action, int delay = 100, DispatcherPriority priority = DispatcherPriority.ApplicationIdle, Dispatcher disp = null)
        {
            // kill pending timer and pending ticks
            _timer?.Stop();
            _timer = null;

            if (disp == null)
                disp = Dispatcher.CurrentDispatcher;

            _timer = new DispatcherTimer(TimeSpan.FromMilliseconds(delay), priority, (sender, e) =>
            {
                if (_timer == null)
                    return;

                _timer.Stop();
                _timer = null;
                action.Invoke();
            }, disp);

            _timer.Start();
        }
    }
}
