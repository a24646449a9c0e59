using ArcGIS.Desktop.Internal.Editing;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// A command of a context menu (the layer's menu in the contents): on each update it is enabled
  /// as IsEnabled says for the item the menu was opened on, and checked as Checked says.
  /// </summary>
  internal abstract class ContextCommandBase : EditingButton
  {
    protected sealed override void OnUpdate()
    {
      base.OnUpdate();
      Enabled = IsEnabled();
    }

    protected virtual bool IsEnabled()
    {
      return true;
    }
  }
}
