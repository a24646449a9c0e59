using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Microsoft.Web.WebView2.Core;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  /// <summary>
  /// The identify window's browser: the framework's WebView2 browser showing the pop-up of the
  /// active feature of the window's view model (its data context). Page scripts
  /// reach the host through the listener ("infoBrowserListener"); the host answers them through
  /// web messages ({"method": ...}, as the commands handler's print does).
  /// </summary>
  public class InfoBrowserControl : UserControl, IInfoBrowserNotifier
  {
    internal WebViewBrowser _browserCtrl;
    private InfoBrowserJavaScriptListener _listener;
    private IInfoBrowserProvider _provider;
    private double? _zoomFactorOverride;

    public InfoBrowserControl()
    {
      _browserCtrl = new WebViewBrowser();
      Content = _browserCtrl;
      _listener = new InfoBrowserJavaScriptListener(this);
      CommandsHandler = new PopupCommandsHandler(null, _browserCtrl);
      _browserCtrl.CoreWebView2InitializationCompleted += OnBrowserInitialized;
      DataContextChanged += (s, e) =>
      {
        if (e.OldValue is InfoWindowViewModel oldVM)
          ((INotifyPropertyChanged)oldVM).PropertyChanged -= Provider_PropertyChanged;
        if (e.NewValue is InfoWindowViewModel newVM)
          ((INotifyPropertyChanged)newVM).PropertyChanged += Provider_PropertyChanged;
        InfoBrowserProvider = e.NewValue as IInfoBrowserProvider;
        ShowActiveItem();
      };
      Loaded += async (s, e) => { try { await _browserCtrl.InitializeAsync(); } catch (Exception) { } };
      Unloaded += (s, e) => OnPageUnloaded();
    }

    /// <summary>The browser itself (the focus handler hands WPF focus on from it).</summary>
    public UIElement BrowserControl => _browserCtrl;

    public WebViewBrowser WebViewBrowser => _browserCtrl;

    internal PopupCommandsHandler CommandsHandler { get; }

    /// <summary>Answers the page's requests (attachments, media, links); the window's view model where it provides them.</summary>
    public IInfoBrowserProvider InfoBrowserProvider
    {
      get => _provider;
      set
      {
        _provider = value;
        CommandsHandler.InfoBrowserProvider = value;
      }
    }

    private void Provider_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(InfoWindowViewModel.ActiveItem))
        ShowActiveItem();
    }

    /// <summary>Shows the pop-up of the window's active feature: its HTML, else its page address.</summary>
    private void ShowActiveItem()
    {
      if (_browserCtrl.CoreWebView2 == null)
        return;
      CommandsHandler.ClearItems();
      var content = (DataContext as InfoWindowViewModel)?.ActiveItem?.PopupContent;
      if (content?.HtmlContent != null)
        _browserCtrl.NavigateToString(content.HtmlContent);
      else if (content?.HtmlURI != null)
        _browserCtrl.Source = content.HtmlURI;
      else
        _browserCtrl.NavigateToString(string.Empty);
    }

    private void OnBrowserInitialized(object sender, CoreWebView2InitializationCompletedEventArgs e)
    {
      if (!e.IsSuccess)
        return;
      _browserCtrl.CoreWebView2.AddHostObjectToScript("infoBrowserListener", _listener);
      _browserCtrl.CoreWebView2.WebMessageReceived += OnWebMessageReceived;
      if (_zoomFactorOverride.HasValue)
        _browserCtrl.ZoomFactor = _zoomFactorOverride.Value;
      ShowActiveItem();
    }

    /// <summary>The page tells its scroll position as "scroll:x,y".</summary>
    private void OnWebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
    {
      string message;
      try { message = e.TryGetWebMessageAsString(); } catch (ArgumentException) { return; }
      if (message == null || !message.StartsWith("scroll:", StringComparison.Ordinal))
        return;
      var parts = message.Substring(7).Split(',');
      if (parts.Length == 2
        && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double x)
        && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double y))
        OnScrollChanged?.Invoke(this, x, y);
    }

    public delegate void ScrollChangedEventHandler(InfoBrowserControl browserControl, double horizontalOffset, double verticalOffset);

    /// <summary>The page was scrolled (a presenting window keeps its twin's pop-up in step).</summary>
    public event ScrollChangedEventHandler OnScrollChanged;

    public void ScrollTo(double horizontalOffset, double verticalOffset)
    {
      ExecuteScript(string.Format(CultureInfo.InvariantCulture, "window.scrollTo({0},{1});", horizontalOffset, verticalOffset));
    }

    /// <summary>The browser's zoom (1 is 100%), which the page's scripts read.</summary>
    public double CurrentZoomScale => _browserCtrl.ZoomFactor;

    /// <summary>A zoom set from outside (another window's size); kept over a restart of the browser.</summary>
    public double ZoomFactorOverride
    {
      get => _zoomFactorOverride ?? _browserCtrl.ZoomFactor;
      set
      {
        _zoomFactorOverride = value;
        _browserCtrl.ZoomFactor = value;
      }
    }

    private void ExecuteScript(string script)
    {
      try { _ = _browserCtrl.CoreWebView2?.ExecuteScriptAsync(script); } catch (InvalidOperationException) { }
    }

    private void PostMessage(string json)
    {
      try { _browserCtrl.CoreWebView2?.PostWebMessageAsJson(json); } catch (InvalidOperationException) { }
    }

    private static string Quote(string text) => System.Text.Json.JsonSerializer.Serialize(text ?? string.Empty);

    #region IInfoBrowserNotifier
    public void OnAttachmentLoaded(int attachmentId, string attachmentPath, string nonImageIconPath)
    {
      PostMessage($"{{\"method\": \"AttachmentLoaded\", \"id\": {attachmentId}, \"path\": {Quote(attachmentPath)}, \"icon\": {Quote(nonImageIconPath)}}}");
    }

    public void OnMediaRefreshed(int mediaId, string popupMedia)
    {
      PostMessage($"{{\"method\": \"MediaRefreshed\", \"id\": {mediaId}, \"media\": {Quote(popupMedia)}}}");
    }

    /// <summary>The page goes: its media items and the provider's hold on this control are dropped.</summary>
    public void OnPageUnloaded()
    {
      CommandsHandler.ClearItems();
      _provider?.SetNotifier(null);
    }

    public void OnPrint()
    {
      CommandsHandler.Print();
    }

    public void ResetScroll()
    {
      ScrollTo(0, 0);
    }
    #endregion
  }
}
