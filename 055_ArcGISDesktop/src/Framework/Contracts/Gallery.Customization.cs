namespace ArcGIS.Desktop.Framework.Contracts
{
  public abstract partial class Gallery<T>
  {
    /// <summary>Tells the gallery's listeners that its items were customized (added, removed) by the customization dialog.</summary>
    internal void NotifyItemsCustomized() => NotifyPropertyChanged(nameof(ItemCollection));
  }
}
