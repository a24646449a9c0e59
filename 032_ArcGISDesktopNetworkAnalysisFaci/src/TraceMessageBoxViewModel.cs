/*
 * Backs a message box for trace messages. The title, message, style and button text are fixed at
 * construction, and the style chooses the icon resource key.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal class TraceMessageBoxViewModel : ViewModelBase
  {
    protected readonly string _title;
    protected readonly string _message;
    protected readonly EnumTraceMessageBoxStyle _messageBoxStyle;
    /// <summary>
    /// Holds "OK" when the caller omits the argument.
    /// </summary>
    protected readonly string _buttonContext;

    public TraceMessageBoxViewModel(string title, string message, EnumTraceMessageBoxStyle messageBoxStyle, string buttonContext = "OK")
    {
      _title = title;
      _message = message;
      _messageBoxStyle = messageBoxStyle;
      _buttonContext = buttonContext;

      // Information, Error and Warning each map to their own icon key; any other style value falls
      // back to the generic information icon.
      switch(messageBoxStyle)
      {      
        case EnumTraceMessageBoxStyle.Information:
          IconSource = "GenericCheckMark32";
          break;
        case EnumTraceMessageBoxStyle.Error:
          IconSource = "GenericError32";
          break;
        case EnumTraceMessageBoxStyle.Warning:
          IconSource = "GenericWarning32";
          break;
        default:
          IconSource = "GenericInformation32";
          break;
      }
    }

    public string Title
    {
      get { return _title; }
    }

    public string Message
    {
      get { return _message; }
    }

    public EnumTraceMessageBoxStyle MessageBoxStyle
    {
      get { return _messageBoxStyle; }
    }

    public string ButtonContext
    {
      get { return _buttonContext; }
    }

    private string _iconSource;

    /// <summary>
    /// Only the constructor assigns this here, but the setter raises change notification, so a
    /// bound view would show a replacement icon.
    /// </summary>
    public string IconSource
    {
      get { return _iconSource; }
      set { SetProperty(ref _iconSource, value, () => IconSource); }
    }
  }
}
