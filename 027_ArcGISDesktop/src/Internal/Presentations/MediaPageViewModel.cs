using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// View model of a page shown over a media file (an image or a video): the media's source, its
  /// size and the picture drawn as the page's background. The source is dirty until it has been
  /// loaded, the frame until it has been drawn for the page's current start.
  /// </summary>
  internal abstract class MediaPageViewModel : PresentationPageViewModel
  {
    private string _loadedURI;

    protected MediaPageViewModel(PresentationPage page, int index) : base(page, index)
    {
    }

    public abstract string MediaURI { get; }

    public bool IsMediaSourceDirty => _loadedURI == null || !string.Equals(_loadedURI, MediaURI, StringComparison.OrdinalIgnoreCase);

    public virtual bool IsMediaFrameDirty => IsMediaSourceDirty;

    public ImageSource BackgroundImageSource { get; protected set; }

    public int BackgroundImageWidth { get; protected set; }

    public int BackgroundImageHeight { get; protected set; }

    /// <summary>Reads the media's size and draws its first frame.</summary>
    public async Task LoadMediaInfo()
    {
      var uri = MediaURI;
      await Task.Run(() => LoadMedia(uri));
      _loadedURI = uri ?? string.Empty;
      await UpdateMediaFrame();
      NotifyPropertyChanged(nameof(BackgroundImageSource));
    }

    /// <summary>Draws the frame the page shows (an image's picture; a video's frame at its start).</summary>
    public virtual Task UpdateMediaFrame() => Task.CompletedTask;

    protected virtual void LoadMedia(string uri)
    {
      var image = DecodeImage(uri);
      BackgroundImageSource = image;
      BackgroundImageWidth = image?.PixelWidth ?? 0;
      BackgroundImageHeight = image?.PixelHeight ?? 0;
    }

    /// <summary>The first frame of an image file, frozen for the UI thread; null where it can't be read.</summary>
    protected static BitmapSource DecodeImage(string uri)
    {
      if (string.IsNullOrEmpty(uri) || !File.Exists(uri))
        return null;
      try
      {
        using (var stream = File.OpenRead(uri))
        {
          var decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
          var frame = decoder.Frames[0];
          frame.Freeze();
          return frame;
        }
      }
      catch (Exception)
      {
        return null;
      }
    }
  }
}
