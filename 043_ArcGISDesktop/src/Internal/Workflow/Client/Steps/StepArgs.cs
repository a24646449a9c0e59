/*
 * Holds the job and step ids identifying each step run.
 */
namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
    internal class StepArgs
    {
        public string JobId { get; set; }
        public string StepId { get; set; }
    }
}
