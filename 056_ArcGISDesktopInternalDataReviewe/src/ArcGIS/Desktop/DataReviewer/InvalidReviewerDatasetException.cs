/*
 * Exception for a reviewer workspace or dataset problem. It can be built from a message alone, a
 * message and an inner exception, or a message and a reviewerErrors code. Only the third
 * constructor sets ReviewerError; the other two leave it at the enum's default value.
 */
using System;

namespace ArcGIS.Desktop.DataReviewer
{
    public sealed class InvalidReviewerDatasetException : Exception
    {
        private ServiceContracts.reviewerErrors _revError;

        internal InvalidReviewerDatasetException(string message)
            : base(message)
        { }

        internal InvalidReviewerDatasetException(string message, Exception inner)
            : base(message, inner)
        { }

        internal InvalidReviewerDatasetException(string message, ServiceContracts.reviewerErrors error)
            : base(message)
        {
            ReviewerError = error;
        }
                
        internal ServiceContracts.reviewerErrors ReviewerError
        {
            get { return _revError; }
            set { _revError = value; }
        }
    }
}
