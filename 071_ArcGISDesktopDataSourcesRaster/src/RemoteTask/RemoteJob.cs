using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.RemoteTask
{
  /// <summary>A message of a job that runs on the portal's server, as the job's JSON gives it.</summary>
  internal class RemoteJobMessage : IGPMessage
  {
    public GPMessageType Type { get; set; }

    public string Text { get; set; }

    public int ErrorCode { get; set; }
  }

  /// <summary>The state of a job that runs on the portal's server: its status, messages and what it returned.</summary>
  internal class RemoteJobInfo
  {
    public string JobID { get; set; }

    public esriRemoteJobStatus Status { get; set; }

    public List<RemoteJobMessage> Messages { get; set; }

    /// <summary>The job's return value (for the utility tasks, the text they queried).</summary>
    public string ReturnValue { get; set; }

    /// <summary>The job's output values by output parameter name.</summary>
    public Dictionary<string, string> Results { get; set; }
  }

  /// <summary>
  /// The result of a remote task as the geoprocessing tools' runs report theirs: the job's status,
  /// messages and outputs, and the task parameters it ran with.
  /// </summary>
  internal class RemoteJobResult : IGPResult
  {
    private readonly IDictionary<string, string> _taskParams;
    private readonly RemoteJobInfo _jobInfo;
    private readonly string _paramsInfo;

    public RemoteJobResult(IDictionary<string, string> taskParams, RemoteJobInfo jobInfo, string paramsInfo)
    {
      _taskParams = taskParams ?? new Dictionary<string, string>();
      _jobInfo = jobInfo ?? new RemoteJobInfo { Status = esriRemoteJobStatus.Failed };
      _paramsInfo = paramsInfo;
    }

    /// <summary>The summary of the parameters and environments the task ran with.</summary>
    public string ParametersInfo => _paramsInfo;

    public IReadOnlyList<string> Values => (_jobInfo.Results ?? new Dictionary<string, string>()).Values.ToList();

    public IReadOnlyList<string> ValueTypes => (_jobInfo.Results ?? new Dictionary<string, string>()).Keys.ToList();

    public int ErrorCode => IsFailed ? 1 : 0;

    public bool IsFailed => _jobInfo.Status == esriRemoteJobStatus.Failed || _jobInfo.Status == esriRemoteJobStatus.TimedOut;

    public bool IsCanceled => _jobInfo.Status == esriRemoteJobStatus.Cancelled;

    public IEnumerable<IGPMessage> Messages => _jobInfo.Messages ?? Enumerable.Empty<IGPMessage>();

    public bool HasWarnings => Messages.Any(message => message.Type == GPMessageType.Warning);

    public IEnumerable<IGPMessage> ErrorMessages => Messages.Where(message => message.Type == GPMessageType.Error);

    public IEnumerable<Tuple<string, string, string, bool>> Parameters =>
      _taskParams.Select(p => Tuple.Create(p.Key, p.Key, string.Empty, false));

    public IEnumerable<Tuple<string, string, string>> Environments => Enumerable.Empty<Tuple<string, string, string>>();

    public string ReturnValue => _jobInfo.ReturnValue;
  }
}
