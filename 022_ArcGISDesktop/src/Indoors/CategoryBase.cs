/*
 * Holds a category's id, name and three icon sizes as bindable properties, with each setter going
 * through SetProperty so the UI hears of changes. DeserializeJSON fills an instance from a JSON
 * string and decodes each optional icon's base64 PNG data through GetEncodedBitmap.
 * CopyBitmapSource redraws a bitmap through a GDI bitmap on the UI dispatcher. DeepCopy clones an
 * instance's values and bitmaps but not its native handles. Any nonzero icon handle is passed to
 * ResourceUtilities.DeleteObject on Dispose or finalization.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Indoors;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Indoors
{
  // raises propertychanged events for consumption by the ui
  internal class CategoryBase : PropertyChangedBase, IDisposable
  {
    /// <summary>
    /// Starts as a fresh random id, so an instance that was never parsed still has one;
    /// DeserializeJSON overwrites it with the "id" value.
    /// </summary>
    private Guid _id = Guid.NewGuid();
    private string _name = string.Empty;
    private string _smallIconName = string.Empty;
    private BitmapSource _smallIcon;
    /// <summary>
    /// Once a handle is assigned it belongs to this object, because Dispose passes each nonzero
    /// handle to DeleteObject.
    /// </summary>
    private IntPtr _hSmallIcon = IntPtr.Zero;
    private string _mediumIconName = string.Empty;
    private BitmapSource _mediumIcon;
    private IntPtr _hMediumIcon = IntPtr.Zero;
    private string _largeIconName = string.Empty;
    private BitmapSource _largeIcon;
    private IntPtr _hLargeIcon = IntPtr.Zero;
    /// <summary>
    /// Guards Dispose so the handles are released at most once, whether Dispose is called directly
    /// or from the finalizer.
    /// </summary>
    private bool _disposed = false;

    /// <summary>
    /// Runs Dispose only if it was never called, so the handles are still released when the object
    /// is collected.
    /// </summary>
    ~CategoryBase()
    {
      if (!_disposed)
        Dispose();
    }

    public virtual void Dispose()
    {
      if (!_disposed)
      {
        // Each handle is zeroed after release, so the Handle getters no longer return a handle
        // that was already deleted.
        if (_hSmallIcon != IntPtr.Zero)
        {
          ResourceUtilities.DeleteObject(_hSmallIcon);
          _hSmallIcon = IntPtr.Zero;
        }
        if (_hMediumIcon != IntPtr.Zero)
        {
          ResourceUtilities.DeleteObject(_hMediumIcon);
          _hMediumIcon = IntPtr.Zero;
        }
        if (_hLargeIcon != IntPtr.Zero)
        {
          ResourceUtilities.DeleteObject(_hLargeIcon);
          _hLargeIcon = IntPtr.Zero;
        }

        _disposed = true;
      }
    }
    public Guid Id
    {
      get { return _id; }
      set { SetProperty(ref _id, value, () => Id); }
    }

    public string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, value, () => Name); }
    }

    public string SmallIconName
    {
      get { return _smallIconName; }
      set { SetProperty(ref _smallIconName, value, () => SmallIconName); }
    }

    public BitmapSource SmallIcon
    {
      get { return _smallIcon; }
      set { SetProperty(ref _smallIcon, value, () => SmallIcon); }
    }

    public IntPtr HandleSmallIcon
    {
      get { return _hSmallIcon; }
      set { SetProperty(ref _hSmallIcon, value, () => HandleSmallIcon); }
    }

    public string MediumIconName
    {
      get { return _mediumIconName; }
      set { SetProperty(ref _mediumIconName, value, () => MediumIconName); }
    }

    public BitmapSource MediumIcon
    {
      get { return _mediumIcon; }
      set { SetProperty(ref _mediumIcon, value, () => MediumIcon); }
    }
    public IntPtr HandleMediumIcon
    {
      get { return _hMediumIcon; }
      set { SetProperty(ref _hMediumIcon, value, () => HandleMediumIcon); }
    }
    public string LargeIconName
    {
      get { return _largeIconName; }
      set { SetProperty(ref _largeIconName, value, () => LargeIconName); }
    }

    public BitmapSource LargeIcon
    {
      get { return _largeIcon; }
      set { SetProperty(ref _largeIcon, value, () => LargeIcon); }
    }

    public IntPtr HandleLargeIcon
    {
      get { return _hLargeIcon; }
      set { SetProperty(ref _hLargeIcon, value, () => HandleLargeIcon); }
    }
    /// <summary>
    /// Returns false when "id" or "name" is missing, and fields set before that point keep their
    /// new values; for example, a missing name leaves Id already replaced. Malformed JSON or a
    /// badly formed Guid makes Parse throw instead of returning false.
    /// </summary>
    public virtual bool DeserializeJSON(string categoryJson)
    {
      JObject category = JObject.Parse(categoryJson);
      if (category.TryGetValue("id", out var token))
        Id = Guid.Parse(token.ToString());
      else
        return false;
      if (category.TryGetValue("name", out token))
        Name = token.ToString();
      else
        return false;
      // Each icon block is optional, and its properties are left untouched when the block is
      // absent. A block that is present must carry "name", because SelectToken with true throws
      // when it finds no match. A block without "data" sets the bitmap to null.
      if (category.TryGetValue("largeIcon", out token))
      {
        JToken nameToken = token.SelectToken("name", true);
        LargeIconName = nameToken.ToString();
        if (token is JObject jO && jO.ContainsKey("data"))
        {
          JToken pngToken = token.SelectToken("data", true);
          LargeIcon = GetEncodedBitmap(LargeIconName, pngToken.ToString());
        }
        else
          LargeIcon = null;
      }
      // Handled the same way as the large icon block above.
      if (category.TryGetValue("mediumIcon", out token))
      {
        JToken nameToken = token.SelectToken("name", true);
        MediumIconName = nameToken.ToString();
        if (token is JObject jO && jO.ContainsKey("data"))
        {
          JToken pngToken = token.SelectToken("data", true);
          MediumIcon = GetEncodedBitmap(MediumIconName, pngToken.ToString());
        }
        else
          MediumIcon = null;
      }
      // Handled the same way as the large icon block above.
      if (category.TryGetValue("smallIcon", out token))
      {
        JToken nameToken = token.SelectToken("name", true);
        SmallIconName = nameToken.ToString();
        if (token is JObject jO && jO.ContainsKey("data"))
        {
          JToken pngToken = token.SelectToken("data", true);
          SmallIcon = GetEncodedBitmap(SmallIconName, pngToken.ToString());
        }
        else
          SmallIcon = null;
      }

      return true;
    }

    // base64 encoded png to bitmap source
    internal static BitmapSource GetEncodedBitmap(string name, string encodedPNG)
    {
      BitmapSource source = null;
      try
      {
        // A null or empty string gives null without logging. Invalid base64 or PNG data throws
        // into the catch below, which logs the icon name and also returns null.
        if (!string.IsNullOrEmpty(encodedPNG))
        {
          var stream = new MemoryStream(Convert.FromBase64String(encodedPNG));
          PngBitmapDecoder decoder = new PngBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
          // Only the first frame of the PNG is used.
          source = decoder.Frames[0];
        }
      }
      catch
      {
        Logger.Error("error decoding icon " + name);
      }
      return source;
    }

    // make a copy of a bitmap source
    internal static BitmapSource CopyBitmapSource(BitmapSource inputBitmapSource)
    {
      if (inputBitmapSource == null) return null;
      BitmapSource newBitmapSource = null;
      Bitmap bmp = null;

      IntPtr hBitmap = IntPtr.Zero;
      try
      {
        // Invoke runs the conversion synchronously on the UI dispatcher thread and rethrows any
        // exception here, where it is logged and the method returns null. A missing
        // Application.Current also ends in that catch.
        Application.Current.Dispatcher.Invoke(() =>
        {
          FormatConvertedBitmap src = new FormatConvertedBitmap();
          src.BeginInit();
          src.Source = inputBitmapSource;
          // Bgra32 has the same byte order in memory as Format32bppArgb, so the pixels can be
          // copied straight into the GDI bitmap without reordering.
          src.DestinationFormat = PixelFormats.Bgra32;
          src.EndInit();

          bmp = new Bitmap(src.PixelWidth, src.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
          BitmapData data = bmp.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bmp.Size), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
          // Int32Rect.Empty copies the whole image, and the buffer size is rows times stride; for
          // example, 16 rows with a stride of 64 give 1024 bytes.
          src.CopyPixels(Int32Rect.Empty, data.Scan0, (data.Height * data.Stride), data.Stride);
          bmp.UnlockBits(data);
          // Transparent is the background colour passed to GetHbitmap.
          hBitmap = bmp.GetHbitmap(System.Drawing.Color.Transparent);
          newBitmapSource = BitmapUtil.CreateBitmap(hBitmap, false, src.PixelHeight, src.PixelWidth);
        });

        return newBitmapSource;
      }
      catch (Exception e)
      {
        Logger.Error($"Exception copying icon: {e.Message}");
        return null;
      }
      finally
      {
        // The System.Drawing bitmap is only a staging buffer and is disposed on success and on
        // failure; the hBitmap handle it produced is deleted here as well.
        bmp?.Dispose();
        if (hBitmap != IntPtr.Zero)
          ResourceUtilities.DeleteObject(hBitmap);
      }
    }

    // make a deep copy
    public static CategoryBase DeepCopy(ref CategoryBase original)
    {
      // The copy is always a plain CategoryBase, so fields added by a subclass are not carried
      // over. The original must be non-null, and it is only read even though it is passed by ref.
      CategoryBase copy = new CategoryBase();
      copy.Id = original.Id;
      copy.Name = original.Name;
      copy.SmallIconName = original.SmallIconName;
      // Clone gives the copy its own bitmap objects, so a change to one instance's bitmap does not
      // reach the other.
      copy.SmallIcon = original.SmallIcon?.Clone();
      // The handles stay with the original, so only the original passes them to DeleteObject
      // when disposed.
      copy.HandleSmallIcon = IntPtr.Zero;
      copy.MediumIconName = original.MediumIconName;
      copy.MediumIcon = original.MediumIcon?.Clone();
      copy.HandleMediumIcon = IntPtr.Zero;
      copy.LargeIconName = original.LargeIconName;
      copy.LargeIcon = original.LargeIcon?.Clone();
      copy.HandleLargeIcon = IntPtr.Zero;

      return copy;
    }
  }
}
