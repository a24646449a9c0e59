namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class UniqueValueContainer
  {
    /// <summary>A row the user typed in, not one of the data's values (the surface unlisted values page keeps these apart).</summary>
    public bool IsUserAdded { get; set; }
  }
}
