using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using ServiceContracts;
using MappingUtilities = ArcGIS.Desktop.Internal.Mapping.Utilities;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal static partial class PresentationUtils
  {
    /// <summary>
    /// The engine's parameters of a presentation's export in the format: the format's own settings, and the
    /// presentation's (all pages by default); a video's frame rate, quality, page times and page advancement.
    /// </summary>
    internal static PresentationExportInput CreateExportParams(ExportFormat exportFormat, string presentationURI)
    {
      var advFormat = MappingUtilities.PopulateExportParameters(exportFormat);
      var presParams = new PresentationExportParams { PresentationURI = presentationURI ?? string.Empty, ExportFormat = advFormat.Item2 };
      if (exportFormat is VideoFormatBase video)
      {
        presParams.VideoDataRateFactor = video.Quality;
        presParams.VideoFPS = video.FrameRate;
        presParams.HonorPageAdvancement = video.HonorPageAdvancement;
        presParams.DefaultPageDuration = video.DefaultPageDuration;
      }
      return new PresentationExportInput { ExportParameters = advFormat.Item1, PresentationExportParams = presParams };
    }

    /// <summary>
    /// The pages (numbered from 1) an export of the presentation writes: all of them, or those of the range typed
    /// ("1-3, 5") that the presentation has; the flag tells that the range names a page it lacks or can't be read.
    /// </summary>
    internal static Tuple<List<int>, bool> CheckPageRange(Presentation presentation, ExportPageOptions option, string pageRange)
    {
      int count = presentation?.GetPageCount() ?? 0;
      var pages = new List<int>();
      bool outOfRange = false;
      if (option != ExportPageOptions.PageRange)
      {
        for (int i = 1; i <= count; i++)
          pages.Add(i);
        return Tuple.Create(pages, false);
      }
      foreach (var item in (pageRange ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
      {
        var ends = item.Split('-', StringSplitOptions.TrimEntries);
        if (ends.Length > 2 || !int.TryParse(ends[0], out int from) || !int.TryParse(ends[^1], out int to))
        {
          outOfRange = true;
          continue;
        }
        for (int page = Math.Min(from, to); page <= Math.Max(from, to); page++)
        {
          if (page < 1 || page > count)
            outOfRange = true;
          else if (!pages.Contains(page))
            pages.Add(page);
        }
      }
      return Tuple.Create(pages, outOfRange);
    }
  }
}
