namespace ArcGIS.Desktop.Drone2Map.UI.Resources
{
    /// <summary>
    /// What a start page tile links to: a page of the help.
    /// </summary>
    internal class StartPageResource
    {
        public StartPageResource(string name, string url)
        {
            Name = name;
            Url = url;
        }

        public string Name { get; }

        public string Url { get; }
    }
}
