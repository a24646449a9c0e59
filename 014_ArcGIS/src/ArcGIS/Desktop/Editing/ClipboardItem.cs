/*
 * Acts as a WPF data object placed on the clipboard. Text requests return the editing clipboard's
 * serialized selection. The custom editing format or the ClipboardItem type returns the item
 * itself, so a paste can recognize its own copy. Setting data does nothing, and the autoConvert
 * overloads ignore the flag.
 */
using System;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Editing
{
  [Serializable]
  internal sealed class ClipboardItem : System.Windows.IDataObject
  {

    /// <summary>
    /// A new GUID per instance, set once in the constructor.
    /// </summary>
    public Guid Identifer { get; }

    public ClipboardItem()
    {
      Identifer = Guid.NewGuid();
    }

    public object GetData(string format)
    {
      if (format == DataFormats.Text || format == DataFormats.UnicodeText)
      {
        return EditingModule.Clipboard.GetSerializedSelection();
      }

      if (format == EditingModule.ClipboardFormat)
      {
        return this;
      }

      return null;
    }

    public object GetData(Type format)
    {
      if (format == typeof(string))
      {
        return EditingModule.Clipboard.GetSerializedSelection();
      }

      if (format == typeof(ClipboardItem))
      {
        return this;
      }

      return null;
    }

    public object GetData(string format, bool autoConvert)
    {
      return GetData(format);
    }

    /// <summary>
    /// Answers come from the static lists below, which match the branches of the GetData overloads.
    /// </summary>
    public bool GetDataPresent(string format)
    {
      return _supportedFormats.Contains(format);
    }

    public bool GetDataPresent(Type format)
    {
      return _supportedTypes.Contains(format);
    }

    public bool GetDataPresent(string format, bool autoConvert)
    {
      return GetDataPresent(format);
    }

    public string[] GetFormats()
    {
      // Both GetFormats overloads return the shared static array itself.
      return _supportedFormats;
    }

    public string[] GetFormats(bool autoConvert)
    {
      return _supportedFormats;
    }

    public void SetData(object data)
    {
    }

    public void SetData(string format, object data)
    {
    }

    public void SetData(Type format, object data)
    {
    }

    public void SetData(string format, object data, bool autoConvert)
    {
    }

    private static Type[] _supportedTypes = new Type[] { typeof(string), typeof(ClipboardItem) };
    private static string[] _supportedFormats = new string[] { DataFormats.Text, DataFormats.UnicodeText, EditingModule.ClipboardFormat };
  }
}
