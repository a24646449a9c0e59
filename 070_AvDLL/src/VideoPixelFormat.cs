using System;
using System.Drawing.Imaging;

namespace AvDLL
{
    /// <summary>
    /// Flags for video pixel formats that may be supported.
    /// <para/>
    /// <b>RGB            </b> 24-Bit RGB Format 8:8:8 - Each pixel is stored as three consecutive 8 bit 
    ///                   unsigned integers.  See <see cref="PixelFormat.Format24bppRgb"/>.
    /// <para/>
    /// <b>YUV_420        </b> 12-Bit YUV Format 4:2:0 Luma/Chroma Separated Planes - The image layout encodes Y as 
    ///                   the first block of data, followed by alternating U/V, and is subsampled by 2x vertically 
    ///                   and horizontally.
    /// <para/>
    /// <b>RGB_PACKED     </b> 16-Bit RGB Format 5:6:5 - Each pixel is stored consecutively as 5 bit, 
    ///                   6 bit, and 5 bit unsigned integers.  See <see cref="PixelFormat.Format16bppRgb565"/>.
    /// <para/>
    /// <b>BGR8_PACKED    </b> 24-Bit BGR Format 8:8:8 - Each pixel is stored as three consecutive 
    ///                   8 bit unsigned integers.  See <see cref="PixelFormat.Format24bppRgb"/>.
    /// <para/>
    /// <b>UNDEFINED      </b> Indeterminate format.
    /// </summary>
    [Flags]
    public enum VideoPixelFormat
    {
        /// <summary>
        /// Despite Flags, the first four values are a plain enumeration and RGB is zero, so they
        /// cannot be tested as bits.
        /// </summary>
        RGB         = 0b00_00000,
        YUV_420     = 0b00_00001,
        RGB_PACKED  = 0b00_00010,
        BGR8_PACKED = 0b00_00011,
        /// <summary>
        /// The only single-bit value above the enumerated formats.
        /// </summary>
        UNDEFINED   = 0b00_00100
    }

    public interface IVideoInfo
    {
        /// <summary>
        /// Gets the width of the current video.
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Gets the height of the current video.
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Gets the number of color channels in each pixel of the current video.
        /// </summary>
        int ComponentsPerPixel { get; }

        /// <summary>
        /// Gets the number of bits per pixel in the current video.
        /// </summary>
        int BitsPerPixel { get; }

        /// <summary>
        /// Gets the pixel format of the current video.
        /// </summary>
        VideoPixelFormat PixelFormat { get; }
    }
}
