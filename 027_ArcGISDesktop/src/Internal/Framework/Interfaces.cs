using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework
{
    /// <summary>
    /// Member order sets the COM vtable slot layout. Adding, removing or reordering members here,
    /// regions included, misaligns every later call into the native implementation. The GUID must
    /// match the native interface.
    /// </summary>
    [ComImport][EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("AB6115B8-5D80-45B8-831E-C59FBDFAE9E3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IDisplaySettingsService    
    {
        #region General Settings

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

        #endregion

        #region Simulation Rendering

        int SimulationCacheNumberOfSlices { get; set; }

        int SimulationResolution { get; set; }

        int SimulationFrameRate { get; set; }

        bool EnableFollowTerrain { get; set; }

        #endregion

        #region Color Management

        bool EnableColorManagement { get; set; }

        ArcGIS.Core.CIM.ColorModel WorkingColorSpaceForNewItems { get; set; }

        /// <summary>
        /// Each out parameter is marshalled as a SAFEARRAY of BSTR. The SafeArraySubType must stay
        /// VT_BSTR to match what the native side fills.
        /// </summary>
        void GetAvailableColorProfiles(
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), Out]
        out string[] RGBColorProfileNames, 
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), Out]
        out string[] RGBColorProfilePaths,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), Out]
        out string[] CMYKColorProfileNames,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), Out]
        out string[] CMYKColorProfilePaths);

        string GetRealColorProfile(string colorProfile);

        string RGBColorProfile { get; set; }

        string CMYKColorProfile { get; set; }

        ColorConversionRule ColorConversionRule { get; set; }

        RenderingIntent RenderingIntent { get; set; }

        bool EnableDefaultBlackPointCompensation { get; set; }

        #endregion

        #region Stereoscopic Window

        bool UseDefaultStereoCursorZDelta { get; set; }

        double StereoCursorZDelta { get; set; }

        double StereoCursorZAccelerationFactor { get; set; }

        double StereoCursorZDecelerationFactor { get; set; }

        #endregion

        bool UseSquarePrimitive { get; set; }

        #region Parquet Disk Cache

        /// <summary>
        /// Specifies how a Parquet Disk Cache deletion attempt is handled
        /// </summary>
        int ParquetCacheDeletionOption { get; set; }

        #endregion

        #region Caches Management

        /// <summary>
        /// The return is marshalled as a BSTR, and this attribute must stay in step with the native
        /// return type.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLocalCachesFolder();

        void SetLocalCachesFolder(string folderPath);

        /// <summary>
        /// Retrieves current Parquet Disk Cache folder path
        /// </summary>
        /// <returns>The folder path of Parquet Disk Cache</returns>
        string GetParquetCacheFolder();

        /// <summary>
        /// Sets the new Parquet Disk Cache folder
        /// </summary>
        /// <param name="folderPath">Physical path to the new Parquet Disk Cache folder</param>
        void SetParquetCacheFolder(string folderPath);

        void ClearLocalCaches(int repID);

        /// <summary>
        /// The outs come as four availability flags and then four GPU names, both in the order
        /// DirectX 12, Vulkan, DirectX 11, OpenGL. This order must match the native signature.
        /// </summary>
        void GetRenderingEngineAvailability(out bool directX12Available, out bool vulkanAvailable, out bool directX11Available, out bool openGLAvailable, [MarshalAs(UnmanagedType.BStr)] out string directX12GpuName, [MarshalAs(UnmanagedType.BStr)] out string vulkanGpuName, [MarshalAs(UnmanagedType.BStr)] out string directX11GpuName, [MarshalAs(UnmanagedType.BStr)] out string openGLGpuName);

        #endregion
    }

    /// <summary>
    /// Used to specify the display's visualization engine
    /// </summary>
    internal enum RenderingMode
    {
        /// <summary>
        /// Values cross the COM boundary as their implicit integers, from DirectX = 0 to Vulkan =
        /// 3, so append new members rather than inserting or reordering.
        /// </summary>
        DirectX,
        OpenGL,
        DirectX12,
        Vulkan,
    }

    /// <summary>
    /// Used to specify stereoscopic display mode
    /// </summary>
    internal enum StereoscopicMode
    {
        /// <summary>
        /// The implicit integers OFF = 0, Native = 1 and Anaglyph = 2 are what the native side
        /// reads, so keep this order.
        /// </summary>
        OFF,
        Native,
        Anaglyph,
    }

    /// <summary>
    /// Used to specify the 3D display quality
    /// </summary>
    internal enum TerrainQuality
    {
        Draft,
        Average,
        Best
    }

    /// <summary>
    /// Used to specify how the display renders "edges"
    /// </summary>
    internal enum AntialiasingMode
    {
        /// <summary>
        /// The explicit zero ties None to the enum's default value. Later members follow as 1, 2
        /// and 3.
        /// </summary>
        None = 0,
        Fast,
        Normal,
        Best
    }

    /// <summary>
    /// Used to specify how the display renders text
    /// </summary>
    internal enum TextAntialiasingMode
    {
        None = 0,
        Normal,
        Force,
        ForceForTransformed
    }

    /// <summary>
    /// Used to specify the "Color Conversion Rule" in color management settings
    /// </summary>
    internal enum ColorConversionRule
    {
        PreserveColorValues,
        PreserveColorAppearance
    }

    /// <summary>
    /// Used to specify the "Rendering Intent" in color management settings
    /// </summary>
    internal enum RenderingIntent
    {
        Perceptual,
        RelativeColorimetric,
        Saturation,
        AbsoluteColorimetric
    }
}
