/*
 * Declares seeking a video source to a time, bookmarking the active player, and copy-pasting
 * standalone videos.
 */
using System;
using System.Threading.Tasks;
namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalMotionImageryModule
	{
		void Seek(string source, TimeSpan time);

		Task CreateBookmarkFromActivePlayerAsync();

		Task CopySelectedStandaloneVideosAsync();

		Task PasteClipboardStandaloneVideosAsync(string mapURI);
	}
}
