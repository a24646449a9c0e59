using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Core
{
  public sealed partial class CoreModule
  {
    /// <summary>Set when a save failed (or a backup was used) after a project was to be marked clean.</summary>
    private static bool _cancelProjectCleanLater;

    /// <summary>
    /// Marks the project clean once the work queued on the UI thread by its save has run (that
    /// work would mark it dirty again), unless a later failure cancels it.
    /// </summary>
    internal void SetProjectCleanLater(Project project)
    {
      _cancelProjectCleanLater = false;
      var dispatcher = Application.Current?.Dispatcher;
      if (dispatcher == null)
      {
        project?.SetDirty(false);
        return;
      }
      dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
      {
        if (!_cancelProjectCleanLater)
          project?.SetDirty(false);
        _cancelProjectCleanLater = false;
      }));
    }

    /// <summary>True cancels a pending <see cref="SetProjectCleanLater"/>; the project stays dirty.</summary>
    internal static void AdjustSetProjectCleanLater(bool cancel) => _cancelProjectCleanLater = cancel;

    /// <summary>True when another process holds the file open so that it cannot be opened with the sharing asked (alone by default).</summary>
    internal bool FileIsInUse(string path, FileShare share = FileShare.None)
    {
      if (string.IsNullOrEmpty(path) || !File.Exists(path))
        return false;
      try
      {
        using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, share))
          return false;
      }
      catch (IOException)
      {
        return true;
      }
      catch (UnauthorizedAccessException)
      {
        return false;
      }
    }

    /// <summary>The title bar's project popup shows the project as it is now (name, location, portal link).</summary>
    internal Task RefreshTitleBarProjectPopup() => ProjectTitleBarPopupViewModel.Current.InitializeAsync();
  }
}
