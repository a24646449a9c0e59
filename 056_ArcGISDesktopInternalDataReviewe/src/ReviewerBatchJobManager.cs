/*
 * Wraps the batch job service found through ServiceManager to check which batch job files are
 * supported, read a job's metadata and load a job file into an output location. The synchronous
 * check must run on the thread that Interop.ThrowOnWrongThread accepts, and its async variant
 * reaches that thread through QueuedTask. Dispose drops the service reference. The metadata and
 * load methods look the service up again when it is null, while GetSupportedBatchJobs uses the
 * field as it stands.
 */
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.DataReviewer;
using ServiceContracts;
using System;
using System.Threading.Tasks;
using System.IO;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
    internal class ReviewerBatchJobManager : IDisposable
    {
        private IReviewerBatchJobService _reviewerBatchJobService;

        internal ReviewerBatchJobManager()
        {
            _reviewerBatchJobService = ServiceManager.Find<IReviewerBatchJobService>();
        }

        #region Public Methods
        /// <summary>
        /// Null or empty input throws before any service call. The service's boolean outcome
        /// becomes IsValid, and its two out arrays, the supported and invalid paths, are copied
        /// unchanged into the result.
        /// </summary>
        public BatchJobValidationResult GetSupportedBatchJobs(string[] batchJobFilePaths)
        {
            if (batchJobFilePaths == null || batchJobFilePaths.Length < 1)
            {
                throw new ArgumentNullException("batchJobFilePaths is null or empty");
            }

            Interop.ThrowOnWrongThread();

            var result = new BatchJobValidationResult();

            bool success = false;

            string[] supportedBatchJobs = null;
            string[] invalidBatchJobs = null;

            success = _reviewerBatchJobService.GetSupportedBatchJobs(batchJobFilePaths, out supportedBatchJobs, out invalidBatchJobs);
            result.IsValid = success;
            result.supportedBatchJobs = supportedBatchJobs;
            result.invalidBatchJobs = invalidBatchJobs;

            return result;
        }


        /// <summary>
        /// Runs the synchronous check on QueuedTask so that the thread guard passes, reporting
        /// through prog.
        /// </summary>
        public Task<BatchJobValidationResult> GetSupportedBatchJobsAsync(string[] batchJobFilePaths, Progressor prog)
        {           
            return QueuedTask.Run(() =>
            {
                return GetSupportedBatchJobs(batchJobFilePaths);
            }, prog);
        }

        public void Dispose()
        {
            _reviewerBatchJobService = null;
        }
       
        /// <summary>
        /// The method is not async, so the argument and missing-service exceptions are thrown
        /// directly to the caller, while failures inside GetMetadata fault the returned task.
        /// </summary>
        public Task<string> GetBatchJobMetadata(string strBatchJobFilePath)
        {
            if (string.IsNullOrEmpty(strBatchJobFilePath))
            {
                throw new ArgumentNullException("Batch Job paths is null or empty");
            }

            // Looks the service up again, for example after Dispose has cleared the field.
            if (_reviewerBatchJobService == null)
            {
                _reviewerBatchJobService = ServiceManager.Find<IReviewerBatchJobService>();
            }

            if(_reviewerBatchJobService == null)
            {
                throw new NullReferenceException("IReviewerBatchJobService object is null");
            }

            try
            {
                return QueuedTask.Run(() =>
                {
                    return _reviewerBatchJobService.GetMetadata(strBatchJobFilePath);
                });
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The method is declared async, so even the validation exceptions below are delivered
        /// through the returned task rather than thrown at the call. destinationWorkspace is passed
        /// on without a check.
        /// </summary>
        public async Task LoadRevBatchJobFile(string filePath, string outputLocation, string destinationWorkspace)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("Batch Job path is null or empty");
            }

            if (string.IsNullOrEmpty(outputLocation))
            {
                throw new ArgumentNullException("Output Location path is null or empty");
            }

            if (_reviewerBatchJobService == null)
            {
                _reviewerBatchJobService = ServiceManager.Find<IReviewerBatchJobService>();
            }

            if (_reviewerBatchJobService == null)
            {
                throw new NullReferenceException("IReviewerBatchJobService object is null");
            }

            // Fails early with the localized not-found message, formatted with the path, before
            // any work is queued.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(string.Format(RevBatchJobsRes.ErrorBatchJobFileNotFound, filePath));
            }

            try
            {
                 await QueuedTask.Run(() =>
                {
                    _reviewerBatchJobService.LoadRevBatchJobFile(filePath, outputLocation, destinationWorkspace);
                });
            }
            catch
            {
                throw;
            }
        }       
        #endregion
    }
}
