/*
 * Creates a LoadedVideo that plays from another loaded video's buffer file and deletes that file
 * when disposed. BufferedAsync returns either an initialized instance or null, never a half-built
 * one.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.FullMotionVideo
{
    internal class BufferedVideo : LoadedVideo
    {
        protected BufferedVideo(StandaloneVideo standaloneVideo)
          : base(standaloneVideo) { }

        /// <summary>
        /// Returns null when the source has no buffer file, the file is absent, initialization
        /// reports false or any step throws. In each failing case a partly built instance is
        /// disposed, which also deletes the buffer file.
        /// </summary>
        internal static async Task<BufferedVideo> BufferedAsync(LoadedVideo loaded, CancellationTokenSource cts)
        {
            BufferedVideo buffered = null;
            try
            {
                Uri bufferedVideo = loaded.GetBufferFileURI();
                if (bufferedVideo != null && File.Exists(bufferedVideo.LocalPath))
                {
                    buffered = new BufferedVideo(loaded.StandaloneVideo)
                    {
                        Source = loaded,
                        SourceURI = bufferedVideo,
                        IsKLVParsingEnabled = loaded.IsKLVParsingEnabled
                    };

                    if (await buffered.InitializeAsync(cts))
                    {
                        return buffered;
                    }
                }
            }
            catch
            {
            }

            buffered?.Dispose();

            return null;
        }

        internal LoadedVideo Source { get; private set; }

        public override bool IsSliceSupported => true;

        /// <summary>
        /// Returning null makes BufferedAsync on a BufferedVideo always yield null, so buffers are
        /// never chained.
        /// </summary>
        internal override Uri GetBufferFileURI() => null;

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // The path is captured before base disposal and the file is deleted only after it; a
            // failed delete is ignored.
            FileInfo file = new FileInfo(SourceURI.LocalPath);

            base.Dispose(disposing);

            try
            {
                file.Delete();
            }
            catch { }
        }
    }
}
