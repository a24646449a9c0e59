namespace ArcGIS.Desktop.Framework.Contracts
{
  public abstract partial class DockPane
  {
    /// <summary>A key command (a keyCommand of the pane's configuration) given to the pane while it has the focus; nothing by default.</summary>
    protected internal virtual void OnKeyCommand(string commandID) { }
  }
}
