using System.Xml.Linq;
using ArcGIS.Desktop.Internal.MotionImagery;
using ArcGIS.Desktop.Internal.MotionImagery.FeedManager;
using Xunit;

namespace Tests.MotionImagery
{
  public class FeedManagerTests
  {
    // Job: a saved feed is read back: a feed without a name takes its source, one without a source is refused.
    [Fact]
    public void ASavedFeedIsReadBack()
    {
      var saved = FeedViewModel.Deserialize(new FeedViewModel("Harbor", "rtsp://10.0.0.5:554/live", false).Serialize());
      Assert.Equal(("Harbor", "rtsp://10.0.0.5:554/live", false), (saved.Name, saved.Source, saved.IsAnonymousConnection));

      var unnamed = FeedViewModel.Deserialize(new XElement("Feed", new XElement("Source", "udp://239.1.1.1:5000")));
      Assert.Equal("udp://239.1.1.1:5000", unnamed.Name);
      Assert.True(unnamed.IsAnonymousConnection);
      Assert.Throws<System.ArgumentException>(() => FeedViewModel.Deserialize(new XElement("Feed", new XElement("Name", "No source"))));
    }

    // Job: the source the user types loses its user name and password (asked for when the player connects),
    // and the feed is then marked as not anonymous.
    [Fact]
    public void TypedSourceLosesItsCredentials()
    {
      var source = "  rtsp://pilot:secret@cam.example:554/stream1 ";
      Assert.True(Feed.TrySanitizeSource(ref source, out var isAnonymous));
      Assert.Equal("rtsp://cam.example:554/stream1", source);
      Assert.False(isAnonymous);

      var bad = "cam.example/stream1";
      Assert.False(Feed.TrySanitizeSource(ref bad, out _));
    }

    // A player opens streams live and files buffered: stream schemes and http playlists are live.
    [Theory]
    [InlineData("rtsp://cam/live", "rtsp", true)]
    [InlineData("https://host/video/index.m3u8?token=1", "https", true)]
    [InlineData("https://host/video/clip.mp4", "https", false)]
    [InlineData("C:\\videos\\clip.ts", "file", false)]
    public void LiveSourcesAreStreamsAndPlaylists(string source, string scheme, bool live)
    {
      Assert.Equal(live, PlayerInternal.IsLiveSource(source, scheme));
    }
  }
}
