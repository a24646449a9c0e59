/*
 * Turns an attachment storage type into its display text from the resource strings, as an
 * extension method on JobAttachmentType.
 */
using ArcGIS.Desktop.Internal.Workflow.Properties;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    internal static class JobAttachmentTypeConverter
    {
        public static string ToFullString(this JobAttachmentType type)
        {
            switch (type)
            {
                case JobAttachmentType.Link:
                    return Resources.AttachmentLinkOption;
                case JobAttachmentType.InDB:
                    return Resources.AttachmentEmbeddedOption;
                case JobAttachmentType.Url:
                    return Resources.AttachmentUrlOption;
                default:
                    // Any value outside the three handled cases maps to an empty string rather
                    // than throwing.
                    return "";
            }
        }
    }
}
