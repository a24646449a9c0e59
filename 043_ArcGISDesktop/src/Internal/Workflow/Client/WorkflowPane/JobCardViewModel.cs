using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;

namespace ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane
{
    /// <summary>
    /// One job's card in the workflow pane, made from a row of the job search (the fields the pane asks for:
    /// jobId, jobName, priority, assignedTo, assignedType, dueDate, currentStep, currentStepId). The row's current
    /// step becomes the card's step; the card stops and finishes its steps through the step executor.
    /// </summary>
    internal class JobCardViewModel : PropertyChangedBase, IDisposable
    {
        private readonly User currentUser;
        private JobCardStep selectedStep;
        private bool isJobDetailsPaneJob;
        private ObservableCollection<JobTileField> jobTileFields = new ObservableCollection<JobTileField>();
        private string lastMessage;

        public JobCardViewModel(Dictionary<string, dynamic> result, string query, User currentUser)
        {
            this.currentUser = currentUser;
            Query = query;
            Id = Read(result, "jobId");
            Name = Read(result, "jobName");
            Priority = Read(result, "priority");
            JobStatus = Read(result, "jobStatus");
            JobTemplateName = Read(result, "jobTemplateName");
            DueDate = ReadDate(result, "dueDate");
            var stepId = Read(result, "currentStepId");
            if (stepId != null)
            {
                var step = new JobCardStep(this, false, currentUser)
                {
                    StepId = stepId,
                    StepName = Read(result, "currentStep"),
                    AssignedTo = Read(result, "assignedTo"),
                    AssignedType = Enum.TryParse(Read(result, "assignedType"), true, out AssignedType type) ? type : AssignedType.Unassigned
                };
                CurrentSteps.Add(step);
                selectedStep = step;
            }
        }

        /// <summary>The search query the card was found by.</summary>
        public string Query { get; }

        public string Id { get; }
        public string Name { get; }
        public string Priority { get; }
        public string JobStatus { get; }
        public string JobTemplateName { get; }
        public DateTime? DueDate { get; }

        /// <summary>The job's current steps (more than one when steps run in parallel).</summary>
        public ObservableCollection<JobCardStep> CurrentSteps { get; } = new ObservableCollection<JobCardStep>();

        /// <summary>The steps the card shows as running or ready: its current steps.</summary>
        public IEnumerable<JobCardStep> ActiveSteps => CurrentSteps;

        public JobCardStep SelectedStep
        {
            get => selectedStep;
            set => SetProperty(ref selectedStep, value, () => SelectedStep);
        }

        /// <summary>Whether the job details panel shows this card's job.</summary>
        public bool IsJobDetailsPaneJob
        {
            get => isJobDetailsPaneJob;
            set => SetProperty(ref isJobDetailsPaneJob, value, () => IsJobDetailsPaneJob);
        }

        /// <summary>Run the step AutoExecuteStepId as soon as the card is listed (a job opened from a project item).</summary>
        public bool AutoExecuteOnStart { get; set; }
        public string AutoExecuteStepId { get; set; }

        /// <summary>The fields the card's tile shows, set by the pane from its saved search.</summary>
        public ObservableCollection<JobTileField> JobTileFields
        {
            get => jobTileFields;
            set => SetProperty(ref jobTileFields, value, () => JobTileFields);
        }

        /// <summary>The last message shown on the card; the pane clears it.</summary>
        public string LastMessage
        {
            get => lastMessage;
            set => SetProperty(ref lastMessage, value, () => LastMessage);
        }

        /// <summary>Stops the step through the step executor, else through the server.</summary>
        public async Task StopStep(string stepId)
        {
            if (!await WorkflowClientModule.StepExecutor.StopStep(Id, stepId, ""))
            {
                await Utilities.WorkflowBackgroundTask.Run(() => ((IJobsManager)WorkflowClientModule.JobsManagerInternal).StopSteps(Id, new List<string> { stepId }),
                    ArcGIS.Core.Threading.Tasks.BackgroundProgressor.None);
            }
        }

        /// <summary>Finishes the step through the step executor, else through the server.</summary>
        public async Task FinishStep(string stepId)
        {
            if (!await WorkflowClientModule.StepExecutor.FinishStep(Id, stepId, ""))
            {
                await Utilities.WorkflowBackgroundTask.Run(() => ((IJobsManager)WorkflowClientModule.JobsManagerInternal).FinishSteps(Id, new List<string> { stepId }),
                    ArcGIS.Core.Threading.Tasks.BackgroundProgressor.None);
            }
        }

        public void Dispose()
        {
            CurrentSteps.Clear();
        }

        private static string Read(Dictionary<string, dynamic> row, string field)
        {
            object value = null;
            if (row == null || !row.TryGetValue(field, out value) || value == null)
                return null;
            return Convert.ToString(value);
        }

        /// <summary>Dates come as epoch milliseconds or as date text.</summary>
        private static DateTime? ReadDate(Dictionary<string, dynamic> row, string field)
        {
            object value = null;
            if (row == null || !row.TryGetValue(field, out value) || value == null)
                return null;
            if (value is DateTime date)
                return date;
            var text = Convert.ToString(value);
            if (long.TryParse(text, out long ms))
                return DateTimeOffset.FromUnixTimeMilliseconds(ms).UtcDateTime;
            return DateTime.TryParse(text, null, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out DateTime parsed) ? parsed : (DateTime?)null;
        }
    }
}
