namespace ArcGIS.Desktop.Intelligence.Configuration.Properties
{
    public partial class Resources
    {
        /// <summary>The progress message while the intelligence task files are imported into the project.</summary>
        public static string MsgLoadingIntelTasks => ResourceManager.GetString("MsgLoadingIntelTasks", Culture);
    }
}
