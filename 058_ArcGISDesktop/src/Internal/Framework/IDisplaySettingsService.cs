/*
 * Declares a COM interface for display settings: rendering backend, stereo, quality and
 * antialiasing, navigation and simulation options, color-management profiles and the local cache
 * folder. Each get/set property fills two vtable slots, getter then setter, in declaration order.
 * Properties and methods therefore interleave by position, and moving either shifts every later
 * slot.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework
{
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

    /// <summary>
    /// The RGB and CMYK names and paths come back as four separate out SAFEARRAYs. Nothing in the
    /// marshaling links a name to its path or checks that the array lengths agree.
    /// </summary>
    void GetAvailableColorProfiles(
      [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] RGBColorProfileNames,
      [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] RGBColorProfilePaths,
      [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] CMYKColorProfileNames,
      [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] CMYKColorProfilePaths);

    /// <summary>
    /// The parameter and return value have no MarshalAs, so they take the COM interface default for
    /// strings, which is BSTR.
    /// </summary>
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

    void ClearLocalCaches(int repID);
  }
}
