namespace ArcGIS.Desktop.Editing
{
  internal sealed partial class EditingModule
  {
    /// <summary>The clipboard the table grid copies cell text to.</summary>
    internal static EditingClipboard Clipboard { get; } = new EditingClipboard();

    /// <summary>True while no project is open (after one closed): the table grid then commits no pending row edit.</summary>
    internal static bool IsProjectClosed => CurrentProject == null;
  }
}
