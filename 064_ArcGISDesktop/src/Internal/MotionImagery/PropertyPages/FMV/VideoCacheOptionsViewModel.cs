/*
 * Options-page view model for the video cache. It reads the cache folder from the motion imagery
 * service, measures the folder's size on a background task and shows the size as a formatted
 * label. Committing saves changed settings and, if a clear was confirmed, deletes the cache while
 * a progress dialog is shown.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.MotionImagery.Properties;

namespace ArcGIS.Desktop.Internal.MotionImagery.PropertyPages.FMV
{
  internal class VideoCacheOptionsViewModel : VideoCacheViewModel
  {
    /// <summary>
    /// Equals 1/1048576, so a byte count multiplied by this gives megabytes; for example, 1048576
    /// bytes becomes 1.0.
    /// </summary>
    private const double B2MB = 9.536743E-07;

    internal override Task InitializeAsyncInternal()
    {
      var defaults = Settings.Default;
      if (defaults != null)
        IsClearCacheOnCloseEnabled = defaults.IsClearCacheOnCloseEnabled;

      return BackgroundTask.Run(() =>
      {
        var service = ServiceManager.Find<IMotionImageryService>();
        try
        {
          // Any failure to get the path falls back to an empty string, which Directory.Exists
          // rejects, so the size label shows "N/A".
          CacheFolderPath = service.GetVideoCacheFolderPath();
        }
        catch
        {
          CacheFolderPath = string.Empty;
        }
        // The lock is set only after the path is assigned, because the CacheFolderPath setter
        // ignores writes once locked.
        IsCacheFolderPathLocked = true;

        if (!Directory.Exists(CacheFolderPath))
        {
          CacheFolderSize =
            string.Format(
              LocalResources.VideoCacheOptions.Label_CacheFolderSize,
              "N/A");
          return;
        }

        var size = 0.0;
        try
        {
          CalculateSize(new DirectoryInfo(CacheFolderPath), ref size);
        }
        catch { }

        CacheFolderSize =
          string.Format(
            LocalResources.VideoCacheOptions.Label_CacheFolderSize,
            FormatSize(size));
      });
    }

    /// <summary>
    /// Takes megabytes: 512 gives "512.00 MB", 2048 gives "2.00 GB" and 1048576 gives "1.00 TB".
    /// </summary>
    private static string FormatSize(double size)
    {
      if (size < 1024.0)
        return string.Format("{0:f2} MB", size);

      if (size < 1048576.0)
        return string.Format("{0:f2} GB", size / 1024.0);

      return string.Format("{0:f2} TB", size / 1048576.0);
    }

    private static void CalculateSize(DirectoryInfo info, ref double size)
    {
      if (info == null || !info.Exists)
        return;

      foreach (var f in info.GetFiles())
        size += f.Length * B2MB;

      // Each subdirectory is measured in its own try, so one unreadable folder is skipped while
      // its siblings still count.
      foreach (var d in info.GetDirectories())
      {
        try
        {
          CalculateSize(d, ref size);
        }
        catch { }
      }
    }

    internal override async Task CommitAsyncInternal()
    {
      if (_modified.Count > 0)
      {
        foreach (var pair in _modified)
          Settings.Default[pair.Key] = pair.Value;

        _modified.Clear();
      }

      if (!IsClearCachePending)
        return;

      //Clear Video Cache
      using var dialog = new ProgressDialog(LocalResources.VideoCacheOptions.Progressor_DeletingVideoCache, false);

      dialog.Show();

      //Clear Video Cache
      await ArcGIS.Desktop.MotionImagery.MotionImageryModule.ClearVideoCacheAsync(CacheFolderPath, true);

    }
  }
}
