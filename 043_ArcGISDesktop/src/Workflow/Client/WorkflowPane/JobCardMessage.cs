/*
 * Declares an empty class with no members.
 */
using ArcGIS.Desktop.Workflow.Client.Models;
using System.Security.AccessControl;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
    class JobCardMessage
    {
    }
}
