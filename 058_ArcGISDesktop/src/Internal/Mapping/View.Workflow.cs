namespace ArcGIS.Desktop.Internal.Mapping
{
  public abstract partial class View
  {
    /// <summary>
    /// Lets go of what the view still holds once it is uninitialized (UninitializeView) and not shown again; a view
    /// that holds nothing lets go of nothing. The map view lets go of its map events and pop-ups.
    /// </summary>
    public virtual void Dispose()
    {
    }
  }
}
