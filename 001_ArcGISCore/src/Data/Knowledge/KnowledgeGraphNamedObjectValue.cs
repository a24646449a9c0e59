using ArcGIS.Core.Geometry;
using static ArcGIS.Core.Internal.Interop;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.Data.Knowledge;

namespace ArcGIS.Core.Data.Knowledge;

/// <summary>
/// Base for knowledge graph values that carry a named type and an ID; all getters read through the
/// native handle held by the base class.
/// </summary>
public abstract class KnowledgeGraphNamedObjectValue : KnowledgeGraphObjectValue
{
    protected internal KnowledgeGraphNamedObjectValue(nint Handle, KnowledgeGraphValueType valueType, SpatialReference spatialReference)
        : base(
            Handle,
            valueType,
            spatialReference)
    {
    }
    #region Caller Interface

 
    /// <summary>
    ///     Returns the ID of the named object, as either a string or integer depending on its underlying type.
    /// </summary>
    /// <returns>The object ID.</returns>
    public virtual object GetID()
    {
        // Every getter validates first, so no native call is made on a value that fails the base
        // class check.
        ValidateCall();

        try
        {
            // The native call returns the raw ID plus a status; both are passed on so the ID's
            // underlying type decides whether a string or an integer comes back.
            object id = ArcGIS.Core.Internal.Interop.KnowledgeGraphValue.KnowledgeGraphValue_NamedObjectGetID(Handle, out var status);

            return KGDataUtilities.TranslateValue(Handle, 
                Internal.GraphHandleType.NamedObjectID, 
                id,
                status, 
                spatialReference: _spatialReference);
        }
        catch (COMException ex)
        {
            // COM failures from the native layer are rethrown as geodatabase exceptions, so
            // callers never see a raw COMException.
            throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
    }

    /// <summary>
    ///     Returns whether the named object has an ID.
    /// </summary>
    /// <returns>true if the object has an ID, false otherwise.</returns>
    public virtual bool GetHasObjectID()
    {
        ValidateCall();

        try
        {
            return ArcGIS.Core.Internal.Interop.KnowledgeGraphValue.KnowledgeGraphValue_NamedObjectHasObjectID(Handle);
        }
        catch (COMException ex)
        {
            throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
    }

    /// <summary>
    ///     Returns the ID of the named object as an integer.
    /// </summary>
    /// <returns>The object ID as an integer.</returns>
    public virtual long GetObjectID()
    {
        ValidateCall();

        try
        {
            // Unlike GetID, this always returns a long; check GetHasObjectID first when the ID
            // might be absent.
            return ArcGIS.Core.Internal.Interop.KnowledgeGraphValue.KnowledgeGraphValue_NamedObjectGetObjectID(Handle);
        }
        catch (COMException ex)
        {
            throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
    }

    /// <summary>
    ///     Returns the name of the type associated with the named object. See documentation
    ///     on type names for more information.
    /// </summary>
    /// <returns>The type's name.</returns>
    public virtual string GetTypeName()
    {
        ValidateCall();

        try
        {
            return ArcGIS.Core.Internal.Interop.KnowledgeGraphValue.KnowledgeGraphValue_NamedObjectGetTypeName(Handle);
        }
        catch (COMException ex)
        {
            throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
    }

    #endregion
}
