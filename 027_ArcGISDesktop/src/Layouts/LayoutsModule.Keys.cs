using System.Windows.Input;

namespace ArcGIS.Desktop.Layouts
{
  public sealed partial class LayoutsModule
  {
    /// <summary>Whether the active element view has an edit sketch going (a shape being drawn or edited).</summary>
    internal static bool IsSketching => (ActiveElementView?.GetEditSketchId() ?? -1) >= 0;

    /// <summary>Cancels the active element view's edit sketch.</summary>
    internal static void CancelSketching() => ActiveElementView?.CancelEditSketch(true);

    /// <summary>
    /// The keys the layout tools leave to the module: Escape cancels the sketch being drawn, Delete deletes the
    /// selected elements. Whether the key was handled.
    /// </summary>
    internal static bool OnKeyDown(Key key, ModifierKeys modifiers)
    {
      if (modifiers != ModifierKeys.None)
        return false;
      switch (key)
      {
        case Key.Escape:
          if (!IsSketching)
            return false;
          CancelSketching();
          return true;
        case Key.Delete:
          if (!HasSelectedElements)
            return false;
          _ = DeleteSelectedElementsAsync();
          return true;
        default:
          return false;
      }
    }
  }
}
