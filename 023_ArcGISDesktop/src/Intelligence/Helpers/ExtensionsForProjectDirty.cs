using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
    internal static class ExtensionsForProjectDirty
    {
        /// <summary>The project's dirty flag set under the name the link set dialog gives it (the project's parameter is dirty).</summary>
        internal static void SetDirty(this Project project, bool isDirty) => project.SetDirty(isDirty);
    }
}
