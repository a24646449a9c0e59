using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// The application's main window: the controls of its title bar, the start page until the
  /// user leaves it, then the application's panes. It keeps its place for the next session
  /// (Settings.MainWindowPlacement, which the splash screen reads to open on the same monitor).
  /// </summary>
  public partial class FrameworkWindow : Window
  {
    private readonly DockPanel _root = new DockPanel();
    private readonly ContentControl _titleBar = new ContentControl();
    private readonly ContentControl _content = new ContentControl();
    private UIElement _startPage;

    public FrameworkWindow()
    {
      Current = this;
      DockPanel.SetDock(_titleBar, Dock.Top);
      _root.Children.Add(_titleBar);
      _root.Children.Add(_content);
      Content = _root;
      Width = 1280;
      Height = 800;
      WindowStartupLocation = WindowStartupLocation.CenterScreen;
    }

    /// <summary>The application's main window (the last one made).</summary>
    public static FrameworkWindow Current { get; private set; }

    /// <summary>The controls the application puts in the title bar (e.g. the sign-in status).</summary>
    public UIElement TitleBarControls
    {
      get => _titleBar.Content as UIElement;
      set => _titleBar.Content = value;
    }

    /// <summary>The popup that opens from the window's title.</summary>
    public FrameworkElement TitleBarPopup { get; set; }

    /// <summary>The start page while it shows; setting null leaves it.</summary>
    public UIElement StartPage
    {
      get => _startPage;
      set
      {
        _startPage = value;
        _content.Content = value;
      }
    }

    /// <summary>True while the backstage (the application menu's full view) is open.</summary>
    public bool IsBackStageOpen { get; private set; }

    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);
      if (!e.Cancel)
        SavePlacement();
    }

    /// <summary>
    /// Writes the window's place as "WP|flags|showCmd|minX|minY|maxX|maxY|left|top|right|bottom",
    /// in device pixels.
    /// </summary>
    private void SavePlacement()
    {
      Rect bounds = WindowState == WindowState.Normal ? new Rect(Left, Top, ActualWidth, ActualHeight) : RestoreBounds;
      if (bounds.IsEmpty)
        return;
      DpiScale dpi = VisualTreeHelper.GetDpi(this);
      int Px(double value, double scale) => (int)Math.Round(value * scale);
      int showCmd = WindowState == WindowState.Maximized ? 3 : WindowState == WindowState.Minimized ? 2 : 1;
      Properties.Settings.Default.MainWindowPlacement = string.Join("|", "WP", "0", showCmd.ToString(CultureInfo.InvariantCulture), "-1", "-1", "-1", "-1",
        Px(bounds.Left, dpi.DpiScaleX).ToString(CultureInfo.InvariantCulture), Px(bounds.Top, dpi.DpiScaleY).ToString(CultureInfo.InvariantCulture),
        Px(bounds.Right, dpi.DpiScaleX).ToString(CultureInfo.InvariantCulture), Px(bounds.Bottom, dpi.DpiScaleY).ToString(CultureInfo.InvariantCulture));
      Properties.Settings.Default.Save();
    }
  }
}
