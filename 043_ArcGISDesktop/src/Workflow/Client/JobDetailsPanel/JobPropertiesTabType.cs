/*
 * Lists the tabs of a job's properties view.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Workflow.Client.Events;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Utilities;

namespace ArcGIS.Desktop.Workflow.Client.JobDetailsPanel
{
    internal enum JobPropertiesTabType
    {
        /// <summary>
        /// Properties is 0, so an unset field of this type means Properties.
        /// </summary>
        Properties,
        Comments,
        Diagrams,
        Attachments,
        Notes,
        Holds
    }
}
