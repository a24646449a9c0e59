namespace ArcGIS.Desktop.Charts
{
    /// <summary>
    /// A variable of a multidimensional raster as the profile pages list it: the name the raster gives
    /// it ("*" for the wildcard of a template), its description, and the name shown (the description for
    /// the wildcard, else the name).
    /// </summary>
    internal class VariableInfo
    {
        public VariableInfo(string displayName, string name, string description)
        {
            DisplayName = displayName;
            Name = name;
            Description = description;
        }

        public string DisplayName { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
