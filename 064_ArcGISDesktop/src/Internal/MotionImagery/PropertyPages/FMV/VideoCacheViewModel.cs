/*
 * Shared view model for the video cache property page. It exposes the cache folder, its size
 * label, a clear-on-close option and commands to clear or browse the folder. Changed settings are
 * recorded in _modified by key for a subclass to commit, and a confirmed clear is only flagged as
 * pending here.
 */
using System.Windows;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.MotionImagery.PropertyPages.FMV
{
  internal class VideoCacheViewModel : PropertyPageBase
  {
    private bool _isClearCachePending;
    private bool _isClearCacheOnCloseEnabled;
    private string _cacheFolderPath;

    public VideoCacheViewModel()
    {
      ClearCacheFolderCmd = new RelayCommand(
        ClearCacheFolder,
        CanClearCacheFolder);
      BrowseCacheFolderCmd = new RelayCommand(
        BrowseCacheFolder,
        CanBrowseCacheFolder);
    }

    public bool IsCacheFolderPathLocked { get; protected set; }

    public string CacheFolderSize { get; protected set; }

    public bool IsClearCachePending
    {
      get => _isClearCachePending;
      set
      {
        SetProperty(ref _isClearCachePending, value, () => IsClearCachePending);
      }
    }

    public bool IsClearCacheOnCloseEnabled
    {
      get => _isClearCacheOnCloseEnabled;
      set
      {
        if (SetProperty(
            ref _isClearCacheOnCloseEnabled,
            value,
            () => IsClearCacheOnCloseEnabled))
        {
          // Records the new value under its settings key; nothing is stored until a commit copies
          // _modified out.
          _modified[Constants.Key_IsClearCacheOnCloseEnabled] = _isClearCacheOnCloseEnabled;
        }
      }
    }

    public string CacheFolderPath
    {
      get => _cacheFolderPath;
      set
      {
        // Once the path is locked, writes are dropped without notice, so it can only be set before
        // the lock.
        if (IsCacheFolderPathLocked) return;

        SetProperty(
            ref _cacheFolderPath,
            value,
            () => CacheFolderPath);
      }
    }

    internal override void UninitializeInternal()
    {
      base.UninitializeInternal();

      // Disconnects both commands when the page is torn down.
      ClearCacheFolderCmd.Disconnect();
      BrowseCacheFolderCmd.Disconnect();
    }

    public RelayCommand BrowseCacheFolderCmd
    {
      get;
      private init;
    }

    private void BrowseCacheFolder()
    {

    }

    private bool CanBrowseCacheFolder() => !IsCacheFolderPathLocked;

    public RelayCommand ClearCacheFolderCmd
    {
      get;
      private init;
    }

    private void ClearCacheFolder()
    {
      var result = DialogManager.ShowMessageBox(
        LocalResources.VideoCacheOptions.ClearCache_Message,
        LocalResources.VideoCacheOptions.ClearCache_Title,
        MessageBoxButton.OKCancel,
        MessageBoxImage.Warning);

      // OK marks the clear as pending, and Cancel sets it back to false.
      IsClearCachePending = result == MessageBoxResult.OK;
    }

    /// <summary>
    /// The command is disabled once a clear is pending, so the confirmation is not shown again.
    /// </summary>
    private bool CanClearCacheFolder() => !IsClearCachePending;
  }
}
