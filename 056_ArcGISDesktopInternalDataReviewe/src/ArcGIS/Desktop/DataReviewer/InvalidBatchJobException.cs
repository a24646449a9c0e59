/*
 * Exception that carries a message and the batch job file it concerns, which callers read back
 * through InvalidBatchJob.
 */
using System;

namespace ArcGIS.Desktop.DataReviewer
{
    public sealed class InvalidBatchJobException : Exception
    {
        private string _batchjobFile;

        internal InvalidBatchJobException(string message, string batchjob)
            : base(message)
        {
            _batchjobFile = batchjob;
        }

        public string InvalidBatchJob
        {
            get { return _batchjobFile; }
        }
    }
}
