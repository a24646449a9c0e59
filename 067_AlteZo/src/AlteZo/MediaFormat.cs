using System;

namespace AlteZo
{
    /// <summary>
    /// The format of one track, as the native library reports it for a processor and takes it for
    /// a multiplexer.
    /// </summary>
    public class MediaFormat
    {
        /// <summary>
        /// Sent to the native library as an int in format_type; VIDEO is 0.
        /// </summary>
        public enum MediaFormatType
        {
            VIDEO = 0,
            KLV = 1
        }

        public MediaFormatType format_type;
        public int track_num;

        public MediaFormat(MediaFormatType type, int trackNum)
        {
            this.format_type = type;
            this.track_num = trackNum;
        }

        internal MediaFormat(MediaFormat_C_s c) : this(c.format_type, c.track_num)
        {
        }
    }

    public class VideoMediaFormat : MediaFormat
    {
        public MediaPixelFormat frame_format;
        public float aspect_ratio;
        public int frame_width;
        public int frame_height;

        public VideoMediaFormat(int trackNum, MediaPixelFormat frameFormat, float aspectRatio, int frameWidth, int frameHeight)
            : base(MediaFormatType.VIDEO, trackNum)
        {
            this.frame_format = frameFormat;
            this.aspect_ratio = aspectRatio;
            this.frame_width = frameWidth;
            this.frame_height = frameHeight;
        }

        internal VideoMediaFormat(VideoMediaFormat_C_s c)
            : this(c.track_num, c.frame_format, c.aspect_ratio, c.frame_width, c.frame_height)
        {
            this.format_type = c.format_type;
        }

        internal void toC(ref VideoMediaFormat_C_s c)
        {
            c.format_type = this.format_type;
            c.track_num = this.track_num;
            c.frame_format = this.frame_format;
            c.aspect_ratio = this.aspect_ratio;
            c.frame_width = this.frame_width;
            c.frame_height = this.frame_height;
        }
    }

    /// <summary>
    /// The output format of a multiplexer's video track: the frame format plus the bit and frame
    /// rates to encode at.
    /// </summary>
    public class VideoEncodingFormat : VideoMediaFormat
    {
        public int bit_rate;
        public float frame_rate;

        public VideoEncodingFormat(int trackNum, MediaPixelFormat frameFormat, float aspectRatio, int frameWidth, int frameHeight, int bitRate, float frameRate)
            : base(trackNum, frameFormat, aspectRatio, frameWidth, frameHeight)
        {
            this.bit_rate = bitRate;
            this.frame_rate = frameRate;
        }

        internal void toC(ref VideoEncodingFormat_C_s c)
        {
            c.format_type = this.format_type;
            c.track_num = this.track_num;
            c.frame_format = this.frame_format;
            c.aspect_ratio = this.aspect_ratio;
            c.frame_width = this.frame_width;
            c.frame_height = this.frame_height;
            c.bit_rate = this.bit_rate;
            c.frame_rate = this.frame_rate;
        }
    }

    public class KLVEncodingFormat : MediaFormat
    {
        public bool synchronous;

        public KLVEncodingFormat(int trackNum, bool synchronous) : base(MediaFormatType.KLV, trackNum)
        {
            this.synchronous = synchronous;
        }

        internal void toC(ref KLVEncodingFormat_C_s c)
        {
            c.format_type = this.format_type;
            c.track_num = this.track_num;
            c.synchronous = this.synchronous ? 1 : 0;
        }
    }

    /// <summary>
    /// Thrown when a call into the native library reports a failure.
    /// </summary>
    public class MediaException : Exception
    {
        public MediaException() : base("The media library reported an error.")
        {
        }
    }
}
