namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal partial class TextPanelVM
  {
    /// <summary>The panel shows one element (not a selection of several).</summary>
    private bool IsSingle => _elements?.Length == 1;
  }
}
