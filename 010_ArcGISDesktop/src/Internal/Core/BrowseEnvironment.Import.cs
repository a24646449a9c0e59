namespace ArcGIS.Desktop.Internal.Core
{
  public partial class BrowseEnvironment
  {
    /// <summary>Options the browse dialog shows beside its items (an import's options; null: none).</summary>
    public ICustomBrowseDialog CustomBrowseDialog { get; set; }
  }
}
