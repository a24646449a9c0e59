namespace ArcGIS.Desktop.Internal.DataReviewer
{
    /// <summary>
    /// What the batch job service answers for a set of batch job files: whether the check
    /// succeeded, and the files it supports and those it found invalid (either may be null).
    /// </summary>
    internal sealed class BatchJobValidationResult
    {
        public bool IsValid;
        public string[] supportedBatchJobs;
        public string[] invalidBatchJobs;
    }
}
