/*
 * Holds the job and step ids that every step's arguments carry.
 */
using ArcGIS.Desktop.Workflow.Client.Models;

namespace ArcGIS.Desktop.Workflow.Client.Steps
{
    class StepArgs
    {
        public string JobId { get; set; }
        public string StepId { get; set; }
    }

}
