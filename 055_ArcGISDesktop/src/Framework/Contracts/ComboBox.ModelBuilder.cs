namespace ArcGIS.Desktop.Framework.Contracts
{
  public abstract partial class ComboBox
  {
    /// <summary>Puts an item at a place in the list (the model builder's combo boxes place each at its value).</summary>
    public void Insert(int index, object item) => ItemCollection.Insert(index, item);
  }
}
