using System;
using ArcGIS.Desktop.Internal.MotionImagery;
using Xunit;

namespace Tests.MotionImagery
{
  public class KLVPlayerTests
  {
    // The times a receiver reports, handed on as the native player's receivers do.
    private sealed class Player : KLVPlayerInternal
    {
      public Player() : base(null, null, null) { }

      public void ReportTimes(TimeSpan start, TimeSpan end) =>
        UpdateTime(new TimeInfo { StartTime = start.Ticks, EndTime = end.Ticks }, typeof(KLVPlayerInternal));
    }

    // Job: seeking a video by a metadata date: the first time stamp received is the reference, the date is
    // mapped onto the video's timeline, and dates outside the video are refused; before any time stamp no
    // date can be mapped.
    [Fact]
    public void SeekingByDateMapsFromTheFirstTimeStampAndRefusesDatesOutsideTheVideo()
    {
      var player = new Player();
      var stamp = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
      Assert.Throws<NullReferenceException>(() => player.Seek(stamp, SeekType.PreciseTime));

      player.CurrentTimeStamp = stamp;
      player.CurrentTimeStamp = stamp.AddSeconds(3);
      Assert.Equal(stamp, player.InitialTimeStamp);

      player.ReportTimes(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(65));
      player.Seek(stamp.AddSeconds(30), SeekType.PreciseTime);
      Assert.Throws<ArgumentOutOfRangeException>(() => player.Seek(stamp.AddSeconds(61), SeekType.PreciseTime));
      Assert.Throws<ArgumentOutOfRangeException>(() => player.Seek(stamp.AddSeconds(-10), SeekType.PreciseTime));
    }

    // Job: a date near the end of a video whose timeline starts after zero still lies inside it and is sought.
    [Fact]
    public void SeekingToADateNearTheEndOfAVideoThatStartsLaterIsAccepted()
    {
      var player = new Player();
      var stamp = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
      player.CurrentTimeStamp = stamp;
      player.ReportTimes(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(65));

      player.Seek(stamp.AddSeconds(58), SeekType.PreciseTime);
    }
  }
}
