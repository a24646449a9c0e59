namespace ArcGIS.Desktop.Framework.Contracts
{
  public abstract partial class DockPane
  {
    private string _tabText;

    /// <summary>The text on the dock pane's tab when it is docked with others (the caption names the pane itself).</summary>
    public string TabText { get => _tabText; set => SetProperty(ref _tabText, value); }
  }
}
