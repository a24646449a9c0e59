using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  /// <summary>
  /// The message a page, pane or dialog shows in its notification bar: its kind, its text, whether
  /// the bar shows, and the help topic it may link to.
  /// </summary>
  internal class NotificationInfo : PropertyChangedBase
  {
    private bool _isVisible;
    private MessageType _type = MessageType.Information;
    private string _message = string.Empty;
    private bool _showHelp;
    private string _helpContextID = string.Empty;

    public NotificationInfo(bool isVisible)
    {
      _isVisible = isVisible;
    }

    public bool IsVisible
    {
      get => _isVisible;
      set => SetProperty(ref _isVisible, value);
    }

    public MessageType Type
    {
      get => _type;
      set => SetProperty(ref _type, value);
    }

    public string Message
    {
      get => _message;
      set => SetProperty(ref _message, value);
    }

    public bool ShowHelp
    {
      get => _showHelp;
      set => SetProperty(ref _showHelp, value);
    }

    public string HelpContextID
    {
      get => _helpContextID;
      set => SetProperty(ref _helpContextID, value);
    }
  }
}
