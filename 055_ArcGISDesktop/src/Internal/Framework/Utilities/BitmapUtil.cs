using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>
  /// Reads images: from an add-in's archive, from a file, a pack or web address, from a buffer the
  /// engine fills (an encoded image, or pixels) and from GDI bitmap handles (symbol patches).
  /// </summary>
  public static partial class BitmapUtil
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

    /// <summary>Frees a GDI object (a bitmap handle).</summary>
    [DllImport("gdi32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool DeleteObject(IntPtr handle);

    /// <summary>The image in the buffer (an encoded image: PNG, BMP, ...); null when the buffer is empty or holds no image.</summary>
    public static BitmapSource CreateBitmapFromBuffer(IntPtr buffer, int size) => CreateBitmapFromBuffer(buffer, size, 0, 0);

    /// <summary>
    /// The image in the buffer: an encoded image, or else, when the size is height x width x 4,
    /// its 32-bit BGRA pixels row by row. Null when the buffer holds neither.
    /// </summary>
    public static BitmapSource CreateBitmapFromBuffer(IntPtr buffer, int size, int height, int width)
    {
      if (buffer == IntPtr.Zero || size <= 0)
        return null;
      var bytes = new byte[size];
      Marshal.Copy(buffer, bytes, 0, size);
      return CreateBitmapFromBytes(bytes, height, width);
    }

    /// <summary>The image of the bytes: an encoded image, or height x width 32-bit BGRA pixels.</summary>
    internal static BitmapSource CreateBitmapFromBytes(byte[] bytes, int height, int width)
    {
      try
      {
        BitmapSource image = BitmapFrame.Create(new MemoryStream(bytes), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
        image.Freeze();
        return image;
      }
      catch (Exception ex) when (ex is NotSupportedException || ex is FileFormatException || ex is ArgumentException)
      {
      }
      if (height <= 0 || width <= 0 || (long)height * width * 4 != bytes.Length)
        return null;
      BitmapSource pixels = BitmapSource.Create(width, height, 96, 96, PixelFormats.Bgra32, null, bytes, width * 4);
      pixels.Freeze();
      return pixels;
    }

    /// <summary>
    /// The image of a symbol patch (a GDI bitmap handle the engine made), scaled to forceSize
    /// (forceHeight high, else square) when given. allowDestroy frees the handle; streaming copies
    /// the image through a PNG stream so that it keeps nothing of GDI; cache freezes it for reuse.
    /// </summary>
    public static BitmapSource CreateBitmapFromPatchHandle(int handle, bool allowDestroy = true, bool streaming = false, bool cache = false,
      int forceSize = 0, int forceHeight = 0)
    {
      if (handle == 0)
        return null;
      BitmapSource image = CreateBitmap(new IntPtr(handle), allowDestroy, forceSize > 0 ? (forceHeight > 0 ? forceHeight : forceSize) : 0, forceSize);
      if (image != null && streaming)
      {
        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(image));
        var stream = new MemoryStream();
        encoder.Save(stream);
        stream.Position = 0;
        image = (BitmapSource)Decode(stream);
      }
      if (image != null && cache && !image.IsFrozen && image.CanFreeze)
        image.Freeze();
      return image;
    }

    /// <summary>The image of a GDI bitmap handle, at height x width when both are given; allowDestroy frees the handle.</summary>
    public static BitmapSource CreateBitmap(IntPtr handle, bool allowDestroy, int height, int width)
    {
      if (handle == IntPtr.Zero)
        return null;
      try
      {
        BitmapSizeOptions size = height > 0 && width > 0 ? BitmapSizeOptions.FromWidthAndHeight(width, height) : BitmapSizeOptions.FromEmptyOptions();
        BitmapSource image = Imaging.CreateBitmapSourceFromHBitmap(handle, IntPtr.Zero, Int32Rect.Empty, size);
        image.Freeze();
        return image;
      }
      finally
      {
        if (allowDestroy)
          DeleteObject(handle);
      }
    }

    /// <summary>The image at the address (a pack address of the application's images, a file...).</summary>
    public static BitmapSource CreateBitmap(Uri uri) => uri == null ? null : GetImageSource(uri.OriginalString) as BitmapSource;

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
