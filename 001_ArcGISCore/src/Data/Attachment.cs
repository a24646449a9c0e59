using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A file attached to a row: its name, content type and bytes.
  /// </summary>
  public sealed class Attachment : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID() => Guid.Empty;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Attachment(IntPtr attachmentHandle)
    {
      if (attachmentHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(attachmentHandle));
      Attach(attachmentHandle);
    }

    private T Call<T>(Func<IAttachmentIOP, T> call)
    {
      ValidateCall();
      try
      {
        return call(Interop.Attachment);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The id of the attachment.</summary>
    public long GetAttachmentID() => Call(i => i.Attachment_GetAttachmentID(Handle));

    /// <summary>The file name of the attachment.</summary>
    public string GetName() => Call(i => i.Attachment_GetName(Handle));

    /// <summary>Sets the file name of the attachment.</summary>
    public void SetName(string name) => Call(i => { i.Attachment_SetName(Handle, name); return 0; });

    /// <summary>The MIME type of the attachment.</summary>
    public string GetContentType() => Call(i => i.Attachment_GetContentType(Handle));

    /// <summary>Sets the MIME type of the attachment.</summary>
    public void SetContentType(string contentType) => Call(i => { i.Attachment_SetContentType(Handle, contentType); return 0; });

    /// <summary>The bytes of the attachment, or null.</summary>
    public MemoryStream GetData()
    {
      byte[] data = Call(i => i.Attachment_GetData(Handle));
      return data == null ? null : new MemoryStream(data);
    }

    /// <summary>Sets the bytes of the attachment.</summary>
    public void SetData(MemoryStream data)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(data, nameof(data));
      Call(i => { i.Attachment_SetData(Handle, data.ToArray()); return 0; });
    }
  }
}
