// Stand-in for the BigQuery REST data classes that BigQueryUtil reads (not served by NuGet here).
using System.Collections.Generic;

namespace Google.Apis.Bigquery.v2.Data
{
    /// <summary>
    /// One error of a job: a short reason code and a message for people.
    /// </summary>
    public class ErrorProto
    {
        public string Reason { get; set; }
        public string Message { get; set; }
        public string Location { get; set; }

        public override string ToString()
        {
            return Reason + ": " + Message;
        }
    }

    /// <summary>
    /// The state of a job. ErrorResult is set when the job failed; Errors lists every error met.
    /// </summary>
    public class JobStatus
    {
        public string State { get; set; }
        public ErrorProto ErrorResult { get; set; }
        public IList<ErrorProto> Errors { get; set; }
    }

    public class DatasetReference
    {
        public string ProjectId { get; set; }
        public string DatasetId { get; set; }
    }
}
