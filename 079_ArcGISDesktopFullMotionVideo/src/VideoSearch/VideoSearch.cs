/*
 * Wraps the FMV service's video search and runs each service call on a background task. A search
 * starts with the input files, the configured video search geodatabase and optional area and time
 * bounds. Results are then pulled one per call until the service reports completion, and
 * CancelSearch stops the search.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.PropertyPages.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.FullMotionVideo.VideoSearch
{
	internal class VideoSearch : IVideoSearch
	{
		internal const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss.fff";
		public DateTime? StartTime { get; set; }
		public DateTime? EndTime { get; set; }
		public Geometry Geometry { get; set; }

		public async Task BeginSearch(IEnumerable<string> inputFiles)
		{
			await BackgroundTask.Run(() =>
			{
				var service = FullMotionVideoModule.Current.FMVService;
				// An unset geometry or time is passed as null. Set times are formatted with
				// DateTimeFormat.
				service.BeginVideoSearch(inputFiles.ToArray(), PropertyPages.Options.Utilities.GetVideoSearchGDB(), Geometry?.ToXml(), StartTime?.ToString(DateTimeFormat), EndTime?.ToString(DateTimeFormat));
			});
		}

		public async Task<Tuple<string, TimeSpan, TimeSpan>> GetNextResult()
		{
			return await BackgroundTask.Run(() =>
			{
				var service = FullMotionVideoModule.Current.FMVService;
				service.NextVideoSearchResult(out string filename, out int start, out int duration, out bool searchComplete);
				// A null result tells callers that the search has finished.
				if (searchComplete)
					return null;

				// Start and duration arrive in milliseconds, so a start of 90500 becomes
				// 00:01:30.5.
				return new Tuple<string, TimeSpan, TimeSpan>(filename, new TimeSpan(0, 0, 0, 0, start), new TimeSpan(0, 0, 0, 0, duration));
			});
		}

		public async Task CancelSearch()
		{
			await BackgroundTask.Run(FullMotionVideoModule.Current.FMVService.CancelVideoSearch);
		}
	}
}
