/*
 * Supplies the pixel editor's region texts as static properties that resolve their keys in the
 * current UI culture through a ResourceManager created on the first read.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.LocalResources
{
    /// <summary>
    /// The strings of the pixel editor, looked up by name in the culture of the calling thread.
    /// </summary>
    internal static class PixelEditorResources
    {
        private static global::System.Resources.ResourceManager _resourceManager;

        /// <summary>
        /// The literal base name and this class's assembly together locate the resources, and the
        /// manager created here is reused by every later read.
        /// </summary>
        private static global::System.Resources.ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new global::System.Resources.ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.PixelEditorResources", typeof(PixelEditorResources).Assembly));

        private static string GetResourceString(string key) =>
            ResourceManager.GetString(key, global::System.Threading.Thread.CurrentThread.CurrentUICulture);

        public static string AddRegion => GetResourceString("AddRegion");

        public static string FillRegion => GetResourceString("FillRegion");

        public static string PasteRegion => GetResourceString("PasteRegion");

        public static string AddRegionAndAutoRemove => GetResourceString("AddRegionAndAutoRemove");

        public static string AddToSelectedRegion => GetResourceString("AddToSelectedRegion");

        public static string IntersectWithSelectedRegion => GetResourceString("IntersectWithSelectedRegion");

        public static string ModifySelectedRegion => GetResourceString("ModifySelectedRegion");

        public static string RemoveAllRegions => GetResourceString("RemoveAllRegions");

        public static string RemoveFromSelectedRegion => GetResourceString("RemoveFromSelectedRegion");

        /// <summary>
        /// Each of these region keys resolves independently. The properties are not in alphabetical
        /// order and need not be, since lookup is by name.
        /// </summary>
        public static string RemoveRegion => GetResourceString("RemoveRegion");
    }
}
