using System;
using System.Collections.Generic;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A row edited in both versions of a reconcile: the values in the common ancestor, in the
  /// edit (child) version and in the target (parent) version.
  /// </summary>
  public sealed class Conflict
  {
    internal Conflict(string datasetName, long objectID, Guid globalID, ConflictType conflictType, ConflictCategory conflictCategory,
      IReadOnlyList<FieldValue> ancestorValues, IReadOnlyList<FieldValue> childValues, IReadOnlyList<FieldValue> parentValues)
    {
      DatasetName = datasetName;
      ObjectID = objectID;
      GlobalID = globalID;
      ConflictType = conflictType;
      ConflictCategory = conflictCategory;
      AncestorValues = ancestorValues;
      ChildValues = childValues;
      ParentValues = parentValues;
    }

    public string DatasetName { get; }
    public long ObjectID { get; }
    public Guid GlobalID { get; }
    public ConflictType ConflictType { get; }
    public ConflictCategory ConflictCategory { get; }
    public IReadOnlyList<FieldValue> AncestorValues { get; }
    public IReadOnlyList<FieldValue> ChildValues { get; }
    public IReadOnlyList<FieldValue> ParentValues { get; }
  }
}
