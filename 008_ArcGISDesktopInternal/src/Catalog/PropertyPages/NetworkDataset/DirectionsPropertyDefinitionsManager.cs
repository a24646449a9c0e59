/*
 * Builds three static arrays of directions property definitions on first access and caches them
 * for later calls: attribute, auxiliary data source and data source field definitions. The
 * attribute and field arrays put the built-in defaults first, then append definitions converted
 * from the schema service's directions mapping items. The auxiliary array holds only the built-in
 * defaults. The field array's order matters beyond this file: the mapping view model's comparer
 * sorts auxiliary mappings by their index in it.
 */
#nullable disable

using ArcGIS.Desktop.Internal.DesktopService;
using System;



namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    internal static class  DirectionsPropertyDefinitionsManager
    {
        #region Attribute Property Definition

        /// <summary>
        /// For example, with three attribute mapping items from the schema service, the result has
        /// five entries, with default length at index 0 and default time at index 1. The field
        /// mapping items returned by the same query are not used here.
        /// </summary>
        internal static DirectionsAttributePropertyDefinition[] DirectionsAttributePropertyDefinitionArray
        {
            get
            {
                if (_directionsAttributePropertyDefinitionArray is null)
                {
                    var defaultDefinitionArray = DirectionsAttributePropertyDefinition.QueryDefaultPropertyDefinitionArray();
                    NetworkDatasetSchemaHelper.NetworkDatasetSchemaService.QueryNetworkDirectionsMappingSchemaItems(
                        out INDSchemaDirectionsAttributeMappingInterop[] directionsAttributeMappingArray,
                        out INDSchemaSourceDirectionsFieldMappingInterop[] directionsFieldMappingArray);

                    // Every schema item becomes a non-auxiliary definition whose built-in flag
                    // depends on its key prefix.
                    var addOnDefinitionArray = Array.ConvertAll(directionsAttributeMappingArray, interop => new DirectionsAttributePropertyDefinition(interop));

                    // The collection expression makes a new array with the defaults first and the
                    // converted items after them, in schema order.
                    _directionsAttributePropertyDefinitionArray = [.. defaultDefinitionArray, .. addOnDefinitionArray];
                }
                // Later calls return the same cached instance, so changes callers make to its
                // elements are visible to every user.
                return _directionsAttributePropertyDefinitionArray;
            }
        }
        private static DirectionsAttributePropertyDefinition[] _directionsAttributePropertyDefinitionArray = null;
        #endregion

        #region Auxiliary Data Source Property Definition

        /// <summary>
        /// Holds the four defaults: signpost features, signpost streets table, road splits table
        /// and abbreviations table.
        /// </summary>
        internal static DirectionsAuxiliaryDataSourcePropertyDefinition[] DirectionsAuxiliaryDataSourcePropertyDefinitionArray
        {
            get
            {
                if (_directionsAuxiliaryDataSourcePropertyDefinitionArray is null)
                {
                    // only use default for now as we don't have supplemental data and also its capability extends DirectionsDataSourceFieldPropertyDefinition
                    _directionsAuxiliaryDataSourcePropertyDefinitionArray = DirectionsAuxiliaryDataSourcePropertyDefinition.QueryDefaultSchemaItems();
                }

                return _directionsAuxiliaryDataSourcePropertyDefinitionArray;
            }
        }
        private static DirectionsAuxiliaryDataSourcePropertyDefinition[] _directionsAuxiliaryDataSourcePropertyDefinitionArray = null;
        #endregion

        #region Data Source Field Property Definition

        /// <summary>
        /// Defaults from DirectionsDataSourceFieldNamePartPropertyDefinition come first, followed
        /// by one definition per field mapping item; the attribute items from the same query are
        /// not used here.
        /// </summary>
        internal static DirectionsDataSourceFieldPropertyDefinition[] DirectionsDataSourceFieldPropertyDefinitionArray
        {
            get
            {
                if (_directionsDataSourceFieldPropertyDefinitionArray is null)
                {
                    var defaultDirectionsDataSourceFieldNamePartPropertyDefinitionArray = DirectionsDataSourceFieldNamePartPropertyDefinition.QueryDefaultPropertyDefinitionArray();
                    NetworkDatasetSchemaHelper.NetworkDatasetSchemaService.QueryNetworkDirectionsMappingSchemaItems(
                        out INDSchemaDirectionsAttributeMappingInterop[] directionsAttributeArray,
                        out INDSchemaSourceDirectionsFieldMappingInterop[] directionsFieldMappingArray);

                    // for now we don't have "standard" name part capability data source field so we don't worry about the name conflict..
					var addOnDirectionsDataSourceFieldPropertyDefinitionArray = Array
                        .ConvertAll(directionsFieldMappingArray, interop => new DirectionsDataSourceFieldPropertyDefinition(interop));

                    // The mapping comparer finds definitions in this array with Array.IndexOf, so
                    // reordering it changes how auxiliary mappings sort.
                    _directionsDataSourceFieldPropertyDefinitionArray = [.. defaultDirectionsDataSourceFieldNamePartPropertyDefinitionArray, .. addOnDirectionsDataSourceFieldPropertyDefinitionArray];
                }
                return _directionsDataSourceFieldPropertyDefinitionArray;
            }
        }
        private static DirectionsDataSourceFieldPropertyDefinition[] _directionsDataSourceFieldPropertyDefinitionArray = null;
        #endregion


    }
}
