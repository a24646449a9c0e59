/*
 * Declares asynchronous full motion video operations: seeking a video to an elapsed time,
 * bookmarking the active video, and copying and pasting standalone videos.
 */
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core
{
    public interface IInternalFullMotionVideoModule
    {
        Task SeekTo(string videoURI, TimeSpan videoElpasedTime);

        Task CreateBookmarkFromActiveVideo();

        Task CopySelectedStandaloneVideosAsync();

        Task PasteClipboardStandaloneVideos(string mapURI);
    }
}
