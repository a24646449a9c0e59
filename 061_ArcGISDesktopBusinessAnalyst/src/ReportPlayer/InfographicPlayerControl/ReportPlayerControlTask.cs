/*
 * Wraps a callback that receives the task's single awaiter; awaiting the task waits on that
 * awaiter, so the await resumes once the callback, or code it hands the awaiter to, sets its
 * Result.
 */
using System;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.InfographicPlayerControl
{
    class ReportPlayerControlTask
    {
        Action<ReportPlayerControlAwaiter> _action;

        ReportPlayerControlAwaiter _awaiter = new ReportPlayerControlAwaiter();

        public ReportPlayerControlTask(Action<ReportPlayerControlAwaiter> action)
        {
            _action = action;
        }

        //for 'await'
        public ReportPlayerControlAwaiter GetAwaiter() { return _awaiter; }

        public void Start()
        {
            _action?.Invoke(_awaiter);
        }

        public static ReportPlayerControlTask Run(Action<ReportPlayerControlAwaiter> action)
        {
            var infographicPlayerTask = new ReportPlayerControlTask(action);
            // The callback runs synchronously on the caller's thread before Run returns.
            infographicPlayerTask.Start();
            return infographicPlayerTask;
        }
    }
}
