namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// What a project's output is looked up by: its path (first) or its type.
    /// </summary>
    internal class OutputSearchParameters
    {
        public string OutputPath { get; set; }

        public ProjectProductTypeEnum? Type { get; set; }
    }
}
