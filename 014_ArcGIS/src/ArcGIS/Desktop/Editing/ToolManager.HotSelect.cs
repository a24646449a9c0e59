namespace ArcGIS.Desktop.Editing
{
  internal sealed partial class ToolManager
  {
    /// <summary>The split line tool, which registers itself when made; its dialog reaches it here.</summary>
    internal SplitLineTool SplitLineTool { get; set; }

    /// <summary>The split (cut) feature tool, which registers itself when made.</summary>
    internal SplitFeatureTool SplitFeatureTool { get; set; }
  }
}
