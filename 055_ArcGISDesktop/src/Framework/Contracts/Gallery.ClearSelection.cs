namespace ArcGIS.Desktop.Framework.Contracts
{
  public abstract partial class Gallery<T>
  {
    /// <summary>Leaves no item selected (without a click).</summary>
    public void ClearSelection() => SelectedItem = default(T);
  }
}
