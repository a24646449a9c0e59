using System;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The model of a progress window: its title and lines, whether it can be canceled, and
  /// whether the user canceled. It lives on the thread that made it (its dispatcher).
  /// </summary>
  public class ProgressorWindowVM : PropertyChangedBase, IDisposable
  {
    private string _title;
    private string _line1;
    private string _message;
    private bool _windowDisplayed;
    private bool _hasUserCancelled;

    public ProgressorWindowVM()
    {
      Dispatcher = Dispatcher.CurrentDispatcher;
    }

    /// <summary>The dispatcher of the thread the window lives on.</summary>
    public Dispatcher Dispatcher { get; }

    public string Title { get => _title; set => SetProperty(ref _title, value); }

    public string Line1 { get => _line1; set => SetProperty(ref _line1, value); }

    public string Message { get => _message; set => SetProperty(ref _message, value); }

    public bool ShowCancelButton { get; set; }

    public string CancelTooltip { get; set; }

    /// <summary>The window the progress window belongs to.</summary>
    public Window Owner { get; set; }

    /// <summary>Whether the window is shown.</summary>
    public bool WindowDisplayed { get => _windowDisplayed; private set => SetProperty(ref _windowDisplayed, value); }

    /// <summary>Whether the user canceled.</summary>
    public bool HasUserCancelled { get => _hasUserCancelled; private set => SetProperty(ref _hasUserCancelled, value); }

    /// <summary>Shows the window.</summary>
    public void ShowDialog() => WindowDisplayed = true;

    /// <summary>Closes the window.</summary>
    public void CloseDialog() => WindowDisplayed = false;

    /// <summary>The user cancels (the cancel button).</summary>
    public void Cancel()
    {
      if (ShowCancelButton)
        HasUserCancelled = true;
    }

    public void Dispose() => CloseDialog();
  }
}
