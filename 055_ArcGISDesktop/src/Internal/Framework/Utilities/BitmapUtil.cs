using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>Reads images: from an add-in's archive, from a file, or from a pack or web address.</summary>
  public static class BitmapUtil
  {
    /// <summary>
    /// The image at imagePath inside the add-in archive (a zip file); null when the archive or the
    /// entry is missing or is no image.
    /// </summary>
    public static ImageSource ReadPictureFile(string archivePath, string imagePath)
    {
      if (string.IsNullOrEmpty(archivePath) || string.IsNullOrEmpty(imagePath) || !File.Exists(archivePath))
        return null;
      try
      {
        using ZipArchive archive = ZipFile.OpenRead(archivePath);
        string wanted = imagePath.Replace('\\', '/').TrimStart('/');
        ZipArchiveEntry entry = archive.GetEntry(wanted);
        if (entry == null)
        {
          foreach (ZipArchiveEntry e in archive.Entries)
          {
            if (string.Equals(e.FullName.Replace('\\', '/'), wanted, StringComparison.OrdinalIgnoreCase))
            {
              entry = e;
              break;
            }
          }
        }
        if (entry == null)
          return null;
        var memory = new MemoryStream();
        using (Stream stream = entry.Open())
          stream.CopyTo(memory);
        memory.Position = 0;
        return Decode(memory);
      }
      catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is NotSupportedException || ex is FileFormatException)
      {
        return null;
      }
    }

    /// <summary>The image of a pack, web or file address, or of a file path; null when it can't be read.</summary>
    public static ImageSource GetImageSource(string source)
    {
      if (string.IsNullOrWhiteSpace(source))
        return null;
      try
      {
        if (!Uri.TryCreate(source, UriKind.RelativeOrAbsolute, out Uri uri))
          return null;
        if (!uri.IsAbsoluteUri)
          uri = new Uri(Path.GetFullPath(source));
        var image = new BitmapImage();
        image.BeginInit();
        image.UriSource = uri;
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.EndInit();
        if (image.CanFreeze)
          image.Freeze();
        return image;
      }
      catch (Exception ex) when (ex is IOException || ex is NotSupportedException || ex is UriFormatException || ex is FileFormatException)
      {
        return null;
      }
    }

    private static ImageSource Decode(Stream stream)
    {
      var image = new BitmapImage();
      image.BeginInit();
      image.StreamSource = stream;
      image.CacheOption = BitmapCacheOption.OnLoad;
      image.EndInit();
      image.Freeze();
      return image;
    }
  }
}
