using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows.Controls;


namespace ArcGIS.Desktop.Core.Geoprocessing
{
    /// <summary>
    /// Interface for GP results
    /// </summary>
    public interface IGPResult
    {
        /// <summary>
        /// The results of the GP execution.
        /// Values can have different meanings for different execution modes:
        ///
        /// OOP mode (for .NET and native tools), when the tool fails, or no results are generated the list will be empty, otherwise it will contain
        /// the values of the results.
        /// 
        /// In py_exec mode (for python tools), when the tool fails the list could be empty or contain some of the augmented outputs of the failed tool.
        /// For successful execution, the list will contain the augmented values of the tool results.
        /// </summary>
        IReadOnlyList<string> Values { get; }

        /// <summary>
        /// The type of the each GPResult value.
        /// Type hints are authored in OOP mode tools or can be inferred from output parameters with a source and schemas.
        /// If these are not available the value will be defaulted to string.
        /// </summary>
        IReadOnlyList<string> ValueTypes { get; }

        /// <summary>
        /// The error code for the GP result.
        /// An error code of 0 means success.
        /// </summary>
        int ErrorCode { get; }

        /// <summary>
        /// If the tool fails or is cancelled, the GP result can only be used for
        /// diagnostic purposes
        /// </summary>
        bool IsFailed { get; }

        /// <summary>
        /// Indicates if the tool has cancelled
        /// </summary>
        bool IsCanceled { get; }


        /// <summary>
        /// All messages produced by the GP tool run
        /// </summary>
        IEnumerable<IGPMessage> Messages { get; }

        /// <summary>
        /// Indicates if there are any warning messages from the tool
        /// </summary>
        bool HasWarnings { get; }

        /// <summary>
        /// All error messages produced by the GP tool run
        /// </summary>
        IEnumerable<IGPMessage> ErrorMessages { get; }

        /// <summary>
        /// For a failed tool, indicate all the input parameters that failed validation
        /// </summary>
        IEnumerable<Tuple<string, /*name*/ string /*display name*/, string /*error message*/, bool>> Parameters { get; }

        /// <summary>
        /// The GP execution environment
        /// </summary>
        IEnumerable<Tuple<string, /*name*/ string /*display name*/, string /*value*/>> Environments { get; }

        /// <summary>
        /// Return value of the GPResult for return types that are not strings (i.e. DateTimes, doubles, etc.)
        /// </summary>
        string ReturnValue { get; }
    }
}
