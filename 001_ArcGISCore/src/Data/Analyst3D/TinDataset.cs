using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.Analyst3D
{
  /// <summary>
  /// A TIN (triangulated irregular network) dataset: a surface of triangles on nodes and edges,
  /// which a <see cref="TinEditor"/> opens for editing.
  /// </summary>
  public sealed class TinDataset : Dataset
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal TinDataset(IntPtr tinDatasetHandle, Datastore datastore) : base(tinDatasetHandle, datastore)
    {
    }

    /// <summary>Gets the type of the dataset.</summary>
    public override DatasetType Type => DatasetType.Tin;

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Definition CreateWrapperForDefinitionHandle()
    {
      return GetDefinition();
    }

    /// <summary>The definition of the TIN dataset.</summary>
    public new TinDatasetDefinition GetDefinition()
    {
      return new TinDatasetDefinition(GetDefinitionHandle());
    }
  }
}
