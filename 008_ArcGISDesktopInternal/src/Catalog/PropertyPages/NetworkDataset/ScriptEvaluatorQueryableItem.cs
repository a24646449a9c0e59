/*
 * Turns raw field, network attribute and parameter descriptions into sorted-comparable items for a
 * script evaluator's pick lists, each tagged with a data type category. Three static dictionaries
 * map each category to the concrete types it covers. Their All entry decides which inputs are
 * accepted at all, and the other entries decide which category an accepted input gets. The
 * Query…CategoryQueryableItems builders first filter with QueryFieldTypes,
 * QueryNetAttributeDataTypes or QueryVarEnums, then classify each survivor through the matching
 * QueryPrimitiveDataType overload.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;


namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
public partial class ScriptEvaluatorQueryableItem : IComparable<ScriptEvaluatorQueryableItem> {
  /// <summary>
  /// Category-to-types tables, one per source kind. The All key is the whitelist used for
  /// filtering, and every other key is a classification bucket. A type listed under several non-All
  /// keys is classified by whichever key enumerates first.
  /// </summary>
  private static readonly Dictionary<QueryableItemDataType, esriFieldType[]> _fieldTypesByQueryableItemDataTypeDictionary;
  private static readonly Dictionary<QueryableItemDataType, esriNetworkAttributeDataType[]> _netAttributeDataTypesByQueryableItemDataTypeDictionary;
  private static readonly Dictionary<QueryableItemDataType, VarEnum[]> _varEnumParameterTypesByQueryableItemDataTypeDictionary;
  /// <summary>
  /// The data type defaults to Other, the same value the classifiers return for an unmatched type.
  /// </summary>
  public ScriptEvaluatorQueryableItem(QueryableItemType queryableItemType,
                                      string name,
                                      QueryableItemDataType itemDataType = QueryableItemDataType.Other) {
    ItemType = queryableItemType;
    Name = name;
    ItemDataType = itemDataType;
  }

  public QueryableItemType ItemType {
    get;
  }

  public string Name {
    get;
  }

  public QueryableItemDataType ItemDataType {
    get;
  }

  //
  // Extension Properties
  //

  public ScriptUpdateAction UpdateAction => ItemType switch {
    QueryableItemType.Field => ScriptUpdateAction.InsertAtPosIntoReturnStatementCode,
    QueryableItemType.Attribute => ScriptUpdateAction.InsertAtPosIntoEither,
    QueryableItemType.Parameter => ScriptUpdateAction.InsertAtPosIntoEither,
    _ => ScriptUpdateAction.None,
  };

  #region IComparable Members

  /// <summary>
  /// Sorts by item type first and then by name with culture-sensitive string comparison. For
  /// example, two Field items "Length" and "Cost" give a non-zero name comparison that puts "Cost"
  /// first. Neither other nor either Name may be null.
  /// </summary>
  public int CompareTo(ScriptEvaluatorQueryableItem other) {
    var result = ItemType.CompareTo(other.ItemType);

    return result is not 0 ? result : Name.CompareTo(other.Name);
  }

  #endregion IComparable Members

  #region Internal Methods

  // Methods //

  internal static ScriptEvaluatorQueryableItem[] QueryFieldCategoryQueryableItems((string FieldName, esriFieldType FieldType)[] fieldInfos) {
    // A null array yields an empty result rather than throwing, and the same holds in the two
    // sibling builders.
    if (fieldInfos is null) {
      return Array.Empty<ScriptEvaluatorQueryableItem>();
    }

    var queryableItems = new List<ScriptEvaluatorQueryableItem>();
    // Built from the All entry, so if that key is absent the set is empty and every field is
    // skipped.
    var supportedFieldTypes = new HashSet<esriFieldType>(QueryFieldTypes());

    foreach (var (fieldName, fieldType) in fieldInfos) {
      // Blank or whitespace-only names and unsupported types are dropped silently. Duplicate names
      // are not merged, so the result can repeat a name.
      if (string.IsNullOrWhiteSpace(fieldName) || !supportedFieldTypes.Contains(fieldType)) {
        continue;
      }

      var queryableItemDataType = QueryPrimitiveDataType(fieldType);
      var queryableItem = new ScriptEvaluatorQueryableItem(QueryableItemType.Field, fieldName, queryableItemDataType);

      queryableItems.Add(queryableItem);
    }

    return queryableItems.ToArray();
  }

  /// <summary>
  /// Works like the field builder, with an optional exclusion set on top.
  /// </summary>
  internal static ScriptEvaluatorQueryableItem[] QueryAttributeCategoryQueryableItems((string AttributeName, esriNetworkAttributeDataType AttributeDataType)[] netAttrInfos, HashSet<string> excludeNetAttrNames = null) {
    if (netAttrInfos is null) {
      return Array.Empty<ScriptEvaluatorQueryableItem>();
    }

    var queryableItems = new List<ScriptEvaluatorQueryableItem>();
    var supportedNetAttrDataTypes = new HashSet<esriNetworkAttributeDataType>(QueryNetAttributeDataTypes());

    foreach (var (attrName, netAttrDataType) in netAttrInfos) {
      // Exclusion uses the caller's set and its own comparer, so case sensitivity depends on how
      // that set was created.
      if (string.IsNullOrWhiteSpace(attrName) || (excludeNetAttrNames is not null && excludeNetAttrNames.Contains(attrName)) || !supportedNetAttrDataTypes.Contains(netAttrDataType)) {
        continue;
      }

      var queryableItemDataType = QueryPrimitiveDataType(netAttrDataType);
      var queryableItem = new ScriptEvaluatorQueryableItem(QueryableItemType.Attribute, attrName, queryableItemDataType);

      queryableItems.Add(queryableItem);
    }

    return queryableItems.ToArray();
  }

  /// <summary>
  /// Parameters are filtered by their COM variant type against the All whitelist.
  /// </summary>
  internal static ScriptEvaluatorQueryableItem[] QueryParameterCategoryQueryableItems((string ParameterName, VarEnum ParameterType)[] paramInfos) {
    if (paramInfos is null) {
      return Array.Empty<ScriptEvaluatorQueryableItem>();
    }

    var queryableItems = new List<ScriptEvaluatorQueryableItem>();
    var supportedParamTypes = new HashSet<VarEnum>(QueryVarEnums());

    foreach (var (paramName, paramType) in paramInfos) {
      if (string.IsNullOrWhiteSpace(paramName) || !supportedParamTypes.Contains(paramType)) {
        continue;
      }

      var queryableItemDataType = QueryPrimitiveDataType(paramType);
      var queryableItem = new ScriptEvaluatorQueryableItem(QueryableItemType.Parameter, paramName, queryableItemDataType);

      queryableItems.Add(queryableItem);
    }

    return queryableItems.ToArray();
  }

  internal static QueryableItemDataType QueryPrimitiveDataType(esriFieldType fieldType) {
    // Scans every category except All and keeps those whose type list contains the field type, so
    // All can never be returned as a classification.
    var queryableItemDataTypes = _fieldTypesByQueryableItemDataTypeDictionary
      .Where(kvp => kvp.Key is not QueryableItemDataType.All && kvp.Value.Contains(fieldType))
      .Select(kvp => kvp.Key)
      .ToArray();

    // With no match the result is Other. With several matches only the first in dictionary
    // enumeration order is used.
    return queryableItemDataTypes.Length is 0 ? QueryableItemDataType.Other : queryableItemDataTypes.First();
  } // QueryPrimitiveDataType //

  internal static QueryableItemDataType QueryPrimitiveDataType(esriNetworkAttributeDataType netAttrDataType) {
    var queryableItemDataTypes = _netAttributeDataTypesByQueryableItemDataTypeDictionary
      .Where(kvp => kvp.Key is not QueryableItemDataType.All && kvp.Value.Contains(netAttrDataType))
      .Select(kvp => kvp.Key)
      .ToArray();

    return queryableItemDataTypes.Length is 0 ? QueryableItemDataType.Other : queryableItemDataTypes.First();
  } // QueryPrimitiveDataType //

  internal static QueryableItemDataType QueryPrimitiveDataType(VarEnum varEnum) {
    var queryableItemDataTypes = _varEnumParameterTypesByQueryableItemDataTypeDictionary
      .Where(kvp => kvp.Key is not QueryableItemDataType.All && kvp.Value.Contains(varEnum))
      .Select(kvp => kvp.Key)
      .ToArray();

    return queryableItemDataTypes.Length is 0 ? QueryableItemDataType.Other : queryableItemDataTypes.First();
  } // QueryPrimitiveDataType //

  /// <summary>
  /// Defaults to the All whitelist. An unknown category yields an empty array instead of throwing,
  /// which the builders then treat as nothing supported.
  /// </summary>
  internal static esriFieldType[] QueryFieldTypes(QueryableItemDataType dataType = QueryableItemDataType.All) =>
    _fieldTypesByQueryableItemDataTypeDictionary.TryGetValue(dataType, out var result) ? result : Array.Empty<esriFieldType>();

  internal static esriNetworkAttributeDataType[] QueryNetAttributeDataTypes(QueryableItemDataType dataType = QueryableItemDataType.All) =>
    _netAttributeDataTypesByQueryableItemDataTypeDictionary.TryGetValue(dataType, out var result) ? result : Array.Empty<esriNetworkAttributeDataType>();

  internal static VarEnum[] QueryVarEnums(QueryableItemDataType dataType = QueryableItemDataType.All) =>
    _varEnumParameterTypesByQueryableItemDataTypeDictionary.TryGetValue(dataType, out var result) ? result : Array.Empty<VarEnum>();

  #endregion Internal Methods
} // ScriptEvaluatorQueryableItem //
