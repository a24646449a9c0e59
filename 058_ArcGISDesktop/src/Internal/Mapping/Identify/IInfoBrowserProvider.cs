namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  /// <summary>
  /// Supplies data to the info browser. SetNotifier registers the callback target used for the
  /// notifier calls.
  /// </summary>
  public interface IInfoBrowserProvider
  {
    void SetNotifier(IInfoBrowserNotifier notifier);

    void LoadAttachment(int attachmentId, string name);

    void OpenAttachment(int attachmentId, string name);

    void ActiveMediaChanged(int mediaId);

    /// <summary>
    /// refreshSeconds is the media refresh interval in seconds.
    /// </summary>
    void SetupMediaRefresh(int mediaId, double refreshSeconds, bool hasFields);

    /// <summary>A link of the pop-up page was followed.</summary>
    void OpenLink(string link);

    /// <summary>The folder the pop-up page loads its resources from.</summary>
    string GetResourceFolder();

    /// <summary>
    /// ActiveItem and InfoWindowViewModel give the browser its current item and the window it
    /// belongs to.
    /// </summary>
    InfoWindowItemViewModel ActiveItem { get; }

    InfoWindowViewModel InfoWindowViewModel { get; }
  }
}
