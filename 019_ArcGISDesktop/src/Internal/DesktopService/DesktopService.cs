/*
 * Declares two internal enumerations: the states a job passes through and the severity categories
 * of an analysis result.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// Describes the state of the job.
    /// </summary>
    internal enum esriOnlineSAMJobStatus
    {
#pragma warning disable 1591
        /// <summary>
        /// Values are implicit from zero, so New is the default of an unset variable.
        /// </summary>
        esriOnlineSAMJobNew,
        esriOnlineSAMJobSubmitted,
        esriOnlineSAMJobWaiting,
        esriOnlineSAMJobExecuting,
        esriOnlineSAMJobSucceeded,
        esriOnlineSAMJobFailed,
        esriOnlineSAMJobTimedOut,
        esriOnlineSAMJobCancelling,
        esriOnlineSAMJobCancelled,
        esriOnlineSAMJobDeleting,
        esriOnlineSAMJobDeleted
    }
    /// <summary>
    /// Describes the severity of the analysis result.
    /// </summary>
    internal enum esriMosaicAnalysisResultType
    {
        /// <summary>
        /// Error is zero, so an unset value of this type reads as Error.
        /// </summary>
        esriMosaicAnalysisResultTypeError,
        esriMosaicAnalysisResultTypePerformanceWarning,
        esriMosaicAnalysisResultTypeEquivalenceWarning,
        esriMosaicAnalysisResultTypeMessage,
        esriMosaicAnalysisResultTypeGeneralWarning
    }

}
