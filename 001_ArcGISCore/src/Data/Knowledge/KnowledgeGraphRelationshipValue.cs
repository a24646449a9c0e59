/*
 * Wraps a native graph value handle for a relationship and reports whether it has related entity
 * IDs, plus its origin and destination entity IDs. Each getter calls ValidateCall before reading
 * through the interop layer. The two ID getters hand the raw value and its status to
 * KGDataUtilities.TranslateValue. They pass a handle type naming which ID it is and the spatial
 * reference kept by the base class. COM errors from any interop call are rethrown as translated
 * geodatabase exceptions.
 */
using ArcGIS.Core.Geometry;
using static ArcGIS.Core.Internal.Interop;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.Data.Knowledge;

namespace ArcGIS.Core.Data.Knowledge;

public class KnowledgeGraphRelationshipValue : KnowledgeGraphNamedObjectValue
{
    /// <summary>
    /// Passes the Relationship value type to the base class, so every instance of this class is
    /// tagged as a relationship.
    /// </summary>
    protected internal KnowledgeGraphRelationshipValue(nint Handle, SpatialReference spatialReference) : base(
        Handle,
        KnowledgeGraphValueType.Relationship,
        spatialReference)
    {
    }
    #region Caller Interface
    /// <summary>
    ///     Returns whether the relationship has related entity IDs.
    /// </summary>
    /// <returns>true if the relationship has related entity IDs, false otherwise.</returns>
    public virtual bool GetHasRelatedEntityIDs()
    {
        ValidateCall();

        try
        {
            return ArcGIS.Core.Internal.Interop.KnowledgeGraphValue.KnowledgeGraphValue_RelationshipHasRelatedEntityIDs(Handle);
        }
        catch (COMException ex)
        {
            throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
    }

    /// <summary>
    ///     Returns the origin entity's ID, if available.
    /// </summary>
    /// <returns>The ID, if set.</returns>
    public virtual object GetOriginID()
    {
        ValidateCall();

        try
        {
            // The raw id and its out status are not returned directly; both go to the translation
            // step, which builds the object the caller gets.
            object id = ArcGIS.Core.Internal.Interop.KnowledgeGraphValue.KnowledgeGraphValue_RelationshipGetOriginID(Handle, out var status);

            // RelationshipOriginID tells the translation which ID kind it is decoding;
            // GetDestinationID does the same with RelationshipDestinationID.
            return KGDataUtilities.TranslateValue(Handle, 
                Internal.GraphHandleType.RelationshipOriginID,
                id,
                status,
                spatialReference: _spatialReference);
        }
        catch (COMException ex)
        {
            throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
    }

    /// <summary>
    ///     Returns the destination entity's ID, if available.
    /// </summary>
    /// <returns>The ID, if set.</returns>
    public virtual object GetDestinationID()
    {
        ValidateCall();

        try
        {
            object id = ArcGIS.Core.Internal.Interop.KnowledgeGraphValue.KnowledgeGraphValue_RelationshipGetDestinationID(Handle, out var status);
            
            return KGDataUtilities.TranslateValue(Handle, 
                Internal.GraphHandleType.RelationshipDestinationID, 
                id,
                status,
                spatialReference: _spatialReference);
        }
        catch (COMException ex)
        {
            // Only COMException is translated; any other exception passes through unchanged.
            throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
    }

    #endregion
}
