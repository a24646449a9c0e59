/*
 * Summary of one rule run: two counts plus start, end and elapsed times held as strings.
 */
using System;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
  public class RuleExecutionLogInfo
  {
    public Int64 TotalRecordsValidated { get; set; }
    public Int64 TotalValidationResults { get; set; }
    public string StartTime { get; set; }
    public string EndTime { get; set; }
    public string ExecutionTime { get; set; }
  }
}
