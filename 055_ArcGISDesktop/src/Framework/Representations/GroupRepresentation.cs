namespace ArcGIS.Desktop.Framework.Representations
{
  /// <summary>A ribbon group as the configuration declares it; the group control made from it keeps it.</summary>
  public class GroupRepresentation
  {
    public GroupRepresentation(string id)
    {
      ID = id;
    }

    /// <summary>The group's ID in the configuration.</summary>
    public string ID { get; }
  }
}
