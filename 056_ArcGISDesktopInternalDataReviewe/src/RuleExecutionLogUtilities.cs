/*
 * Builds log file paths under the user's local application data folder and writes rule-run
 * summaries there. A service RuleExecutionInfo is copied into a RuleExecutionLogInfo. That can be
 * rendered as XML or as aligned text, and text can be appended to a log file between banner lines.
 * Exceptions from folder creation, serialization and writing are passed on to the caller.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.IO;
using System;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
  internal class RuleExecutionLogUtilities
  {
    /// <summary>
    /// With createFolder false, the path is returned without touching the disk.
    /// </summary>
    internal static string GetLogFileFolderPath(bool createFolder)
    {
      try
      {
        string currentFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        currentFolderPath = System.IO.Path.Combine(currentFolderPath, "ExampleVendor\\DataReviewer");

        if (createFolder && !Directory.Exists(currentFolderPath))
        {
          Directory.CreateDirectory(currentFolderPath);
        }

        return currentFolderPath;
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// A null or empty name returns "" and creates nothing. Otherwise the log folder is created if
    /// it is missing.
    /// </summary>
    internal static string GetLogFilePath(string logFileName)
    {
      if (string.IsNullOrEmpty(logFileName))
      {
        return "";
      }

      string logFileFolderPath = GetLogFileFolderPath(true);
      string logFilePath = Path.Combine(logFileFolderPath, logFileName);
      return logFilePath;
    }
    /// <summary>
    /// The name is the prefix, 32 hex digits from a new GUID in "N" format without hyphens, then
    /// ".log", so each call gives a fresh file.
    /// </summary>
    internal static string CreateNewLogFilePath()
    {
      string logFileFolderPath = GetLogFileFolderPath(true);
      string uniqueFileID = Guid.NewGuid().ToString("N");
      string logFileName = string.Format(Constants.RuleExecutionLogFileNamePrefix + "{0}.log", uniqueFileID);
      string logFilePath = Path.Combine(logFileFolderPath, logFileName);
      return logFilePath;
    }
    /// <summary>
    /// Copies the five summary values one to one. executionInfo must not be null.
    /// </summary>
    internal static RuleExecutionLogInfo CreateRuleExecutionLogInfo(ServiceContracts.RuleExecutionInfo executionInfo)
    {
      RuleExecutionLogInfo info = new RuleExecutionLogInfo();
      info.TotalValidationResults = executionInfo.TotalResultsCount;
      info.TotalRecordsValidated = executionInfo.TotalRecordsValidated;
      info.StartTime = executionInfo.ExecutionStartTime;
      info.EndTime = executionInfo.ExecutionEndTime;
      info.ExecutionTime = executionInfo.TotalExecutionTime;
      return info;
    }
    /// <summary>
    /// Returns "" for null. Otherwise returns the XML of the summary's five public properties.
    /// </summary>
    internal static string SerializeLogFile(ArcGIS.Desktop.Internal.DataReviewer.RuleExecutionLogInfo executionInfo)
    {
      if (executionInfo == null)
      {
        return "";
      }

      string outputXml = "";
      try
      {
        XmlSerializer objXmlSerializer = new XmlSerializer(typeof(ArcGIS.Desktop.Internal.DataReviewer.RuleExecutionLogInfo));
        if (objXmlSerializer != null)
        {
          using (StringWriter sw = new StringWriter())
          {
            objXmlSerializer.Serialize(sw, executionInfo);
            return sw.ToString();
          }
        }

        return outputXml;
      }
      catch(Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Returns "" for null. The labels are padded to equal width, so the values line up in one
    /// column.
    /// </summary>
    internal static string ConvertRuleExecutionInfoToText(ArcGIS.Desktop.Internal.DataReviewer.RuleExecutionLogInfo executionInfo)
    {
      if (executionInfo == null)
      {
        return "";
      }
      try
      {
        using (StringWriter sw = new StringWriter())
        {
          sw.WriteLine("Start time                : " + executionInfo.StartTime);
          sw.WriteLine("Total records validated   : " + executionInfo.TotalRecordsValidated.ToString());
          sw.WriteLine("Total records returned    : " + executionInfo.TotalValidationResults.ToString());
          sw.WriteLine("End time                  : " + executionInfo.EndTime);
          sw.WriteLine("Total execution time      : " + executionInfo.ExecutionTime);
          return sw.ToString();
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    /// <summary>
    /// Nothing is written for an empty path. File.AppendText creates the file if needed, and each
    /// call adds a blank line, a header, the text and a footer.
    /// </summary>
    internal static void UpdateLog(string newLogInfo, string logFilePath)
    {
      try
      {
        if (string.IsNullOrEmpty(logFilePath))
          return;
        using (StreamWriter w = File.AppendText(logFilePath))
        {
          w.WriteLine(""); // add blank line
          w.WriteLine("============================================== Reviewer Validation Rules Execution Summary ===================================");
          w.WriteLine(newLogInfo);
          w.WriteLine("==============================================================================================================================");
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
    }
}
