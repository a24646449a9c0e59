/*
 * Abstract wrapper over a native attribute domain handle that reads its name, description, field
 * type and merge and split policies through interop calls. Each read calls ValidateCall and
 * converts COM errors through GeodatabaseExceptionUtil. The field type is also kept in a lazily
 * filled cache for subclasses.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  public abstract class Domain : CoreObjectsBase
  {
    /// <summary>
    /// Null until GetFieldTypeProtected first runs; GetFieldType itself never reads or writes it.
    /// </summary>
    private FieldType? _fieldType;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected Domain(IntPtr domainHandle)
    {
      if (domainHandle == System.IntPtr.Zero)
      {
        throw new System.ArgumentNullException("domainHandle");
      }
      Attach(domainHandle);
    }

    public string GetName()
    {
      ValidateCall();

      try
      {
        return Internal.Interop.Domain.Domain_GetName(Handle);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    public string GetDescription()
    {
      ValidateCall();

      try
      {
        return Internal.Interop.Domain.Domain_GetDescription(Handle);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    public FieldType GetFieldType()
    {
      ValidateCall();

      try
      {
        // The native value is cast directly to FieldType, so the native and managed numbering must
        // agree.
        return (ArcGIS.Core.Data.FieldType)Internal.Interop.Domain.Domain_GetFieldType(Handle);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private protected FieldType GetFieldTypeProtected()
    {
      if (!_fieldType.HasValue)
      {
        _fieldType = GetFieldType();
      }
      return _fieldType.Value;
    }

    public MergePolicy MergePolicy
    {
      get
      {
        ValidateCall();
        try
        {
          // The policy value comes back from interop and is returned without conversion or
          // caching.
          return Internal.Interop.Domain.Domain_GetMergePolicy(Handle);
        }
        catch (System.Runtime.InteropServices.COMException comException)
        {
          throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
        }
      }
    }

    public SplitPolicy SplitPolicy
    {
      get
      {
        ValidateCall();
        try
        {
          return Internal.Interop.Domain.Domain_GetSplitPolicy(Handle);
        }
        catch (System.Runtime.InteropServices.COMException comException)
        {
          throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
        }
      }
    }
  }
}
