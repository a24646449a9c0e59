namespace ArcGIS.Desktop.Internal.Cad
{
    /// <summary>
    ///   The part's general strings (the georeferencing ones are in GeoreferenceRes).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ArcGIS.Desktop.Cad.LocalResources.Resources", typeof(Resources).Assembly);

        public static string Failed => ResourceManager.GetString("Failed", System.Threading.Thread.CurrentThread.CurrentUICulture);
    }
}
