/*
 * Lists a web map's preplanned map areas using a temporary directory, downloads one area by ID to
 * local paths, and opens a downloaded area. The download returns a bool for success and takes an
 * optional Progressor.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core;

public interface IPreplannedMapAreasHelper
{
  Task<List<MapAreaInfo>> GetPreplannedMapAreaInfosAsync(string mapURL, string tempDirPath);
  Task<bool> DownloadPreplannedMapAreaAsync(string mapURL, string mapAreaID, string mmpkDownloadPath, string baseMapFilePath, Progressor? progressor = null);
  Task OpenPreplannedMapAreaAsync(int repositoryID, string downloadedMapAreaDirectoryPath);
}
