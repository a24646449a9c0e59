using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;

namespace ArcGIS.Core.Internal.Data.DDL
{
  /// <summary>Structure for the schema of table</summary>
  public class TableDescription : Description
  {
    /// <summary>Constructs a new table description using an existing table definition as a template.</summary>
    /// <param name="tableDefinition">The table definition that is being used as a basis for the creation of a new table.</param>
    public TableDescription(TableDefinition tableDefinition)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(tableDefinition, nameof (tableDefinition));
      tableDefinition.ValidateCall();
      string name = tableDefinition.GetName();
      // A qualified name keeps only the part after its last dot, so "db.owner.Parcels" becomes
      // "Parcels"; a name without a dot is used whole.
      int lastDotIndex = name.LastIndexOf('.');
      if (lastDotIndex != -1)
        name = name.Substring(lastDotIndex + 1);
      Name = name;
      AliasName = tableDefinition.GetAliasName();
      FieldDescriptions = GetFieldDescriptionsFromDefinition(tableDefinition);
    }

    /// <summary>Constructs a new table description using an existing table definition as a template and a new name.</summary>
    /// <param name="name">The name for the new table description.</param>
    /// <param name="tableDefinition">The table definition that is being used as a basis for the creation of a new table.</param>
    public TableDescription(string name, TableDefinition tableDefinition)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(tableDefinition, nameof (tableDefinition));
      tableDefinition.ValidateCall();
      // Unlike the template constructor, the name is taken as given and is not stripped of any
      // qualifier.
      Name = name;
      AliasName = tableDefinition.GetAliasName();
      FieldDescriptions = GetFieldDescriptionsFromDefinition(tableDefinition);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IReadOnlyList<FieldDescription> GetFieldDescriptionsFromDefinition(
      TableDefinition tableDefinition)
    {
      List<FieldDescription> fieldDescriptionList = new List<FieldDescription>();
      IReadOnlyList<Field> fieldsInternal = tableDefinition.GetFieldsInternal();
      if (tableDefinition is FeatureClassDefinition featureClassDefinition)
      {
        string areaField = featureClassDefinition.GetAreaField();
        string lengthField = featureClassDefinition.GetLengthField();
        foreach (Field field in fieldsInternal)
        {
          // Geometry fields, names containing any of _invalidDescriptionChars, and the feature
          // class's area and length fields are skipped; the area and length names are matched
          // ignoring case.
          if (field.FieldType != FieldType.Geometry && field.Name.IndexOfAny(_invalidDescriptionChars) == -1 && !field.Name.Equals(areaField, StringComparison.OrdinalIgnoreCase) && !field.Name.Equals(lengthField, StringComparison.OrdinalIgnoreCase))
            fieldDescriptionList.Add(new FieldDescription(field));
        }
        // Feature class definitions return here, so the plain-table loop below only runs for other
        // definition types.
        return fieldDescriptionList.AsReadOnly();
      }
      if (tableDefinition == null)
        throw new InvalidOperationException("Invalid Table Definition.");
      foreach (Field field in fieldsInternal)
      {
        if (field.FieldType != FieldType.Geometry && field.Name.IndexOfAny(_invalidDescriptionChars) == -1)
          fieldDescriptionList.Add(new FieldDescription(field));
      }
      return fieldDescriptionList.AsReadOnly();
    }

    /// <summary>Initializes a new instance of TableDescription with an existing list of field descriptions.</summary>
    /// <param name="name">The name for the new table description.</param>
    /// <param name="fieldDescriptions">Initial list of field descriptions.</param>
    public TableDescription(string name, IReadOnlyList<FieldDescription> fieldDescriptions)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(fieldDescriptions, nameof (fieldDescriptions));
      Name = name;
      FieldDescriptions = GetFieldDescriptionsFromList(fieldDescriptions);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IReadOnlyList<FieldDescription> GetFieldDescriptionsFromList(
      IReadOnlyList<FieldDescription> fieldDescriptions)
    {
      int oidFieldCount = 0;
      int globalIdFieldCount = 0;
      // The capacity leaves room for the OID field that may be appended below.
      List<FieldDescription> fieldDescriptionList = new List<FieldDescription>(fieldDescriptions.Count + 1);
      HashSet<string> stringSet = new HashSet<string>();
      foreach (FieldDescription fieldDescription in fieldDescriptions)
      {
        // The post-increment tests the count before this field is added, so the first OID passes
        // (0 > 0 is false) and the second throws; oidFieldCount still ends as the number of OID fields
        // seen.
        if (fieldDescription.FieldType == FieldType.OID && oidFieldCount++ > 0)
          throw new ArgumentException("The Fields collection contained multiple OID fields.");
        if (fieldDescription.FieldType == FieldType.GlobalID && globalIdFieldCount++ > 0)
          throw new ArgumentException("The Fields collection contained multiple GlobalID fields.");
        stringSet.Add(fieldDescription.Name);
        fieldDescriptionList.Add(fieldDescription);
      }
      // Duplicates are found by comparing sizes: three fields named A, B, A give a set of two
      // names, so 3 != 2 throws. The comparison is case-sensitive, so "Name" and "NAME" both pass.
      if (fieldDescriptions.Count != stringSet.Count)
        throw new ArgumentException("The table contains multiple fields with the same name.");
      // When no OID field was supplied, one is appended at the end, which is why the list was
      // sized Count + 1.
      if (oidFieldCount == 0)
      {
        FieldDescription objectIdField = FieldDescription.CreateObjectIDField();
        fieldDescriptionList.Add(objectIdField);
      }
      return fieldDescriptionList.AsReadOnly();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal TableDescription(TableToken tableToken)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(tableToken, nameof (tableToken));
      Name = tableToken._tableDescription.Name;
      AliasName = tableToken._tableDescription.AliasName;
      // The field list is shared with the token's description, not copied.
      FieldDescriptions = tableToken._tableDescription.FieldDescriptions;
    }

    /// <summary>Defines an alias for this description.</summary>
    public string AliasName { get; set; }

    /// <summary>Holds the description of field schema</summary>
    public IReadOnlyList<FieldDescription> FieldDescriptions { get; }
  }
}
