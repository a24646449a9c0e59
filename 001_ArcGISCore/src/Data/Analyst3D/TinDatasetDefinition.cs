using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using System.ComponentModel;
using System.Runtime.InteropServices;
using EnvelopeBuilder = ArcGIS.Core.Geometry.EnvelopeBuilder;
namespace ArcGIS.Core.Data.Analyst3D
{
  /// <summary>Describes a <see cref="Tin"/>.</summary>
  public sealed class TinDatasetDefinition : Definition
  {
    /// <summary>Constructs the dataset definition.</summary>
    /// <param name="tinDatasetDefinitionHandle">The dataset definition handle.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal TinDatasetDefinition(System.IntPtr tinDatasetDefinitionHandle)
      : base(tinDatasetDefinitionHandle) { }

    #region Overrides

    /// <summary>Gets the type of the dataset.</summary>
    public override DatasetType DatasetType => DatasetType.Tin;

    #endregion

    /// <summary>Gets the <see cref="Envelope"/> of the <see cref="Tin"/>.</summary>
    public Envelope GetExtent()
    {
      // Every member calls ValidateCall first, so a disposed or invalid definition is rejected
      // before its handle reaches native code.
      ValidateCall();
      try
      {
        using var builder = new EnvelopeBuilder(ArcGIS.Core.Internal.Interop.TinDatasetDefinition.TinDatasetDefinition_GetExtent(this.Handle));
        return builder.ToGeometry();
      }
      catch (System.Runtime.InteropServices.COMException ex)
      {
        // Native COM failures are rethrown as geodatabase exceptions, so callers never see a raw
        // COMException from this class.
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>Gets the <see cref="SpatialReference"/> of the <see cref="Tin"/>.</summary>
    /// <returns>Returns null, if empty.</returns>
    public SpatialReference GetSpatialReference()
    {
      ValidateCall();
      try
      {
        var spatialRefHandle = ArcGIS.Core.Internal.Interop.TinDatasetDefinition.TinDatasetDefinition_GetSpatialReference(Handle);
        // A zero handle means the dataset has no spatial reference, so null is returned instead of
        // building one from a null pointer.
        if (spatialRefHandle == System.IntPtr.Zero)
          return null;

        using var builder = new SpatialReferenceBuilder(spatialRefHandle);
        return builder.ToSpatialReference();
      }
      catch (System.Runtime.InteropServices.COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }
    
    /// <summary>
    /// Creates a deep copy of this definition object.
    /// </summary>
    /// <returns>A new object of this type that is a deep copy of this object.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override Definition Clone()
    {
      // The clone shares the same native handle, so the reference count is raised first; each
      // instance then releases its own reference without freeing the object under the other.
      Internal.Interop.IncrementReference(Handle);
      return new TinDatasetDefinition(Handle);
    }
  }
}
