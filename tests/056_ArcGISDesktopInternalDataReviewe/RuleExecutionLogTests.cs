/*
 * Builds a run summary from the engine's execution info, turns it into text, and appends it to a
 * temporary log file. The test then reads the file and checks for each labeled line.
 */
using System.IO;
using ArcGIS.Desktop.Internal.DataReviewer;
using Xunit;

namespace Tests.ArcGISDesktopDataReviewer
{
  // When a rules run completes, the engine's execution info becomes the run's summary, which is
  // appended as a framed block to the run's text log.
  public class RuleExecutionLogTests
  {
    [Fact]
    public void CompletedRunIsAppendedToTheLogAsItsSummary()
    {
      // Each value is distinct, so each labeled line can only match its own field.
      var executionInfo = new ServiceContracts.RuleExecutionInfo
      {
        TotalResultsCount = 12,
        TotalRecordsValidated = 340,
        ExecutionStartTime = "10:00:00",
        ExecutionEndTime = "10:00:05",
        TotalExecutionTime = "00:00:05"
      };
      RuleExecutionLogInfo info = RuleExecutionLogUtilities.CreateRuleExecutionLogInfo(executionInfo);
      string text = RuleExecutionLogUtilities.ConvertRuleExecutionInfoToText(info);

      // A random name in the temp folder keeps runs apart; the finally block removes the file.
      string logFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      try
      {
        RuleExecutionLogUtilities.UpdateLog(text, logFilePath);
        // A call with an empty path must not throw; the assertions read only logFilePath.
        RuleExecutionLogUtilities.UpdateLog(text, "");

        string log = File.ReadAllText(logFilePath);
        Assert.Contains("Reviewer Validation Rules Execution Summary", log);
        Assert.Contains("Start time                : 10:00:00", log);
        Assert.Contains("Total records validated   : 340", log);
        // TotalResultsCount (12) is written under the label "Total records returned".
        Assert.Contains("Total records returned    : 12", log);
        Assert.Contains("End time                  : 10:00:05", log);
        Assert.Contains("Total execution time      : 00:00:05", log);
      }
      finally
      {
        File.Delete(logFilePath);
      }
    }
  }
}
