/*
 * Builds three lookup tables, once per type in the static constructor, that map each queryable
 * item data type to the geodatabase field types, network attribute data types and variant
 * parameter types it covers. Each table's All entry is added after its categories by flattening
 * them, so All is their union in insertion order. The tables cover different categories: network
 * attributes have only Numeric and Boolean, parameters have no Shape or Other, and fields have no
 * Boolean.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

/// <summary>
/// The field types, network attribute data types and parameter variant types of each queryable
/// item data type; All holds every one of them. Each type stands in one category only.
/// </summary>
public partial class ScriptEvaluatorQueryableItem {
  static ScriptEvaluatorQueryableItem() {
    var fieldTypes = new Dictionary<QueryableItemDataType, esriFieldType[]> {
      [QueryableItemDataType.Numeric] = [esriFieldType.esriFieldTypeSmallInteger, esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeBigInteger,
                                         esriFieldType.esriFieldTypeSingle, esriFieldType.esriFieldTypeDouble, esriFieldType.esriFieldTypeOID],
      [QueryableItemDataType.Text] = [esriFieldType.esriFieldTypeString, esriFieldType.esriFieldTypeGUID, esriFieldType.esriFieldTypeGlobalID],
      [QueryableItemDataType.Date] = [esriFieldType.esriFieldTypeDate, esriFieldType.esriFieldTypeDateOnly, esriFieldType.esriFieldTypeTimeOnly, esriFieldType.esriFieldTypeTimestampOffset],
      [QueryableItemDataType.Shape] = [esriFieldType.esriFieldTypeGeometry],
      [QueryableItemDataType.Other] = [esriFieldType.esriFieldTypeBlob, esriFieldType.esriFieldTypeRaster, esriFieldType.esriFieldTypeXML],
    };
    // ToArray runs before All is stored, so All does not include itself; it must stay after the
    // category entries. Here All has 6 + 3 + 4 + 1 + 3 = 17 field types.
    fieldTypes[QueryableItemDataType.All] = fieldTypes.Values.SelectMany(v => v).ToArray();
    _fieldTypesByQueryableItemDataTypeDictionary = fieldTypes;

    var netAttributeDataTypes = new Dictionary<QueryableItemDataType, esriNetworkAttributeDataType[]> {
      [QueryableItemDataType.Numeric] = [esriNetworkAttributeDataType.esriNADTInteger, esriNetworkAttributeDataType.esriNADTFloat, esriNetworkAttributeDataType.esriNADTDouble],
      [QueryableItemDataType.Boolean] = [esriNetworkAttributeDataType.esriNADTBoolean],
    };
    // All here has 3 + 1 = 4 types: the three numeric types and Boolean.
    netAttributeDataTypes[QueryableItemDataType.All] = netAttributeDataTypes.Values.SelectMany(v => v).ToArray();
    _netAttributeDataTypesByQueryableItemDataTypeDictionary = netAttributeDataTypes;

    var varEnums = new Dictionary<QueryableItemDataType, VarEnum[]> {
      [QueryableItemDataType.Numeric] = [VarEnum.VT_I2, VarEnum.VT_I4, VarEnum.VT_I8, VarEnum.VT_R4, VarEnum.VT_R8],
      [QueryableItemDataType.Boolean] = [VarEnum.VT_BOOL],
      [QueryableItemDataType.Text] = [VarEnum.VT_BSTR],
      [QueryableItemDataType.Date] = [VarEnum.VT_DATE],
    };
    // All here has 5 + 1 + 1 + 1 = 8 variant types.
    varEnums[QueryableItemDataType.All] = varEnums.Values.SelectMany(v => v).ToArray();
    _varEnumParameterTypesByQueryableItemDataTypeDictionary = varEnums;
  }
}
