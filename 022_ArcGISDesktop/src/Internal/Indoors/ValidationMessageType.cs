/*
 * Severity of a validation message, from success to informational.
 */
namespace ArcGIS.Desktop.Internal.Indoors
{
    public enum ValidationMessageType
    {
        Success,
        Error,
        Warning,
        Info,
    }
}
