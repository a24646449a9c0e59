namespace ArcGIS.Desktop.Framework.Contracts
{
  public abstract partial class CustomControl
  {
    /// <summary>The view the ribbon shows for the control (its configuration's content class, or what OnCreateContent made).</summary>
    public object Content { get; internal set; }

    /// <summary>The control's keytip, as its configuration gives it.</summary>
    public string Keytip { get; internal set; }
  }
}
