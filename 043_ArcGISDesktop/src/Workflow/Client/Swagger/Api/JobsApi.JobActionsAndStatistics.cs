/*
 * Adds three server calls to the jobs api: reading a job's location, posting an action on a job,
 * and reading job statistics. Each call comes in layers: the plain method returns the response's
 * Data, the WithHttpInfo method returns the whole ApiResponse, and the synchronous forms wait on
 * the asynchronous ones. The asynchronous WithHttpInfo forms for location and action build the
 * request by handing SendRequestAsync a request name, a route template, an HTTP method and a
 * dictionary of path values.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>The job calls that the other pieces lack: job location, job actions and statistics.</summary>
    internal partial class JobsApi
    {
        /// <summary>
        /// Blocks the calling thread until the asynchronous request finishes;
        /// GetAwaiter().GetResult() rethrows a failure as its own exception rather than as an
        /// AggregateException.
        /// </summary>
        public ApiResponse<EsriWorkflowModelsRestLocation> GetJobLocationWithHttpInfo(string jobId, string orgId, string itemId, string token = null)
            => GetJobLocationWithHttpInfoAsync(jobId, orgId, itemId, token).GetAwaiter().GetResult();

        public async Task<EsriWorkflowModelsRestLocation> GetJobLocationAsync(string jobId, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default)
            => (await GetJobLocationWithHttpInfoAsync(jobId, orgId, itemId, token, cancellationToken)).Data;

        /// <summary>
        /// Sent as a GET with a null body; the dictionary's keys jobId, orgId and itemId name the
        /// three placeholders in the route.
        /// </summary>
        public Task<ApiResponse<EsriWorkflowModelsRestLocation>> GetJobLocationWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default)
            => this.SendRequestAsync<EsriWorkflowModelsRestLocation>("GetJobLocation", "/{orgId}/{itemId}/jobs/{jobId}/location", EsriHttpMethod.GET, new() { ["jobId"] = jobId, ["orgId"] = orgId, ["itemId"] = itemId }, token, null, cancellationToken);

        /// <summary>
        /// Goes through JobActionWithHttpInfo, so it too blocks until the POST returns, and then
        /// gives back only Data.
        /// </summary>
        public EsriWorkflowModelsRestJobActionResponse JobAction(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobActionBody esriWorkflowModelsRestJobActionBody = null)
            => JobActionWithHttpInfo(jobId, orgId, itemId, token, esriWorkflowModelsRestJobActionBody).Data;

        public ApiResponse<EsriWorkflowModelsRestJobActionResponse> JobActionWithHttpInfo(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobActionBody esriWorkflowModelsRestJobActionBody = null)
            => JobActionWithHttpInfoAsync(jobId, orgId, itemId, token, esriWorkflowModelsRestJobActionBody).GetAwaiter().GetResult();

        public async Task<EsriWorkflowModelsRestJobActionResponse> JobActionAsync(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobActionBody esriWorkflowModelsRestJobActionBody = null, CancellationToken cancellationToken = default)
            => (await JobActionWithHttpInfoAsync(jobId, orgId, itemId, token, esriWorkflowModelsRestJobActionBody, cancellationToken)).Data;

        /// <summary>
        /// Posts the action body, which may be null, to the job's action route, and passes the
        /// caller's cancellation token on to SendRequestAsync.
        /// </summary>
        public Task<ApiResponse<EsriWorkflowModelsRestJobActionResponse>> JobActionWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobActionBody esriWorkflowModelsRestJobActionBody = null, CancellationToken cancellationToken = default)
            => this.SendRequestAsync<EsriWorkflowModelsRestJobActionResponse>("JobAction", "/{orgId}/{itemId}/jobs/{jobId}/action", EsriHttpMethod.POST, new() { ["jobId"] = jobId, ["orgId"] = orgId, ["itemId"] = itemId }, token, esriWorkflowModelsRestJobActionBody, cancellationToken);

        /// <summary>
        /// Statistics cover the whole workflow item, so no job id is among the parameters; the
        /// query body is optional and defaults to null.
        /// </summary>
        public EsriWorkflowModelsRestJobStatistics JobStatistics(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobStatisticsQuery esriWorkflowModelsRestJobStatisticsQuery = null)
            => JobStatisticsWithHttpInfo(orgId, itemId, token, esriWorkflowModelsRestJobStatisticsQuery).Data;

        public ApiResponse<EsriWorkflowModelsRestJobStatistics> JobStatisticsWithHttpInfo(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobStatisticsQuery esriWorkflowModelsRestJobStatisticsQuery = null)
            => JobStatisticsWithHttpInfoAsync(orgId, itemId, token, esriWorkflowModelsRestJobStatisticsQuery).GetAwaiter().GetResult();

        /// <summary>
        /// Awaits the HTTP-info form and keeps only its Data; the token lets the caller cancel the
        /// request.
        /// </summary>
        public async Task<EsriWorkflowModelsRestJobStatistics> JobStatisticsAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobStatisticsQuery esriWorkflowModelsRestJobStatisticsQuery = null, CancellationToken cancellationToken = default)
            => (await JobStatisticsWithHttpInfoAsync(orgId, itemId, token, esriWorkflowModelsRestJobStatisticsQuery, cancellationToken)).Data;
    }
}
