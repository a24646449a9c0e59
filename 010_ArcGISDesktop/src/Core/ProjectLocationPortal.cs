/*
 * Portal location subtype adding no members, so it carries only the inherited Path.
 */
namespace ArcGIS.Desktop.Core
{
    internal class ProjectLocationPortal : ProjectLocation
    {
    }
}
