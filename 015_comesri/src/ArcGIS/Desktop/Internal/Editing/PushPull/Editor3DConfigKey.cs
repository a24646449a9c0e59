/*
 * Enumerates keys for 3D editor settings: extrusion, normals display, starting tool, template and
 * face, and mesh handling.
 */
namespace ArcGIS.Desktop.Internal.Editing.PushPull
{
    internal enum Editor3DConfigKey
    {
        ENABLE_EXTRUDE,
        SHOW_NORMALS,
        NORMALS_LENGTH,
        TOOL,
        INITIAL_TOOL,
        INITIAL_TEMPLATE,
        INITIAL_FACE,
        TRIANGUALTE_MESHES,
        MERGE_MESHES
    }
}
