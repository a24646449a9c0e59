using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Properties;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.RemoteTask
{
    /// <summary>
    /// The proxy class which wraps utility services for groupping multiple such services
    /// into an imagery processing (analysis or mapping) task to manage the job submission,
    /// polling and completion.
    /// </summary>
    internal class RemoteTaskProxy : IRemoteTaskProxy
    {
        private readonly string _portalURL = string.Empty;
        private readonly esriRemoteTaskType _taskType = esriRemoteTaskType.Unknown;
        private readonly string _taskName = string.Empty;
        private readonly string _outputURI = string.Empty;
        private readonly IDictionary<string, string> _taskParams;

        /// <summary>
        /// Counts of messages already forwarded, so each poll reports only the new tail. Both are
        /// reset to zero when an execution finishes.
        /// </summary>
        private int _lastMsgsCount = 0, _lastQueryMsgsCount = 0;
        private string _jobID = string.Empty;
        private string _paramsInfo = string.Empty;
        /// <summary>
        /// IDs of the in-flight utility jobs for messages and progress. Empty means a new utility
        /// query is submitted on the next poll.
        /// </summary>
        private string _qryMsgJobID = string.Empty, _qryProgJobID = string.Empty;
        private GPExecuteToolFlags _flags = GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems;

        /// <summary>
        /// Volatile because it is set by the caller's thread and cleared on the thread pool thread
        /// at the end of a run.
        /// </summary>
        private volatile bool _isExecuting = false;
        private Func<string, IDictionary<string, string>, Task> _preExecTask;
        private CancellationToken? _cancelToken;
        private RemoteTaskExecuteEventHandler _callback;
        private TaskCompletionSource<IGPResult> _taskCompletionSource;

        /// <summary>
        /// Constructs a new instance of class <see cref="RemoteTaskProxy"/>.
        /// </summary>
        /// <param name="portalURL">The URL to the image processing portal.</param>
        /// <param name="taskType">The type of imagery processing task.</param>
        /// <param name="taskName">The name to save the imagery processing task as.</param>
        /// <param name="taskParams">The parameters including both common raster function
        /// properties and additional raster function arguments. The parameter may be null
        /// and the properites and arguments can be dynamically accepted at the job submission.</param>
        public RemoteTaskProxy(string portalURL, esriRemoteTaskType taskType, string taskName,
                               IDictionary<string, string> taskParams,
                               Func<string, IDictionary<string, string>, Task> preExecTask = null)
        {
            _portalURL = portalURL;
            _taskType = taskType;
            _taskName = taskName;
            _taskParams = taskParams;
            _preExecTask = preExecTask;

            // The output URI is taken out of the parameter dictionary so it is never sent with the
            // job; it is kept only to add the finished output to the map. This mutates the
            // caller's dictionary.
            if (taskParams != null && taskParams.TryGetValue("outputURI", out var outputURI))
            {
                _outputURI = outputURI;
                taskParams.Remove("outputURI");
            }
        }

        /// <summary>
        /// Gets the ID of the last remote job executed.
        /// </summary>
        public string JobID
        {
            get { return _jobID; }
        }

        /// <summary>
        /// Gets the name of the remote task.
        /// </summary>
        public string TaskName
        {
            get { return _taskName; }
        }

        /// <summary>
        /// Gets the URL to the image processing portal.
        /// </summary>
        public string ProcessingPortalURL
        {
            get { return _portalURL; }
        }

        /// <summary>
        /// Gets the type of imagery processing task.
        /// </summary>
        public esriRemoteTaskType TaskType
        {
            get { return _taskType; }
        }

        /// <summary>
        /// Determines the type of utility task for querying remote job messages and progress.
        /// </summary>
        /// <returns>The utility task type automatically determined from the remote task type.</returns>
        public esriRemoteTaskType UtilityTaskType()
        {
            // Reality task types map to reality utilities and ortho types to ortho utilities;
            // every other type falls back to raster utilities.
            if (_taskType == esriRemoteTaskType.RealityMapping ||
                _taskType == esriRemoteTaskType.RealityAnalysis)
                return esriRemoteTaskType.RealityUtilities; 
            else if (_taskType == esriRemoteTaskType.OrthoMapping ||
                     _taskType == esriRemoteTaskType.OrthoAnalysis)
                return esriRemoteTaskType.OrthoUtilities;

            return esriRemoteTaskType.RasterUtilities;
        }

        /// <summary>
        /// Executes the remote task and all its remote jobs asynchronously.
        /// </summary>
        /// <param name="callback">The callback registered to receive notifications about job progress.</param>
        /// <param name="cancelToken">A control lent by the caller to this task to cancel the
        /// job polling operation at any time.</param>
        /// <param name="flags">The flags to control tool execution and post-execution results.</param>
        /// <param name="prevTaskJobID">The job ID of the previous task if tasks are chained.</param>
        /// <param name="queryProgress">True to execute an intermediate utility task to
        /// query the job progress; False to skip.</param>
        /// <returns>The task to execute the remote task asynchronously and the result.</returns>
        public Task<IGPResult> ExecuteAsync(RemoteTaskExecuteEventHandler callback,
                                            CancellationToken cancelToken, GPExecuteToolFlags flags,
                                            string prevTaskJobID = "", bool queryProgress = false)
        {
            // Only one execution per proxy at a time, since the callback, token, counters and job
            // ID are shared fields.
            if (_isExecuting)
                throw new InvalidOperationException("A previous remote task execution is already in progress.");

            _callback = callback;
            _cancelToken = cancelToken;
            _flags = flags;

            // A completion source left from an earlier run is cancelled before being replaced, so
            // nothing still waiting on it hangs.
            _taskCompletionSource?.TrySetCanceled();
            _taskCompletionSource?.Task?.Dispose();
            _taskCompletionSource = new TaskCompletionSource<IGPResult>();

            // Run the job submission and polling on a thread pool thread
            _isExecuting = true;
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                var result = await RunAsync(prevTaskJobID, queryProgress);
                _callback = null;
                _cancelToken = null;
                _isExecuting = false;
                // Counters go back to zero so a later execution forwards its messages from the
                // start.
                _lastMsgsCount = _lastQueryMsgsCount = 0;

                _taskCompletionSource.SetResult(result);
            });

            return _taskCompletionSource.Task;
        }

        /// <summary>
        /// The start main task to encapsulate the Catalog Service APIs on model/utility/timed services.
        /// </summary>
        /// <param name="prevTaskJobID">The job ID of the previous task if tasks are chained.</param>
        /// <param name="queryProgress">True to execute an intermediate utility task to
        /// query the job progress; False to skip.</param>
        /// <returns>The result and job completion information.</returns>
        private async Task<IGPResult> RunAsync(string prevTaskJobID, bool queryProgress)
        {
            IGPResult remoteResult;

            try
            {
                // With the parameters argument list, to write up the common tab for debugging
                if (_taskParams != null)
                {
                    // The parameter and environment summary is built only when results go to
                    // history. The "context" entry is listed in its own Environments section
                    // instead of with the other parameters.
                    if ((_flags & GPExecuteToolFlags.AddToHistory) == GPExecuteToolFlags.AddToHistory)
                    {
                        string envName = "context";
                        _paramsInfo = $"{Environment.NewLine}--- [{RasterResources.RFxParametersTab}] ---{Environment.NewLine}{Environment.NewLine}";
                        _paramsInfo += string.Join(Environment.NewLine, _taskParams.Where(tp => tp.Key != envName).Select(tp => $"{tp.Key}: {tp.Value}"));
                        _paramsInfo += $"{Environment.NewLine}{Environment.NewLine}--- [/{RasterResources.RFxParametersTab}] ---{Environment.NewLine}";

                        if (_taskParams.ContainsKey(envName)) 
                        {
                            _paramsInfo += $"{Environment.NewLine}--- [{RasterResources.Environments}] ---{Environment.NewLine}{Environment.NewLine}";
                            _paramsInfo += envName + ": " + _taskParams[envName];
                            _paramsInfo += $"{Environment.NewLine}{Environment.NewLine}--- [/{RasterResources.Environments}] ---{Environment.NewLine}";
                        }
                        _callback?.Invoke("OnMessage", new RemoteJobMessage[]
                        {
                            new RemoteJobMessage()
                            {
                                Type = GPMessageType.Informative,
                                Text = _paramsInfo
                            }
                        });
                    }

                    // A copy is passed so callback code cannot change the parameters used for
                    // submission.
                    _callback?.Invoke("OnTaskParams", new Dictionary<string, string>(_taskParams));
                }

                // Wait for the input job from the previous task if chained
                if (!string.IsNullOrEmpty(prevTaskJobID) && _preExecTask != null)
                    await _preExecTask(prevTaskJobID, _taskParams);

                // Service request and monitoring loop
                while (true)
                {
                    // The service job submittal and ID
                    if (string.IsNullOrEmpty(_jobID))
                        _jobID = SubmitJob();

                    // More utility tasks to track the submitted jobs' messages and progress
                    ProcessMessage();
                    if (queryProgress)
                        ProcessProgress();

                    // More on the communication messages, values and timed status
                    var jobInfo = GetJobInfo();
                    // Any status at or above Succeeded is treated as terminal, so the loop stops
                    // on success, failure or cancellation. Output is added to the map only on
                    // success and only when the flag asks for it.
                    if (jobInfo != null && jobInfo.Status >= esriRemoteJobStatus.Succeeded)
                    {
                        remoteResult = new RemoteJobResult(_taskParams, jobInfo, _paramsInfo);
                        if (jobInfo.Status == esriRemoteJobStatus.Succeeded
                                && _flags.HasFlag(GPExecuteToolFlags.AddOutputsToMap))
                        {
                            await AddOutputToMapAsync();
                        }
                        break;
                    }

                    // The polling delay which can be interrupted by the cancellation event
                    try
                    {
                        // Polls every 5 seconds. Cancelling the token ends the wait early; the
                        // exception this throws is swallowed so the check below handles it.
                        await Task.Delay(5000, _cancelToken.Value);
                    }
                    catch { }

                    if (_cancelToken?.IsCancellationRequested ?? false)
                    {
                        // The remote job is asked to cancel before the loop exits, and the result
                        // reports Cancelled.
                        CancelJob();
                        remoteResult = new RemoteJobResult(_taskParams, CreatePrematureExitInfo(true), _paramsInfo);
                        break;
                    }
                };
            }
            catch (Exception ex)
            {
                // Any failure, including a rejected submission, becomes a Failed result and the
                // callback is notified, so the task always completes with a result instead of
                // throwing.
                remoteResult = new RemoteJobResult(_taskParams, CreatePrematureExitInfo(false, true), _paramsInfo);
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            finally
            {
                // An empty job value under the task key signals the caller that tracking of this
                // job has ended.
                if (!string.IsNullOrEmpty(_jobID))
                    _callback?.Invoke($"{_portalURL}\\{_taskType}\\{_taskName}", string.Empty);
            }

            // Done and clean up
            _qryMsgJobID = _qryProgJobID = string.Empty;
            return remoteResult;
        }

        private string SubmitJob()
        {
            var jobID = DataSourcesRasterModule.SubmitJob(_portalURL, _taskType, _taskName, _taskParams);
            if (!string.IsNullOrEmpty(jobID))
                _callback?.Invoke($"{_portalURL}\\{_taskType}\\{_taskName}", jobID);
            else
            {
                _callback?.Invoke("OnMessage", new RemoteJobMessage[]
                {
                    new RemoteJobMessage()
                    {
                        Type = GPMessageType.Error,
                        Text = $"Failed to submit remote task: {_taskName}"
                    }
                });
                // Job info is fetched once more so any server messages about the rejection reach
                // the caller before the exception.
                GetJobInfo();
                throw new Exception("The task request was not accepted by the processing endpoint.");
            }

            _callback?.Invoke("OnMessage", new RemoteJobMessage[]
            {
                new RemoteJobMessage()
                {
                    Type = GPMessageType.Informative,
                    Text = RasterResources.JobIDLabel + jobID
                }
            });
            return jobID;
        }

        private RemoteJobInfo GetJobInfo()
        {
            var jobInfo = DataSourcesRasterModule.GetJobInfo(_portalURL, _taskType, _taskName, _jobID, false);
            // Only messages past the forwarded count are sent. Example: with 3 already sent and 5
            // now present, messages 4 and 5 are sent and the count becomes 5.
            if (jobInfo?.Messages != null && jobInfo.Messages.Count - _lastMsgsCount > 0)
            {
                _callback?.Invoke("OnMessage", jobInfo.Messages.Skip(_lastMsgsCount).Take(jobInfo.Messages.Count - _lastMsgsCount).ToArray());
                _lastMsgsCount = jobInfo.Messages.Count;
            }
            if (jobInfo != null)
                _callback?.Invoke("OnJobInfo", jobInfo);

            return jobInfo;
        }

        private bool CancelJob()
        {
            var result = DataSourcesRasterModule.CancelJob(_portalURL, _taskType, _taskName, _jobID);
            GetJobInfo();
            return result;
        }

        private async Task AddOutputToMapAsync()
        {
            // Without an output URI, or with no valid project or active map, nothing is added.
            if (string.IsNullOrEmpty(_outputURI))
                return;

            try
            {
                int projId = Project.Current.GetID();
                var mapUri = DataSourcesRasterModule.MappingInternal.ActiveMapView?.Map?.URI;
                if (projId < 0 || string.IsNullOrEmpty(mapUri))
                    return;

                await DataSourcesRasterModule.AddJobResultServiceToMapAsync(projId, mapUri, _outputURI);
            }
            catch (Exception ex)
            {
                // A map failure is only reported; it does not change the job result.
                DataSourcesRasterUtils.ProcessException("RemoteTaskProxy", "AddOutputToMapAsync", ex);
            }
        }

        /// <summary>
        /// Creates a job information object to hold job status information.
        /// </summary>
        /// <param name="cancelled">True if the job was cancelled; False otherwise.</param>
        /// <param name="notify">True to notify the client by call-back; False not to.</param>
        /// <returns>An instance of the <see cref="RemoteJobInfo"/> class with populated job information.</returns>
        private RemoteJobInfo CreatePrematureExitInfo(bool cancelled, bool notify = false)
        {
            var jobInfo = new RemoteJobInfo()
            {
                Status = cancelled ?
                            esriRemoteJobStatus.Cancelled :
                            esriRemoteJobStatus.Failed
            };

            if (notify && jobInfo != null)
                _callback?.Invoke("OnJobInfo", jobInfo);
            return jobInfo;
        }

        /// <summary>
        /// Sends a utility remote task to query the latest remote job messages,
        /// and sends the messages to the client via a callback.
        /// </summary>
        /// <returns>The message job ID if any sent.</returns>
        private string ProcessMessage()
        {
            // A utility query is submitted on one poll and read on a later one. When it reaches a
            // terminal status the ID is cleared, so the next poll starts a fresh query.
            if (string.IsNullOrEmpty(_qryMsgJobID))
            {
                var msgParams = new Dictionary<string, string>();
                msgParams.Add("jobId", _jobID);
                _qryMsgJobID = DataSourcesRasterModule.SubmitJob(_portalURL, UtilityTaskType(), "QueryMessage", msgParams);
            }
            else
            {
                var queryMsgs = DataSourcesRasterModule.GetJobInfo(_portalURL, UtilityTaskType(), "QueryMessage", _qryMsgJobID);
                if (queryMsgs != null && queryMsgs.Status >= esriRemoteJobStatus.Succeeded)
                {
                    if (!string.IsNullOrEmpty(queryMsgs.ReturnValue))
                    {
                        var strMessages = queryMsgs.ReturnValue.Split("\n", StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                        // The query returns the full message list each time, so lines already sent
                        // are skipped by index. Each line is read as JSON; if parsing or a field
                        // fails, the raw line is kept as the text with Informative type.
                        if (strMessages != null && strMessages.Length > _lastQueryMsgsCount)
                        {
                            var messages = new IGPMessage[strMessages.Length - _lastQueryMsgsCount];
                            for (int i = _lastQueryMsgsCount; i < strMessages.Length; i++)
                            {
                                var msgType = GPMessageType.Informative;
                                var description = strMessages[i];

                                // Deserialize the JSON string to a dictionary
                                var obj = strMessages[i].ToJSONObject();
                                obj?.TryGetMemberValue("messageType", out msgType);
                                obj?.TryGetMemberValue("description", out description);
                                description ??= strMessages[i];

                                messages[i - _lastQueryMsgsCount] = new RemoteJobMessage() { Type = msgType, Text = description };
                            }
                            _callback?.Invoke("OnMessage", messages);
                            _lastQueryMsgsCount = strMessages.Length;
                        }
                    }
                    _qryMsgJobID = string.Empty;
                }
            }

            return _qryMsgJobID;
        }

        /// <summary>
        /// Sends a utility remote task to query the latest remote job progress,
        /// and sends the result to the client via a callback.
        /// </summary>
        /// <returns>The progress job ID if any sent.</returns>
        private string ProcessProgress()
        {
            // Same submit-then-read cycle as messages. The progress value is passed to the
            // callback as-is.
            if (string.IsNullOrEmpty(_qryProgJobID))
            {
                var msgParams = new Dictionary<string, string>();
                msgParams.Add("jobId", _jobID);
                _qryProgJobID = DataSourcesRasterModule.SubmitJob(_portalURL, UtilityTaskType(), "QueryProgress", msgParams);
            }
            else
            {
                var queryProg = DataSourcesRasterModule.GetJobInfo(_portalURL, UtilityTaskType(), "QueryProgress", _qryProgJobID);
                if (queryProg != null && queryProg.Status >= esriRemoteJobStatus.Succeeded)
                {
                    _callback?.Invoke("OnProgress", queryProg.ReturnValue);
                    _qryProgJobID = string.Empty;
                }
            }

            return _qryProgJobID;
        }
    }
}
