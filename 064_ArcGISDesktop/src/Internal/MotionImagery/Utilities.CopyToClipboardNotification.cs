using System.Windows;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
  public partial class Utilities
  {
    /// <summary>
    /// A notification of a finished export: clicking it puts the path of what was written on the
    /// clipboard; its title tells what the click copies.
    /// </summary>
    public class CopyToClipboardNotification : Notification
    {
      public CopyToClipboardNotification(string copyTarget, string title)
      {
        CopyTarget = copyTarget;
        Title = title;
      }

      public string CopyTarget { get; }

      protected override void OnClick()
      {
        if (!string.IsNullOrEmpty(CopyTarget))
          Clipboard.SetText(CopyTarget);
      }
    }
  }
}
