namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
  internal abstract partial class TimelineRibbonButtonApplyChangeAsyncBase
  {
    /// <summary>The button's check state as the timeline buttons read and set it (the framework's is a bool?; unset reads as unchecked).</summary>
    protected new bool IsChecked
    {
      get => base.IsChecked == true;
      set => base.IsChecked = value;
    }
  }
}
