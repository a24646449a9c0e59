using System;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    /// <summary>
    /// Used for single action recording - inherits basic command recorder, but only one command can be recorded before
    /// exitting recording mode
    /// </summary>
    internal class OneTimeCommandRecorder : CommandRecorder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OneTimeCommandRecorder"/> class.
        /// </summary>
        /// <param name="vm">The vm.</param>
        /// <exception cref="System.Exception">StepActionsViewModel is null</exception>
        internal OneTimeCommandRecorder(StepActionsViewModel vm)
        {
            // The recorder needs the view model to send its single recorded command back.
            if (vm == null)
                throw new Exception("StepActionsViewModel is null");

            _vm = vm;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="OneTimeCommandRecorder"/> class.
        /// </summary>
        ~OneTimeCommandRecorder()
        {
            // Stops the timer if the recorder is collected before the delayed stop has run.
            StopTimer();
        }

        private StepActionsViewModel _vm;

        /// <summary>
        /// Stops recording and the pending stop timer.
        /// </summary>
        internal override void StopRecording()
        {
            base.StopRecording();

            StopTimer();
        }

        /// <summary>
        /// Passes the recorded command to the view model and ends recording shortly afterwards.
        /// </summary>
        /// <param name="isGP">Whether the command is a geoprocessing tool.</param>
        /// <param name="command">The command being recorded.</param>
        /// <param name="gpName">The geoprocessing tool's display name.</param>
        /// <param name="gpToolType">The geoprocessing tool's type.</param>
        internal override void SetCommand(bool isGP, string command = "", string gpName = "", string gpToolType = "")
        {
            _vm.SetCommand(isGP, command, gpName, gpToolType);
            // Recording ends 500 ms after the command is handed over rather than at once. A second
            // command recorded in that window restarts the timer and replaces the step command
            // again.
            StartTimer();
        }

        private System.Timers.Timer _timer;
        private void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Elapsed -= _timer_Elapsed;
                _timer.Dispose();
                _timer = null;
            }
        }

        private void StartTimer()
        {
            // A one-shot timer, since AutoReset is false. Elapsed runs on a thread-pool thread,
            // not the UI thread.
            StopTimer();
            _timer = new System.Timers.Timer(500);
            _timer.AutoReset = false;
            _timer.Elapsed += _timer_Elapsed;
            _timer.Start();
        }

        private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Goes through the view model so that its recorder field, IsRecording and cursor reset
            // all happen together, and the view model in turn calls StopRecording on this
            // recorder.
            _vm.StopRecording();
        }
    }
}
