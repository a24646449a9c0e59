using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// These structs set Sequential layout and use VariantBool, so each bool takes two bytes with
    /// true as -1, unlike the one-byte I1 bools in the extraction service structs.
    /// </summary>
    [ComVisible(true)]
    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct BuildingDesignOption
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string OptionSet;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsPrimary;
    }

    [ComVisible(true)]
    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct BuildingLevel
    {
        /// <summary>
        /// Position of the level, carried separately from its elevation.
        /// </summary>
        public int Index;
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        public double Elevation;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsBuildingStory;
        public double RoomOffset;
    }

    [ComVisible(true)]
    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct BuildingPhase
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string Description;
    }

    [ComVisible(true)]
    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct CadColor
    {
        public int Index;
        /// <summary>
        /// A colour as a 32-bit value; how its channels are packed is left to native code.
        /// </summary>
        public UInt32 Color;
    }

    [ComVisible(true)]
    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct CadExternalLayer
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string ServiceURI;
        /// <summary>
        /// Plain int codes whose meaning is defined on the native side.
        /// </summary>
        public int GeometryType;
        [MarshalAs(UnmanagedType.BStr)]
        public string PortalItemURL;
        public int LayerType;
        [MarshalAs(UnmanagedType.BStr)]
        public string BranchName;
    }

    /// <summary>
    /// CadLayerVisibility structure holds a single layer configuration information.
    /// </summary>
    [ComVisible(true)]
    [StructLayoutAttribute(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct CadLayerVisibility
    {
        public int Index;
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        [MarshalAs(UnmanagedType.BStr)]
        public string Description;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsVisible;
        [MarshalAs(UnmanagedType.VariantBool)]
        public bool IsVisibleInDrawing;
        /// <summary>
        /// Uses the same 32-bit colour form as CadColor.Color.
        /// </summary>
        public UInt32 Color;
        public double Transparency;
        [MarshalAs(UnmanagedType.BStr)]
        public string LineType;
        public double LineWeight;
    }

    /// <summary>
    /// Binary is 0 and XML is 1 because no values are given, so adding a member ahead of them
    /// shifts both numbers.
    /// </summary>
    public enum CIMPayloadFormat
    {
        Binary,
        XML,
        // The text form of a definition, read back as XML.
        Text = XML,
        // The binary encoding the property managers read definitions in, and the text form they and the
        // layouts write definitions in: the project service makes payloads of a stream or of text only.
        BenCode = Binary,
        JSON = XML,
        // The engine's default format (XML for the map calls).
        kDEFAULT,
        // Gzipped XML: the project service makes payloads of a stream or of text only, so it is the XML payload.
        XMLGZIP = XML,
        // The reports' names of the payloads they serialize pages and elements in (no file gives their forms): the
        // serializer's default XML, the one form besides Binary that it writes and reads.
        Regular = XML,
        Value = XML,
        IL = XML
    };
}
