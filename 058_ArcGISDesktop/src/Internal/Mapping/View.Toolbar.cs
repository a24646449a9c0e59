namespace ArcGIS.Desktop.Internal.Mapping
{
  public abstract partial class View
  {
    private string _toolbarID;

    /// <summary>The id of the toolbar the active tool shows on the view; null for none.</summary>
    public string ToolbarID
    {
      get => _toolbarID;
      set
      {
        _toolbarID = value;
        NotifyPropertyChanged();
      }
    }
  }
}
