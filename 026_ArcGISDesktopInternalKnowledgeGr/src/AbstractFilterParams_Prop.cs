/*
 * Builds an openCypher condition on one named property of a knowledge graph variable, and records
 * which field types and which object types the filter applies to. Value types are added through
 * AddValueType, which maps each one to a canonical type first. Object types are added through
 * AddObjectType. Both sets start null and are created on the first add. CanUse rejects the filter
 * for blob, raster or XML types, or for geometry with no value. MakeWhereExpressionForType then
 * turns PropertyValue into one comparison per recorded type, joins them with OR or AND, and wraps
 * the result in parentheses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text;
using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph {
  public abstract class AbstractFilterParams_Prop : FilterParams {
    /// <summary>
    /// Field types that make CanUse return false as soon as any one of them is recorded.
    /// </summary>
    private static readonly HashSet<esriFieldType> InvalidValueTypes = new() 
      { esriFieldType.esriFieldTypeBlob, esriFieldType.esriFieldTypeRaster, esriFieldType.esriFieldTypeXML };
    
    /// <summary>
    /// Maps each field type to the type whose formatting MakeWhereExpressionForType uses. All
    /// numeric types and OID map to SmallInteger, GlobalID maps to GUID, and the rest map to
    /// themselves.
    /// </summary>
    private static readonly Dictionary<esriFieldType, esriFieldType> ActualValueTypes = new() {
      { esriFieldType.esriFieldTypeSmallInteger, esriFieldType.esriFieldTypeSmallInteger }, // short
      { esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeSmallInteger },      // int
      { esriFieldType.esriFieldTypeSingle, esriFieldType.esriFieldTypeSmallInteger },       // float
      { esriFieldType.esriFieldTypeDouble, esriFieldType.esriFieldTypeSmallInteger },       // double
      { esriFieldType.esriFieldTypeString, esriFieldType.esriFieldTypeString },             // string
      { esriFieldType.esriFieldTypeDate, esriFieldType.esriFieldTypeDate },                 // date (time on DateTime)
      { esriFieldType.esriFieldTypeOID, esriFieldType.esriFieldTypeSmallInteger },
      { esriFieldType.esriFieldTypeGeometry, esriFieldType.esriFieldTypeGeometry },
      { esriFieldType.esriFieldTypeBlob, esriFieldType.esriFieldTypeBlob },
      { esriFieldType.esriFieldTypeRaster, esriFieldType.esriFieldTypeRaster },
      { esriFieldType.esriFieldTypeGUID, esriFieldType.esriFieldTypeGUID },
      { esriFieldType.esriFieldTypeGlobalID, esriFieldType.esriFieldTypeGUID },
      { esriFieldType.esriFieldTypeXML, esriFieldType.esriFieldTypeXML },
      { esriFieldType.esriFieldTypeBigInteger, esriFieldType.esriFieldTypeSmallInteger },   // long
      { esriFieldType.esriFieldTypeDateOnly, esriFieldType.esriFieldTypeDateOnly },
      { esriFieldType.esriFieldTypeTimeOnly, esriFieldType.esriFieldTypeTimeOnly },
      { esriFieldType.esriFieldTypeTimestampOffset, esriFieldType.esriFieldTypeTimestampOffset }
    };
    
    /// <summary>
    /// Null until the first AddValueType call, and holds only the mapped types from
    /// ActualValueTypes.
    /// </summary>
    private HashSet<esriFieldType> _valueTypes;
    public IReadOnlySet<esriFieldType> ValueTypes => _valueTypes;
    
    /// <summary>
    /// Pairs of object type name and kind. Null until the first AddObjectType call with a non-blank
    /// name.
    /// </summary>
    private HashSet<(string, ObjectTypeKind)> _objectTypes;
    public IReadOnlySet<(string, ObjectTypeKind)> ObjectTypes => _objectTypes;
    
    public object PropertyValue { get; set; }

    public AbstractFilterParams_Prop() { }

    /// <summary>
    /// Copies both sets into new sets, so adding to the copy leaves rhs unchanged. PropertyValue is
    /// assigned, not cloned.
    /// </summary>
    public AbstractFilterParams_Prop(AbstractFilterParams_Prop rhs) : base(rhs) {
      if (rhs.ValueTypes != null) {
        _valueTypes = new HashSet<esriFieldType>(rhs.ValueTypes);
      }
      if (rhs.ObjectTypes != null) {
        _objectTypes = new HashSet<(string, ObjectTypeKind)>(rhs.ObjectTypes);
      }
      PropertyValue = rhs.PropertyValue;
    }
    
    public void AddValueType(esriFieldType valueType) {
      if (ValueTypes == null) {
        _valueTypes = new HashSet<esriFieldType>();
      }
      
      // For a type missing from the map, TryGetValue leaves value at the enum's default, and that
      // default is what gets added.
      ActualValueTypes.TryGetValue(valueType, out var value);
      // Duplicates collapse here: adding Integer and then Double records a single SmallInteger
      // entry.
      _valueTypes.Add(value);
    }

    public void AddObjectType(string objectType, ObjectTypeKind kind) {
      // A blank name is dropped without creating the set.
      if (string.IsNullOrWhiteSpace(objectType)) {
        return;
      }
      
      if (ObjectTypes == null) {
        _objectTypes = new HashSet<(string, ObjectTypeKind)>();
      }

      _objectTypes.Add((objectType, kind));
    }
    
    public override bool CanUse {
      get {
        // This check runs first, so a set holding both Blob and Geometry is rejected whatever
        // PropertyValue is.
        if (ValueTypes?.Overlaps(InvalidValueTypes) ?? false) {
          return false;
        }

        if (ValueTypes?.Any(p => p == esriFieldType.esriFieldTypeGeometry) ?? false) {
          // For geometry we need a value
          if (PropertyValue == null) {
            return false;
          }
        }
        
        return true;
      }
    }
    
    public override string MakeWhereExpressionForType(WhereExpressionInput_FP wei) {
      // Null here means no filter at all. The string.Empty at the end means no clause could be
      // built for the value.
      if (Type == FilterParamsType.DoNotFilter || string.IsNullOrWhiteSpace(Name) || IsTotal) {
        return null;
      }
      
      var sb = new StringBuilder();

      // A missing value becomes a null test: NotEqual yields IS NOT NULL, and any other operator
      // yields IS NULL.
      if (PropertyValue == null || PropertyValue is System.DBNull) {
        sb.Append("`").Append(wei.CypherVariableName).Append("`.`").Append(Name)
          .Append(wei.Op == FilterOperator.NotEqual ? "` IS NOT NULL" : "` IS NULL");

      } else {
        // The value types are walked only when a value is set. With no value types recorded,
        // ValueTypes is null and no clause is added.
        foreach (var vt in ValueTypes ?? Enumerable.Empty<esriFieldType>()) {
          // The joiner depends on whether anything has been appended yet, not on the loop
          // position, so a type that appends nothing leaves no dangling AND or OR. For variable n,
          // Name age, types {SmallInteger, String}, value 5 and operator Equal, the clauses are
          // `n`.`age` = 5 OR `n`.`age` = '5'.
          var wcl = (sb.Length == 0 ? string.Empty : wei.Op == FilterOperator.NotEqual ? " AND " : " OR ") +
                    "`" + wei.CypherVariableName + "`.`" + Name +
                    (wei.Op == FilterOperator.NotEqual ? "` <> " : "` = ");
          switch (vt) {
            case esriFieldType.esriFieldTypeSmallInteger:
              // The value is appended unquoted only when its invariant text parses as a number. A
              // non-numeric value adds no numeric clause, and the other types still get their own
              // clauses.
              if (double.TryParse(Convert.ToString(PropertyValue, CultureInfo.InvariantCulture), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _)) {
                sb.Append(wcl).Append(Convert.ToString(PropertyValue, CultureInfo.InvariantCulture));
              }

              break;
            case esriFieldType.esriFieldTypeString:
            case esriFieldType.esriFieldTypeGUID:
              // GUIDs are compared as quoted strings, and the text is escaped before it is quoted.
              if (PropertyValue.ToString() is { } strVal) {
                sb.Append(wcl).Append("'")
                  .Append(KnowledgeGraphModule.KnowledgeGraphService.EscapeStringForOpenCypher(strVal))
                  .Append("'");
              }

              break;
            // The date, date-only and time-only cases act only when PropertyValue is a DateTime.
            // Any other value adds no clause for these types.
            case esriFieldType.esriFieldTypeDate:
              if (PropertyValue is DateTime dt) {
                dt = DateTime.SpecifyKind(dt, DateTimeKind.Unspecified); // make sure there is no UTC offset
                sb.Append(wcl).Append("localdatetime('").Append(dt.ToString("o")).Append("')");
              }

              break;
            case esriFieldType.esriFieldTypeDateOnly:
              if (PropertyValue is DateTime dDate) {
                dDate = DateTime.SpecifyKind(dDate, DateTimeKind.Unspecified); // make sure there is no UTC offset
                sb.Append(wcl).Append("date('").Append(dDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).Append("')");
              }

              break;
            case esriFieldType.esriFieldTypeTimeOnly:
              if (PropertyValue is DateTime dTime) {
                dTime = DateTime.SpecifyKind(dTime, DateTimeKind.Unspecified); // make sure there is no UTC offset
                // Seven fractional digits keep the full tick precision of a DateTime.
                sb.Append(wcl).Append("localtime('").Append(dTime.ToString("HH:mm:ss.fffffff", CultureInfo.InvariantCulture)).Append("')");
              }

              break;
            case esriFieldType.esriFieldTypeTimestampOffset:
              // Only a DateTimeOffset fits here, and the round-trip format keeps its offset, which
              // datetime reads.
              if (PropertyValue is DateTimeOffset dto) {
                sb.Append(wcl).Append("datetime('").Append(dto.ToString("o")).Append("')");
              }

              break;
          }
        }
      }

      string whCl = sb.ToString();
      
      // Add parentheses unless they are already present
      if (!string.IsNullOrWhiteSpace(whCl)) {
        // Wrapping the whole string once lets callers combine it with other clauses without its
        // inner ORs mixing with their ANDs.
        if (!Utilities.HasOuterParentheses(whCl)) {
          return $"({whCl})";
        }

        return whCl;
      }

      return string.Empty;
    }

    /// <summary>
    /// Returns a new set on each call, holding the names recorded with the requested kind. It is
    /// empty when no object types were added.
    /// </summary>
    public override HashSet<string> GetAllObjectTypes(ObjectTypeKind kind, IReadOnlyCollection<string> typeUniverse) {
      var types = new HashSet<string>();
      
      if (ObjectTypes == null) {
        return types;
      }

      // Get all types of the given kind from ObjectTypes
      types.UnionWith(ObjectTypes
        .Where(pr => pr.Item2 == kind).Select(pr => pr.Item1));
      return types;
    }
  }
}
