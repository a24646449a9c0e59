/*
 * Declares a COM interface based on IUnknown for field statistics on a layer. It has a check for
 * time where-clause support and min/max and unique-value queries that report through an
 * IQueryFieldStatisticsServiceSync callback. A NoSync variant returns unique values directly in
 * out arrays, and a cancel call is provided.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("0BE4FF9D-EC33-4761-BB26-93852F4F1D96")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IQueryFieldStatisticsService
    {
        /// <summary>
        /// Besides the VARIANT_BOOL result, it hands back the service time zone and an
        /// unknown-time-zone flag through out parameters.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool QueryTimeWhereClauseSupport(int repositoryId, string mapMemberPath, string dataConnectionXML, out string pServiceTimeZone, out bool pIsUnknownTimeZone);

        void QueryFieldMinMax(IQueryFieldStatisticsServiceSync sync, int repositoryId, string layerPath, string dataConnectionXML, string fieldName, [In] [MarshalAs(UnmanagedType.VariantBool)] bool searchAll, [In] [MarshalAs(UnmanagedType.VariantBool)] bool useStatistics);

        void QueryFieldUniqueValues(IQueryFieldStatisticsServiceSync sync, int repositoryId, string layerPath, string dataConnectionXML, string fieldName, [In] [MarshalAs(UnmanagedType.VariantBool)] bool convertDate, int maxResults);

        void QueryFieldUniqueValuesNoSync(int repositoryId, string layerPath, string dataConnectionXML, string fieldName, [In] [MarshalAs(UnmanagedType.VariantBool)] bool convertDate, int maxResults, out string[] uniqueValues, out double[] uniqueDateValues);

        void CancelQuery();
    }
}
