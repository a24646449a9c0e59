/*
 * Declares a COM callback interface based on IUnknown through which a query builder session
 * reports results, each tagged with its session id. It covers creation and SQL syntax details for
 * the source or comparison source. It also covers fields as two-dimensional object arrays, parsed
 * clauses with errors, validation errors with timing, and unique values.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("F11BF8AD-33C0-492F-B03E-F583CE64EA4E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IQueryBuilderServiceSync
    {
        void OnSessionCreated(int sessionId);

        void OnSqlInformationRetrieved(int sessionId, string tableNames, string caseFlags, string invalidChars, string invalidStartingChars, string functionNames, string specialChars, string keywords, int supportedClauses, int supportedPredicates, string fieldTypeSupport, string dateFormat, bool canEdit, bool isEmptySyntax);

        void OnSqlInformationRetrievedForComparison(int sessionId, string tableNames, string caseFlags, string invalidChars, string invalidStartingChars, string functionNames, string specialChars, string keywords, int supportedClauses, int supportedPredicates, string fieldTypeSupport, string dateFormat, bool canEdit, bool isEmptySyntax);

        void OnFieldsRetrieved(int sessionId, object[,] fields);

        void OnSourceAndComparisonFieldsRetrieved(int sessionId, object[,] fields, object[,] comparisonFields);

        void OnExpressionParsed(int sessionId, bool isComplex, object[,] clauses, string[] errors);

        /// <summary>
        /// The validation time crosses as an unsigned 64-bit integer.
        /// </summary>
        void OnExpressionValidated(int sessionId, string[] errors, [MarshalAs(UnmanagedType.U8)] ulong msValidationTime);

        /// <summary>
        /// Unique values can span several calls; isBatchDone and isDone are separate flags, with
        /// valid and processed counts alongside.
        /// </summary>
        void OnUniqueValues(int sessionId, string fieldName, string[] values, int validCount, int processedCount, bool isBatchDone, bool isDone);
    }
}
