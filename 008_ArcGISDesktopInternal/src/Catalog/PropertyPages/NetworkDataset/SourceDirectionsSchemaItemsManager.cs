/*
 * Builds and caches the lists of schema items offered for directions attribute mappings and source
 * field mappings. Each list is built lazily, with built-in items first and then items converted
 * from the schemas returned by ItemInfoService. Built-in items get key names that start with
 * BuiltInKeyNamePrefix followed by a category fragment. Items from the service are flagged
 * IsBuiltIn when their key starts with that prefix. Helpers map an attribute data type to the data
 * types a mapping accepts, and map a street name part to the field that holds it in a
 * StreetNameFields model.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  using System;
  using System.Linq;
  using ArcGIS.Core.Internal.CIM;
  using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
  using ArcGIS.Desktop.Internal.DesktopService;
  using NetworkAttributeDataType = ArcGIS.Core.Internal.CIM.esriNetworkAttributeDataType;
  using NetworkAttributeUsageType = ArcGIS.Core.Internal.CIM.esriNetworkAttributeUsageType;

  /// <summary>
  /// Each array is built on its first read, and later reads return that same instance.
  /// </summary>
  internal static class DirectionsMappingSchemaItemsManager
  {
    #region static readonly/cached properties

    /// <summary>
    /// Null until DirectionsAttributeMappingSchemaItemArray is first read.
    /// </summary>
    private static DirectionsAttributeMappingSchemaItem[] _directionsAttributeMappingSchemaItemArray;
    /// <summary>
    /// Null until SourceDirectionsFieldMappingSchemaItemArray is first read.
    /// </summary>
    private static SourceDirectionsFieldMappingSchemaItem[] _sourceDirectionsFieldMappingSchemaItemArray;

    internal static DirectionsAttributeMappingSchemaItem[] DirectionsAttributeMappingSchemaItemArray
    {
      get
      {
        if (_directionsAttributeMappingSchemaItemArray == null)
        {
          // First make some built in mappings that will go along with the DEs
          DirectionsCostUnitsDomainFilterAttributeMappingSchemaItem[] builtInAttrMappings = DirectionsCostUnitsDomainFilterAttributeMappingSchemaItem.QueryDefaultMappings();

          NDDirectionsAttributeMappingSchema[] ndDirectionsAttributeMappingSchemaArray;
          NDSourceDirectionsFieldMappingSchema[] ndSourceDirectionsFieldMappingSchemaArray;
          // The service fills both arrays, but this getter keeps only the attribute schemas. The
          // other getter makes its own call and keeps only the field schemas, so reading both
          // properties queries the service twice.
          ItemInfoService.QueryNetworkDirectionsMappingSchemaItems(out ndDirectionsAttributeMappingSchemaArray,
                                                                   out ndSourceDirectionsFieldMappingSchemaArray);
          // Array.ConvertAll throws on a null array. A null result from the service therefore
          // propagates and the cache stays null, so the next read tries again.
          DirectionsAttributeMappingSchemaItem[] dsmsiFromDE = Array.ConvertAll(ndDirectionsAttributeMappingSchemaArray,
                                                                                am =>
                                                                                new DirectionsAttributeMappingSchemaItem
                                                                                  (am));
          // The two built-in cost items, default length and default time, come before every item
          // from the service.
          _directionsAttributeMappingSchemaItemArray = builtInAttrMappings.Concat(dsmsiFromDE).ToArray();
        }
        return _directionsAttributeMappingSchemaItemArray;
      }
    }

    internal static SourceDirectionsFieldMappingSchemaItem[] SourceDirectionsFieldMappingSchemaItemArray
    {
      get
      {
        if (_sourceDirectionsFieldMappingSchemaItemArray == null)
        {
          // Make some built ins first.
          SourceDirectionsNamePartFieldMappingSchemaItem[] builtInFieldMappings = SourceDirectionsNamePartFieldMappingSchemaItem.QueryDefaultMappings();

          NDDirectionsAttributeMappingSchema[] ndDirectionsAttributeMappingSchemaArray;
          NDSourceDirectionsFieldMappingSchema[] ndSourceDirectionsFieldMappingSchemaArray;
          ItemInfoService.QueryNetworkDirectionsMappingSchemaItems(out ndDirectionsAttributeMappingSchemaArray,
                                                                   out ndSourceDirectionsFieldMappingSchemaArray);
          SourceDirectionsFieldMappingSchemaItem[] sdSchemaItemFromDE =
            Array.ConvertAll(ndSourceDirectionsFieldMappingSchemaArray,
                             fm => new SourceDirectionsFieldMappingSchemaItem(fm));
          // The eight built-in name-part items come before the service's field mapping schemas.
          _sourceDirectionsFieldMappingSchemaItemArray = builtInFieldMappings.Concat(sdSchemaItemFromDE).ToArray();
        }
        return _sourceDirectionsFieldMappingSchemaItemArray;
      }
    }

    #endregion
  }

  // ########################################

  internal sealed class DirectionsCostUnitsDomainFilterAttributeMappingSchemaItem :
    DirectionsAttributeMappingSchemaItem
  {
    /// <summary>
    /// Built-in cost mapping filtered by a units domain. The base parameterless constructor runs
    /// first and sets integer and descriptor defaults, and every one of them is overwritten here.
    /// </summary>
    public DirectionsCostUnitsDomainFilterAttributeMappingSchemaItem(string keyName, string displayName,
                                                                     UnitsDomain unitsDomain)
    {
      KeyName = keyName;
      IsBuiltIn = true;
      DisplayName = displayName;
      // Passing Double gives [Double, Float], so a cost attribute of either floating type can be
      // mapped.
      SupportedDataTypes = QueryCompatibleDataTypes(NetworkAttributeDataType.esriNADTDouble);
      UseUnitsDomain = true;
      UnitsDomain = unitsDomain;
      SupportedUsageType = NetworkAttributeUsageType.esriNAUTCost;
    }

    /// <summary>
    /// Returns a new two-item array on every call: the length item in the Distance domain and the
    /// time item in the Time domain.
    /// </summary>
    internal static DirectionsCostUnitsDomainFilterAttributeMappingSchemaItem[] QueryDefaultMappings()
    {
      DirectionsCostUnitsDomainFilterAttributeMappingSchemaItem[] builtInAttrMappingArray =
      {
        new DirectionsCostUnitsDomainFilterAttributeMappingSchemaItem(
          DefaultLengthKeyName,
          DirectionsSettingsPropertyPageViewRes.General_AttributeMapping_BuiltinDefaultCost_Length,
          UnitsDomain.Distance),
        new DirectionsCostUnitsDomainFilterAttributeMappingSchemaItem(
          DefaultTimeKeyName,
          DirectionsSettingsPropertyPageViewRes.General_AttributeMapping_BuiltinDefaultCost_Time,
          UnitsDomain.Time)
      };
      return builtInAttrMappingArray;
    }

    /// <summary>
    /// Rebuilt on each read from the base prefix. With a base prefix P, the length key is
    /// PCostUnitsDomainFilter_DefaultLength and the time key is PCostUnitsDomainFilter_DefaultTime.
    /// </summary>
    private static string BuiltinCostUnitsDomainFilterKeyNamePrefix
    {
      get
      {
        return string.Format("{0}CostUnitsDomainFilter_", DirectionsMappingSchemaItemBase.BuiltInKeyNamePrefix);
      }
    }

    private static string DefaultLengthBaseName
    {
      get { return "DefaultLength"; }
    }

    private static string DefaultTimeBaseName
    {
      get { return "DefaultTime"; }
    }

    public static string DefaultLengthKeyName
    {
      get { return string.Format("{0}{1}", BuiltinCostUnitsDomainFilterKeyNamePrefix, DefaultLengthBaseName); }
    }

    public static string DefaultTimeKeyName
    {
      get { return string.Format("{0}{1}", BuiltinCostUnitsDomainFilterKeyNamePrefix, DefaultTimeBaseName); }
    }
  }

  // ########################################

  internal class DirectionsAttributeMappingSchemaItem : DirectionsMappingSchemaItemBase
  {
    /// <summary>
    /// Sets defaults for a descriptor attribute mapping: integer or Boolean attributes and no units
    /// domain. KeyName and IsBuiltIn are left unset.
    /// </summary>
    public DirectionsAttributeMappingSchemaItem()
    {
      DisplayName = string.Empty;
      SupportedDataTypes = QueryCompatibleDataTypes(NetworkAttributeDataType.esriNADTInteger);
      SupportedUsageType = NetworkAttributeUsageType.esriNAUTDescriptor;
      UseUnitsDomain = false;
      UnitsDomain = UnitsDomain.Other;
    }

    /// <summary>
    /// Wraps a schema from the service. It does not chain to the parameterless constructor, so
    /// UseUnitsDomain stays false and UnitsDomain keeps its enum default.
    /// </summary>
    public DirectionsAttributeMappingSchemaItem(NDDirectionsAttributeMappingSchema ndDirectionsAttributeMappingSchema)
    {
      KeyName = ndDirectionsAttributeMappingSchema.KeyName;
      // A key counts as built-in only when it starts with the built-in prefix, compared
      // case-insensitively. A null key would make IndexOf throw.
      IsBuiltIn = KeyName.IndexOf(BuiltInKeyNamePrefix, StringComparison.OrdinalIgnoreCase) == 0;
      DisplayName = ndDirectionsAttributeMappingSchema.DisplayName;
      // The service's data type and usage values are cast directly to the attribute enums, so both
      // sides must use the same numbering.
      SupportedDataTypes = QueryCompatibleDataTypes((NetworkAttributeDataType)ndDirectionsAttributeMappingSchema.DataType);
      SupportedUsageType = (NetworkAttributeUsageType)ndDirectionsAttributeMappingSchema.UsageType;
    }

    // DisplayName column (used by both Attribute Mappting and FieldMapping step)
    public string DisplayName { get; set; }

    /// <summary>
    /// Attribute data types a user may pick for this mapping, as widened by
    /// QueryCompatibleDataTypes.
    /// </summary>
    public NetworkAttributeDataType[] SupportedDataTypes { get; set; }

    public NetworkAttributeUsageType SupportedUsageType { get; set; }

    // if UseUnitsDomain==true needs the following 2 props
    public bool UseUnitsDomain { get; set; }
    public UnitsDomain UnitsDomain { get; set; }

    /// <summary>
    /// With a base prefix P this is PRoadClass.
    /// </summary>
    public static string RoadClassKeyName
    {
      get
      {
        return string.Format("{0}RoadClass", BuiltInKeyNamePrefix);
      }
    }

    // ########################################

    #region internal methods

    internal static NetworkAttributeDataType[] QueryCompatibleDataTypes(NetworkAttributeDataType dataType)
    {
      // Lists the attribute data types accepted where dataType is required. Integer also accepts
      // Boolean, and Double also accepts Float, while Float and Boolean accept only themselves.
      // Any other type yields an empty array, never null.
      NetworkAttributeDataType[] dataTypes = null;
      switch (dataType)
      {
        case NetworkAttributeDataType.esriNADTInteger:
          dataTypes = new[] { NetworkAttributeDataType.esriNADTInteger, NetworkAttributeDataType.esriNADTBoolean };
          break;
        case NetworkAttributeDataType.esriNADTFloat:
          dataTypes = new[] { NetworkAttributeDataType.esriNADTFloat };
          break;
        case NetworkAttributeDataType.esriNADTDouble:
          dataTypes = new[] { NetworkAttributeDataType.esriNADTDouble, NetworkAttributeDataType.esriNADTFloat };
          break;
        case NetworkAttributeDataType.esriNADTBoolean:
          dataTypes = new[] { NetworkAttributeDataType.esriNADTBoolean };
          break;
        default:
          dataTypes = new NetworkAttributeDataType[0];
          break;
      }
      return dataTypes;
    }
    #endregion
  }

  // ########################################

  internal sealed class SourceDirectionsNamePartFieldMappingSchemaItem : SourceDirectionsFieldMappingSchemaItem
  {
    /// <summary>
    /// Computed once at type initialization, unlike the cost-filter prefix, which is rebuilt on
    /// every read. With base prefix P it is PNamePart_.
    /// </summary>
    private static readonly string BuiltinNamePartKeyNamePrefix =
      string.Format("{0}NamePart_", DirectionsMappingSchemaItemBase.BuiltInKeyNamePrefix);

    /// <summary>
    /// Name-part items accept only string fields. Both source-kind flags default to true, so when
    /// they are omitted the item applies to junction and edge sources.
    /// </summary>
    public SourceDirectionsNamePartFieldMappingSchemaItem(SourceDirectionsFieldMappingNamePartType namePartType,
                                                          string displayName, bool supportsJunctions = true,
                                                          bool supportsEdges = true)
    {
      // Unique per NamePartType,not by displayname, since we could be in a non-US language
      KeyName = string.Format("{0}{1}", BuiltinNamePartKeyNamePrefix, namePartType);

      IsBuiltIn = true;
      NamePartType = namePartType; // glue the NamePartType gridrow to this SchemaItem
      BasicDisplayName = displayName; // Instead of NameBasePart.

      SupportedFieldTypes = new[] {esriFieldType.esriFieldTypeString};
      SupportedNetworkSourceTypes = QueryDirectionsMappingSourceTypes(supportsJunctions, supportsEdges);
    }

    /// <summary>
    /// Returns eight new items on each call. PrefixDirection, SuffixDirection and HighwayDirection
    /// are created with junction support off, and the other five apply to both junctions and edges.
    /// </summary>
    internal static SourceDirectionsNamePartFieldMappingSchemaItem[] QueryDefaultMappings()
    {
      return new SourceDirectionsNamePartFieldMappingSchemaItem[]
      {
        new SourceDirectionsNamePartFieldMappingSchemaItem(SourceDirectionsFieldMappingNamePartType.PrefixDirection,
                                                           DirectionsSettingsPropertyPageViewRes
                                                             .FieldMappings_NamePart_PrefixDirection, false, true),
        new SourceDirectionsNamePartFieldMappingSchemaItem(SourceDirectionsFieldMappingNamePartType.PrefixType,
                                                           DirectionsSettingsPropertyPageViewRes
                                                             .FieldMappings_NamePart_PrefixType, true, true),
        new SourceDirectionsNamePartFieldMappingSchemaItem(SourceDirectionsFieldMappingNamePartType.BaseName,
                                                           DirectionsSettingsPropertyPageViewRes
                                                             .FieldMappings_NamePart_BaseName, true, true),
        new SourceDirectionsNamePartFieldMappingSchemaItem(SourceDirectionsFieldMappingNamePartType.SuffixType,
                                                           DirectionsSettingsPropertyPageViewRes
                                                             .FieldMappings_NamePart_SuffixType, true, true),
        new SourceDirectionsNamePartFieldMappingSchemaItem(SourceDirectionsFieldMappingNamePartType.SuffixDirection,
                                                           DirectionsSettingsPropertyPageViewRes
                                                             .FieldMappings_NamePart_SuffixDirection, false, true),
        new SourceDirectionsNamePartFieldMappingSchemaItem(SourceDirectionsFieldMappingNamePartType.HighwayDirection,
                                                           DirectionsSettingsPropertyPageViewRes
                                                             .FieldMappings_NamePart_HighwayDirection, false, true),
        new SourceDirectionsNamePartFieldMappingSchemaItem(SourceDirectionsFieldMappingNamePartType.FullName,
                                                           DirectionsSettingsPropertyPageViewRes
                                                             .FieldMappings_NamePart_FullName, true, true),
        new SourceDirectionsNamePartFieldMappingSchemaItem(SourceDirectionsFieldMappingNamePartType.Language,
                                                           DirectionsSettingsPropertyPageViewRes
                                                             .FieldMappings_NamePart_Language, true, true)
      };
    }

    /// <summary>
    /// Returns the name of the field in the street name model that holds the given name part; for
    /// BaseName that is StreetNameFieldName. Returns an empty string when either model is null, for
    /// None, and for any part not listed.
    /// </summary>
    internal static string GetMappedFieldName(NetworkSourceDirections networkSourceDirectionsModel,
                                     StreetNameFields nameFieldMappingSetModel,
                                     SourceDirectionsFieldMappingNamePartType namePartType)
    {
      if (networkSourceDirectionsModel == null || nameFieldMappingSetModel == null)
        return string.Empty;

      string mappedFieldName = string.Empty;
      switch (namePartType)
      {
        case SourceDirectionsFieldMappingNamePartType.None:
          mappedFieldName = string.Empty;
          break;
        case SourceDirectionsFieldMappingNamePartType.PrefixDirection:
          mappedFieldName = nameFieldMappingSetModel.PrefixDirectionFieldName;
          break;
        case SourceDirectionsFieldMappingNamePartType.PrefixType:
          mappedFieldName = nameFieldMappingSetModel.PrefixTypeFieldName;
          break;
        case SourceDirectionsFieldMappingNamePartType.BaseName:
          mappedFieldName = nameFieldMappingSetModel.StreetNameFieldName;
          break;
        case SourceDirectionsFieldMappingNamePartType.SuffixType:
          mappedFieldName = nameFieldMappingSetModel.SuffixTypeFieldName;
          break;
        case SourceDirectionsFieldMappingNamePartType.SuffixDirection:
          mappedFieldName = nameFieldMappingSetModel.SuffixDirectionsFieldName;
          break;
        case SourceDirectionsFieldMappingNamePartType.HighwayDirection:
          mappedFieldName = nameFieldMappingSetModel.HighwayDirectionFieldName;
          break;
        case SourceDirectionsFieldMappingNamePartType.FullName:
          mappedFieldName = nameFieldMappingSetModel.FullNameFieldName;
          break;
        case SourceDirectionsFieldMappingNamePartType.Language:
          mappedFieldName = nameFieldMappingSetModel.LanguageFieldName;
          break;
        default:
          mappedFieldName = string.Empty;
          break;
      }
      return mappedFieldName;
    }
  }
}
