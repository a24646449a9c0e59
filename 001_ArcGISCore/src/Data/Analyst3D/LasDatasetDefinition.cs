using System.ComponentModel;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using EnvelopeBuilder = ArcGIS.Core.Geometry.EnvelopeBuilder;

namespace ArcGIS.Core.Data.Analyst3D
{
  /// <summary>Describes a <see cref="LasDataset"/>.</summary>
  public sealed class LasDatasetDefinition : Definition
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal LasDatasetDefinition(System.IntPtr lasDatasetDefinitionHandle)
      : base(lasDatasetDefinitionHandle) { }

    /// <summary>Gets the type of the dataset.</summary>
    public override DatasetType DatasetType => DatasetType.LasDataset;

    /// <summary>Gets the <see cref="Envelope"/> of the <see cref="LasDataset"/>.</summary>
    public Envelope GetExtent()
    {
      ValidateCall();
      try
      {
        using var builder = new EnvelopeBuilder(ArcGIS.Core.Internal.Interop.LasDatasetDefinition.LasDatasetDefinition_GetExtent(Handle));
        return builder.ToGeometry();
      }
      catch (System.Runtime.InteropServices.COMException ex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(ex);
      }
    }

    /// <summary>A copy over the same native definition (its reference count raised first).</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override Definition Clone()
    {
      ArcGIS.Core.Internal.Interop.IncrementReference(Handle);
      return new LasDatasetDefinition(Handle);
    }
  }
}
