namespace ArcGIS.Desktop.Framework.Contracts
{
  public partial class ComboBoxItem
  {
    /// <summary>What a list shows for the item (the task designer's lists show it in place of Text).</summary>
    public object Content { get; set; }

    /// <summary>The value the item stands for.</summary>
    public object Tag { get; set; }
  }
}
