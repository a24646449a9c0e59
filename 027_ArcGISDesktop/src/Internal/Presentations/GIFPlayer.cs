/*
 * Copies playback settings from a video page view model and turns raw frame bytes from a media
 * loader into frozen WPF bitmaps shown in a target Image. Reset must run first: it takes the
 * loader, frame delays, size, duration, frame count and the start and end window, and clamps the
 * end to the duration. SetFrame checks the index, records it as current and asks GetFrame for the
 * bitmap. The image source changes only when a bitmap comes back, so a failed frame leaves the
 * previous one on screen.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.Presentations
{
    internal class GIFPlayer
    {
        public int Width
        {
            get; protected set;
        }

        public int Height
        {
            get; protected set;
        }

        public double Duration
        {
            get; protected set;
        }

        public int FrameCount
        {
            get; protected set;
        }

        protected ServiceContracts.IPresentationMediaLoader NativeGIFPlayer
        {
            get; set;
        }

        public ulong[] FrameDelays
        {
            get;
            private set;
        }

        public Image TargetImage
        {
            get;
            private set;
        }

        public double StartTime
        {
            get; protected set;
        }

        public double EndTime
        {
            get; protected set;
        }

        /// <summary>
        /// A value of -1 means no frame has been set since the last Reset or Play.
        /// </summary>
        public int CurrentFrame
        {
            get;
            protected set;

        } = -1;

        public GIFPlayer()
        {
        }

        public void Reset(VideoPageViewModel pageVM, Image targetImage)
        {
            this.CurrentFrame = -1;

            this.NativeGIFPlayer = pageVM.MediaLoader;

            // Only a non-empty delay table replaces the stored one, and ToArray stores a separate
            // array; a null or empty table keeps FrameDelays from an earlier Reset.
            if (pageVM.RunningFrameDelays?.Length > 0)
            {
                this.FrameDelays = pageVM.RunningFrameDelays.ToArray();
            }

            this.Width = pageVM.BackgroundImageWidth;
            this.Height = pageVM.BackgroundImageHeight;

            this.Duration = pageVM.Duration;
            this.FrameCount = pageVM.FrameCount;

            this.StartTime = pageVM.StartTime;
            this.EndTime = pageVM.EndTime;

            // Only the end is clamped: EndTime 12.0 with Duration 10.0 becomes 10.0, while
            // StartTime is kept as given.
            if (this.EndTime > this.Duration)
            {
                this.EndTime = this.Duration; ;
            }

            this.TargetImage = targetImage;
        }

        public void Play()
        {
            this.CurrentFrame = -1;
        }

        public ImageSource GetFrame(int frameIndex)
        {
            if (this.FrameDelays == null || this.FrameDelays.Length == 0)
            {
                return null;
            }

            // The index must lie in [0, FrameCount).
            if (this.NativeGIFPlayer == null || frameIndex < 0 || frameIndex >= this.FrameCount)
            {
                return null;
            }

            BitmapSource bitmap = null;

            // Any exception from the loader or from bitmap creation is swallowed, and the method
            // then returns null.
            try
            {
                byte[] buffer = this.NativeGIFPlayer.GetFrame(frameIndex);

                // Four bytes per pixel match Bgra32, so a 320 x 240 frame needs exactly 307,200
                // bytes; any other length yields null.
                if (buffer != null && buffer.Length>0 && buffer.Length == (this.Width * this.Height * 4))
                {
                    bitmap = BitmapSource.Create(this.Width, this.Height, 96, 96, PixelFormats.Bgra32, null, buffer, this.Width * 4);
                    // A frozen bitmap is read-only and can be used from threads other than the one
                    // that created it.
                    bitmap.Freeze();
                }
            }
            catch
            {
            }

            return bitmap;
        }

        public void SetFrame(int frameIndex)
        {
            // The range here comes from the delay table; GetFrame applies its own FrameCount check
            // as well.
            if (frameIndex < 0 || frameIndex >= this.FrameDelays.Length )
            {
                return;
            }

            this.CurrentFrame = frameIndex;

            ImageSource frame = this.GetFrame(frameIndex);

            // A null frame keeps the old image source, although CurrentFrame has already moved to
            // the new index.
            if (frame != null)
            {
                this.TargetImage.Source = frame;
            }
        }
    }
}
