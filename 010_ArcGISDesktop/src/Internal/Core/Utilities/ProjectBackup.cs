using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Framework;
using System;
using System.Timers;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
	/// <summary>
	/// Drives periodic project backups with a timer that is rebuilt on every reset or resume.
	/// </summary>
	public class ProjectBackup
	{
		public ProjectBackup()
		{
            Init(false);
        }

        /// <summary>
        /// Resetting will restart the auto-save timer after a save
        /// however if a timer is already paused then resetting does nothing.
        /// </summary>
        public void Reset()
        {
            // A reset starts the timer
            Init(true);
        }
        /// <summary>
        /// Pausing only stops the current timer; the flag also makes an already queued Elapsed
        /// callback return early.
        /// </summary>
        public void Pause()
        {
            Print("Pause the timer");
            _isPaused = true;
            if (_timer != null ) _timer.Stop();
        }
        public void Resume()
        {
            // The restart is queued for idle time, so the flag stays set until the application is
            // idle again.
            ArcGIS.Desktop.Internal.Framework.FrameworkApplication.QueueIdleAction(() =>
            {
                Print("Resume the timer");
                _isPaused = false;
                Init(true);
            });
        }

        private Timer _timer;
        private bool _isPaused;

        /// <summary>
        /// Always disposes the old timer and builds a new one, so interval setting changes take
        /// effect on each call.
        /// </summary>
        internal void Init(bool initStarted)
        {
            if (_timer != null)
            {
                // closing a timer deletes it
                _timer.Close();
            }

            int timerInterval = ProjectBackupUtil.GetProjectBackupIntervalMilliseconds();
            _timer = new Timer();
            _timer.Interval = timerInterval;
            _timer.Elapsed += OnTimeElapsed;
            _timer.AutoReset = true;
            _timer.Enabled = false;

            // false means just create a new one but *dont* start it
            // true means create it *and* start it 
            if (initStarted)
            {
                // Started only when backups are enabled and not disabled; otherwise the new timer
                // stays stopped.
                _timer.Enabled = (!ProjectBackupUtil.GetDisableProjectBackup() && ProjectBackupUtil.GetCreateProjectBackups());
            }
        }

        public static void Print(String line)
        {
        }

        /// <summary>
        /// Runs on a thread pool thread because System.Timers.Timer raises Elapsed there.
        /// </summary>
        private async void OnTimeElapsed(Object source, System.Timers.ElapsedEventArgs e)
        {
            if (_isPaused == true) return;
            if (CoreModule.CurrentProject == null) return;
            if (CoreModule.IsProjectOpening) return;
            if (ProjectBackupUtil.GetDisableProjectBackup()) return;

            // testmode or readonly ? then skip
            if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
                return;
            if (CoreModule.CurrentProject.ReadOnly)
                return;

            // the project *is* dirty *but* project *hasnt changed* since last backup, then skip
            if (!CoreModule.CurrentProject.IsDirty)
                return;
            if (!CoreModule.CurrentProject.IsDirtySinceLastBackup)
                return;

            try
            {
                // The timer is stopped during the backup so a slow save cannot overlap the next
                // tick.
                Pause();

                Print("just before project backup gets called");

                await CoreModule.CurrentProject.ProjectBackupAsync(ProjectBackupUtil.GetProjectBackupFilename(), false);

                Print("just after project backup has been called");
            }
            catch (Exception)
            {
                // fall thru to finally block below so we dont leave the timer paused

            }
            finally
            {
                // Resume runs even when the backup throws, so a failure never leaves backups
                // paused.
                Resume();
            }
        }
	}
}
