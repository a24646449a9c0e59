using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Workflow.Client.Steps
{
    /// <summary>
    /// Command handler arguments for OpenProProjectItemsStepCommand.
    /// </summary>
    public class OpenProProjectItemsStepCommandArgs
    {
        /// <summary>
        /// Job id executing this step.
        /// </summary>
        public string JobId { get; }

        /// <summary>
        /// The internal constructor means only code in this assembly can create the arguments;
        /// JobId is stored as given and may be null.
        /// </summary>
        internal OpenProProjectItemsStepCommandArgs(string jobId)
        {
            JobId = jobId;
        }
    }
}
