/*
 * Declares a COM interface based on IUnknown for query builder sessions. Each InitializeSession
 * variant takes an IQueryBuilderServiceSync callback, source types and items, and a starting
 * expression. The variants return void, so the session id used by GetUniqueValues,
 * ValidateExpression, ParseExpression and CloseSession reaches the caller through the callback's
 * OnSessionCreated.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("19BA2CD3-56D2-4DB1-8C9A-9479DE605EC9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IQueryBuilderService
    {
        void InitializeSession(IQueryBuilderServiceSync pSync, SourceType sourceType, string[] pSourceItems, string expression, bool limitUniqueValuesByDefExpression, bool isLayerDefinitionExpression, VerifyAction verify);

        /// <summary>
        /// Compares against a second source given by its own type and id; bForComparison on
        /// ValidateExpression and ParseExpression selects this side.
        /// </summary>
        void InitializeSessionForComparison(IQueryBuilderServiceSync pSync, SourceType sourceType, string[] pSourceItems, SourceType comparisonSourceType, string comparisonId, string expression, [In] [MarshalAs(UnmanagedType.VariantBool)] bool limitUniqueValuesByDefExpression, VerifyAction verify);

        /// <summary>
        /// Takes an array of source types alongside the source items instead of one type for all of
        /// them.
        /// </summary>
        void InitializeSessionWithHeterogenousSources(IQueryBuilderServiceSync pSync, SourceType[] sourceTypes, string[] pSourceItems, string expression, bool limitUniqueValuesByDefExpression, bool isLayerDefinitionExpression, VerifyAction verify);

        void GetUniqueValues(int sessionId, string fieldName, bool useTimeout);

        bool ValidateExpression(int sessionId, string expression, string geometryUri, string srXML, VerifyAction verifyAction, [In] [MarshalAs(UnmanagedType.VariantBool)] bool bForComparison);

        void ParseExpression(int sessionId, string expression, [In] [MarshalAs(UnmanagedType.VariantBool)] bool bForComparison);

        void CloseSession(int sessionId);

        /// <summary>
        /// The struct passes [In, Out] by ref, so the callee reads and updates the caller's copy;
        /// GetWhereSkillDataSourceInfo works the same way.
        /// </summary>
        void GetFlavorSQLSyntax(string connectionXML, [In] [Out] ref FlavorSQLSyntax syntax);

        void GetWhereSkillDataSourceInfo(int projectId, int mapMemberId, [In] [Out] [MarshalAs(UnmanagedType.Struct)] ref SkillDataSourceInfo dataSourceInfo);
    }
}
