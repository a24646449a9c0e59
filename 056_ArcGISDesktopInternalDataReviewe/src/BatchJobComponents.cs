/*
 * Holds descriptive data about a batch job and the outcome of a validation check. BatchJobInfo
 * keeps a job's name and path and lets callers attach resources, a check summary and check details
 * as text. GetMetadata passes the stored path to the module's batch job manager. ValidationResult
 * pairs a validity flag with a message and an error type.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
    internal class BatchJobInfo
    {
        string _batchJobName;
        string _path;
        string _resources;
        string _checkSummary;
        string _checkDetails;
        internal BatchJobInfo(string name, string path)
        {
            _batchJobName = name;
            _path = path;
        }

        public string Resources { get { return _resources; } set { _resources = value; } }

        public string CheckSummary { get { return _checkSummary; } set { _checkSummary = value; } }

        public string CheckDetails { get { return _checkDetails; } set { _checkDetails = value; } }

        public string BatchJobName
        {
            get { return _batchJobName; }
            set { _batchJobName = value; }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        /// <summary>
        /// If the call throws before a task comes back, the error is shown and null is returned, so
        /// callers must check for null before awaiting.
        /// </summary>
        public Task<string> GetMetadata()
        {
           try
            {
                return DataReviewerModule.BatchJobManager.GetBatchJobMetadata(Path);
            }
           catch (Exception ex) 
            {
                ErrorHandlingUtilities.ShowError(DataReviewerRes.DataReviewer,ex);
                return null;
            }
         
        }
    }

    internal sealed class ValidationResult
    {
        public bool IsValid;
        public string ValidationErrorMessage;
        public ServiceContracts.reviewerErrors ValidationErrorType;

        public override string ToString()
        {
            // Produces the flag and the message joined by a comma; for example, an invalid result
            // with message "Bad path" gives "False,Bad path".
            return this.IsValid.ToString() + "," + this.ValidationErrorMessage;
        }

        public override bool Equals(Object obj)
        {
            // Equality looks only at IsValid and the message, so results that differ only in
            // ValidationErrorType compare equal; two null messages also match.
            if (obj is ValidationResult && this.IsValid == (obj as ValidationResult).IsValid && string.Equals(this.ValidationErrorMessage, (obj as ValidationResult).ValidationErrorMessage)) 
                return true;
            return false;
        }
    }
}
