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
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      var port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      var url = $"http://127.0.0.1:{port}/server/";
      var listener = new HttpListener();
      listener.Prefixes.Add(url);
      listener.Start();
      Task.Run(async () =>
      {
        while (listener.IsListening)
        {
          HttpListenerContext context;
          try { context = await listener.GetContextAsync(); } catch { return; }
          var body = new StreamReader(context.Request.InputStream).ReadToEnd();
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

    [Fact]
    public void AJobsStepsAreRunInOrderThroughTheJobActionCallAndAnErrorStatusBecomesAnApiException()
    {
      var log = new List<string>();
      // The stand-in server runs a step it is told to run and refuses any other job than job1.
      var (listener, url) = StartServer((request, body) =>
        request.Url.AbsolutePath.Contains("/jobs/job1/")
          ? (200, new JObject { ["success"] = JObject.Parse(body)["type"]?.ToString() is "Run" or "Finish" }.ToString())
          : (404, "{\"error\":{\"message\":\"no such job\"}}"), log);
      try
      {
        IJobsApi api = new JobsApi(url);
        api.Configuration.AccessToken = "tok";
        Assert.True(api.JobAction("job1", "org", "item", "t1", new EsriWorkflowModelsRestJobActionBody(EsriWorkflowModelsRestJobActionBody.TypeEnum.Run)).Success);
        Assert.True(api.JobAction("job1", "org", "item", "t1", new EsriWorkflowModelsRestJobActionBody(EsriWorkflowModelsRestJobActionBody.TypeEnum.Finish)).Success);
        Assert.False(api.JobAction("job1", "org", "item", "t1", new EsriWorkflowModelsRestJobActionBody(EsriWorkflowModelsRestJobActionBody.TypeEnum.SetCurrentStep, new List<string> { "s2" })).Success);

        Assert.Equal("POST /server/org/item/jobs/job1/action?token=t1 Bearer tok {\"type\":\"Run\"}", log[0]);
        Assert.EndsWith("{\"type\":\"Finish\"}", log[1]);
        Assert.EndsWith("{\"type\":\"SetCurrentStep\",\"stepIds\":[\"s2\"]}", log[2]);

        var error = Assert.Throws<ApiException>(() => api.JobAction("job2", "org", "item", null, null));
        Assert.Equal(404, error.ErrorCode);
        Assert.Throws<ApiException>(() => api.JobAction(null, "org", "item"));
      }
      finally
      {
        listener.Stop();
      }
    }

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
