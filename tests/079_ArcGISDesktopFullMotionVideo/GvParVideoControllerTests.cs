/*
 * Tests how GvParVideoController maps native playback states to the VideoPlayerState it raises.
 * StreamController sets only the private _sourceUri to a udp URI and subscribes to
 * OnReceivedState. The function it returns reads the last state that the event delivered.
 */
using System;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.FullMotionVideo.Enums;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.GvPar;
using Xunit;

namespace Tests.FullMotionVideo
{
  public class GvParVideoControllerTests
  {
    // The player's state callback, without a native player: a stream controller made without its constructor.
    private static (GvParVideoController, Func<VideoPlayerState?>) StreamController()
    {
      var controller = (GvParVideoController)RuntimeHelpers.GetUninitializedObject(typeof(GvParVideoController));
      typeof(GvParVideoController).GetField("_sourceUri", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
        .SetValue(controller, new Uri("udp://localhost:5000"));
      // Stays null until an event fires, so a state that raises nothing fails the equality checks.
      VideoPlayerState? received = null;
      controller.OnReceivedState += (sender, e) => received = e.VideoState;
      return (controller, () => received);
    }

    [Fact]
    public void A_connecting_player_is_reported_as_a_disconnected_stream()
    {
      var (controller, received) = StreamController();

      controller.ReceiveState(global::AvDLL.PlaybackState.Connecting);

      Assert.Equal(VideoPlayerState.StreamDisconnected, received());
    }

    [Fact]
    public void Playing_wins_over_paused_when_both_are_set()
    {
      var (controller, received) = StreamController();

      // Both flags are set in one value; the expected result is Playing.
      controller.ReceiveState(global::AvDLL.PlaybackState.Playing | global::AvDLL.PlaybackState.Paused);

      Assert.Equal(VideoPlayerState.Playing, received());
    }
  }
}
