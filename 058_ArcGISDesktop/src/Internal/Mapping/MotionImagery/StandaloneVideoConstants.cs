/*
 * String keys for standalone video properties, grouped as stream counts and then per-stream and
 * frame details. Because they are const, their values are compiled into any referencing code.
 */
namespace ArcGIS.Desktop.Internal.Mapping.MotionImagery;

public static class StandaloneVideoConstants
{
    public const string c_ProgramID = "ProgramID";
    public const string c_Duration = "Duration";
    public const string c_KLVStreamCount = "KLVStreamCount";
    public const string c_DataStreamCount = "DataStreamCount";
    public const string c_AudioStreamCount = "AudioStreamCount";
    /// <summary>
    /// The identifier says Subtitles, but the key value is SubtitleStreamCount.
    /// </summary>
    public const string c_SubtitlesStreamCount = "SubtitleStreamCount";

    public const string c_StreamIndex = "StreamIndex";
    public const string c_KLVStream = "KLVStream";
    public const string c_DataStream = "DataStream";
    public const string c_VideoStream = "VideoStream";
    public const string c_FrameWidth = "FrameWidth";
    public const string c_FrameHeight = "FrameHeight";
    public const string c_PixelFormat = "PixelFormat";
}
