using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter;
using Xunit;

namespace Tests.ArcGISDesktop
{
  // The performance meter's HTTP pane: the requests the application sends, with their parameters and
  // outcome, kept in the chosen order; another pane's jump selects a task's first request.
  [Collection("HTTP pane")]
  public class HttpPaneTests
  {
    [Fact]
    public async Task ThePaneRecordsARequestAndItsFailureAndJumpsToItsTask()
    {
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      string url = $"http://localhost:{port}/rest/info?f=json&name=a%20b";

      var vm = new ArcMonHTTPVM();
      try
      {
        int? taskID = null;
        using var client = new HttpClient();
        // The client's first request makes its connection handler on another thread; the next one
        // starts on the sender's task.
        await Assert.ThrowsAsync<HttpRequestException>(() => client.GetAsync(url + "&first=1"));
        await Task.Run(async () =>
        {
          taskID = Task.CurrentId;
          await Assert.ThrowsAsync<HttpRequestException>(() => client.GetAsync(url));
        });

        // Other tests' requests may be recorded meanwhile: look at a copy (taken without enumerating).
        HTTPLogItem item = vm.Items.ToArray().Single(i => i.Url == url);
        Assert.Equal("GET", item.Method);
        Assert.Equal("failed", item.Status);
        Assert.Equal(new KeyValuePair<string, string>("name", "a b"), item.Parameters[1]);

        vm.SelectTaskID(taskID.Value);
        Assert.Same(item, vm.SelectedItem);
        Assert.Equal(item.Parameters, vm.SelectedItemDetails);
      }
      finally
      {
        vm.OnDestroy();
      }
    }

    [Fact]
    public void RequestsSortByTheChosenColumnAndOtherwiseKeepTheirOrder()
    {
      HTTPLogItem Sent(long task, HttpStatusCode? status)
      {
        var item = new HTTPLogItem(new HttpRequestMessage(HttpMethod.Get, "http://localhost/x"), task, DateTime.Now);
        item.Complete(status == null ? null : new HttpResponseMessage(status.Value), DateTime.Now);
        return item;
      }
      var ok = Sent(1, HttpStatusCode.OK);
      var failed = Sent(2, null);
      var missing = Sent(1, HttpStatusCode.NotFound);
      try
      {
        var list = new SortableObservableCollection<HTTPLogItem>(new[] { ok, failed, missing });
        HTTPLogItem.ConfigureSort(HTTPLogItem.SortColumn.status, SortOrder.decending);
        list.Sort();
        Assert.Equal(new[] { missing, ok, failed }, list.ToArray());

        // Same task: the order they were sent in.
        HTTPLogItem.ConfigureSort(HTTPLogItem.SortColumn.task, SortOrder.ascending);
        list.Sort();
        Assert.Equal(new[] { ok, missing, failed }, list.ToArray());

        HTTPLogItem.ConfigureSort(HTTPLogItem.SortColumn.url, SortOrder.unspecified);
        list.Sort();
        Assert.Equal(new[] { ok, failed, missing }, list.ToArray());
      }
      finally
      {
        HTTPLogItem.ConfigureSort(HTTPLogItem.SortColumn.task, SortOrder.decending);
      }
    }
  }
}
