using System.ComponentModel;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.CIM;

namespace ServiceContracts
{
  /// <summary>
  /// The engine's animation service: it draws the frames of a track's keyframes in offscreen
  /// viewers of a map and encodes them as a video or writes them as images, reporting through the
  /// export callback and asking the view model back through its sync. The engine registers it; here
  /// no engine runs, so no service is found and an export reports that it failed.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IAnimationService
  {
    /// <summary>Prepares one encoder that the batch viewers write the frames startFrame up to (not including) endFrame to.</summary>
    void CreateExporter(int projectID, string mapURI, MapViewingMode mode, string filePath, string imageBaseName, int viewCount,
      int resolutionX, int resolutionY, int startFrame, int endFrame, double frameRate, int dataRate, ExportFileType fileType);

    /// <summary>Draws the frames of one of the batch's viewers (viewIndex of the count given to CreateExporter).</summary>
    void ExportAnimationBatchViewer(IAnimationServiceSync sync, int projectID, int viewerID, string mapURI, MapViewingMode mode,
      string tracksXML, string initialViewKeyXML, int viewIndex, int resolutionX, int resolutionY, bool draftMode, bool roundRangeValues,
      IExportEventsCallback callback);

    /// <summary>Draws and encodes the frames startFrame up to (not including) endFrame in one viewer; frameTime is -1 for the frames' own times.</summary>
    void ExportAnimation(IAnimationServiceSync sync, int projectID, int viewerID, string mapURI, MapViewingMode mode,
      string tracksXML, string initialViewKeyXML, string filePath, string imageBaseName, int resolutionX, int resolutionY,
      int startFrame, int endFrame, double frameRate, int dataRate, double frameTime, bool draftMode, bool roundRangeValues,
      ExportFileType fileType, IExportEventsCallback callback);

    /// <summary>The image file as a data URL, as a picture graphic of a screen overlay takes it.</summary>
    string GetImageDataURL(string imageFile);
  }
}
