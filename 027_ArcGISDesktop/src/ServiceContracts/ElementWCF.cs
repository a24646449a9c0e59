/*
 * Holds interop types for the service contracts: a struct with marshaled string and boolean
 * fields, small enums, and two classes of numeric constants. ElementPlacementOptions and
 * ElementFlagTypes are parameters of the element service and sync interfaces, so they cross the
 * COM boundary as plain integers. Inserting a member in the middle of either enum would shift the
 * numbers of every member after it.
 */
using System;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// Fields keep declaration order, which is the default sequential layout for C# structs. Each
    /// string crosses as a BSTR and autoAdjust as a two-byte VARIANT_BOOL, so reordering or
    /// retyping a field changes what the native side reads.
    /// </summary>
    internal struct GraticuleProperties
    {
        [MarshalAs(UnmanagedType.BStr)]
        public String name;
        [MarshalAs(UnmanagedType.BStr)]
        public String newName;
        [MarshalAs(UnmanagedType.VariantBool)]
        public Boolean autoAdjust;
        [MarshalAs(UnmanagedType.BStr)]
        public String gridlineXml;
    };

    /// <summary>
    /// Backed by short. SIMPLE, VERTICAL and HORIZONTAL are 1, 2 and 3, the same numbers as
    /// DMDUP_SIMPLEX, DMDUP_VERTICAL and DMDUP_HORIZONTAL in DMValues, so a cast to short gives the
    /// matching constant; UNKNOWN = 0 has no counterpart there.
    /// </summary>
    internal enum DMDuplex : short
    {
        UNKNOWN = 0,
        SIMPLE = 1,
        VERTICAL = 2,
        HORIZONTAL = 3,
    }

    internal enum BoundsType
    {
        Geometric,
        Graphic
    }

    /// <summary>
    /// Rotated adds no new value. It is a second name for RotatedGraphic, so both send 2, and
    /// ToString on 2 may return either name.
    /// </summary>
    internal enum ElementPlacementOptions
    {
        Simple,
        Graphic,
        RotatedGraphic,
        Distribute
        // The rotated bounds by the name the presentation asks for them (its element's rotated shape).
        , Rotated = RotatedGraphic
    }

    /// <summary>
    /// Members run from VisibilityFlag = 0 to MapGridsExpandedFlag = 4, with PrintFlag = 5. These
    /// integers are what the element flag get, set and change calls carry.
    /// </summary>
    internal enum ElementFlagTypes
    {
        VisibilityFlag,
        LockedFlag,
        ExpandedFlag,
        ExtentIndicatorsExpandedFlag,
        MapGridsExpandedFlag
        // Appended: whether the element prints (and shows in a presentation page's contents).
        , PrintFlag
    }

    /// <summary>
    /// Each constant is a distinct single bit, doubling from 0x00000001 up to 0x20000000 (bit 29),
    /// so they combine with | and test with &amp;; for example, DM_ORIENTATION | DM_COPIES is
    /// 0x101.
    /// </summary>
    internal static class DMFields
    {
        private const int DM_ORIENTATION = 0x00000001;
        private const int DM_PAPERSIZE = 0x00000002;
        private const int DM_PAPERLENGTH = 0x00000004;
        private const int DM_PAPERWIDTH = 0x00000008;
        private const int DM_SCALE = 0x00000010;
        private const int DM_POSITION = 0x00000020;
        private const int DM_NUP = 0x00000040;
        private const int DM_DISPLAYORIENTATION = 0x00000080;
        private const int DM_COPIES = 0x00000100;
        private const int DM_DEFAULTSOURCE = 0x00000200;
        private const int DM_PRINTQUALITY = 0x00000400;
        private const int DM_COLOR = 0x00000800;
        private const int DM_DUPLEX = 0x00001000;
        private const int DM_YRESOLUTION = 0x00002000;
        private const int DM_TTOPTION = 0x00004000;
        private const int DM_COLLATE = 0x00008000;
        private const int DM_FORMNAME = 0x00010000;
        private const int DM_LOGPIXELS = 0x00020000;
        private const int DM_BITSPERPEL = 0x00040000;
        private const int DM_PELSWIDTH = 0x00080000;
        private const int DM_PELSHEIGHT = 0x00100000;
        private const int DM_DISPLAYFLAGS = 0x00200000;
        private const int DM_DISPLAYFREQUENCY = 0x00400000;
        private const int DM_ICMMETHOD = 0x00800000;
        private const int DM_ICMINTENT = 0x01000000;
        private const int DM_MEDIATYPE = 0x02000000;
        private const int DM_DITHERTYPE = 0x04000000;
        private const int DM_PANNINGWIDTH = 0x08000000;
        private const int DM_PANNINGHEIGHT = 0x10000000;
        private const int DM_DISPLAYFIXEDOUTPUT = 0x20000000;
    }

    /// <summary>
    /// Short values numbered from 1 within each group: orientation 1 to 2, duplex 1 to 3, and color
    /// 1 to 2.
    /// </summary>
    internal static class DMValues
    {
        public const short DMORIENT_PORTRAIT = 1;
		public const short DMORIENT_LANDSCAPE = 2;
		public const short DMDUP_SIMPLEX = 1;
		public const short DMDUP_VERTICAL = 2;
		public const short DMDUP_HORIZONTAL = 3;
		public const short DMCOLOR_MONOCHROME = 1;
		public const short DMCOLOR_COLOR = 2;
    }
}
