/*
 * Copies the text in CopyTarget to the system clipboard when the notification is clicked.
 */
using ArcGIS.Desktop.Framework;
using System.Windows;

namespace ArcGIS.Desktop.FullMotionVideo.Local
{
  public class CopyToClipboardNotification : Notification
  {
    public string CopyTarget { get; set; } = string.Empty;

    protected override void OnClick()
    {
      Clipboard.SetText(CopyTarget);
    }
  }
}
