using System;
using System.ComponentModel;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.Analyst3D
{
  /// <summary>
  /// A LAS dataset: LAS and zLAS files (with their surface constraints) read as one point cloud.
  /// </summary>
  public sealed partial class LasDataset : Dataset
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal LasDataset() { }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal LasDataset(IntPtr lasDatasetHandle, Datastore datastore) : base(lasDatasetHandle, datastore)
    {
    }

    /// <summary>Gets the type of the dataset.</summary>
    public override DatasetType Type => DatasetType.LasDataset;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Definition CreateWrapperForDefinitionHandle() => new UnknownDefinition(GetDefinitionHandle());

    /// <summary>Whether the dataset has a point pyramid, whether it is up to date and how it selects its points (worker thread).</summary>
    public LasPyramidInfo GetPyramidInfo()
    {
      ValidateCall();
      Interop.LasDataset.LasDataset_GetLasPyramidInfo(Handle, out bool hasPyramid, out bool isPyramidUpToDate, out int pyramidType);
      return new LasPyramidInfo(hasPyramid, isPyramidUpToDate, (LasPointSelection)pyramidType);
    }
  }
}
