/*
 * Base wrapper for a native definition handle that holds schema information for a dataset and
 * reports its name through interop. Subclasses supply the dataset type and a Clone implementation.
 * The Datastore and IsFullDefinition properties are only storage here, set and read by other
 * types.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  public abstract class Definition : CoreObjectsBase
  {
    /// <summary>Returns the CLSID of this class.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected Definition(IntPtr definitionHandle)
    {
      // A zero handle is rejected before Attach, so every definition instance holds a native
      // handle.
      if (definitionHandle == System.IntPtr.Zero) { throw new System.ArgumentNullException("definitionHandle"); }
      Attach(definitionHandle);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal Datastore Datastore { get; set; }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal abstract Definition Clone();

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected bool IsFullDefinition { get; set; }

    public abstract DatasetType DatasetType { get; }

    public string GetName()
    {
      ValidateCall();

      try
      {
        // COM errors from this call are translated; ValidateCall runs first, outside the try.
        return Internal.Interop.Definition.Definition_GetName(Handle);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }
}
