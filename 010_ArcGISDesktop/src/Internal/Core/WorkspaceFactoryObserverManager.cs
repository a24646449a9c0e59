using System.Windows;
using ArcGIS.Desktop.Internal.DesktopService;
using DialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;
using Resources = ArcGIS.Desktop.Internal.Core.Properties.Resources;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Registers the core module's workspace factory observers with the item info service at start:
  /// the Parquet observer, which the engine asks, once a Parquet file's row count is known, whether
  /// to go on opening it.
  /// </summary>
  internal static class WorkspaceFactoryObserverManager
  {
    internal static void RegisterWorkspaceFactoryObservers() =>
      ItemInfoHelper.ItemInfoService?.RegisterWorkspaceFactoryObserver(new ParquetWorkspaceFactoryObserver());

    /// <summary>The user is warned of the row count and chooses whether the workspace opens.</summary>
    private sealed class ParquetWorkspaceFactoryObserver : IWorkspaceFactoryObserver, IParquetWorkspaceFactoryObserver
    {
      public string GetWorkspaceFactoryID() => "Parquet";

      public bool ContinueOpeningWorkspace(long rowCount)
      {
        var answer = MessageBoxResult.Yes;
        Application.Current?.Dispatcher.Invoke(() =>
          answer = DialogManager.ShowMessageBox(string.Format(Resources.ParquetRowCountWarning, rowCount), Resources.ParquetDatasource,
            MessageBoxButton.YesNo, MessageBoxImage.Warning));
        return answer == MessageBoxResult.Yes;
      }
    }
  }
}
