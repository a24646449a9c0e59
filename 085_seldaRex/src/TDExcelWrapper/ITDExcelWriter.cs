/*
 * Declares the COM-visible contract for writing string rows to a named worksheet: Init takes a
 * workbook path, sheet name and overwrite flag and returns a status through errCode, AddRow passes
 * one row, and Close takes a save flag.
 */
using System.Runtime.InteropServices;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace seldaRex.TDExcelWrapper
{
    /// <summary>
    /// COM clients identify this interface by its fixed GUID.
    /// </summary>
    [GuidAttribute("166A8010-76E9-4ad1-A4E8-EC83E465DCEC"), ComVisible(true)]
    public interface ITDExcelWriter
    {
        /// <summary>
        /// Late-bound callers dispatch by these fixed DispIds.
        /// </summary>
        [DispId(268435457)]
        void Init([MarshalAs(UnmanagedType.BStr), In] string bookPath, [MarshalAs(UnmanagedType.BStr), In] string sheetName, [MarshalAs(UnmanagedType.Bool), In] bool overwriteOutput, [Out, In, MarshalAs(UnmanagedType.I4)] ref int errCode);

        /// <summary>
        /// Close's flag marshals as a VARIANT_BOOL, unlike Init's 4-byte BOOL.
        /// </summary>
        [DispId(268435458)]
        void Close([MarshalAs(UnmanagedType.VariantBool), In] bool needSave);

        bool Initialized
        {
            [DispId(268435459)]
            [return: MarshalAs(UnmanagedType.VariantBool)]
            get;
        }

        [DispId(268435460)]
        void AddRow([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR), In] ref string[] values);
    }
}
