/*
 * Helpers for configuring reviewer rules. They find the fields shared by a set of tables, list the
 * spatial relations that suit a pair of geometry types, read a layer's or table's definition
 * query, and name a table's system-managed fields. GetCommonFieldListMulti first converts its
 * ReviewerFieldType filter through GetEsriFieldTypes and then runs the same intersection logic as
 * GetCommonFieldList. The methods keep no state between calls. The only class-level value is the
 * static UnitTestActiveMap property.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;
using System.Collections.ObjectModel;
namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal static partial class ReviewerRulesUtilities
  {
    /// <summary>
    /// Builds the intersection of fields across the tables in list order. The first non-null table
    /// that has any fields seeds the list, minus Blob and Geometry fields and minus types not in
    /// fieldTypes. Each later table keeps only the seeded fields it also contains, and the kept
    /// Field objects come from that later table. For example, A{Name, Code, Shape} seeds [Name,
    /// Code], and then B{Code, Name} keeps [Name, Code] in seed order. The method returns null when
    /// the list is null, empty or holds only nulls.
    /// </summary>
    internal static ObservableCollection<Field> GetCommonFieldList(ObservableCollection<DETable> sourceTableList, List<esriFieldType> fieldTypes, bool matchAlias = true)
    {
      ObservableCollection<Field> commonFieldList = null;
      if (sourceTableList != null)
      {
        for (int index = 0; index < sourceTableList.Count; index++)
        {
          DETable sourceTable = sourceTableList[index];
          if (sourceTable is null)
            continue;
          Fields fields = sourceTable.Fields;
          // Seeding happens only while the result is still null. If the first non-null table has
          // zero fields, control falls to the else branch instead, and the result becomes an empty
          // collection that later tables can never refill.
          if (commonFieldList is null && fields.FieldArray.Length != 0)
          {
            commonFieldList = new ObservableCollection<Field>();
            foreach (Field fld in fields.FieldArray)
            {
              if (fieldTypes != null)
              {
                // A null fieldTypes means no type filter. A non-null but empty list matches
                // nothing, so the seed comes out empty.
                if (fieldTypes.Any(x => x == fld.Type) && fld.Type != esriFieldType.esriFieldTypeBlob && fld.Type != esriFieldType.esriFieldTypeGeometry)
                  commonFieldList.Add(fld);
              }
              else if (fld.Type != esriFieldType.esriFieldTypeBlob && fld.Type != esriFieldType.esriFieldTypeGeometry)
                commonFieldList.Add(fld);
            }
          }
          else
          {
            ObservableCollection<Field> matchedFieldList = new ObservableCollection<Field>();
            if (commonFieldList != null)
            {
              foreach (var field in commonFieldList)
              {
                Field matchedField = null;
                // With matchAlias, the name must match case-sensitively and the alias and type
                // must also be equal. Without it, the name is compared case-insensitively and the
                // alias is ignored.
                if (matchAlias)
                  matchedField = fields.FieldArray.FirstOrDefault(item => item.Name == field.Name && item.AliasName == field.AliasName && item.Type == field.Type);
                else
                  matchedField = fields.FieldArray.FirstOrDefault(item => string.Compare(item.Name, field.Name, true) == 0 && item.Type == field.Type);
                if (matchedField is not null)
                  matchedFieldList.Add(matchedField);
              }
            }
            // Once a table shares no fields with the current list, the result stays empty for the
            // rest of the loop.
            if (matchedFieldList.Count > 0)
              commonFieldList = matchedFieldList;
            else
              commonFieldList = new ObservableCollection<Field>();
          }
        }
      }
      return commonFieldList;
    }

    /// <summary>
    /// Works like GetCommonFieldList, with three differences. An empty type list means no type
    /// filter. Seed fields whose lowercased name is in shapeFieldsToIgnore are left out, so that
    /// list must hold lowercase names to have any effect. Later tables are always matched on exact
    /// name, alias and type.
    /// </summary>
    internal static ObservableCollection<Field> GetCommonFieldListMulti(ObservableCollection<DETable> sourceTableList, List<ReviewerFieldType> fieldTypes, List<string> shapeFieldsToIgnore)
    {
      ObservableCollection<Field> commonFieldList = null;
      if (sourceTableList != null)
      {
        // This starts as an empty list rather than null, so the Count check below treats a null
        // fieldTypes the same as an empty one.
        List<esriFieldType> esriFieldTypes = new List<esriFieldType>();
        if (fieldTypes != null)
          esriFieldTypes = GetEsriFieldTypes(fieldTypes);
        for (int index = 0; index < sourceTableList.Count; index++)
        {
          DETable sourceTable = sourceTableList[index];
          if (sourceTable is null)
            continue;
          Fields fields = sourceTable.Fields;
          if (commonFieldList is null && fields.FieldArray.Length != 0)
          {
            commonFieldList = new ObservableCollection<Field>();
            foreach (Field fld in fields.FieldArray)
            {
              if (esriFieldTypes.Count > 0 )
              {
                // shapeFieldsToIgnore is only consulted after the type checks pass, but it must be
                // non-null whenever any field reaches that check, or Contains throws.
                if (esriFieldTypes.Any(x => x == fld.Type) && fld.Type != esriFieldType.esriFieldTypeBlob && fld.Type != esriFieldType.esriFieldTypeGeometry && !(shapeFieldsToIgnore.Contains(fld.Name.ToLower()))) 
                  commonFieldList.Add(fld);
              }
              else if(fld.Type != esriFieldType.esriFieldTypeBlob && fld.Type != esriFieldType.esriFieldTypeGeometry && !(shapeFieldsToIgnore.Contains(fld.Name.ToLower())))
                commonFieldList.Add(fld);
            }
          }
          else
          {
            ObservableCollection<Field> matchedFieldList = new ObservableCollection<Field>();
            if (commonFieldList != null)
            {
              foreach (var field in commonFieldList)
              {
                // The ignore list is applied only while seeding. Later tables can only remove
                // fields, so an ignored field cannot come back.
                Field matchedField = fields.FieldArray.FirstOrDefault(item => item.Name == field.Name && item.AliasName == field.AliasName && item.Type == field.Type);
                if (matchedField is not null)
                  matchedFieldList.Add(matchedField);
              }
            }
            if (matchedFieldList.Count > 0)
              commonFieldList = matchedFieldList;
            else
              commonFieldList = new ObservableCollection<Field>();
          }
        }
      }
      return commonFieldList;
    }

    /// <summary>
    /// Maps each ReviewerFieldType to the esriFieldType of the same name, keeping input order and
    /// duplicates. Values with no case here are dropped silently. Geometry and Blob are converted,
    /// but GetCommonFieldListMulti still excludes them.
    /// </summary>
    private static List<esriFieldType> GetEsriFieldTypes(List<ReviewerFieldType > fieldTypes)
    {
      List<esriFieldType> retval = new List<esriFieldType>();
      foreach (var item in fieldTypes)
      {
        switch (item)
        {
          case ReviewerFieldType.esriFieldTypeSmallInteger:
            retval.Add(esriFieldType.esriFieldTypeSmallInteger);
            break;
          case ReviewerFieldType.esriFieldTypeInteger:
            retval.Add(esriFieldType.esriFieldTypeInteger);
            break;
          case ReviewerFieldType.esriFieldTypeSingle:
            retval.Add(esriFieldType.esriFieldTypeSingle);
            break;
          case ReviewerFieldType.esriFieldTypeDouble:
            retval.Add(esriFieldType.esriFieldTypeDouble);
            break;
          case ReviewerFieldType.esriFieldTypeString:
            retval.Add(esriFieldType.esriFieldTypeString);
            break;
          case ReviewerFieldType.esriFieldTypeDate:
            retval.Add(esriFieldType.esriFieldTypeDate);
            break;
          case ReviewerFieldType.esriFieldTypeOID:
            retval.Add(esriFieldType.esriFieldTypeOID);
            break;
          case ReviewerFieldType.esriFieldTypeGeometry:
            retval.Add(esriFieldType.esriFieldTypeGeometry);
            break;
          case ReviewerFieldType.esriFieldTypeBlob:
            retval.Add(esriFieldType.esriFieldTypeBlob);
            break;
          case ReviewerFieldType.esriFieldTypeRaster:
            retval.Add(esriFieldType.esriFieldTypeRaster);
            break;
          case ReviewerFieldType.esriFieldTypeGUID:
            retval.Add(esriFieldType.esriFieldTypeGUID);
            break;
          case ReviewerFieldType.esriFieldTypeGlobalID:
            retval.Add(esriFieldType.esriFieldTypeGlobalID);
            break;
          case ReviewerFieldType.esriFieldTypeXML:
            retval.Add(esriFieldType.esriFieldTypeXML);
            break;
          default:
            break;
        }
      };
      return retval;
    }
    /// <summary>
    /// Returns the spatial relations offered for a rule that compares features of the first
    /// geometry type with features of the second. Every non-empty result includes Relation. An
    /// Unknown second type gets the Polyline/Polygon list when the first type is Point, the Point
    /// list when the first is Multipoint, and the Polyline list when the first is Polyline. Each
    /// call returns a new list, so callers may change it freely.
    /// </summary>
    internal static IList<esriSpatialRelEnum> GetCompatibleSpatialRelationTypes(GeometryType eFC1GeomType, GeometryType eFC2GeomType)
    {
      switch (eFC1GeomType)
      {
        case GeometryType.Point:
          switch (eFC2GeomType)
          {
            case GeometryType.Unknown:
            case GeometryType.Polyline:
            case GeometryType.Polygon:
              // Point against a line or polygon omits Contains, because a point cannot contain
              // either.
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelTouches,
                esriSpatialRelEnum.esriSpatialRelWithin
              };
            case GeometryType.Point:
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelContains,
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelWithin
              };
            // For example, Point against Multipoint yields exactly Intersects, Relation and
            // Touches.
            case GeometryType.Multipoint:
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelTouches
              };
          }
          break;
        case GeometryType.Multipoint:
          switch (eFC2GeomType)
          {
            case GeometryType.Unknown:
            case GeometryType.Point:
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelContains,
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelWithin
              };
            case GeometryType.Multipoint:
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelContains,
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelOverlaps,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelWithin
              };
            case GeometryType.Polyline:
            case GeometryType.Polygon:
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelCrosses,
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelTouches,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelWithin
              };
          }
          break;
        case GeometryType.Polyline:
          switch (eFC2GeomType)
          {
            case GeometryType.Unknown:
            case GeometryType.Polyline:
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelContains,
                esriSpatialRelEnum.esriSpatialRelCrosses,
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelOverlaps,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelTouches,
                esriSpatialRelEnum.esriSpatialRelWithin
              };
            case GeometryType.Point:
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelContains,
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelTouches
              };
            case GeometryType.Multipoint:
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelContains,
                esriSpatialRelEnum.esriSpatialRelCrosses,
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelTouches
              };
            case GeometryType.Polygon:
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelCrosses,
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelTouches,
                esriSpatialRelEnum.esriSpatialRelWithin
              };
          }
          break;
        case GeometryType.Polygon:
          // A Polygon first type has no Unknown case, so Polygon against Unknown falls through to
          // the empty list.
          switch (eFC2GeomType)
          {
            case GeometryType.Point:
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelContains,
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelTouches
              };
            case GeometryType.Multipoint:
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelContains,
                esriSpatialRelEnum.esriSpatialRelCrosses,
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelTouches
              };
            case GeometryType.Polyline:
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelContains,
                esriSpatialRelEnum.esriSpatialRelCrosses,
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelTouches
              };
            case GeometryType.Polygon:
              return new List<esriSpatialRelEnum>()
              {
                esriSpatialRelEnum.esriSpatialRelContains,
                esriSpatialRelEnum.esriSpatialRelIntersects,
                esriSpatialRelEnum.esriSpatialRelOverlaps,
                esriSpatialRelEnum.esriSpatialRelRelation,
                esriSpatialRelEnum.esriSpatialRelTouches,
                esriSpatialRelEnum.esriSpatialRelWithin
              };
          }
          break;
      }
      // Reached for any pair without an explicit case, such as any first type other than the four
      // handled above. The empty list means no relation is compatible.
      return new List<esriSpatialRelEnum>();
    }

    /// <summary>
    /// Tries a feature layer first, then a standalone table. Any other map member, including null,
    /// yields an empty string.
    /// </summary>
    internal static string GetDefQueryFromMapMember(MapMember mapMember)
    {
      BasicFeatureLayer layer = mapMember as BasicFeatureLayer;
      StandaloneTable table;
      string retval;
      if (layer != null)
        retval = layer.DefinitionQuery;
      else if ((table = mapMember as StandaloneTable) != null)
        retval = table.DefinitionQuery;
      else
        retval = string.Empty;
      return retval;
    }

    /// <summary>
    /// Static, so one Map reference is shared by every caller of this class until it is reassigned.
    /// </summary>
    internal static Map UnitTestActiveMap { get; set; }

    /// <summary>
    /// Collects the names of fields the geodatabase or Data Reviewer maintains. The literal
    /// VALIDATIONSTATUS always comes first, followed by only the fields that the table's flags say
    /// exist. dETable must be non-null. Names keep the casing the table reports.
    /// </summary>
    internal static List<string > GetSystemFieldNames(DETable dETable)
    {
      var retval = new List<string>() { "VALIDATIONSTATUS" };
      // All four editor-tracking names are added without checking for empty values, unlike the
      // area and length names below.
      if (dETable.EditorTrackingEnabled)
      {
        retval.Add(dETable.CreatedAtFieldName);
        retval.Add(dETable.CreatorFieldName);
        retval.Add(dETable.EditorFieldName);
        retval.Add(dETable.EditedAtFieldName);
      }
      if (dETable.HasGlobalID)
        retval.Add(dETable.GlobalIDFieldName);
      if (dETable.HasOID)
        retval.Add(dETable.OIDFieldName);
      // Only feature classes contribute the shape field. Area and length fields are added only
      // when their names are non-empty, because a table without such fields may report null or an
      // empty name.
      if (dETable is DEFeatureClass fc)
      {
        retval.Add(fc.ShapeFieldName);
        var fldName = fc.AreaFieldName;
        if (fldName is not null && fldName.Length > 0)
          retval.Add(fldName);
        fldName = fc.LengthFieldName;
        if (fldName is not null && fldName.Length > 0)
          retval.Add(fldName);
      }
      return retval;
    }
  }
}
