namespace ArcGIS.Desktop.Internal.Editing
{
  public partial class SketchTool
  {
    /// <summary>Whether the tool's sketch raises the public sketch events; the annotation and dimension construction tools are left out by the sketch event handler.</summary>
    internal bool FireSketchEvents { get; set; } = true;

    /// <summary>The tool's id in the configuration, which the tool infos are matched by.</summary>
    internal string InternalID => ID;
  }
}
