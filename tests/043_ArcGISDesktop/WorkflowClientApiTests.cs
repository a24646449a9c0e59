/*
 * Tests the workflow client's calls to its server and the conversion of a search reply into rows.
 * StartServer runs an HttpListener on a loopback port. For each request it adds one log entry
 * holding the method, the path with its query, the Authorization header and the body, then replies
 * with the status and body that the test's answer function returns. Tests point the client at the
 * returned url, make a call and then check the log. A finally block stops the listener, which ends
 * its background loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.WorkflowClient
{
  public class WorkflowClientApiTests
  {
    /// <summary>A local server on a free port: it records each request and answers from what was sent.</summary>
    private static (HttpListener listener, string url) StartServer(Func<HttpListenerRequest, string, (int status, string body)> answer, List<string> log)
    {
      // Binding port 0 lets the system pick a free port. The probe only reads that number and is
      // stopped so that the HttpListener can take the port.
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      var port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      // HttpListener prefixes must end with a slash, and every request under /server/ on that port
      // reaches this listener.
      var url = $"http://127.0.0.1:{port}/server/";
      var listener = new HttpListener();
      listener.Prefixes.Add(url);
      listener.Start();
      Task.Run(async () =>
      {
        while (listener.IsListening)
        {
          HttpListenerContext context;
          // GetContextAsync throws once Stop is called, and the catch ends the loop there.
          try { context = await listener.GetContextAsync(); } catch { return; }
          var body = new StreamReader(context.Request.InputStream).ReadToEnd();
          // The request is logged before its reply is written, so a client that has received its
          // reply finds its request already in the log.
          log.Add($"{context.Request.HttpMethod} {context.Request.Url.PathAndQuery} {context.Request.Headers["Authorization"]} {body}");
          var (status, reply) = answer(context.Request, body);
          context.Response.StatusCode = status;
          var bytes = System.Text.Encoding.UTF8.GetBytes(reply);
          context.Response.OutputStream.Write(bytes, 0, bytes.Length);
          context.Response.Close();
        }
      });
      return (listener, url);
    }

    // Job: the jobs manager refreshes a job's step through the server's job action call.
    [Fact]
    public void RefreshingAStepSendsTheJobAction()
    {
      var log = new List<string>();
      // Every request gets status 200 with a body of {"success":true}, whatever was sent.
      var (listener, url) = StartServer((request, body) => (200, new JObject { ["success"] = true }.ToString()), log);
      try
      {
        var module = new ConfigurationManagerTests.Module();
        ((ConfigurationManagerTests.Factory)module.SwaggerApiFactory).Url = url;
        var jobs = new JobsManager(module);

        jobs.RefreshStep("job1", "s2");
        // Single fails unless exactly one request arrived. In the entry, the Authorization header
        // sits between the path and the body, so the path is checked from the start and the JSON
        // body from the end.
        Assert.StartsWith("POST /server/org/item/jobs/job1/action?token=token", log.Single());
        Assert.EndsWith("{\"type\":\"RefreshStatus\",\"stepIds\":[\"s2\"]}", log[0]);
      }
      finally
      {
        // Stopping in finally frees the port and ends the server loop even when an assertion
        // fails.
        listener.Stop();
      }
    }

    // The job action call that the jobs manager makes: an error status becomes an ApiException with that status, and a
    // call without a job id is refused before it is sent.
    [Fact]
    public void AJobActionsErrorStatusBecomesAnApiException()
    {
      var log = new List<string>();
      var (listener, url) = StartServer((request, body) => (404, "{\"error\":{\"message\":\"no such job\"}}"), log);
      try
      {
        IJobsApi api = new JobsApi(url);
        // The server answers 404 to everything, and the exception's ErrorCode carries that status.
        var error = Assert.Throws<ApiException>(() => api.JobAction("job2", "org", "item", null, null));
        Assert.Equal(404, error.ErrorCode);
        Assert.Throws<ApiException>(() => api.JobAction(null, "org", "item"));
        // Only the first call's request is in the log, because the call with a null job id threw
        // before reaching the server.
        Assert.Single(log);
      }
      finally
      {
        listener.Stop();
      }
    }

    /// <summary>
    /// ToSearchResult pairs each row's values with Fields by position: with fields jobId and
    /// jobName, the row j1, Roads gives jobId j1 and jobName Roads. A row holding a second value
    /// against a single field throws ArgumentOutOfRangeException.
    /// </summary>
    [Fact]
    public void ASearchResultMapsEachRowsValuesToTheFieldsInOrderAndRefusesARowLongerThanTheFields()
    {
      var result = new EsriWorkflowModelsRestJobQueryResult
      {
        Q = "q", Start = 0, Num = 2, NextStart = 2,
        Fields = new List<EsriWorkflowModelsRestQueryResultFieldDefinition> { new() { Name = "jobId" }, new() { Name = "jobName" } },
        Results = new List<List<object>> { new() { "j1", "Roads" }, new() { "j2", new JArray("a", "b") } }
      }.ToSearchResult();

      Assert.Equal(new[] { "jobId", "jobName" }, result.Fields.Select(f => f.Name));
      Assert.Equal("Roads", result.Results[0]["jobName"]);
      // The JArray value comes back as a list that still holds both of its items.
      Assert.Equal(2, ((System.Collections.IList)result.Results[1]["jobName"]).Count);

      var tooLong = new EsriWorkflowModelsRestJobQueryResult
      {
        Fields = new List<EsriWorkflowModelsRestQueryResultFieldDefinition> { new() { Name = "jobId" } },
        Results = new List<List<object>> { new() { "j1", "extra" } }
      };
      Assert.Throws<ArgumentOutOfRangeException>(() => tooLong.ToSearchResult());
    }
  }

}
