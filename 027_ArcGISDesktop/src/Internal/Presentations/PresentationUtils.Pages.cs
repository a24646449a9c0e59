using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using MapItem = ArcGIS.Desktop.Internal.Mapping.Ribbon.MapItem;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal static partial class PresentationUtils
  {
    /// <summary>The height of a screen page, in inches (a 16:9 screen page is 13.33 by 7.5 inches).</summary>
    private const double ScreenPageHeight = 7.5;

    /// <summary>The size a picture may have (20 MiB) where the caller gives none.</summary>
    private const double DefaultPictureSizeLimit = 20971520;

    private static readonly string[] PictureExtensions = { ".png", ".jpg", ".jpeg", ".bmp", ".gif", ".tif", ".tiff" };
    private static readonly string[] VideoExtensions = { ".mp4", ".avi", ".wmv", ".mov", ".m4v" };

    /// <summary>
    /// A new map page's definition for the map, map view or bookmark of a map gallery item: the page shows the item's map
    /// as its view shows it now (a view's item), at the bookmark's camera (a bookmark's item) or at the map's default
    /// view. Null where there is no presentation or the item names no map.
    /// </summary>
    internal static CIMMapPresentationPage CreateMapPage(Presentation presentation, MapItem mapItem)
    {
      if (presentation == null || string.IsNullOrEmpty(mapItem?.MapPath))
        return null;

      var mapView = new CIMMapView();
      mapItem.MapView?.QueryDefinition(mapView);
      mapView.ViewableObjectPath = mapItem.MapPath;
      if (mapItem.ViewingMode.HasValue)
        mapView.ViewingMode = mapItem.ViewingMode.Value;
      if (mapItem.Data is Bookmark bookmark && bookmark.GetDefinition()?.Camera is CIMViewCamera camera)
        mapView.Camera = camera;

      return new CIMMapPresentationPage { MapView = new CIMPresentationMapView { MapView = mapView } };
    }

    /// <summary>The screen page sizes offered with the paper sizes: one for each aspect ratio preset, 7.5 inches high.</summary>
    internal static List<PaperDescriptor> CreateScreenPages() =>
      AspectRatioPresets.Select(ratio => (PaperDescriptor)new ScreenDescriptor(
        Math.Round(ScreenPageHeight * ratio.Width / ratio.Height, 2), ScreenPageHeight, ratio.Clone())).ToList();

    /// <summary>
    /// A copy of a local picture in a temporary file, for the presentation to take: the picture as it is where it is no
    /// larger than <paramref name="maxBytes"/>, else written again as JPEG at lower qualities until it fits. Gives the
    /// copy's path and whether the picture is still larger than the limit; an empty path where the file is missing or
    /// is no picture that can be decoded.
    /// </summary>
    internal static (string, bool) CompressLocalImage(string path, double maxBytes)
    {
      if (string.IsNullOrEmpty(path) || !File.Exists(path))
        return (string.Empty, false);
      try
      {
        BitmapFrame frame;
        using (var stream = File.OpenRead(path))
          frame = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames[0];

        var copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(path));
        if (new FileInfo(path).Length <= maxBytes)
        {
          File.Copy(path, copy);
          return (copy, false);
        }

        copy = Path.ChangeExtension(copy, ".jpg");
        for (int quality = 90; quality > 0; quality -= 20)
        {
          var encoder = new JpegBitmapEncoder { QualityLevel = quality };
          encoder.Frames.Add(frame);
          using (var stream = File.Create(copy))
            encoder.Save(stream);
          if (new FileInfo(copy).Length <= maxBytes)
            return (copy, false);
        }
        return (copy, true);
      }
      catch (Exception)
      {
        return (string.Empty, false);
      }
    }

    /// <summary>
    /// <see cref="CompressLocalImage"/> of a picture given by its path or its web address (fetched into a temporary file
    /// first).
    /// </summary>
    internal static async Task<(string, bool)> CompressImage(string uri, double maxBytes = DefaultPictureSizeLimit)
    {
      if (string.IsNullOrEmpty(uri))
        return (string.Empty, false);
      var path = uri;
      if (Uri.TryCreate(uri, UriKind.Absolute, out var address) && (address.Scheme == Uri.UriSchemeHttp || address.Scheme == Uri.UriSchemeHttps))
      {
        try
        {
          using var client = new HttpClient();
          var bytes = await client.GetByteArrayAsync(address);
          path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(address.LocalPath));
          await File.WriteAllBytesAsync(path, bytes);
        }
        catch (Exception)
        {
          return (string.Empty, false);
        }
      }
      return await Task.Run(() => CompressLocalImage(path, maxBytes));
    }

    /// <summary>The picture file the user picks (null where the pick is cancelled).</summary>
    internal static string GetPictureURL() => GetPictureURL(false, false)?.FirstOrDefault();

    /// <summary>The picture files the user picks (one unless <paramref name="multiSelect"/>; SVG too where <paramref name="allowSvg"/>); null where the pick is cancelled.</summary>
    internal static IEnumerable<string> GetPictureURL(bool multiSelect, bool allowSvg) =>
      BrowseMediaFiles(PresentationRes.InsertPicture, PresentationRes.PictureFiles,
        allowSvg ? PictureExtensions.Append(".svg") : PictureExtensions, multiSelect);

    /// <summary>The video file the user picks (null where the pick is cancelled).</summary>
    internal static string GetVideoURL() => GetVideoURL(false)?.FirstOrDefault();

    /// <summary>The video files the user picks (one unless <paramref name="multiSelect"/>); null where the pick is cancelled.</summary>
    internal static IEnumerable<string> GetVideoURL(bool multiSelect) =>
      BrowseMediaFiles(PresentationRes.InsertVideo, PresentationRes.VideoFiles, VideoExtensions, multiSelect);

    private static IEnumerable<string> BrowseMediaFiles(string title, string kind, IEnumerable<string> extensions, bool multiSelect)
    {
      var patterns = string.Join(";", extensions.Select(extension => "*" + extension));
      var dialog = new Microsoft.Win32.OpenFileDialog
      {
        Title = title,
        Filter = $"{kind} ({patterns})|{patterns}",
        Multiselect = multiSelect,
        CheckFileExists = true
      };
      return dialog.ShowDialog() == true ? dialog.FileNames : null;
    }
  }
}
