using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Framework.Metro
{
  /// <summary>
  /// The base of the application's windows and dialogs. A dialog shown through ShowDialogEx is
  /// owned by the application's active window, so it stays in front of it and centers on it.
  /// </summary>
  public class MetroWindow : Window
  {
    private static readonly Dictionary<string, Rect> _savedPositions = new Dictionary<string, Rect>();

    public MetroWindow()
    {
      ShowInTaskbar = false;
      // F1 (the help command's key) opens the window's help topic, when it names one.
      CommandBindings.Add(new System.Windows.Input.CommandBinding(System.Windows.Input.ApplicationCommands.Help,
        (s, e) => ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic(HelpContextID),
        (s, e) => e.CanExecute = !string.IsNullOrEmpty(HelpContextID)));
    }

    /// <summary>The window's help topic, which F1 opens; none unless the window names one.</summary>
    protected virtual string HelpContextID => null;

    /// <summary>The window's identifier: the key of its kind's saved position; a window may name a fixed one.</summary>
    protected internal virtual string InstanceID => GetType().FullName;

    /// <summary>
    /// When true the window opens where a window of its kind was last closed (for the rest of
    /// the session); a position set in code turns it off.
    /// </summary>
    public bool SaveWindowPosition { get; set; } = true;

    /// <summary>When false the title bar shows no icon: the window takes the dialog frame, which has none.</summary>
    public bool ShowIconOnTitleBar { get; set; } = true;

    private bool _showMinButton = true;

    /// <summary>When false the title bar has no minimize button (applied at once when the window has its handle).</summary>
    public bool ShowMinButton
    {
      get => _showMinButton;
      set { _showMinButton = value; UpdateMinButton(); }
    }

    private void UpdateMinButton()
    {
      const int GWL_STYLE = -16, WS_MINIMIZEBOX = 0x20000;
      IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
      if (hwnd == IntPtr.Zero)
        return;
      int style = Win32.UnsafeNativeMethods.GetWindowLong(hwnd, GWL_STYLE);
      Win32.UnsafeNativeMethods.SetWindowLong(hwnd, GWL_STYLE, _showMinButton ? style | WS_MINIMIZEBOX : style & ~WS_MINIMIZEBOX);
    }

    protected override void OnSourceInitialized(EventArgs e)
    {
      base.OnSourceInitialized(e);
      if (!_showMinButton)
        UpdateMinButton();
      if (!ShowIconOnTitleBar)
      {
        const int GWL_EXSTYLE = -20, WS_EX_DLGMODALFRAME = 0x0001;
        const uint SWP_NOSIZE = 0x0001, SWP_NOMOVE = 0x0002, SWP_NOZORDER = 0x0004, SWP_FRAMECHANGED = 0x0020;
        IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
        Win32.UnsafeNativeMethods.SetWindowLong(hwnd, GWL_EXSTYLE, Win32.UnsafeNativeMethods.GetWindowLong(hwnd, GWL_EXSTYLE) | WS_EX_DLGMODALFRAME);
        Win32.UnsafeNativeMethods.SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
      }
      if (SaveWindowPosition && _savedPositions.TryGetValue(InstanceID, out Rect bounds))
      {
        WindowStartupLocation = WindowStartupLocation.Manual;
        Left = bounds.Left;
        Top = bounds.Top;
        if (SizeToContent == SizeToContent.Manual)
        {
          Width = bounds.Width;
          Height = bounds.Height;
        }
      }
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);
      if (!e.Cancel && SaveWindowPosition)
        _savedPositions[InstanceID] = new Rect(Left, Top, ActualWidth, ActualHeight);
    }

    /// <summary>
    /// Shows the window as a dialog. When it has no owner the application's active window (else
    /// its main window) owns it. Returns the dialog's result.
    /// </summary>
    public static bool? ShowDialogEx(Window window)
    {
      if (window.Owner == null)
      {
        Application application = Application.Current;
        Window owner = application?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != window)
          ?? application?.MainWindow;
        if (owner != null && owner != window && owner.IsVisible)
        {
          window.Owner = owner;
          if (window.WindowStartupLocation == WindowStartupLocation.Manual)
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
      }
      return window.ShowDialog();
    }
  }
}
