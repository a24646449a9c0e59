/*
 * Exposes one read-only string label that implementing types supply.
 */
namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor
{
    public interface ISidebarLabel
    {
        string SidebarLabel { get; }
    }
}
