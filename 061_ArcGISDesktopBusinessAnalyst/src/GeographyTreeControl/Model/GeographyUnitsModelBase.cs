namespace ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.Model
{
  /// <summary>
  /// A unit of the geography tree: its id and display name. Nodes can be expanded, leaves cannot.
  /// </summary>
  public abstract class GeographyUnitsModelBase
  {
    protected GeographyUnitsModelBase(string geographyID, string name)
    {
      GeographyID = geographyID;
      Name = name;
    }

    public string GeographyID { get; }
    public string Name { get; }
  }
}
