/*
 * Supplies the display names and descriptions of the predefined LAS point filters, one pair per
 * filter. Each property reads its string from the resources at the moment it is asked for, using a
 * resource manager that is made once and then reused.
 */
namespace ArcGIS.Desktop.Analyst3D.LocalResources
{
    /// <summary>The names and descriptions of the predefined LAS point filters (the filter gallery's items).</summary>
    internal class LASFilterPredefined
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Made on first use and kept in resourceMan; the base name given here must match the
        /// embedded resource's manifest name.
        /// </summary>
        private static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ArcGIS.Desktop.Analyst3D.LocalResources.LASFilterPredefined", typeof(LASFilterPredefined).Assembly);

        /// <summary>
        /// Reads the current UI culture on each call, so a culture change shows on the next read; a
        /// key that is not found gives null.
        /// </summary>
        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        internal static string AllPoints => GetResourceString("AllPoints");

        internal static string AllPointsDescription => GetResourceString("AllPointsDescription");

        internal static string Ground => GetResourceString("Ground");

        internal static string GroundDescription => GetResourceString("GroundDescription");

        internal static string NonGround => GetResourceString("NonGround");

        internal static string NonGroundDescription => GetResourceString("NonGroundDescription");

        internal static string FirstReturnPoints => GetResourceString("FirstReturnPoints");

        internal static string FirstReturnPointsDescription => GetResourceString("FirstReturnPointsDescription");

        internal static string CustomFilters => GetResourceString("CustomFilters");

        internal static string CustomFiltersDescription => GetResourceString("CustomFiltersDescription");
    }
}
