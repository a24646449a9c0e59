using System.Windows.Input;

namespace ArcGIS.Desktop.Framework
{
  public partial class FrameworkApplication
  {
    /// <summary>Shows the cursor over the whole application (the task designer's recording cursor); null gives back the usual cursors.</summary>
    public static void SetCursor(Cursor cursor)
    {
      Mouse.OverrideCursor = cursor;
    }
  }
}
