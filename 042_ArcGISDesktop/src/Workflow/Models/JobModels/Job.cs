using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Core.Internal.CIM;
using Resources = ArcGIS.Desktop.Internal.Workflow.Properties.Resources;
using Geometry = ArcGIS.Core.Geometry.Geometry;
using ArcGIS.Desktop.Workflow.Models.Exceptions;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
  /// <summary>
  /// Represents a workflow job.
  /// </summary>
  public sealed class Job
  {
    internal Job() { }

    internal string Path => WorkflowModule.Path;
    private WorkflowExecutionManager WEManager => WorkflowModule.GetManager<WorkflowExecutionManager>(Path);
    private JobsManager JobsManager => WorkflowModule.GetManager<JobsManager>(Path);

    /// <summary>
    /// The Job's unique ID.  This will globally unique and can be held by another repository and used to identify the job
    /// </summary>
    public string ID { get; internal set; }

    /// <summary>
    /// The Job's unique ID2.  This will unique to the job within a workflow service and is used by the system for identification
    /// </summary>
    public string ID2 { get; internal set; }

    /// <summary>
    /// ID of the job's parent.
    /// </summary>
    public string ParentJobID { get; set; }

    /// <summary>
    /// ID2 of the job's parent.
    /// </summary>
    public string ParentJobID2 { get; set; }

    /// <summary>
    /// Job's name.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Job's description.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Creator of the job.
    /// </summary>
    public string CreatedBy { get; set; }

    /// <summary>
    /// Owner of the job.
    /// </summary>
    public string OwnedBy { get; set; }

    /// <summary>
    /// Holds one entry per active step; a split has several. Job-level assignment below is read
    /// from the first entry and written to all of them.
    /// </summary>
    public List<CurrentStep> CurrentStepInfo { get; internal set; } = new List<CurrentStep>();
    //duplicate of currentsteps for *all* so as to not change the underlying models, yet. 
    internal string AssignedTo
    {
      // Reads only the first step's value. It is null when there are no current steps, which makes
      // the Equals calls that use it throw.
      get => CurrentStepInfo?.FirstOrDefault()?.AssignedTo;
      // Writes the same assignee to every current step, so per-step assignment in a split is
      // overwritten.
      set => CurrentStepInfo.ForEach(x => x.AssignedTo = value);
    }

    internal JobAssignmentType AssignedType
    {
      // With no current steps this yields the enum's default value rather than null.
      get => CurrentStepInfo?.FirstOrDefault()?.AssignedType ?? default(JobAssignmentType);
      set => CurrentStepInfo.ForEach(x => x.AssignedType = value);
    }

    /// <summary>
    /// Type of job.
    /// </summary>
    public int JobTypeID { get; internal set; }

    /// <summary>
    /// Job type name
    /// </summary>
    public string JobTypeName { get; internal set; }
    /// <summary>
    /// Job priority value
    /// </summary>
    public int Priority { get; set; }

    /// <summary>
    /// Stage of the job.
    /// </summary>
    public JobStage Stage { get; internal set; }

    /// <summary>
    /// Job status e.g. "Completed"
    /// </summary>
    public string Status { get; set; }

    /// <summary>
    /// Percent complete for the job, as a value between 0 and 1.
    /// </summary>
    public double PercentageComplete { get; internal set; }

    /// <summary>
    /// Geodatabase version name
    /// </summary>
    public string VersionName { get; set; }

    /// <summary>
    /// Geodatabase workspace ID
    /// </summary>
    public string DataWorkspaceID { get; set; }

    /// <summary>
    /// Parent version name
    /// </summary>
    public string ParentVersionName { get; set; }

    /// <summary>
    /// Does the version exist?
    /// </summary>
    public bool VersionExists { get; set; }

    /// <summary>
    /// Date and time the job was created.
    /// </summary>
    public DateTime CreatedDate { get; internal set; }

    /// <summary>
    /// Start date for the job.
    /// </summary>
    public DateTime? StartDate { get; set; }

    /// <summary>
    /// The date that a manager indicated how long the job should take until completion.
    /// </summary>
    public DateTime? StartedDate { get; internal set; }

    /// <summary>
    /// Due date for the job.
    /// </summary>
    public DateTime? DueDate { get; set; }

    /// <summary>
    /// Date job ended.
    /// </summary>
    public DateTime? EndDate { get; internal set; }

    /// <summary>
    /// Number of days the job has been active.
    /// </summary>
    public int DaysActive { get; internal set; }

    /// <summary>
    /// Job's notes.
    /// </summary>
    public string Notes { get; set; }

    /// <summary>
    /// Whether the Job Area of Interest is defined.
    /// If the job area of interest or offline HEA is available.
    /// </summary>
    public bool IsAOIDefined { get; internal set; }

    /// <summary>
    /// Any active holds (HoldRecord[HoldID]) on the job (use HoldRecord.HoldID to match against a Hold objects ID.
    /// </summary>
    public IReadOnlyList<int> ActiveHolds { get; internal set; }

    /// <summary>
    /// [user] who is running this job offline...empty
    /// </summary>
    public string UnavailableBy { get; internal set; }

    ///<summary>The online repository's UID for a job downloaded into a disconnected repository.
    ///</summary>
    public string OnlineRepositoryUID { get;  internal set; }

    /// <summary>
    /// Indicates whether the job is currently being used while offline (and thus not available to the job server)
    /// </summary>
    /// <remarks>If the workflow configuration does not use an offline repository, this method will always be false.</remarks>
    public bool IsUnavailable
    {
      get
      {
        // In offline mode the job is never reported as unavailable, since the local copy is the
        // one in use.
        if (WorkflowModule.IsOffline)
          return false;
        if (string.IsNullOrWhiteSpace(UnavailableBy))
          return false;
        return true;
      }
    }

    /// <summary>
    /// Gets the Line of Interest geometry for this job.
    /// </summary>
    /// <param name="buffer">The buffer distance.  
    /// A value of 0.0 (or a negative value) will cause the LOI to be returned unbuffered.
    /// A positive buffer value will cause the LOI to be buffered by the given distance in a direction away from the AOI polygon.</param>
    /// <param name="units">The units of the given buffer distance.</param>
    /// <returns>For jobs that have a line of interest and AOI polygon, a line geometry.  Otherwise null.</returns>
    internal Task<Geometry> GetJobLOIAsync(double buffer = 0.0, esriUnits units = esriUnits.esriMeters)
    {
      return JobsManager.GetJobLOIAsync(ID, buffer, units);
    }

    /// <summary>
    /// Gets the history for this job.
    /// </summary>
    /// <returns>A list of activity records.</returns>
    internal Task<IEnumerable<ActivityRecord>>GetJobHistoryAsync()
    {
      return JobsManager.GetJobHistoryAsync(ID);
    }


    /// <summary>
    /// Gets the list of holds for this job.
    /// </summary>
    /// <returns>A list of hold view models.</returns>
    internal Task<List<HoldDependencyViewModel>>GetJobHoldsAsync()
    {
      return JobsManager.GetJobHoldsAsync(ID);
    }

    /// <summary>
    /// Releases a hold on this job.
    /// </summary>
    /// <param name="holdID">The ID of the hold.</param>
    /// <param name="releaseComment">The resolution of the hold.</param>
    internal Task ReleaseHoldAsync(int holdID, string releaseComment)
    {
      return JobsManager.ReleaseHoldAsync(ID, holdID, releaseComment);
    }

    /// <summary>
    /// Adds a new hold to this job.
    /// </summary>
    /// <param name="holdTypeID">The ID of the hold type.  See <see cref="Hold.ID"/></param>
    /// <param name="holdComment">The creation comment.</param>
    internal Task AddHoldAsync(int holdTypeID, string holdComment)
    {
      return JobsManager.AddHoldAsync(ID, holdTypeID, holdComment);
    }

    /// <summary>
    /// Creates a new hold type, and then adds this job on hold.
    /// </summary>
    /// <param name="holdTypeName">The name of the hold type.</param>
    /// <param name="holdComment">The creation comment.</param>
    internal Task CreateTypeAddHoldAsync(string holdTypeName, string holdComment)
    {
      return JobsManager.CreateTypeAddHoldAsync(ID, holdTypeName, holdComment);
    }

    /// <summary>
    /// Adds a new dependency for this job.
    /// </summary>
    /// <param name="depJobID">The ID of the dependent job.</param>
    /// <param name="depType">The type of dependency.</param>
    /// <param name="depValue">The actual value being depended upon.</param>
    internal Task AddDependencyAsync(string depJobID, int depType, int depValue)
    {
      // Fixed second argument passed to AddDependencyAsync.
      return JobsManager.AddDependencyAsync(ID, 1, depJobID, depType, depValue);
    }

    /// <summary>
    /// Gets the extended properties for this job.
    /// </summary>
    /// <returns>A list of extended properties.</returns>
    internal Task<IEnumerable<AuxRecord>> GetJobExtPropertiesAsync()
    {
      return JobsManager.GetJobExtPropertiesAsync(ID);
    }

    /// <summary>
    /// Gets the linked properties for this job.
    /// </summary>
    /// <returns>A list of linked properties.</returns>
    internal Task<IEnumerable<LinkedTable>> GetJobLinkedPropertiesAsync()
    {
      return JobsManager.GetJobLinkedPropertiesAsync(ID);
    }

    /// <summary>
    /// Saves extended properties.
    /// </summary>
    /// <param name="lstTable">List of table names</param>
    /// <param name="lstField">List of field names</param>
    /// <param name="lstValue">List of values</param>
    internal Task SaveExtPropAsync(List<string> lstTable, List<string> lstField, List<string> lstValue)
    {
      return JobsManager.UpdateExtPropAsync(ID, lstTable, lstField, lstValue);
    }

    /// <summary>
    /// Saves linked properties.
    /// </summary>
    /// <param name="p">progressor</param>
    /// <param name="recordID">ID of the linked record. (0 for inserts)</param>
    /// <param name="lstTable">List of table names</param>
    /// <param name="lstField">List of field names</param>
    /// <param name="lstValue">List of values</param>
    internal Task SaveLinkedPropAsync(
        Progressor p,
        int recordID,
        List<string> lstTable,
        List<string> lstField,
        List<string> lstValue)
    {
      return JobsManager.UpdateLinkedPropAsync(p, ID, recordID, lstTable, lstField, lstValue);
    }
    internal Task<bool> DeleteLinkedPropAsync(Progressor p, int recordID, string containerName)
    {
      return JobsManager.DeleteLinkedPropAsync(p, ID, recordID, containerName);
    }

    /// <summary>
    /// Logs an activity for the job.
    /// </summary>
    /// <param name="activityTypeID">The ID of the activity / comment type.</param>
    /// <param name="comment">A comment for this job.</param>
    /// <returns>The newly generated history record.</returns>
    internal async Task<ActivityRecord> LogJobActionAsync(int activityTypeID, string comment)
    {
      await JobsManager.LogJobActionAsync(ID, activityTypeID, comment);
      // The returned record is built locally from the current clock and user, not read back from
      // the server, so its date can differ from the stored one.
      return new ActivityRecord()
      {
        Date = DateTime.Now,
        User = WorkflowModule.GetUser(Path).UserName,
        Type = "Comment",
        TypeID = activityTypeID,
        Message = comment
      };
    }

    /// <summary>
    /// Saves changes to this job after setting values in its properties.
    /// </summary>
    internal Task SaveAsync()
    {
      return JobsManager.UpdateJobAsync(this);
    }

    /// <summary>
    /// Saves changes to this job after setting values in its properties.
    /// </summary>
    public void Save()
    {
      JobsManager.UpdateJob(this);
    }

    /// <summary>
    /// Updates the notes for this job.  This will replace all the notes in the job.
    /// </summary>
    /// <param name="notes">The new notes.</param>
    internal Task UpdateNotesAsync(string notes)
    {
      return JobsManager.UpdateNotesAsync(ID, notes);
    }

    /// <summary>
    /// Updates the notes for this job.  This will replace all the notes in the job.
    /// </summary>
    /// <param name="notes">The new notes.</param>
    public void UpdateNotes(string notes)
    {
      JobsManager.UpdateNotes(ID, notes);
    }

    /// <summary>
    /// Updates the percent complete value for the given steps in the job.
    /// </summary>
    /// <param name="stepIds">The ids of the step to update to the given percent value.</param>
    /// <param name="percent">The value to set for the step, between 0 and 1.</param>
    public void UpdateStepPercentComplete(
        string[] stepIds,
        double percent)
    {
      JobsManager.UpdateStepPercentComplete(ID, stepIds, percent);
    }

    /// <summary>
    /// Cached tri-state: null means unknown and forces a fetch. A successful add sets it to true; a
    /// delete resets it to null because other attachments may remain.
    /// </summary>
    private bool? hasAttachments;

    /// <summary>
    /// Adds a new attachment.
    /// </summary>
    /// <param name="URI">A URI for the attachment.</param>
    /// <param name="type">The type of attachment.</param>
    /// <returns>The created attachment.</returns>
    public JobAttachment AddAttachment(string URI, JobAttachmentType type)
    {
      var att = JobsManager.AddJobAttachment(ID, URI, type, true);
      hasAttachments = true;
      return att;
    }
    /// <summary>
    /// Adds a new attachment.
    /// </summary>
    /// <param name="path">The path to the source file to be added as an attachment.  The file is copied to a local temporary folder and then uploaded from there.</param>
    /// <param name="type">The type of attachment.</param>
    /// <returns>The created attachment.</returns>
    internal Task<JobAttachment> AddAttachmentAsync(
        string path, JobAttachmentType type)
    {
      // The flag is set before the upload task finishes, so it reads true even if the upload later
      // fails.
      var att = JobsManager.AddJobAttachmentAsync(ID, path, type, true);
      hasAttachments = true;
      return att;
    }

    /// <summary>
    /// Deletes an attachment from the job.
    /// </summary>
    /// <param name="attachment">The attachment to delete.</param>
    public void DeleteAttachment(JobAttachment attachment)
    {
      // The flag is reset before the delete call, so a failed delete still forces a fresh lookup
      // next time.
      hasAttachments = null;
      JobsManager.DeleteJobAttachment(ID, attachment.ID, attachment.Name, true);
    }

    /// <summary>
    /// Deletes an attachment from the job.
    /// </summary>
    /// <param name="attID">The attachment ID.</param>
    /// <param name="filename">The attachment's file name.</param>
    internal Task DeleteAttachmentAsync(int attID, string filename)
    {
      var r = JobsManager.DeleteJobAttachmentAsync(ID, attID, filename, true);
      hasAttachments = null;
      return r;
    }



    /// <summary>
    /// Extracts an attachment to the specified folder.
    /// </summary>
    /// <param name="attID">The attachment ID.</param>
    /// <param name="strDest">The destination direrectory for the attachment.</param>
    /// <returns>False if the caller cancels the download.</returns>
    internal Task<bool> ExtractAttachmentAsync(int attID, string strDest)
    {
      return JobsManager.ExtractJobAttachmentAsync(ID, attID, strDest);
    }

    /// <summary>
    /// Gets a list of the attachments for this job.
    /// </summary>
    /// <returns>The list of attachments.</returns>
    internal Task<IReadOnlyList<JobAttachment>> GetAttachmentsAsync()
    {
      return JobsManager.GetAttachmentsAsync(ID);
    }
    /// <summary>
    /// Gets a list of the attachments for this job.
    /// </summary>
    /// <returns>The list of attachments.</returns>
    public IReadOnlyList<JobAttachment> GetAttachments()
    {
      return JobsManager.GetAttachments(ID);
    }
    /// <summary>
    /// Determines whether this job has attachments.
    /// </summary>
    /// <returns>True if it has attachments.</returns>
    internal async Task<bool> HasAttachmentsAsync()
    {
      // Only the first call, or the first after a reset, queries the server. A null or empty list
      // caches false.
      if (!hasAttachments.HasValue)
      {
        var atts = await GetAttachmentsAsync();
        if (atts != null && atts.Count > 0)
          hasAttachments = true;
        else
          hasAttachments = false;
      }

      return hasAttachments.Value;
    }
    /// <summary>
    /// Determines whether this job has attachments.
    /// </summary>
    /// <returns>True if it has attachments.</returns>
    public bool HasAttachments()
    {
      if (!hasAttachments.HasValue)
      {
        var atts = GetAttachments();
        if (atts != null && atts.Count > 0)
          hasAttachments = true;
        else
          hasAttachments = false;
      }

      return hasAttachments.Value;
    }

    /// <summary>
    /// Describes whether this job is in a state where it is possible to create
    /// an attachment to the job.
    /// </summary>
    public Tuple<bool, string> CanCreateAttachment()
    {
      string reason;
      var user = WorkflowModule.GetUser(Path);

      if (user == null)
      {
        reason = Resources.NoCurrentUser;
        return new Tuple<bool, string>(false, reason);
      }

      if (!user.HasPrivilege("ManageAttachments"))
      {
        reason = Resources.UserNoManageAttachmentsPriv;
        return new Tuple<bool, string>(false, reason);
      }

      if (IsJobClosed())
      {
        reason = Resources.JobIsClosed;
        return new Tuple<bool, string>(false, reason);
      }

      // A user passes when they are either the assignee or the owner. A null OwnedBy
      // throws here.
      if (!string.Equals(AssignedTo, user.UserName, StringComparison.CurrentCultureIgnoreCase) &&
          !OwnedBy.Equals(user.UserName, StringComparison.CurrentCultureIgnoreCase))
      {
        reason = Resources.UserCantEditJob;
        return new Tuple<bool, string>(false, reason);
      }

      // Held jobs accept attachments only from users with the override privilege.
      if ((ActiveHolds.Count > 0) && !user.HasPrivilege("CanAddAttachesForHeldJobs"))
      {
        reason = Resources.HeldWithNoAttachOverride;
        return new Tuple<bool, string>(false, reason);
      }
      if ((this != null) && IsUnavailable)
      {
        reason = Resources.JobIsOffline;
        return new Tuple<bool, string>(false, reason);
      }

      return new Tuple<bool, string>(true, "");
    }

    /// <summary>
    /// Describes whether this job is in a state where it is possible to delete
    /// an attachment on the job.
    /// </summary>
    public bool CanDeleteAttachment()
    {
      bool result = false;
      var user = WorkflowModule.GetUser(Path);

      if (user == null)
        return result;

      // Unlike creation, deletion on a held job has no privilege override, and closed or offline
      // jobs are not checked.
      if (!string.Equals(AssignedTo, user.UserName, StringComparison.CurrentCultureIgnoreCase) &&
          !OwnedBy.Equals(user.UserName, StringComparison.CurrentCultureIgnoreCase))
        return result;

      if (ActiveHolds.Count > 0)
        return result;

      if (!user.HasPrivilege("ManageAttachments"))
        return result;

      return true;
    }

    private object workflowLock = new object();
    private Task<JobWorkflow> workflowTask;

    /// <summary>
    /// The lock makes concurrent first callers share one fetch task. The task is cached even if it
    /// faults, until InvalidateWorkflow clears it.
    /// </summary>
    internal Task<JobWorkflow> GetWorkflowAsync()
    {
      lock (workflowLock)
      {
        if (workflowTask == null)
        {
          var jobMgr = WorkflowModule.GetManager<JobsManager>(Path);
          workflowTask = jobMgr.GetWorkflowAsync(ID);
        }
      }
      return workflowTask;
    }

    /// <summary>
    /// Returns a list of the current steps in the workflow.  Generally there will
    /// be one step for tasks, or multiple steps for splits.  A job can be complete
    /// if it has no current steps.
    /// </summary>
    /// <returns>List of current steps.</returns>
    public IReadOnlyList<string> GetCurrentStepNames()
    {
      // Entries without a step ID are skipped, so an empty list means the job has no current step;
      // a null list also gives an empty result.
      return CurrentStepInfo?.Where(x => x.StepID != null).Select(x => x.StepName).ToList() ?? new List<string>();
    }

    /// <summary>
    /// Returns a list of the current steps in the workflow.  Generally there will
    /// be one step for tasks, or multiple steps for splits.  A job can be complete
    /// if it has no current steps.
    /// </summary>
    /// <returns>List of current steps.</returns>
    public IReadOnlyList<string> GetCurrentSteps()
    {
      return CurrentStepInfo?.Where(x => x.StepID != null).Select(x => x.StepID).ToArray() ?? new string[] { };
    }

    /// <summary>
    /// Predicate to indicate whether the step can be executed.
    /// </summary>
    /// <param name="stepID">(optional) If null, method uses the only current step for the job, otherwise specifies the current step to check.</param>
    public Tuple<bool, string> CanExecuteStep(string stepID = null)
    {
      return CanExecuteStepInternal(stepID);
    }

    internal Tuple<bool, string> CanExecuteStepInternal(string stepID = null, bool ignoreAssignment = false)
    {
      string reason = CanExecuteOrCompleteJob(ignoreAssignment);
      if (reason == null)
      {
        // With no stepID, or one that is not current, every current step is kept, so a split with
        // two active steps yields NotSingleStep. Unlike GetCurrentSteps, steps with a null StepID
        // are counted here.
        string[] steps = CurrentStepInfo?.Select(x => x.StepID).ToArray();
        if (stepID != null && steps.Contains(stepID))
        {
          steps = new string[] { stepID };
        }

        if (steps.Length != 1)
        {
          reason = Resources.NotSingleStep;
        }
      }
      return new Tuple<bool, string>(reason == null, reason);
    }

    internal async Task<Tuple<bool, string>> CanCompleteStepAsync(string stepID = null, bool ignoreAssignment = false)
    {
      string reason = CanExecuteOrCompleteJob(ignoreAssignment);
      if (reason == null)
      {
        // GetCurrentSteps drops null step IDs, so a job whose only entry has no step ID gives a
        // count of 0 and is reported as NotSingleStep.
        var stepIDs = GetCurrentSteps();
        if (stepID != null && stepIDs.Contains(stepID))
        {
          stepIDs = new string[] { stepID };
        }

        if (stepIDs.Count != 1)
        {
          //Should never happen because the job can't be not closed if it's not in only one step
          reason = Resources.NotSingleStep;
        }
        else if (!await GetStepCanBeCompletedAsync(stepIDs[0]))
        {
          reason = Resources.StepNotRun;
        }
      }
      return new Tuple<bool, string>(reason == null, reason);
    }
    /// <summary>
    /// Predicate to indicate whether the step can be completed.
    /// </summary>
    /// <param name="stepID">(optional) If null, method uses the only current step for the job, otherwise specifies the current step to check.</param>
    public Tuple<bool, string> CanCompleteStep(string stepID = null)
    {
      string reason = CanExecuteOrCompleteJob(false);
      if (reason == null)
      {
        var stepIDs = GetCurrentSteps();
        if (stepID != null && stepIDs.Contains(stepID))
        {
          stepIDs = new string[] { stepID };
        }

        if (stepIDs.Count != 1)
        {
          //Should never happen because the job can't be not closed if it's not in only one step
          reason = Resources.NotSingleStep;
        }
        else if (!GetStepCanBeCompleted(stepIDs[0]))
        {
          reason = Resources.StepNotRun;
        }
      }
      return new Tuple<bool, string>(reason == null, reason);
    }

    /// <summary>
    /// Gets a value indicating whether this step has any built completion requirements.
    /// </summary>
    /// <param name="stepID">(optional) If null, method uses the only current step for the job, otherwise specifies the current step to check.</param>
    /// <returns>True if this step has completion requirements, false otherwise.</returns>
    internal Task<bool> CanProceedToNextStepAsync(string stepID = null)
    {
      if (Stage == JobStage.Closed)
        return Task.FromResult(false);

      var stepIDs = GetCurrentSteps();
      if (stepID != null && stepIDs.Contains(stepID))
      {
        stepIDs = new string[] { stepID };
      }

      // Zero or several current steps mean no single step can be judged, so the answer is false
      // rather than an error.
      if (stepIDs.Count != 1)
        return Task.FromResult(false);

      return GetStepCanProceedToNextAsync(stepIDs[0]);
    }

    /// <summary>
    /// Gets a value indicating whether this step has any built completion requirements.
    /// </summary>
    /// <param name="stepID">(optional) If null, method uses the only current step for the job, otherwise specifies the current step to check.</param>
    /// <returns>True if this step has completion requirements, false otherwise.</returns>
    internal bool CanProceedToNextStep(string stepID = null)
    {
      if (Stage == JobStage.Closed)
        return false;

      string[] stepIDs = CurrentStepInfo?.Select(x => x.StepID).ToArray();
      if (stepID != null && stepIDs.Contains(stepID))
      {
        stepIDs = new string[] { stepID };
      }

      // Unlike the async version, this counts entries with a null StepID too, so the two versions
      // can disagree for such jobs.
      if (stepIDs == null || stepIDs.Length != 1)
        return false;

      return GetStepCanProceedToNext(stepIDs[0]);
    }

    internal Task<WorkflowExecutionResult> ExecuteStepAsync(string stepID = null)
    {
      return ExecuteStepAsync(WorkflowExecutionCallbackFactory.GetDefaultCallback(), stepID);
    }

    /// <summary>
    /// Executes the specified step for this job.
    /// </summary>
    /// <param name="stepID">(optional) If null, method uses the only current step for the job, otherwise specifies the current task step to execute.</param>
    public WorkflowExecutionResult ExecuteStep(string stepID = null)
    {
      return ExecuteStep(WorkflowExecutionCallbackFactory.GetDefaultCallback(), stepID);
    }

    /// <summary>
    /// stepCanProceed is read before execution starts, so listeners get the value for the step as
    /// it stood before running.
    /// </summary>
    internal async Task<WorkflowExecutionResult> ExecuteStepAsync(
        Func<StepDecision, StepDecisionResponse> stepDecisionCallback,
        string stepID = null)
    {
      // Running state is raised and the execution count incremented before the step runs; the
      // catch block reverses exactly those three actions so the count stays balanced when the call
      // throws.
      WorkflowExecutionResult result = null;
      try
      {
        stepID = GetCurrentStep(stepID);
        var stepCanProceed = await CanProceedToNextStepAsync(stepID);

        JobsManager.OnJobExecutionStatusChanged(this, ID, stepID, ExecutionStatus.Running, stepCanProceed);
        FrameworkApplication.State.Activate("esri_workflow_jobExecutingState");
        JobsManager.IncrementJobExecutionCount();

        // When the call returns normally, HandleResult decides whether the executing state is
        // cleared, because a split step may still be waiting for a response.
        result = await WEManager.ExecuteStepAsync(ID, stepID, stepDecisionCallback);
      }
      catch (Exception)
      {
        JobsManager.OnJobExecutionStatusChanged(this, ID, stepID, ExecutionStatus.Stopped, false);
        FrameworkApplication.State.Deactivate("esri_workflow_jobExecutingState");
        JobsManager.DecrementJobExecutionCount();
        throw;
      }
      HandleResult(stepID, result);
      return result;
    }

    internal WorkflowExecutionResult ExecuteStep(
        Func<StepDecision, StepDecisionResponse> stepDecisionCallback,
        string stepID = null)
    {
      WorkflowExecutionResult result = null;
      try
      {
        stepID = GetCurrentStep(stepID);
        var stepCanProceed = CanProceedToNextStep(stepID);

        JobsManager.OnJobExecutionStatusChanged(this, ID, stepID, ExecutionStatus.Running, stepCanProceed);
        FrameworkApplication.State.Activate("esri_workflow_jobExecutingState");
        JobsManager.IncrementJobExecutionCount();

        result = WEManager.ExecuteStep(ID, stepID, stepDecisionCallback);
      }
      catch (Exception)
      {
        JobsManager.OnJobExecutionStatusChanged(this, ID, stepID, ExecutionStatus.Stopped, false);
        FrameworkApplication.State.Deactivate("esri_workflow_jobExecutingState");
        JobsManager.DecrementJobExecutionCount();
        throw;
      }
      HandleResult(stepID, result);
      return result;
    }

    internal Task<WorkflowExecutionResult> CompleteStepAsync(string stepID = null)
    {
      return CompleteStepAsync(WorkflowExecutionCallbackFactory.GetDefaultCallback(), stepID);
    }

    /// <summary>
    /// Completes the specified step for this job.
    /// </summary>
    /// <param name="stepID">(optional) If null, method uses the only current step for the job, otherwise specifies the current task step to complete.</param>
    public WorkflowExecutionResult CompleteStep(string stepID = null)
    {
      return CompleteStep(WorkflowExecutionCallbackFactory.GetDefaultCallback(), stepID);
    }

    internal async Task<WorkflowExecutionResult> CompleteStepAsync(
        Func<StepDecision, StepDecisionResponse> stepDecisionCallback,
        string stepID = null)
    {
      stepID = GetCurrentStep(stepID);
      return await WEManager.CompleteStepAsync(ID, stepID, stepDecisionCallback);
    }

    internal WorkflowExecutionResult CompleteStep(
        Func<StepDecision, StepDecisionResponse> stepDecisionCallback,
        string stepID = null)
    {
      stepID = GetCurrentStep(stepID);
      return WEManager.CompleteStep(ID, stepID, stepDecisionCallback);
    }

    internal Task<WorkflowExecutionResult> FinishSplitExecutionStepAsync(string[] args)
    {
      return FinishSplitExecutionStepAsync((string)null, args, WorkflowExecutionCallbackFactory.GetDefaultCallback());
    }

    /// <summary>Completes a split job with one argument (the open map step's "/cancel" or "/noProjectItemsOpened").</summary>
    internal Task<WorkflowExecutionResult> FinishSplitExecutionStepAsync(string arg) => FinishSplitExecutionStepAsync(new[] { arg });

    /// <summary>
    /// Completes a split job that's in SplitState.BeginSplitAfter.
    /// </summary>
    /// <param name="args">Arguments for the step.</param>
    public WorkflowExecutionResult FinishSplitExecutionStep(IReadOnlyList<string> args)
    {
      return FinishSplitExecutionStep((string)null, args.ToArray(), WorkflowExecutionCallbackFactory.GetDefaultCallback());
    }

    internal Task<WorkflowExecutionResult> FinishSplitExecutionStepAsync(string stepID, IReadOnlyList<string> args)
    {
      return FinishSplitExecutionStepAsync(stepID, args.ToArray(), WorkflowExecutionCallbackFactory.GetDefaultCallback());
    }

    /// <summary>
    /// Completes a split job that's in SplitState.BeginSplitAfter.
    /// </summary>
    /// <param name="stepID">The ID of the current step.</param>
    /// <param name="args">Arguments for the step.</param>
    public WorkflowExecutionResult FinishSplitExecutionStep(
        string stepID,
        IReadOnlyList<string> args)
    {
      return FinishSplitExecutionStep(stepID, args.ToArray(), WorkflowExecutionCallbackFactory.GetDefaultCallback());
    }

    internal async Task<WorkflowExecutionResult> FinishSplitExecutionStepAsync(

        string stepID,
        string[] args,
        Func<StepDecision, StepDecisionResponse> stepDecisionCallback)
    {
      WorkflowExecutionResult result = null;
      try
      {
        stepID = GetCurrentStep(stepID);
        result = await WEManager.FinishSplitExecutionStepAsync(ID, stepID, args, stepDecisionCallback);
      }
      catch (Exception)
      {
        JobsManager.OnJobExecutionStatusChanged(this, ID, stepID, ExecutionStatus.Stopped, false);
        FrameworkApplication.State.Deactivate("esri_workflow_jobExecutingState");
        JobsManager.DecrementJobExecutionCount();
        throw;
      }
      HandleResult(stepID, result);
      return result;
    }

    internal WorkflowExecutionResult FinishSplitExecutionStep(
        string stepID,
        string[] args,
        Func<StepDecision, StepDecisionResponse> stepDecisionCallback)
    {
      WorkflowExecutionResult result = null;
      try
      {
        stepID = GetCurrentStep(stepID);
        result = WEManager.FinishSplitExecutionStep(ID, stepID, args, stepDecisionCallback);
      }
      catch (Exception)
      {
        JobsManager.OnJobExecutionStatusChanged(this, ID, stepID, ExecutionStatus.Stopped, false);
        FrameworkApplication.State.Deactivate("esri_workflow_jobExecutingState");
        JobsManager.DecrementJobExecutionCount();
        throw;
      }
      HandleResult(stepID, result);
      return result;
    }

    /// <summary>
    /// Settles the execution state after a run. Auto and AutoNoPause leave the job marked as
    /// executing and waiting for a split response, so the executing state and execution count stay
    /// raised until a later FinishSplitExecutionStep call or failure lowers them. Only None, or
    /// another mode with an exception, lowers them here.
    /// </summary>
    private void HandleResult(string stepID, WorkflowExecutionResult result)
    {
      if (result.SplitExecutionMode == ServiceContracts.jobSplitExecutionMode.Auto)
      {
        JobsManager.OnJobExecutionStatusChanged(this, ID, stepID, ExecutionStatus.WaitingForResponse, false);
      }
      else if (result.SplitExecutionMode == ServiceContracts.jobSplitExecutionMode.AutoNoPause)
      {
        JobsManager.OnJobExecutionStatusChanged(this, ID, stepID, ExecutionStatus.WaitingForResponse, true);
      }
      else if (result.SplitExecutionMode == ServiceContracts.jobSplitExecutionMode.NotSupported)
      {
        JobsManager.OnJobExecutionStatusChanged(this, ID, stepID, ExecutionStatus.Stopped, false);
        FrameworkApplication.State.Deactivate("esri_workflow_jobExecutingState");
        JobsManager.DecrementJobExecutionCount();
      }
      else if (result.Exception != null)
      {
        JobsManager.OnJobExecutionStatusChanged(this, ID, stepID, ExecutionStatus.Stopped, false);
        FrameworkApplication.State.Deactivate("esri_workflow_jobExecutingState");
        JobsManager.DecrementJobExecutionCount();
      }

      // This check runs after the status update, so listeners see Stopped before the stored
      // exception is rethrown to the caller.
      if (result.Exception != null)
      {
        throw result.Exception;
      }
    }

    internal Task SetCurrentStepAsync(string stepID)
    {
      return WEManager.SetCurrentStepAsync(ID, stepID);
    }

    /// <summary>
    /// Sets the specified step to be the current step without running the step.
    /// </summary>
    /// <param name="stepID">The step ID to set.</param>
    public void SetCurrentStep(string stepID)
    {
      WEManager.SetCurrentStep(ID, stepID);
    }

    public bool CanSetCurrentStep(string stepID)
    {
      var user = WorkflowModule.GetUser(Path);

      if (user == null)
        return false;

      string username = user.UserName;
      var allCurrentSteps = GetCurrentSteps();
      if (allCurrentSteps == null)
        return false;

      // Setting a step is allowed only for the direct assignee with CanSetStep, and only for a
      // step that is not already current.
      var allSteps = new List<string>(allCurrentSteps);
      var isCurrentStep = allSteps.Contains(stepID);
      var assignedToUser = string.Equals(AssignedTo, username, StringComparison.CurrentCultureIgnoreCase);
      var canSetStep = user.HasPrivilege("CanSetStep");

      return assignedToUser && !isCurrentStep && canSetStep;
    }

    public bool IsJobClosed()
    {
      return Stage == JobStage.Closed;
    }

    /// <summary>
    ///  Determines whether a user can update their job properties, delegated manager can update their job properties.
    /// </summary>
    public bool CanUpdateJobProperties(UserDetails currentUser)
    {
      if (IsJobClosed())
        return false;

      if (currentUser == null)
        return false;
      if (!currentUser.HasPrivilege("UpdateProperties"))
        return false;

      if ((ActiveHolds.Count > 0) && !currentUser.HasPrivilege("CanUpdatePropsForHeldJobs"))
        return false;

      // Only the assignee or the owner may edit an assigned job. An unassigned job is editable by
      // anyone who has passed the checks above.
      if (!string.IsNullOrWhiteSpace(AssignedTo))
      {
        return (currentUser.UserName.Equals(AssignedTo, StringComparison.CurrentCultureIgnoreCase) ||
                currentUser.UserName.Equals(OwnedBy, StringComparison.CurrentCultureIgnoreCase));
      }
      //It didn't meet the above, but if nobody is assigned, call it updatable...
      else
      {
        return true;
      }
    }

    /// <summary>
    ///  Determines whether a user can update their job notes.
    /// </summary>
    public bool CanUpdateJobNotes(UserDetails currentUser)
    {
      if (IsJobClosed())
        return false;
      if (IsUnavailable)
        return false;
      if (currentUser == null)
        return false;

      if ((ActiveHolds.Count > 0) && !currentUser.HasPrivilege("CanUpdatePropsForHeldJobs"))
        return false;

      if (!string.IsNullOrWhiteSpace(AssignedTo))
      {
        return (currentUser.UserName.Equals(AssignedTo, StringComparison.CurrentCultureIgnoreCase) ||
                currentUser.UserName.Equals(OwnedBy, StringComparison.CurrentCultureIgnoreCase));
      }
      //It didn't meet the above, but if nobody is assigned, call it updatable...
      else
      {
        return true;
      }
    }

    public bool CanChangeJobOwner(UserDetails currentUser)
    {
      if (IsJobClosed())
        return false;

      if (currentUser == null)
        return false;

      if ((ActiveHolds.Count > 0) && !currentUser.HasPrivilege("CanUpdatePropsForHeldJobs"))
        return false;

      return currentUser.HasPrivilege("CanChangeJobOwner");
    }

    public bool CanManageDataWorkspace(UserDetails currentUser)
    {
      // CanUpdateJobProperties runs first and returns false for a null user, so the privilege call
      // after it never sees null.
      return CanUpdateJobProperties(currentUser) && currentUser.HasPrivilege("ManageDataWorkspace");
    }

    public bool CanManageVersions(UserDetails currentUser)
    {
      return CanUpdateJobProperties(currentUser) && currentUser.HasPrivilege("ManageVersion");
    }

    /// <summary>
    /// Determines whether user can reassign a Job to someone else.
    /// </summary>
    public bool CanUserAssignJob(UserDetails currentUser)
    {
      if (currentUser == null)
        return false;

      if (Stage == JobStage.Closed)
        return false;

      if ((ActiveHolds.Count > 0) && !currentUser.HasPrivilege("CanUpdatePropsForHeldJobs"))
        return false;
      // AssignAnyJob bypasses the assignment checks below, but closed jobs and held jobs without
      // the override are still rejected.
      if (currentUser.HasPrivilege("AssignAnyJob"))
        return true;

      if (currentUser.HasPrivilege("GroupJobAssign") || currentUser.HasPrivilege("IndividualJobAssign"))
      {
        if (AssignedType == JobAssignmentType.AssignedToUser)
        {
          if (AssignedTo.Equals(currentUser.UserName, StringComparison.CurrentCultureIgnoreCase))
            return true;

          if (currentUser.HasPrivilege("GroupJobAssign"))
          {
            // A list set on this job takes precedence; otherwise the configured list is used. A
            // user with GroupJobAssign may reassign a job whose assignee is in that list.
            var userList = AssignableUsers ?? WorkflowModule.GetWorkflowConfiguration(Path).AssignableUsers;
            if (userList.ContainsKey(AssignedTo))
              return true;
          }
        }

        // Group-assigned jobs may be reassigned when the group is assignable; this check applies
        // to both group and individual assign privileges.
        if (AssignedType == JobAssignmentType.AssignedToGroup)
        {
          var groupList = AssignableGroups ?? WorkflowModule.GetWorkflowConfiguration(Path).AssignableGroups;
          if (groupList.ContainsKey(AssignedTo))
            return true;
        }
      }
      return false;
    }

    internal IReadOnlyDictionary<string, GroupInfo> AssignableGroups { get; set; }
    internal IReadOnlyDictionary<string, UserInfo> AssignableUsers { get; set; }

    internal bool CanTakeJobOffline(UserDetails currentUser)
    {
      if (IsJobClosed())
        return false;
      if (IsUnavailable)
        return false;
      if (currentUser == null)
        return false;

      return true;
    }
    internal bool CanBringJobOnline(UserDetails currentUser)
    {
      if (IsJobClosed())
        return false;
      if (!IsUnavailable)
        return false;
      if (currentUser == null)
        return false;

      // Only the user who took the job offline, or a holder of the override privilege, may bring
      // it back.
      return (UnavailableBy.Equals(currentUser.UserName, StringComparison.CurrentCultureIgnoreCase)
              || currentUser.HasPrivilege("OfflineJobOverride"));
    }

    internal Task<string> CreateLOIFeatureClassAsync(string fgdbPath)
    {
      return JobsManager.CreateTemporaryLOIInGDBAsync(ID, fgdbPath);
    }
    internal Task<string[]> CreateFeatureClassesAsync(string fgdbPath)
    {
      return JobsManager.CreateTemporaryLOIsInGDBAsync(ID, fgdbPath);
    }

    internal Task<SaveLOIResult> SaveLOIAsync(
        Progressor p,
        Map aoiMap,
        int aoiLayerID,
        int poiLayerID,
        double bufferDistance = 0d,
        esriUnits bufferUnits = esriUnits.esriMeters)
    {
      return JobsManager.SaveJobLOIAsync(p, ID, aoiMap, aoiLayerID, poiLayerID, bufferDistance, bufferUnits);
    }

    internal async Task<bool> CreateLOIBookmarkAsync(Map map, string aoiBookmarkName, double aoiFactor = 1.0)
    {
      var xml = await JobsManager.GetLOIBookmarkAsync(ID, aoiFactor);
      // An empty or null bookmark XML means the job has no area to bookmark, so nothing is added
      // and false is returned.
      if (!string.IsNullOrEmpty(xml))
      {
        // Map changes must run on the QueuedTask thread, so the bookmark is added there.
        await QueuedTask.Run(
            () =>
            {
              addBookmarkHelper(map, aoiBookmarkName, xml);
            });
        return true;
      }
      return false;
    }

    internal void addBookmarkHelper(Map map, string aoiBookmarkName, string xml)
    {
      var bookmark = XmlUtil.DeserializeXML<CIMBookmark>(xml, false);

      bookmark.Name = aoiBookmarkName;
      map.AddBookmark(bookmark);
    }

    internal Task DeleteTemporaryLOIAsync(int layerID)
    {
      return JobsManager.DeleteTemporaryLOIAsync(ID, layerID);
    }

    /// <summary>
    /// Clears every cached workflow answer so the next query fetches fresh data after the job's
    /// steps change.
    /// </summary>
    internal void InvalidateWorkflow()
    {
      workflowTask = null;
      stepCanBeCompleted = null;
      stepCanProceedToNext = null;
    }

    /// <summary>
    /// Resolves which step to act on: with exactly one current step it is returned whatever stepID
    /// was passed, so a stale or wrong ID is silently replaced. With several steps the caller must
    /// name one of them; no steps and an unmatched ID throw different errors so the message says
    /// which case occurred.
    /// </summary>
    private string GetCurrentStep(string stepID)
    {
      var steps = GetCurrentSteps();
      if (steps.Count == 1)
        return steps[0];
      if (steps.Contains(stepID))
        return stepID;
      if (steps.Count < 1)
        throw new WorkflowExecutionException(Resources.ErrorFindingCurrentStep);
      throw new WorkflowExecutionException(Resources.ErrorMultipleCurrentSteps);
    }

    /// <summary>
    /// Returns null when execution or completion is allowed, otherwise the reason text. The
    /// assignment check comes first, so an unassigned job reports that reason even if it is also
    /// closed or held. ignoreAssignment skips only that check.
    /// </summary>
    private string CanExecuteOrCompleteJob(bool ignoreAssignment = false)
    {
      if (!ignoreAssignment)
      {
        // Only direct user assignment counts. A job assigned to a group fails here even for
        // members of that group.
        if (AssignedType != JobAssignmentType.AssignedToUser ||
        !AssignedTo.Equals(WorkflowModule.GetWorkflowUsername(Path), StringComparison.CurrentCultureIgnoreCase))
          return Resources.JobNotAssignedToCurrent;
      }

      if (Stage == JobStage.Closed)
        return Resources.JobIsClosed;
      if (Stage == JobStage.DoneWorking)
        return Resources.JobIsDoneWorking;
      if (ActiveHolds.Count > 0)
        return Resources.JobHasHolds;

      return null;
    }

    private Tuple<string, bool> stepCanBeCompleted;
    private Tuple<string, bool> stepCanProceedToNext;

    private async Task<bool> GetStepCanBeCompletedAsync(string stepID)
    {
      // One-entry cache keyed by step ID: asking about a different step replaces the entry, and
      // InvalidateWorkflow clears it. Asking about the same step again returns the stored answer
      // without contacting the server.
      if (stepCanBeCompleted == null || (stepCanBeCompleted != null && stepCanBeCompleted.Item1 != stepID))
      {
        var canBeCompleted = await WEManager.GetStepCanBeCompletedAsync(ID, stepID);
        stepCanBeCompleted = new Tuple<string, bool>(stepID, canBeCompleted);
      }
      return stepCanBeCompleted.Item2;
    }

    private bool GetStepCanBeCompleted(string stepID)
    {
      if (stepCanBeCompleted == null || (stepCanBeCompleted != null && stepCanBeCompleted.Item1 != stepID))
      {
        var canBeCompleted = WEManager.GetStepCanBeCompleted(ID, stepID);
        stepCanBeCompleted = new Tuple<string, bool>(stepID, canBeCompleted);
      }
      return stepCanBeCompleted.Item2;
    }

    internal async Task<bool> GetStepCanProceedToNextAsync(string stepID)
    {
      // Same single-entry cache as stepCanBeCompleted, kept in its own field so the two answers
      // never overwrite each other.
      if (stepCanProceedToNext == null ||
          (stepCanProceedToNext != null && stepCanProceedToNext.Item1 != stepID))
      {
        var canPartiallyComplete = await WEManager.GetStepCanProceedToNextAsync(ID, stepID);
        stepCanProceedToNext = new Tuple<string, bool>(stepID, canPartiallyComplete);
      }
      return stepCanProceedToNext.Item2;
    }

    internal bool GetStepCanProceedToNext(string stepID)
    {
      if (stepCanProceedToNext == null ||
          (stepCanProceedToNext != null && stepCanProceedToNext.Item1 != stepID))
      {
        var canPartiallyComplete = WEManager.GetStepCanProceedToNext(ID, stepID);
        stepCanProceedToNext = new Tuple<string, bool>(stepID, canPartiallyComplete);
      }
      return stepCanProceedToNext.Item2;
    }

    internal Task<String> CloneJob()
    {
      return JobsManager.CloneJobAsync(ID);
    }
  }
}
