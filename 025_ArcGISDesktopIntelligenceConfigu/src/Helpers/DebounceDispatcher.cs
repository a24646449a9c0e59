using System;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    /// <summary>
    /// One timer serves both methods, so a call to either cancels an action still pending from the
    /// other.
    /// </summary>
    internal sealed class DebounceDispatcher
    {
        private DispatcherTimer timer;

        /// <summary>
        /// Each call restarts the wait. With calls at 0, 100 and 200 ms and an interval of 300, the
        /// action runs once, at about 500 ms.
        /// </summary>
        public void Debounce(int interval, Action<object> action, object param = null, DispatcherPriority priority = DispatcherPriority.ApplicationIdle, Dispatcher disp = null)
        {
            // kill pending timer and pending ticks
            timer?.Stop();
            timer = null;

            // timer is recreated for each event using same Action
            if (disp == null)
                disp = Dispatcher.CurrentDispatcher;

            timer = new DispatcherTimer(TimeSpan.FromMilliseconds(interval), priority,
                new EventHandler((object sender, EventArgs e) => {
                    // A tick that arrives after the timer was stopped or replaced is ignored.
                    if (timer == null)
                        return;

                    timer?.Stop();
                    timer = null;
                    action.Invoke(param);
                }), disp);

            timer.Start();
        }

        /// <summary>
        /// Starts a year back, so the first throttled call fires at once.
        /// </summary>
        private DateTime timerStarted { get; set; } = DateTime.UtcNow.AddYears(-1);

        /// <summary>
        /// Fires at most once per interval. With a 500 ms interval and a fire at 0, a call at 200
        /// ms schedules the action for the remaining 300 ms. A later call replaces that schedule.
        /// </summary>
        public void ThrottleAndFireAtInterval(int interval, Action<object> action, object param = null,
            DispatcherPriority priority = DispatcherPriority.ApplicationIdle, Dispatcher disp = null)
        {
            // kill pending timer and pending ticks
            timer?.Stop();
            timer = null;

            if (disp == null)
                disp = Dispatcher.CurrentDispatcher;

            // fire action only once after interval elapses
            // in throttled scenario the timer is simply reset

            DateTime curTime = DateTime.UtcNow;

            // if the interval has already elapsed, fire right away
            if (curTime.Subtract(timerStarted).TotalMilliseconds >= interval)
            {
                timerStarted = curTime;
                action.Invoke(param);
                return;
            }

            // otherwise fire when the rest of the interval has elapsed
            interval = interval - (int)curTime.Subtract(timerStarted).TotalMilliseconds;

            timer = new DispatcherTimer(TimeSpan.FromMilliseconds(interval), priority,
                new EventHandler((object sender, EventArgs e) => {
                    if (timer == null)
                        return;

                    timer?.Stop();
                    timer = null;
                    action.Invoke(param);
                    timerStarted = DateTime.UtcNow;
                }), disp);

            timer.Start();
        }
    }
}
