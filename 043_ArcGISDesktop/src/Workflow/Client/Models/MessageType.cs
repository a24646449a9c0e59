/*
 * Lists workflow message kinds; values count from zero in declaration order, so Created is 0,
 * Unknown 19 and JobLocationUpdated 20.
 */
namespace ArcGIS.Desktop.Workflow.Client.Models
{
  /// <summary>
  /// Message types.
  /// </summary>
  public enum MessageType
  {
    Created, Error, JobAttachmentUpdated, JobCommentUpdated, JobState, JobUpdated, StepCancelled, StepError, StepFinished, StepInfoRequired, StepPaused,
    StepProgress, StepReassigned, StepStarted, StepStopped, StepWarningStopped, StepStopping, StepHeld, StepHoldReleased, Unknown,
    JobLocationUpdated
  }
}
