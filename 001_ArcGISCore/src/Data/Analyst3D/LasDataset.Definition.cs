namespace ArcGIS.Core.Data.Analyst3D
{
  public sealed partial class LasDataset
  {
    /// <summary>The definition of the LAS dataset (worker thread).</summary>
    public new LasDatasetDefinition GetDefinition()
    {
      ValidateCall();
      return new LasDatasetDefinition(GetDefinitionHandle());
    }
  }
}
