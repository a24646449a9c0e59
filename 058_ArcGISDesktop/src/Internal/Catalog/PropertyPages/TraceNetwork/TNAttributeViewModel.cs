/*
 * Two immutable row types for trace network pages are defined here. One describes a network
 * attribute by id, names, types, domain, creation time, several flags held as strings, and field
 * and source counts. The other pairs an attribute with a source and the field assigned to it. Both
 * take every value in the constructor and expose only getters, so a row never changes after it is
 * built.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.TraceNetwork
{
  /// <summary>One network attribute of a trace network's base network, as the attributes page lists it.</summary>
  internal class TNAttributeViewModel
  {
    /// <summary>
    /// Each value is stored as given, with no checks. Substitute, nullable, apportionable and
    /// embedded stay strings, and IsReadOnly is the only bool.
    /// </summary>
    public TNAttributeViewModel(long id, string name, string alias, string fieldType, string dataType, string domainName,
      string creationTime, string substitute, string nullable, string apportionable, string embedded, int fieldCount, int sourceCount, bool isReadOnly)
    {
      Id = id; Name = name; Alias = alias; FieldType = fieldType; DataType = dataType; DomainName = domainName;
      CreationTime = creationTime; Substitute = substitute; Nullable = nullable; Apportionable = apportionable; Embedded = embedded;
      FieldCount = fieldCount; SourceCount = sourceCount; IsReadOnly = isReadOnly;
    }
    public long Id { get; }
    public string Name { get; }
    public string Alias { get; }
    public string FieldType { get; }
    public string DataType { get; }
    public string DomainName { get; }
    public string CreationTime { get; }
    public string Substitute { get; }
    public string Nullable { get; }
    public string Apportionable { get; }
    public string Embedded { get; }
    public int FieldCount { get; }
    public int SourceCount { get; }
    public bool IsReadOnly { get; }
  }

  /// <summary>One assignment of a network attribute to a source's field.</summary>
  internal class TNAssignmentViewModel
  {
    /// <summary>
    /// IsFieldEvaluator is kept as a string rather than a bool, like the flags of the attribute
    /// row.
    /// </summary>
    public TNAssignmentViewModel(string attributeName, string sourceName, string isFieldEvaluator, string fieldName, bool isReadOnly)
    {
      AttributeName = attributeName; SourceName = sourceName; IsFieldEvaluator = isFieldEvaluator; FieldName = fieldName; IsReadOnly = isReadOnly;
    }
    public string AttributeName { get; }
    public string SourceName { get; }
    public string IsFieldEvaluator { get; }
    public string FieldName { get; }
    public bool IsReadOnly { get; }
  }
}
