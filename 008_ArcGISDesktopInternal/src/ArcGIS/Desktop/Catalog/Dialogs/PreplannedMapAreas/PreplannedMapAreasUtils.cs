using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Catalog.Dialogs.PreplannedMapAreas
{
    /// <summary>
    /// Fetches a web map's preplanned map areas through the mapping module and holds the small
    /// helpers the dialog and its button share.
    /// </summary>
    internal static class PreplannedMapAreasUtils
    {
        /// <summary>The areas of the web map at mapURL; the engine writes their thumbnails to a temporary folder.</summary>
        public static async Task<ObservableCollection<MapAreaInfo>> GetPreplannedMapAreaInfosAsync(string mapURL)
        {
            var mappingInfo = FrameworkApplication.FindModule("esri_mapping") as IPreplannedMapAreasHelper;
            if (mappingInfo == null)
                return new ObservableCollection<MapAreaInfo>();

            string tempDirPath = Path.Combine(Path.GetTempPath(), "PreplannedMapAreas");
            CreateFolderIfNotExists(tempDirPath);
            var mapAreaInfos = await mappingInfo.GetPreplannedMapAreaInfosAsync(mapURL, tempDirPath);
            return new ObservableCollection<MapAreaInfo>(mapAreaInfos);
        }

        public static void ShowErrorMessageBox(string title, string message)
        {
            DialogManager.ShowMessageBox(message, title, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static void CreateFolderIfNotExists(string path)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }
    }
}
