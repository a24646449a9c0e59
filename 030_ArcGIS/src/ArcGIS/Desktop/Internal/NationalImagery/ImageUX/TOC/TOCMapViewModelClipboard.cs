using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Internal.Mapping.TOC;

namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX.TOC
{
	/// <summary>
	/// The clipboard members that the image viewer's contents call on a map node of the contents
	/// (the mapping part's TOCMapViewModel has none): a map is copied and its path given by its URI.
	/// </summary>
	internal static class TOCMapViewModelClipboard
	{
		internal static Task Copy(this TOCMapViewModel mapToc)
		{
			var uri = mapToc.Map?.URI;
			if (!string.IsNullOrEmpty(uri))
				Clipboard.SetText(uri);
			return Task.CompletedTask;
		}

		internal static bool CanCopyPathAsync(this TOCMapViewModel mapToc) => !string.IsNullOrEmpty(mapToc.Map?.URI);

		internal static Task<string> CopyPathAsync(this TOCMapViewModel mapToc) => Task.FromResult(mapToc.Map?.URI ?? string.Empty);
	}
}
