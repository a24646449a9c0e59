namespace ArcGIS.Desktop.Framework.Contracts
{
  public abstract partial class Pane
  {
    private object _smallImage;

    /// <summary>The small image of the pane's tab; a pane changes it to show its state (the job pane: online or offline).</summary>
    public object SmallImage { get => _smallImage; set => SetProperty(ref _smallImage, value); }
  }
}
