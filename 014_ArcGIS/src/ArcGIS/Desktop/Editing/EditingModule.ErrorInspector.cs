using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Editing.ErrorInspector;

namespace ArcGIS.Desktop.Editing
{
  internal sealed partial class EditingModule
  {
    /// <summary>The error inspector while one is open; null otherwise.</summary>
    internal static IErrorInspector OpenErrorInspector { get; set; }

    /// <summary>The open error inspector, or null; with activate its pane is brought to the front.</summary>
    internal static IErrorInspector FindErrorInspector(bool activate)
    {
      var inspector = OpenErrorInspector;
      if (activate)
        (inspector as DockPane)?.Activate();
      return inspector;
    }
  }
}
