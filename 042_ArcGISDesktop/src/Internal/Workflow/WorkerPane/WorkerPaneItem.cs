/*
 * Represents one row of the worker pane job list: a job ID plus a read-only list of column values,
 * read by fixed position as name, due date, priority, unavailable-by text and sorting. Executing
 * and offline flags raise change notifications for the view.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Workflow.WorkerPane
{
    internal sealed class WorkerPaneItem : PropertyChangedBase
    {
        public string JobID { get; private set; }

        public int? Sorting => Values[4] as int?;

        public string Priority => Values[2].ToString();

        public string JobName => Values[0] as string;

        private bool isExecuting;

        public bool IsExecuting
        {
            get => isExecuting;
            set { SetProperty(ref isExecuting, value, () => IsExecuting); }
        }

        internal bool IsSuspendable { get; set; }
        internal bool CanProceedToNext { get; set; }
        internal bool CanPause { get; set; }

        public DateTime? DueDate => Values[1] as DateTime?;

        private bool isOffline;

        public bool IsOffline
        {
            // The stored flag is hidden whenever the module itself is offline.
            get => isOffline && !WorkflowModule.IsOffline;
            set { SetProperty(ref isOffline, value, () => IsOffline); }
        }

        internal ReadOnlyObservableCollection<object> Values { get; set; }

        internal WorkerPaneItem() { }

        internal WorkerPaneItem(string id, ReadOnlyObservableCollection<object> values, bool isExecuting = false)
        {
            JobID = id;
            Values = values;
            IsExecuting = isExecuting;
            // Set offline when position 3 holds a non-empty string; a non-string value there
            // counts as online.
            IsOffline = !String.IsNullOrEmpty(this.Values[3] as string);
        }
    }
}
