namespace ArcGIS.Desktop.Internal.DataSourcesRaster
{
    /// <summary>
    /// One entry of a SketchToolset: a tool of the given type, or a separator when no type is given.
    /// A tool that does not keep active ends after one finished sketch.
    /// </summary>
    public class SketchToolInfo
    {
        public SketchToolInfo(string id, SketchToolType toolType = SketchToolType.None, bool keepActive = true)
        {
            ID = id;
            ToolType = toolType;
            KeepActive = keepActive;
        }

        public string ID { get; }

        public SketchToolType ToolType { get; }

        public bool KeepActive { get; }

        public bool IsSeparator => ToolType == SketchToolType.None;
    }
}
