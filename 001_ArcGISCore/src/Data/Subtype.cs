using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Data;
using static ArcGIS.Core.Internal.Interop;
namespace ArcGIS.Core.Data
{
  /// <summary>
  /// Represents a subtype belonging to a <see cref="ArcGIS.Core.Data.TableDefinition"/>.
  /// </summary>
  public sealed class Subtype : CoreObjectsBase
  {
    #region Fields
    /// <summary>
    /// This is the datastore that owns the subtype. It is never null and is used to look up domains
    /// by name.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Datastore _datastore;
    #endregion

    #region Constructors

    /// <summary>
    /// The CLSID to create a subtype
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    /// <summary>
    /// Both the handle and the datastore are required. Attach runs only after both checks pass.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Subtype(IntPtr subtypeHandle, Datastore datastore)
    {
      //Validate handle.
      if (subtypeHandle == IntPtr.Zero)
        throw new ArgumentNullException(nameof(subtypeHandle));

      if (datastore == null)
        throw new ArgumentNullException(nameof(datastore));

      Attach(subtypeHandle);
      _datastore = datastore;
    }
    #endregion Constructors

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Subtype Clone()
    {
      //Increment the reference count and get a new instance of subtype calling Subtype.constructor.
      Internal.Interop.IncrementReference(Handle);
      // The increment above gives the new wrapper its own native reference, so the two wrappers
      // each hold one on the same handle.
      return new Subtype(Handle, _datastore);
    }

    /// <summary>
    /// Gets the subtype code.
    /// </summary>
    /// <returns>An integer of the subtype code.</returns>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working with the geodatabase.</exception>
    public int GetCode()
    {
      ValidateCall();

      try
      {
        return ArcGIS.Core.Internal.Interop.Subtype.Subtype_GetCode(Handle);
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Gets the subtype name.
    /// </summary>
    /// <returns>A string of the subtype name.</returns>
    /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Datastore"/> was not <see cref="Datastore.Dispose()"/>'ed when asked to
    /// <see cref="Datastore.Commit()"/>.</exception>
    /// <exception cref="GeodatabaseGeneralException">Thrown if an error occurred generally when working with the geodatabase.</exception>
    public string GetName()
    {
      ValidateCall();

      try
      {
        return ArcGIS.Core.Internal.Interop.Subtype.Subtype_GetName(Handle);
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Returns the attribute domain for a field associated with the specified subtype.
    /// </summary>
    /// <param name="fieldName">The name of the field for which you want to return a domain.</param>
    /// <returns>The domain if the field has one defined; otherwise null.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Domain GetDomainAssociatedWith(string fieldName)
    {
      // The datastore is validated here because its handle is used for the domain lookup below.
      _datastore.ValidateCall();

      string trimmedFieldName = ((fieldName != null) ? fieldName.Trim() : string.Empty);
      // A null, empty or whitespace-only field name returns null without a native call.
      if (trimmedFieldName == string.Empty)
        return null;

      try
      {
        string domainName = ArcGIS.Core.Internal.Interop.Subtype.Subtype_GetDomainName(Handle, trimmedFieldName);
        // A missing domain name for the field means no domain, which is returned as null.
        if (string.IsNullOrEmpty(domainName))
          return null;

        bool isEsriType;
        // Domains are resolved by name through the owning datastore, not through the subtype.
        IntPtr ptr = ArcGIS.Core.Internal.Interop.Geodatabase.Geodatabase_GetDomainByName(_datastore.Handle, domainName, out isEsriType);
        return GeodatabaseUtil.CreateSpecificDomainWrapper(ptr, isEsriType);
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }

    /// <summary>
    /// Returns the default value for a field associated with the specified subtype.
    /// </summary>
    /// <param name="fieldName">The name of the field for which you want to return the default attribute value.</param>
    /// <param name="fieldType">The data type of the field. Refer to <see cref="ArcGIS.Core.Data.Field.FieldType"/> enum.</param>
    /// <returns>The default attribute value if the field has one defined; otherwise null.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal object GetDefaultValueAssociatedWith(string fieldName, FieldType fieldType)
    {
      string trimmedFieldName = ((fieldName != null) ? fieldName.Trim() : string.Empty);
      // As with domains, a blank field name returns null without a native call.
      if (trimmedFieldName == string.Empty)
        return null;

      try
      {
        object item = ArcGIS.Core.Internal.Interop.Subtype.Subtype_GetDefaultValue(Handle, trimmedFieldName, fieldType);
        // The native value is converted according to fieldType, so the fieldType the caller passes
        // must match the field.
        return GeodatabaseUtil.GetObjectByFieldType(item, fieldType);
      }
      catch (COMException comEx)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comEx);
      }
    }
  }
}
