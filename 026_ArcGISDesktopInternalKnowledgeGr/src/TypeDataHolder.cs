namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// An entity or relationship type offered when a new instance is entered: its name and whether
  /// the type is itself new (not yet in the data model).
  /// </summary>
  public class TypeDataHolder
  {
    public TypeDataHolder(string name, bool isNew)
    {
      Name = name;
      IsNew = isNew;
    }

    public string Name { get; }

    public bool IsNew { get; }

    public override string ToString()
    {
      return Name;
    }
  }
}
