/*
 * Builds an in-memory feature class with six fields and checks which of them GetCommonFieldList
 * returns for a list of types. It covers the third argument set and unset, a null type list and a
 * null table. The expected names keep the order of the field array.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class RevUtilsCommonFieldsTests
  {
    private static Field NewField(string name, esriFieldType type) => new Field { Name = name, Type = type };

    // Job: the fields a reviewer rule's field picker offers: those of the picker's types, without the fields the
    // geodatabase keeps itself (here the editor tracking creator, a string like the route ID).
    [Fact]
    public void ThePickerOffersTheTablesFieldsOfItsTypesWithoutTheSystemFields()
    {
      var table = new DEFeatureClass
      {
        HasOID = true, OIDFieldName = "OBJECTID",
        EditorTrackingEnabled = true, CreatorFieldName = "CREATED_USER",
        ShapeFieldName = "SHAPE",
        Fields = new Fields
        {
          FieldArray = new[]
          {
            NewField("OBJECTID", esriFieldType.esriFieldTypeOID), NewField("ROUTE_ID", esriFieldType.esriFieldTypeString),
            NewField("GLOBALID", esriFieldType.esriFieldTypeGlobalID), NewField("CREATED_USER", esriFieldType.esriFieldTypeString),
            NewField("FROM_DATE", esriFieldType.esriFieldTypeDate), NewField("SHAPE", esriFieldType.esriFieldTypeGeometry)
          }
        }
      };
      // The list uses the short enum names, while the fields use the esriFieldType-prefixed ones;
      // the results below show that string and GlobalID fields still match.
      var routeIdTypes = new List<esriFieldType> { esriFieldType.GlobalID, esriFieldType.GUID, esriFieldType.String };

      // With true, CREATED_USER is left out even though it is a string, because the table names it
      // as its creator field; OBJECTID and SHAPE do not match by type.
      Assert.Equal(new[] { "ROUTE_ID", "GLOBALID" }, RevUtils.GetCommonFieldList(table, routeIdTypes, true).Select(f => f.Name));
      // With false, CREATED_USER comes back, so in this data the third argument decides only
      // whether that field appears.
      Assert.Equal(new[] { "ROUTE_ID", "GLOBALID", "CREATED_USER" }, RevUtils.GetCommonFieldList(table, routeIdTypes, false).Select(f => f.Name));
      // A null type list does not mean no fields: it gives the string, GlobalID and date fields,
      // but still not OID, geometry or the creator field.
      Assert.Equal(new[] { "ROUTE_ID", "GLOBALID", "FROM_DATE" }, RevUtils.GetCommonFieldList(table, null, true).Select(f => f.Name));
      // A null table gives an empty sequence rather than null, since Assert.Empty would throw on
      // null.
      Assert.Empty(RevUtils.GetCommonFieldList(null, routeIdTypes, true));
    }
  }
}
