namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// The locate settings of a compared model as its model file gives them, kept as text for display
    /// (the region count is read back as a number).
    /// </summary>
    public class CompareLocateInfo
    {
        public string TotalArea { get; set; }
        public string AreaUnits { get; set; }
        public string RegionCount { get; set; }
        public string RegionShape { get; set; }
        public string RegionOrient { get; set; }
        public string ShapePct { get; set; }
        public string EvalMethod { get; set; }
        public string RegionMin { get; set; }
        public string RegionMax { get; set; }
        public string MinDist { get; set; }
        public string MaxDist { get; set; }
        public string DistUnits { get; set; }
        public string ExistRegions { get; set; }
        public string NbrGrowth { get; set; }
        public string AllowIslands { get; set; }
        public string SeedCount { get; set; }
        public string GrowthRes { get; set; }
        public string RegionSel { get; set; }
    }
}
