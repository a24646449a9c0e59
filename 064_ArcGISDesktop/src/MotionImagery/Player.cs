using ArcGIS.Desktop.Internal.MotionImagery;

namespace ArcGIS.Desktop.MotionImagery
{
  /// <summary>
  /// The player of a pane as events hand it out; a video player is a VideoPlayer.
  /// </summary>
  public class Player
  {
    internal Player(PlayerInternal playerInternal)
    {
      PlayerInternal = playerInternal;
    }

    internal PlayerInternal PlayerInternal { get; }

    /// <summary>The URI of the video the player plays.</summary>
    public string VideoURI => PlayerInternal?.VideoURI;

    /// <summary>Null for no player.</summary>
    internal static Player Create(PlayerInternal playerInternal) => playerInternal switch
    {
      null => null,
      VideoPlayerInternal video => new VideoPlayer(video),
      _ => new Player(playerInternal),
    };
  }

  /// <summary>The player of a video pane.</summary>
  public sealed class VideoPlayer : Player
  {
    internal VideoPlayer(VideoPlayerInternal playerInternal) : base(playerInternal)
    {
    }

    internal VideoPlayerInternal VideoPlayerInternal => (VideoPlayerInternal)PlayerInternal;
  }
}
