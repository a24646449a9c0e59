namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class MapTool
  {
    private string _sketchTip;

    /// <summary>The text shown beside the cursor while the tool is active (empty: none).</summary>
    protected string SketchTip { get => _sketchTip; set => SetProperty(ref _sketchTip, value); }
  }
}
