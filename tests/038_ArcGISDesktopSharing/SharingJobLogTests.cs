/*
 * Deserializes a hand-written job log with the same XmlSerializer type the sharing code uses. It
 * then checks each job's state, item URL and cache step.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ArcGIS.Desktop.Sharing;
using Xunit;

namespace Tests.ArcGISDesktopSharing
{
  // The sharing processes' job log, read as the module and the sharing access read it (an XmlSerializer of SharingProcessJobs).
  public class SharingJobLogTests
  {
    [Fact]
    public void Log_GivesEachJobItsStatusAndCacheStep()
    {
      const string log = "<SharingProcessJobs>" +
        "<SharingJob><JobID>1</JobID><Status>Succeeded</Status><URL>https://host/item/1</URL><CacheStatus>Failed</CacheStatus></SharingJob>" +
        "<SharingJob><JobID>2</JobID><Status>InProgress</Status></SharingJob></SharingProcessJobs>";
      var jobs = (SharingProcessJobs)new XmlSerializer(typeof(SharingProcessJobs)).Deserialize(new StringReader(log));

      var done = jobs.Items.Single(j => j.JobID == 1);
      Assert.True(done.IsSucceeded);
      Assert.Equal("https://host/item/1", done.URL);
      Assert.True(done.HasCachedJob());
      Assert.Equal(SharingJob.status_Failed, done.GetCacheStatus());

      // Job 2 has no CacheStatus element, so it reports no cached job and an unknown cache status
      // rather than a failure.
      var running = jobs.Items.Single(j => j.JobID == 2);
      Assert.True(running.IsRunning);
      Assert.False(running.HasCachedJob());
      Assert.Equal(SharingJob.status_Unknown, running.GetCacheStatus());
    }
  }
}
