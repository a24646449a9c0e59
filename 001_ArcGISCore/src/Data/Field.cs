using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A field of a table, feature class or row. Its properties are read once from the native
  /// field when the wrapper is made; the domain and the default value are asked for on each call.
  /// </summary>
  public class Field : CoreObjectsBase
  {
    private readonly FieldInfo _fieldInfo;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    internal Field(IntPtr fieldHandle, FieldInfo fieldInfo)
    {
      if (fieldHandle == IntPtr.Zero)
        throw new ArgumentNullException("fieldHandle");
      _fieldInfo = fieldInfo;
      Attach(fieldHandle);
    }

    /// <summary>
    /// A field on a native field handle, as the JSON reader makes it; the field takes its own
    /// reference on the handle.
    /// </summary>
    internal static Field GetFieldFromHandle(IntPtr fieldHandle)
    {
      if (fieldHandle == IntPtr.Zero)
        return null;
      var fieldInfo = new FieldInfo();
      Interop.Row.Row_GetFieldInfo(fieldHandle, ref fieldInfo);
      Interop.IncrementReference(fieldHandle);
      return new Field(fieldHandle, fieldInfo);
    }

    /// <summary>The type of the field as the CIM schema names it.</summary>
    internal ArcGIS.Core.CIM.esriFieldType Type => Enum.Parse<ArcGIS.Core.CIM.esriFieldType>("esriFieldType" + FieldType);

    /// <summary>The handle of the field with a reference of its own, which the caller releases.</summary>
    internal IntPtr ToHandle()
    {
      Interop.IncrementReference(Handle);
      return Handle;
    }

    /// <summary>The name of the field.</summary>
    public string Name => _fieldInfo.name;

    /// <summary>The alias name of the field.</summary>
    public string AliasName => _fieldInfo.aliasName;

    /// <summary>The model name of the field.</summary>
    public string ModelName => _fieldInfo.modelName;

    /// <summary>The type of the field.</summary>
    public FieldType FieldType => (FieldType)_fieldInfo.fieldType;

    /// <summary>Whether the field can hold null values.</summary>
    public bool IsNullable => _fieldInfo.isNullable;

    /// <summary>Whether the field must be present in the table.</summary>
    public bool IsRequired => _fieldInfo.isRequired;

    /// <summary>Whether the field can be edited.</summary>
    public bool IsEditable => _fieldInfo.isEditable;

    /// <summary>Whether the field has a default value.</summary>
    public bool HasDefaultValue => _fieldInfo.hasDefaultValue;

    /// <summary>The maximum length of the field's values.</summary>
    public int Length => _fieldInfo.length;

    /// <summary>The precision of the field.</summary>
    public int Precision => _fieldInfo.precision;

    /// <summary>The scale of the field.</summary>
    public int Scale => _fieldInfo.scale;

    /// <summary>
    /// The domain of the field, or of the field in the given subtype; null when there is none.
    /// </summary>
    public Domain GetDomain(Subtype subtype = null)
    {
      ValidateCall();
      if (subtype != null)
        return subtype.GetDomainAssociatedWith(Name);
      try
      {
        bool isRangeDomain;
        IntPtr domainHandle = Interop.Field.Field_GetDomain(Handle, out isRangeDomain);
        return GeodatabaseUtil.CreateSpecificDomainWrapper(domainHandle, isRangeDomain);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>
    /// The default value of the field, or of the field in the given subtype.
    /// </summary>
    public object GetDefaultValue(Subtype subtype = null)
    {
      ValidateCall();
      if (subtype != null)
        return subtype.GetDefaultValueAssociatedWith(Name, FieldType);
      try
      {
        return Interop.Field.Field_GetDefaultValue(Handle);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>
    /// A second wrapper on the same native field, with its own reference, so the copy and the
    /// original are disposed apart.
    /// </summary>
    internal Field Clone()
    {
      ValidateCall();
      Interop.IncrementReference(Handle);
      return new Field(Handle, _fieldInfo);
    }
  }
}
