using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
  /// <summary>
  /// The stereo mapping session of one stereo map view: its settings (the stereo cursor, its Z sensitivity, the model's
  /// display resolution), which it applies to the view's viewer and to the engine's stereo mapping service.
  /// </summary>
  internal sealed class StereoMapperSession
  {
    internal StereoMapperSession(MapViewInternal mapView)
    {
      MapView = mapView;
      Settings = new SMSessionSettings { URI = mapView.Map?.URI };
    }

    internal MapViewInternal MapView { get; }

    internal int ViewerID => MapView.ViewerID;

    internal SMSessionSettings Settings { get; }

    /// <summary>True once the session's viewer is ready.</summary>
    internal bool IsInitialized => MapView.IsReady;

    internal double CursorSize => Settings.CursorSize;

    /// <summary>The stereo cursor's colour; null while none was set.</summary>
    internal CIMColor CursorColor => string.IsNullOrEmpty(Settings.CursorColorXML) ? null : CIMColor.GetColorObject(Settings.CursorColorXML);

    /// <summary>
    /// Sets the stereo cursor of the view: a null type or colour, or a size below 1, leaves that setting as it is.
    /// </summary>
    internal void SetViewCursor(string cursorType, double size, CIMColor color)
    {
      if (cursorType != null)
        Settings.CursorType = cursorType;
      if (size >= 1)
        Settings.CursorSize = size;
      if (color != null)
        Settings.CursorColorXML = color.ToXml();

      MapView.SetStereoCursor(IntPtr.Zero, Settings.CursorType, Settings.CursorSize, Settings.CursorColorXML);
    }

    internal (bool UseDefaultZDelta, double CursorZDelta, int CursorZDeltaUnitsPECode, double CursorZAccelerationFactor,
      double CursorZDecelerationFactor, bool CursorZScaleSync) GetStereoCursorZSensitivitySettings()
    {
      return (Settings.UseDefaultZDelta, Settings.CursorZDelta, Settings.CursorZDeltaUnitsPECode, Settings.CursorZAccelerationFactor,
        Settings.CursorZDecelerationFactor, Settings.CursorZScaleSync);
    }

    internal Task SetStereoCursorZSensitivitySettingsAsync(bool useDefaultZDelta, double cursorZDelta, int cursorZDeltaUnitsPECode,
      double cursorZAccelerationFactor, double cursorZDecelerationFactor, bool cursorZScaleSync)
    {
      Settings.UseDefaultZDelta = useDefaultZDelta;
      Settings.CursorZDelta = cursorZDelta;
      Settings.CursorZDeltaUnitsPECode = cursorZDeltaUnitsPECode;
      Settings.CursorZAccelerationFactor = cursorZAccelerationFactor;
      Settings.CursorZDecelerationFactor = cursorZDecelerationFactor;
      Settings.CursorZScaleSync = cursorZScaleSync;

      return QueuedTask.Run(() => MapView.SetStereoCursorZSensitivity(useDefaultZDelta, cursorZDelta, cursorZAccelerationFactor, cursorZDecelerationFactor));
    }

    /// <summary>Scales the view to the ratio of image to display resolution of the current stereo model (2: two image pixels a screen pixel), and keeps the ratio.</summary>
    internal Task SetScaleFromCurrentStereoModelAsync(double ratio)
    {
      Settings.ModelDisplayResolutionRatio = ratio;
      return QueuedTask.Run(() => DataSourcesRasterModule.StereoMappingService.SetScaleFromCurrentStereoModel(MapView.ProjectID, MapView.Map?.URI, ViewerID, ratio));
    }
  }
}
