/*
 * Declares a COM callback interface based on IUnknown for field statistics results keyed by layer
 * path and field name. Min and max arrive as VARIANTs with a flag for whether the full query
 * finished. Unique values arrive as SAFEARRAYs of BSTR or of doubles.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("AFBF37A0-D302-4C05-8024-7298FD9E6FCB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IQueryFieldStatisticsServiceSync
    {
        void OnFieldMinMax(string layerPath, string fieldName, bool fullQueryFinished, object minValue, object maxValue);

        void OnFieldUniqueValues(string layerPath, string fieldName, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] uniqueValues);

        void OnFieldUniqueDateValues(string layerPath, string fieldName, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] uniqueValues);
    }
}
