using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
  /// <summary>
  /// The clipboard of the application: the system clipboard, and a copy in the process of what the
  /// application put there last, which stands in while the system clipboard cannot be opened (held
  /// by another program, or absent in a session without one).
  /// </summary>
  public static class VirtualClipboard
  {
    private static IDataObject _data;

    private static T Try<T>(Func<T> clipboard, Func<T> copy)
    {
      try
      {
        return clipboard();
      }
      catch (Exception e) when (e is COMException || e is ExternalException || e is InvalidOperationException || e is TypeInitializationException || e is DllNotFoundException)
      {
        return copy();
      }
    }

    private static void Put(IDataObject data, Action clipboard)
    {
      _data = data;
      Try(() => { clipboard(); return true; }, () => false);
    }

    public static void SetText(string text) => Put(new DataObject(DataFormats.UnicodeText, text ?? string.Empty), () => Clipboard.SetText(text ?? string.Empty));

    public static string GetText() => Try(() => Clipboard.GetText(), () => _data?.GetData(DataFormats.UnicodeText) as string ?? string.Empty);

    public static bool ContainsText() => Try(() => Clipboard.ContainsText(), () => _data?.GetDataPresent(DataFormats.UnicodeText) ?? false);

    public static void SetData(string format, object data) => Put(new DataObject(format, data), () => Clipboard.SetData(format, data));

    public static object GetData(string format) => Try(() => Clipboard.GetData(format), () => _data?.GetData(format));

    public static bool ContainsData(string format) => Try(() => Clipboard.ContainsData(format), () => _data?.GetDataPresent(format) ?? false);

    public static void SetDataObject(object data, bool copy) =>
      Put(data as IDataObject ?? new DataObject(data), () => Clipboard.SetDataObject(data, copy));

    public static IDataObject GetDataObject() => Try(() => Clipboard.GetDataObject(), () => _data);

    public static void Clear()
    {
      _data = null;
      Try(() => { Clipboard.Clear(); return true; }, () => false);
    }
  }
}
