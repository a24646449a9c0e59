/*
 * Exposes a single read-only field name as a string.
 */
namespace ArcGIS.Desktop.Internal.Core
{
    public interface IDEFieldName
    {
        string FieldName { get; }
    }
}
