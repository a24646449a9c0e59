/*
 * Reports a presentation export's outcome as a success flag plus any captured exception.
 */
namespace ServiceContracts
{
    using System;

    internal class PresentationExportFeedback
    {
        public bool Success { get; set; }
        public Exception Exception { get; set; }
    }
}
