/*
 * Notifier handed to IInfoBrowserProvider.SetNotifier, whose callbacks report loaded attachments
 * with their paths, refreshed media, page unload, printing and scroll reset.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  public interface IInfoBrowserNotifier
  {
    void OnAttachmentLoaded(int attachmentId, string attachmentPath, string nonImageIconPath);

    void OnMediaRefreshed(int mediaId, string popupMedia);

    void OnPageUnloaded();

    void OnPrint();

    void ResetScroll();
  }
}
