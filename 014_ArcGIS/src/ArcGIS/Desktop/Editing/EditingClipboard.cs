using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>The clipboard as the editing code uses it (the framework's clipboard, which also works where the system's is busy).</summary>
  internal sealed class EditingClipboard
  {
    public void SetText(string text) => VirtualClipboard.SetText(text);

    public string GetText() => VirtualClipboard.GetText();

    public bool ContainsText() => VirtualClipboard.ContainsText();
  }
}
