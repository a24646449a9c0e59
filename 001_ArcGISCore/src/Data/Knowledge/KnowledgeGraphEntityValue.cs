using ArcGIS.Core.Geometry;
using static ArcGIS.Core.Internal.Interop;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;

namespace ArcGIS.Core.Data.Knowledge;

/// <summary>
/// Entity value; the value type is fixed to Entity by the constructor.
/// </summary>
public class KnowledgeGraphEntityValue : KnowledgeGraphNamedObjectValue
{
    protected internal KnowledgeGraphEntityValue(nint Handle, SpatialReference spatialReference)
        : base(
            Handle,
            KnowledgeGraphValueType.Entity,
            spatialReference)
    {
    }
    #region Caller Interface
 

    /// <summary>
    ///     Returns the entity label. Every entity should have a non-empty label that is
    ///     meaningful and recognizable; however, this is not an absolute requirement as
    ///     it is possible to have empty labels.
    /// </summary>
    /// <returns>The label string.</returns>
    public string GetLabel()
    {
        ValidateCall();

        try
        {
            // The label may be empty; callers should not treat an empty string as a failure.
            return ArcGIS.Core.Internal.Interop.KnowledgeGraphValue.KnowledgeGraphValue_EntityGetLabel(Handle);
        }
        catch (COMException ex)
        {
            throw GeodatabaseExceptionUtil.TranslateException(ex);
        }
    }

    #endregion
}
