namespace ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon
{
  public abstract partial class ToggleButtonBase
  {
    /// <summary>
    /// The button's state as the toggle buttons read and set it: checked or not (the plug-in's
    /// indeterminate state reads as not checked).
    /// </summary>
    public new bool IsChecked { get => base.IsChecked == true; set => base.IsChecked = value; }
  }
}
