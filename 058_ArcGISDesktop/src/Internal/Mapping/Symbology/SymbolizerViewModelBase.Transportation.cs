namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public abstract partial class SymbolizerViewModelBase
  {
    private string _name = string.Empty;

    /// <summary>The page's name, which a symbology pane shows over the active page.</summary>
    public string Name
    {
      get => _name;
      set => SetProperty(ref _name, value ?? string.Empty);
    }
  }
}
