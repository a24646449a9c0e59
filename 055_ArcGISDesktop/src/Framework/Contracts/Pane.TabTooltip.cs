namespace ArcGIS.Desktop.Framework.Contracts
{
  public abstract partial class Pane
  {
    private string _tabTooltip;

    /// <summary>The tooltip of the pane's tab (the panes set it to the full name of what they show).</summary>
    public string TabTooltip
    {
      get => _tabTooltip;
      set => SetProperty(ref _tabTooltip, value);
    }
  }
}
