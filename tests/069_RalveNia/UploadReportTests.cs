using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using RalveNia;
using Xunit;

namespace Tests.RalveNia
{
  public class UploadReportTests
  {
    [Fact]
    public async Task A_small_crash_report_is_put_to_the_crash_url_under_its_new_name()
    {
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      using var http = new HttpListener();
      http.Prefixes.Add($"http://127.0.0.1:{port}/crash/");
      http.Start();

      string dump = Path.Combine(Directory.CreateTempSubdirectory().FullName, "report.DMP");
      File.WriteAllText(dump, "crash bytes");
      var region = new UploadRegion { CrashUploadUrl = $"http://127.0.0.1:{port}/crash/", EUEIUploadUrl = "unused" };

      var upload = Task.Run(() => region.UploadReport(dump, "sent.dmp"));
      var context = await http.GetContextAsync();
      string body = new StreamReader(context.Request.InputStream).ReadToEnd();
      Assert.Equal("PUT", context.Request.HttpMethod);
      Assert.Equal("sent.dmp", context.Request.QueryString["name"]);
      Assert.Equal("application/dmp", context.Request.ContentType);
      Assert.Contains("crash bytes", body);
      context.Response.Close();
      Assert.True(await upload);
    }

    [Fact]
    public void A_file_of_another_kind_is_not_sent()
    {
      var region = new UploadRegion { CrashUploadUrl = "http://127.0.0.1:9/", EUEIUploadUrl = "http://127.0.0.1:9/" };
      Assert.Null(region.GetUploadUrl("notes.txt"));
      Assert.False(region.UploadReport("notes.txt"));
    }
  }
}
