using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  /// <summary>A banner's message type: its look.</summary>
  internal enum MessageType { Info, Warning, Error }

  /// <summary>How grave a banner's message is.</summary>
  internal enum Severity { Info, Warning, Error }

  /// <summary>A banner of the tool dialog (found by its id), of a message type that gives its look.</summary>
  internal abstract class bannerBase : PropertyChangedBase
  {
    /// <summary>Whether the user can close the banner.</summary>
    protected bool _isCloseVisible = true;
    MessageType _messageType;
    Severity _severity;

    protected bannerBase(string id, MessageType messageType)
    {
      ID = id;
      _messageType = messageType;
    }

    public string ID { get; }

    public bool IsCloseVisible => _isCloseVisible;

    public MessageType MessageType
    {
      get => _messageType;
      set => SetProperty(ref _messageType, value);
    }

    public Severity Severity
    {
      get => _severity;
      set => SetProperty(ref _severity, value);
    }
  }

  /// <summary>
  /// The banner that points from a tool to the tool that takes its place: its text holds "{0}"
  /// where the link opens that tool; a deprecated tool's banner links to the deprecation notice.
  /// </summary>
  internal sealed class elevateToolBanner : bannerBase
  {
    public const string id = "elevateToolBanner";

    public elevateToolBanner(string text, string elevateTool, ICommand onClick, ICommand onDeprecatedClick)
      : base(id, MessageType.Info)
    {
      Text = text;
      ElevateTool = elevateTool;
      OnClick = onClick;
      OnDeprecatedClick = onDeprecatedClick;
    }

    public string Text { get; }
    /// <summary>The tool the link opens (the parameter of <see cref="OnClick"/>).</summary>
    public string ElevateTool { get; }
    public ICommand OnClick { get; }
    public ICommand OnDeprecatedClick { get; }
  }
}
