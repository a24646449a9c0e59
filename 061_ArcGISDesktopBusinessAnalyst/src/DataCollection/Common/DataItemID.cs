namespace ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common
{
  /// <summary>
  /// Identifies a variable: its collection, its own id there (Value) and the id qualified by the
  /// collection (FullId).
  /// </summary>
  internal class DataItemID : IDataItemID
  {
    public DataItemID(ICollectionID collectionID, string value, string fullId)
    {
      CollectionID = collectionID;
      Value = value;
      FullId = fullId;
    }

    public ICollectionID CollectionID { get; }

    public string Value { get; }

    public string FullId { get; }

    /// <summary>
    /// Equal when the ids and the collections are.
    /// </summary>
    public bool Equals(IDataItemID other)
    {
      return other != null && Value == other.Value && FullId == other.FullId && Equals(CollectionID, other.CollectionID);
    }

    public override bool Equals(object obj) => Equals(obj as IDataItemID);

    public override int GetHashCode() => (Value, FullId).GetHashCode();

    public override string ToString() => FullId;
  }
}
