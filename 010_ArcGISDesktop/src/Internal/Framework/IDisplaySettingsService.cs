using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// The display engine's settings service, declared here as the mapping part (058) declares it (the
  /// core module calls it beneath that part): the members keep its layout, as properties are vtable
  /// slots. The core module clears the local display caches with no repository named.
  /// </summary>
  [ComImport]
  [Guid("AB6115B8-5D80-45B8-831E-C59FBDFAE9E3")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IDisplaySettingsService
  {
    RenderingMode RenderingMode { get; set; }

    StereoscopicMode StereoscopicMode { get; set; }

    int RenderingQuality { get; set; }

    bool EnableVSync { get; set; }

    bool EnableRenderingAntialiasing { get; set; }

    AntialiasingMode AntialiasingMode { get; set; }

    TextAntialiasingMode TextAntialiasingMode { get; set; }

    bool EnablePanningGestures { get; set; }

    double AutopilotSpeed { get; set; }

    bool MouseWheelZoomsIn { get; set; }

    int SimulationCacheNumberOfSlices { get; set; }

    int SimulationResolution { get; set; }

    int SimulationFrameRate { get; set; }

    bool EnableFollowTerrain { get; set; }

    bool EnableColorManagement { get; set; }

    ArcGIS.Core.CIM.ColorModel WorkingColorSpaceForNewItems { get; set; }

    void GetAvailableColorProfiles(
      [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] RGBColorProfileNames,
      [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] RGBColorProfilePaths,
      [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] CMYKColorProfileNames,
      [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] CMYKColorProfilePaths);

    string GetRealColorProfile(string colorProfile);

    string RGBColorProfile { get; set; }

    string CMYKColorProfile { get; set; }

    ColorConversionRule ColorConversionRule { get; set; }

    RenderingIntent RenderingIntent { get; set; }

    bool EnableDefaultBlackPointCompensation { get; set; }

    bool UseDefaultStereoCursorZDelta { get; set; }

    double StereoCursorZDelta { get; set; }

    double StereoCursorZAccelerationFactor { get; set; }

    double StereoCursorZDecelerationFactor { get; set; }

    bool UseSquarePrimitive { get; set; }

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetLocalCachesFolder();

    void SetLocalCachesFolder(string folderPath);

    /// <summary>Clears the caches of the repository (-1: none named).</summary>
    void ClearLocalCaches(int repID = -1);
  }

  /// <summary>The display's rendering engine, as 058 numbers it.</summary>
  internal enum RenderingMode
  {
    DirectX,
    OpenGL,
    DirectX12,
  }

  internal enum StereoscopicMode
  {
    OFF,
    Native,
    Anaglyph,
  }

  internal enum TextAntialiasingMode
  {
    None = 0,
    Normal = 1,
    Force = 2,
    ForceForTransformed = 3,
  }

  internal enum RenderingIntent
  {
    Perceptual,
    RelativeColorimetric,
    Saturation,
    AbsoluteColorimetric,
  }
}
