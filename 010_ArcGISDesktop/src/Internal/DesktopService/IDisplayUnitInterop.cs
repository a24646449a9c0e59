/*
 * Declares a COM interface of ten Get/Set pairs, each getter declared just before its setter.
 * Strings go as BSTRs, and the two flag pairs go as VARIANT_BOOL in both directions. Instances
 * come from IGeodesyService.CreateDisplayUnitInterop and are passed back into its location
 * formatting and parsing methods.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport, Guid("A16A7C8C-09DC-4D27-AB49-903AEA3A2318"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDisplayUnitInterop
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDisplayName();

        void SetDisplayName(string name);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDisplayNamePlural();

        void SetDisplayNamePlural(string name);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAbbreviationName();
        
        void SetAbbreviationName(string name);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPEName();

        void SetPEName(string name);

        int GetPECode();

        void SetPECode(int code);

        double GetMetersPerUnit();

        void SetMetersPerUnit(double mpu);

        int GetPrecision();

        void SetPrecision(int precision);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetNumericFormatXML();

        void SetNumericFormatXML(string fmtXML);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetShowLabels();

        /// <summary>
        /// The attribute makes the setter send a VARIANT_BOOL, where true is -1, matching what
        /// GetShowLabels returns.
        /// </summary>
        void SetShowLabels([In, MarshalAs(UnmanagedType.VariantBool)] bool showLabels);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetShowLatitudeFirst();

        void SetShowLatitudeFirst([In, MarshalAs(UnmanagedType.VariantBool)] bool showLatFirst);
    }
}
