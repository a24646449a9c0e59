/*
 * Returns a status caption without a null check at the call site, giving null for a null status.
 */
namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    internal static class StatusHelpers
    {
        internal static string GetCaptionSafe(this JobStatus status)
        {
            if (status == null)
            {
                return null;
            }
            return status.Caption;
        }
    }
}
