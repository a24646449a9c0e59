using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Maritime
{
  internal partial class EditLightSectorTool
  {
    /// <summary>The tool's cursor as a cursor (the feedback of the tool hands it to the view).</summary>
    internal new Cursor Cursor
    {
      get => base.Cursor as Cursor;
      set => base.Cursor = value;
    }
  }
}
