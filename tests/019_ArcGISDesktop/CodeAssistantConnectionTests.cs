/*
 * Checks how ConnectionHandle.Generate talks to its service over HTTP: a status request, then the
 * generate request, then pulls. A local HttpListener plays the service: it answers by each posted
 * JSON body's "kind" and records the kinds in order. Pull replies come from a queue of two canned
 * JSON arrays. A second test points the handle at an address that never resolves and expects a
 * single failed message instead of an exception.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.GeoProcessing.AI.CodeAssistant;
using Xunit;

namespace Tests.ArcGISDesktopGeoProcessing
{
  // The code assistant's requests to its service on this computer: the service is asked whether it is ready, the
  // request is posted, and what it generates is pulled until the end of the answer.
  public class CodeAssistantConnectionTests
  {
    /// <summary>
    /// Serializes to an object with status, kind and a value array; value_as_triple reads the
    /// array's first three entries.
    /// </summary>
    private static string Reply(string status, string kind, params string[] value) =>
      JsonSerializer.Serialize(new { status, kind, value });

    [Fact]
    public async Task A_request_gives_the_generated_messages_up_to_the_end_of_the_answer()
    {
      // Binding port 0 lets the system pick a free port. The probe is stopped so the HttpListener
      // can take that port.
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();

      using var listener = new HttpListener();
      listener.Prefixes.Add($"http://127.0.0.1:{port}/");
      listener.Start();
      var pulls = new ConcurrentQueue<string>(new[]
      {
        "[" + Reply("ok", "generate-partial", "0", "ok", "import arcpy") + "]",
        "[" + Reply("ok", "generate-end", "0", "ok", "import arcpy\nprint(1)") + "]",
      });
      var asked = new ConcurrentQueue<string>();
      _ = Task.Run(async () =>
      {
        while (listener.IsListening)
        {
          HttpListenerContext ctx;
          // GetContextAsync throws once the listener is stopped, which ends the loop.
          try { ctx = await listener.GetContextAsync(); } catch { return; }
          string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
          string kind = JsonDocument.Parse(body).RootElement.GetProperty("kind").GetString();
          asked.Enqueue(kind);
          string reply = kind switch
          {
            "status" => Reply("ok", "status", "0", "ready", ""),
            "generate" => Reply("ok", "generate-begin", "0", "ok", ""),
            _ => pulls.TryDequeue(out var p) ? p : Reply("error", "error", "nothing more"),
          };
          var bytes = Encoding.UTF8.GetBytes(reply);
          ctx.Response.ContentType = "application/json";
          await ctx.Response.OutputStream.WriteAsync(bytes);
          ctx.Response.Close();
        }
      });

      var handle = new ConnectionHandle(new Uri($"http://127.0.0.1:{port}/"));
      var kinds = new List<string>();
      string answer = null;
      await foreach (var m in handle.Generate("print one", true))
      {
        kinds.Add(m.kind);
        // The answer ends as the third value of the last message, the full code sent with
        // generate-end.
        answer = m.value_as_triple().Item3;
      }
      listener.Stop();

      Assert.Equal(new[] { "generate-begin", "generate-partial", "generate-end" }, kinds);
      Assert.Equal("import arcpy\nprint(1)", answer);
      // The client checks readiness before generating and makes no pull after generate-end.
      Assert.Equal(new[] { "status", "generate", "pull", "pull" }, asked);
    }

    [Fact]
    public async Task A_service_that_does_not_answer_gives_one_error_message()
    {
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();

      // The address is not this computer's loopback name, so no service host is started for it.
      var handle = new ConnectionHandle(new Uri($"http://localhost.invalid:{port}/"));
      var messages = new List<ipc_message>();
      await foreach (var m in handle.Generate("print one", true))
        messages.Add(m);

      // Assert.Single also checks that an unreachable service ends the enumeration after one
      // message, with no exception thrown.
      var only = Assert.Single(messages);
      Assert.False(only.IsOK());
    }
  }
}
