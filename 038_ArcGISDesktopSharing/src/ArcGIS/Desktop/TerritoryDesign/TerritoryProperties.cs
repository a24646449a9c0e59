/*
 * Holds one territory's properties in a sequential, Unicode layout passed by value across COM
 * interop; its strings travel as BSTRs and its two identifiers as VARIANTs.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.TerritoryDesign
{
    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    [ComVisible(true), EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public struct TerritoryProperties
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string Name;
        /// <summary>
        /// UnmanagedType.Struct on an object field marshals it as a VARIANT, so ID and ParentID can
        /// carry any variant-compatible value.
        /// </summary>
        [MarshalAs(UnmanagedType.Struct)]
        public object ID;
        [MarshalAs(UnmanagedType.Struct)]
        public object ParentID;
        [MarshalAs(UnmanagedType.I4)]
        public int PrimaryOID;
        [MarshalAs(UnmanagedType.U4)]
        public int TerritoryLockedStates;
        [MarshalAs(UnmanagedType.BStr)]
        public string ValidationErrors;
        [MarshalAs(UnmanagedType.BStr)]
        public string FeatureErrors;

        [MarshalAs(UnmanagedType.R8)]
        public double m_CenterX;
        [MarshalAs(UnmanagedType.R8)]
        public double m_CenterY;

        [MarshalAs(UnmanagedType.BStr)]
        public string Color;
    }
}
