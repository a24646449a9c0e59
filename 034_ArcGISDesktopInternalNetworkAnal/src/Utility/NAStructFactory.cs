/*
 * Builds the plain value records that the network analysis layer passes between its interop
 * wrappers, settings pages and solver code, each filled with predictable defaults instead of
 * nulls. Most factories start from the type's default value and then assign every field they know,
 * so empty strings and empty arrays replace null references. Overloads that take an interop object
 * read each value through null-conditional calls, so a null interop gives the same empty record as
 * the parameterless overload. The travel mode readers catch exceptions, write the message to
 * Trace, and return an empty record. The numeric domain factories pair a property type with its
 * solve type, change-notification name, bounds and sentinel values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Numerics;
using System.Collections;
using System.Runtime.CompilerServices;
using System.IO;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;

using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.Core;

using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Internal.Editing;


namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
    /// <summary>
    /// Holds no state: every method is static and returns a new value, so calls can happen in any
    /// order and from any caller without setup.
    /// </summary>
    internal static class NAStructFactory
    {
        /// <summary>
        /// Both arguments are optional, so a call with no arguments gives a context with no project
        /// or map but with a non-null connection record and an empty layer identifier sequence.
        /// </summary>
        internal static NAContextData NAContextDataFactory(Project project=null, Map map=null)
        {
            NAContextData nacd;
            // Starting from default means any field not assigned below keeps its zero or null
            // value rather than an undefined one.
            nacd = default;

            nacd.Project = project;
            nacd.Map = map;
            nacd.NetworkConnectionData = NAStructFactory.NDDataSourceConnectionDataFactory();
            // Using an empty array instead of null lets callers enumerate the identifiers without
            // a null check.
            nacd.NALayerIdentifiers = Array.Empty<NALayerIdentifier>();
            return nacd;
        }

        /// <summary>
        /// Every argument is stored as given with no null substitution, so a null connection or a
        /// null identifier sequence reaches the caller unchanged; use the other overload when empty
        /// defaults are wanted.
        /// </summary>
        internal static NAContextData NAContextDataFactory(Project project, Map map, NDDataSourceConnectionData dscd, IEnumerable<NALayerIdentifier> naLayerIdentifiers)
        {
            NAContextData nacd;
            nacd = default;

            nacd.Project = project;
            nacd.Map = map;
            nacd.NetworkConnectionData = dscd;
            nacd.NALayerIdentifiers = naLayerIdentifiers;
            return nacd;
        }

        /// <summary>
        /// Returns a schema that supports nothing: every capability flag is false and every
        /// collection is empty, with only the data source type taken from the caller, which is
        /// Undefined when omitted.
        /// </summary>
        internal static NDXSchemaProperties NDXSchemaPropertiesFactory(NDDataSourceType dataSourceType=NDDataSourceType.Undefined)
        {
            NDXSchemaProperties result; 
            result = default;

            result.DefaultTravelModeName = string.Empty;
            result.ImplicitNativeBasedTravelMode = NAStructFactory.NDXNativeBasedTravelModeFactory();
            result.NativeBasedTravelModes = Array.Empty<NDXNativeBasedTravelMode>();
            // Only this member is left null; the implicit native travel mode gets an empty record
            // instead, so a consumer must check for null here but not on the native side.
            result.ImplicitCIMTravelMode = null;
            result.CIMBasedTravelModes = Array.Empty<NDXCIMBasedTravelMode>();
            result.Attributes = Array.Empty<NDXAttribute>();
            result.Sources = Array.Empty<NDXBasicSource>();
            result.SupportsLogicalElevation = false;
            result.SupportsDirections = false;
            result.SupportsHierarchy = false;
            result.SupportsTimeZone = false;
            result.HasAnyTimeAwareAttributes = false;
            result.HasAnyNonAdjustableTemporalAttributes = false;
            result.DataSourceType = dataSourceType;

            return result;
        }

        /// <summary>
        /// The empty native travel mode, with every string set to empty, no restrictions and
        /// hierarchy off; the interop overload below also returns it when reading fails.
        /// </summary>
        internal static NDXNativeBasedTravelMode NDXNativeBasedTravelModeFactory()
        {
            NDXNativeBasedTravelMode ndxtm;
            ndxtm = default;

            ndxtm.Name = string.Empty;
            ndxtm.ImpedanceAttributeName = string.Empty;
            ndxtm.TimeAttributeName = string.Empty;
            ndxtm.DistanceAttributeName = string.Empty;
            ndxtm.RestrictionAttributeNames = Array.Empty<string>();
            ndxtm.UseHierarchy = false;
            ndxtm.NativeTravelModeJSON = string.Empty;
            ndxtm.Type = string.Empty;
            ndxtm.Description = string.Empty;

            return ndxtm;
        }

        /// <summary>
        /// Each null argument is replaced by an empty string or an empty array, so for example a
        /// null restrictionNames with name "Drive" gives a mode named "Drive" with zero restriction
        /// names; a non-null array is stored as the same reference, not copied.
        /// </summary>
        internal static NDXNativeBasedTravelMode NDXNativeBasedTravelModeFactory(string name, string impedanceName, string timeCostName, string distanceCostName, string[] restrictionNames, bool useHierarchy = false, string nativeTravelModeJSON = "", string typeString = "", string description = "")
        {
            NDXNativeBasedTravelMode ndxtm;
            ndxtm = default;

            ndxtm.Name = name ?? string.Empty;
            ndxtm.ImpedanceAttributeName = impedanceName ?? string.Empty;
            ndxtm.TimeAttributeName = timeCostName ?? string.Empty;
            ndxtm.DistanceAttributeName = distanceCostName ?? string.Empty;
            ndxtm.RestrictionAttributeNames = restrictionNames ?? Array.Empty<string>();
            ndxtm.UseHierarchy = useHierarchy;
            ndxtm.NativeTravelModeJSON = nativeTravelModeJSON ?? string.Empty;
            ndxtm.Type = typeString ?? string.Empty;
            ndxtm.Description = description ?? string.Empty;

            return ndxtm;
        }

        /// <summary>
        /// Reads each property through the interop and forwards the values to the explicit
        /// overload. With a null interop every null-conditional call yields null, so all strings
        /// become empty, restrictions become an empty array and UseHierarchy becomes false.
        /// </summary>
        internal static NDXNativeBasedTravelMode NDXNativeBasedTravelModeFactory(INDXNativeBasedTravelModeInterop ndxNativeBasedTravelModeInterop)
        {
            try
            {
                string name, impedance, timeCost, distCost;
                string[] restrictions;
                bool useHierarchy;
                string nativeJSON, tModeType, description;

                // A null value returned by any getter is also replaced, so a live interop with
                // missing values still gives empty strings rather than nulls.
                name = ndxNativeBasedTravelModeInterop?.GetName() ?? string.Empty;
                impedance = ndxNativeBasedTravelModeInterop?.GetImpedanceAttributeName() ?? string.Empty;
                timeCost = ndxNativeBasedTravelModeInterop?.GetTimeAttributeName() ?? string.Empty;
                distCost = ndxNativeBasedTravelModeInterop?.GetDistanceAttributeName() ?? string.Empty;
                restrictions = ndxNativeBasedTravelModeInterop?.GetRestrictionAttributeNames() ?? Array.Empty<string>();
                useHierarchy = ndxNativeBasedTravelModeInterop?.GetUseHierarchy() ?? false;
                nativeJSON = ndxNativeBasedTravelModeInterop?.GetNativeTravelModeJSON() ?? string.Empty;
                tModeType = ndxNativeBasedTravelModeInterop?.GetType() ?? string.Empty;
                description = ndxNativeBasedTravelModeInterop?.GetDescription() ?? string.Empty;

                return NDXNativeBasedTravelModeFactory(
                    name, impedance, timeCost, distCost,
                    restrictions, useHierarchy, nativeJSON, tModeType, description);

            }
            catch (Exception exc)
            {
                // Only the message is traced; the exception is swallowed and the caller cannot
                // tell a failed read from an empty travel mode.
                Trace.WriteLine(exc.Message);
            }

            // Reached only after an exception, since the try block always returns on success.
            return NDXNativeBasedTravelModeFactory();
        }

        /// <summary>
        /// With every argument omitted this gives a record of reference type None with empty key
        /// and localized name and no definition; null key or name become empty strings, while a
        /// null definition stays null.
        /// </summary>
        internal static NDXCIMBasedTravelMode NDXCIMBasedTravelModeFactory(NDTravelModeRefType tmRefType= NDTravelModeRefType.None, string tmKey = null, CIMNetworkTravelModeDefinition cimTMDef = null, string tmLocalizedName = null)
        {
            NDXCIMBasedTravelMode result;
            result = default;

            result.RefType = tmRefType;
            result.Key = tmKey ?? string.Empty;
            result.CIMTMDef = cimTMDef;
            result.LocalizedName = tmLocalizedName ?? string.Empty;

            return result;
        }

        /// <summary>
        /// Works out the reference type from the interop and key, reads the localized name only for
        /// keyed modes, and turns the interop's payload into a CIM travel mode definition.
        /// </summary>
        internal static NDXCIMBasedTravelMode NDXCIMBasedTravelModeFactory(INDXCIMBasedTravelModeInterop ndxCIMBasedTravelModeInterop)
        {
            try
            {
                string key;
                bool haveKey;
                NDTravelModeRefType refType;
                string localizedName;
                ArcGIS.Desktop.Internal.DesktopService.ICIMPayload payload;
                CIMNetworkTravelModeDefinition cimTMDef;

                key = ndxCIMBasedTravelModeInterop?.GetKey() ?? string.Empty;
                haveKey = (!string.IsNullOrEmpty(key));
                // A null interop gives None. A non-empty key gives Standard. An empty or
                // null key gives Implicit, so a keyless mode stands for whatever
                // travel mode is current.
                refType = (ndxCIMBasedTravelModeInterop is null) ? NDTravelModeRefType.None : (haveKey) ? NDTravelModeRefType.Standard : NDTravelModeRefType.Implicit;
                // Starts empty so that keyless and null-interop modes always carry an empty
                // localized name, whatever the interop would report.
                localizedName = string.Empty;
                if (!haveKey)
                {
                    key = string.Empty;
                }
                else
                {
                    // The localized name is fetched only when there is a key, because it pairs
                    // with a keyed mode in the lookup tables built from these records.
                    localizedName = ndxCIMBasedTravelModeInterop?.GetLocalizedName() ?? string.Empty;
                }

                // A null interop or a null payload leaves the definition null; it does not change
                // the reference type chosen above.
                payload = ndxCIMBasedTravelModeInterop?.GetTravelModePayload();
                // If deserialization throws, the catch below discards the key and localized name
                // already read and the caller gets a None record instead.
                cimTMDef = (payload is null) ? null : ArcGIS.Desktop.NetworkAnalysis.Transportation.NetworkAnalysisTransportationModule.CoreInternal.CIMPayloadUtil.Deserialize<CIMNetworkTravelModeDefinition>(payload);

                return NDXCIMBasedTravelModeFactory(refType, key, cimTMDef, localizedName);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.Message);
            }

            // Reached only on an exception; the result has reference type None, empty strings and
            // no definition, the same as the parameterless overload.
            return NDXCIMBasedTravelModeFactory(NDTravelModeRefType.None);
        }

        /// <summary>
        /// The empty helper still holds three dictionaries, so callers can look up keys without
        /// checking for null.
        /// </summary>
        internal static NDXTravelModeQueryHelper NDXTravelModeQueryHelperFactory()
        {
            NDXTravelModeQueryHelper result;
            result = default;

            result.NDXCIMBasedTravelModes = Array.Empty<NDXCIMBasedTravelMode>();
            // Keys are compared with the invariant culture and ignoring case, so "Walking" and
            // "WALKING" find the same entry in every table here.
            result.KeysToCIMTMDefs = new Dictionary<string, CIMNetworkTravelModeDefinition>(StringComparer.InvariantCultureIgnoreCase);
            result.FallbackCIMTMDef = null;
            result.HasAnyLocalizedNames = false;
            result.KeysToLocalizedNames = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            result.LocalizedNamesToKeys = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            return result;
        }

        /// <summary>
        /// Makes one pass over the travel modes, filling key-to-definition and key-to-name tables
        /// from keyed modes and keeping the definition of a keyless mode as the fallback. A null
        /// array is treated as empty.
        /// </summary>
        internal static NDXTravelModeQueryHelper NDXTravelModeQueryHelperFactory(NDXCIMBasedTravelMode[] ndxcimtms)
        {
            var keysToCIMTMDefs = new Dictionary<string, CIMNetworkTravelModeDefinition>(StringComparer.InvariantCultureIgnoreCase);
            var fallbackCIMTMDef = (CIMNetworkTravelModeDefinition)null;
            bool hasAnyLocalizedNames = false;
            var keysToLocalizedNames = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            var localizedNamesToKeys = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

            // The loop copies each struct element, so reading its fields here cannot change the
            // caller's array.
            foreach (var ndxcimtm in (ndxcimtms ?? Array.Empty<NDXCIMBasedTravelMode>()))
            {
                var key = ndxcimtm.Key;
                var cimTMDef = ndxcimtm.CIMTMDef;
                var haveKey = ndxcimtm.HasKey;
                if (haveKey)
                {
                    // Add throws ArgumentException when two modes share a key, and since the
                    // comparer ignores case, keys that differ only in case count as the same; the
                    // exception is not caught here.
                    keysToCIMTMDefs.Add(key, cimTMDef);

                    var localizedName = ndxcimtm.LocalizedName;
                    var haveLocalizedName = ndxcimtm.HasLocalizedName;
                    if (haveLocalizedName)
                    {
                        hasAnyLocalizedNames = true;
                        // Indexer assignment replaces rather than throws, though the Add above
                        // would already have thrown for a repeated key.
                        keysToLocalizedNames[key] = localizedName;
                        // Two keys with the same localized name, compared ignoring case, leave
                        // only the later key here, so the name-to-key table can hold fewer entries
                        // than the key-to-name table.
                        localizedNamesToKeys[localizedName] = key;
                    }
                }
                else
                {
                    // If several modes lack a key, each one overwrites this, so the last keyless
                    // mode in the array becomes the fallback; for modes A (keyed), B (keyless), C
                    // (keyless) the fallback is C's definition.
                    fallbackCIMTMDef = cimTMDef;
                }
            }

            return new NDXTravelModeQueryHelper
            {
                NDXCIMBasedTravelModes = ndxcimtms?.ToArray() ?? Array.Empty<NDXCIMBasedTravelMode>(),
                KeysToCIMTMDefs = keysToCIMTMDefs,
                FallbackCIMTMDef = fallbackCIMTMDef,
                HasAnyLocalizedNames = hasAnyLocalizedNames,
                KeysToLocalizedNames = keysToLocalizedNames,
                LocalizedNamesToKeys = localizedNamesToKeys
            };
        }

        /// <summary>
        /// The empty attribute record: empty name, every enum set to its Undefined member and both
        /// temporal flags false.
        /// </summary>
        internal static NDXAttribute NDXAttributeFactory()
        {
            NDXAttribute result;
            result = default;

            result.Name = string.Empty;
            result.ItemType = NDAttributeItemType.Undefined;
            result.DataType = NDAttributeDataType.Undefined;
            result.UnitsDomain = NDAttributeUnitsDomainType.Undefined;
            result.Units = NDAttributeUnitsType.Undefined;
            result.IsTimeAware = false;
            result.IsNonAdjustableTemporal = false;

            return result;
        }

        /// <summary>
        /// Reads an attribute through the interop with no exception handling, so a throwing getter
        /// propagates to the caller.
        /// </summary>
        internal static NDXAttribute NDXAttributeFactory(INDXAttributeInterop ndxAttributeInterop)
        {
            NDXAttribute result;
            result = default;

            result.Name = ndxAttributeInterop?.GetName() ?? string.Empty;
            // The integer from the interop is cast with no range check, so an unknown value passes
            // through as an unnamed enum value; with a null interop each enum gets the value 0.
            result.ItemType = (NDAttributeItemType)(ndxAttributeInterop?.GetItemTypeEnumValue() ?? 0);
            result.DataType = (NDAttributeDataType)(ndxAttributeInterop?.GetDataTypeEnumValue() ?? 0);
            result.UnitsDomain = (NDAttributeUnitsDomainType)(ndxAttributeInterop?.GetUnitsDomainEnumValue() ?? 0);
            result.Units = (NDAttributeUnitsType) (ndxAttributeInterop?.GetUnitsEnumValue() ?? 0);
            result.IsTimeAware = ndxAttributeInterop?.GetIsTimeAware() ?? false;
            result.IsNonAdjustableTemporal= ndxAttributeInterop?.GetIsNonAdjustableTemporal() ?? false;

            return result;
        }

        /// <summary>
        /// Describes the impedance from generic solver properties as a cost attribute, copying the
        /// name and unit values as they are, with no null substitution for the name.
        /// </summary>
        internal static NDXAttribute NDXAttributeFactory(NAGenericProperties naGenericProperties)
        {
            NDXAttribute result;
            result = default;

            result.Name = naGenericProperties.ImpedanceName;
            result.ItemType = NDAttributeItemType.Cost;
            result.DataType = naGenericProperties.ImpedanceDataType;
            result.UnitsDomain = naGenericProperties.ImpedanceUnitsDomain;
            result.Units = naGenericProperties.ImpedanceUnits;
            result.IsTimeAware = naGenericProperties.ImpedanceIsTimeAware;
            // Generic properties carry no non-adjustable temporal setting, so this is always false
            // for attributes built here.
            result.IsNonAdjustableTemporal = false;

            return result;
        }

        /// <summary>
        /// The empty source record: empty name, Undefined element type, not system managed.
        /// </summary>
        internal static NDXBasicSource NDXBasicSourceFactory()
        {
            NDXBasicSource result;
            result = default;

            result.Name = string.Empty;
            result.ElementType = NDElementType.Undefined;
            result.IsSystemManaged = false;

            return result;
        }

               /// <summary>
               /// Only a null name is replaced; element type and the system-managed flag are stored
               /// as given.
               /// </summary>
               internal static NDXBasicSource NDXBasicSourceFactory(string name, NDElementType eltType, bool isSystemManaged=false)
        {
            NDXBasicSource result;
            result = default;

            result.Name = name ?? string.Empty;
            result.ElementType = eltType;
            result.IsSystemManaged = isSystemManaged;

            return result;
        }

        /// <summary>
        /// As with attributes, the element type is cast from the interop's integer with no range
        /// check, and a null interop gives 0 for it.
        /// </summary>
        internal static NDXBasicSource NDXBasicSourceFactory(INDXBasicSourceInterop ndxBasicSourceInterop)
        {
            NDXBasicSource result;
            result = default;

            result.Name = ndxBasicSourceInterop?.GetName() ?? string.Empty;
            result.ElementType = (NDElementType)(ndxBasicSourceInterop?.GetElementTypeEnumValue() ?? 0);
            result.IsSystemManaged = ndxBasicSourceInterop?.GetIsSystemManaged() ?? false;

            return result;
        }

        /// <summary>
        /// Every string is empty and only the project and map IDs come from the caller, so the
        /// record identifies where a source belongs before any connection details are known.
        /// </summary>
        internal static NDSourceConnectionData NDSourceConnectionDataFactory(int projectID, int mapID)
        {
            // The undefined source type marks the record as not yet valid.
            return new NDSourceConnectionData
            {
                SourceType = (int)NDSourceType.Undefined,
                Url = string.Empty,
                ConnectionFilePath = string.Empty,
                DataConnectionXML = string.Empty,
                ParentLocation = string.Empty,
                Name = string.Empty,
                Alias = string.Empty,
                UserName = string.Empty,
                ProjectID = projectID,
                MapID = mapID
            };
        }

        /// <summary>
        /// The empty connection record: data source type 0, empty strings, credit flag 0, encoded
        /// credit value 0, source layer ID -1 and no associated layer IDs.
        /// </summary>
        internal static NDDataSourceConnectionData NDDataSourceConnectionDataFactory()
        {
            NDDataSourceConnectionData result;

            result = new NDDataSourceConnectionData
            {
                DataSourceType = 0,
                DataConnectionXml = string.Empty,
                LocationPath = string.Empty,
                PortalUrl = string.Empty,
                UserName = string.Empty,
                OrganizationName = string.Empty,

                AnyAnalysisTypeConsumesCreditsFlag = Convert.ToInt16(false),
                SubsetOfCreditConsumingAnalysisTypesEncodedValue = (UInt64)(0),
                SourceLayerID = -1,
                AssociatedLayerIDs = Array.Empty<int>()
            };

            return result;
        }

        /// <summary>
        /// Copies every value from the interop one to one; unlike the other interop readers it does
        /// not replace null strings or a null layer ID array, and it catches no exceptions.
        /// </summary>
        internal static NDDataSourceConnectionData NDDataSourceConnectionDataFactory(INDXNetworkDataSourceConnectionInterop interop)
        {
            // A null interop gives the same empty record as the parameterless overload, so this
            // overload never returns a record with unset fields.
            if (interop == null)
                return NAStructFactory.NDDataSourceConnectionDataFactory();

            // The credit flag is stored as a short through Convert.ToInt16, so true becomes 1 and
            // false becomes 0, matching the parameterless overload's 0 default.
            NDDataSourceConnectionData result = new NDDataSourceConnectionData()
            {
                DataSourceType = interop.GetDataSourceTypeEnumValue(),
                DataConnectionXml = interop.GetDataConnectionXml(),
                LocationPath = interop.GetLocationPath(),
                PortalUrl = interop.GetPortalUrl(),
                UserName = interop.GetUserName(),
                OrganizationName = interop.GetOrganizationName(),
                AnyAnalysisTypeConsumesCreditsFlag = Convert.ToInt16(interop.GetAnyAnalysisTypeConsumesCreditsFlag()),
                SubsetOfCreditConsumingAnalysisTypesEncodedValue = interop.GetSubsetOfCreditConsumingAnalysisTypesEncodedValue(),
                SourceLayerID = interop.GetSourceLayerID(),
                AssociatedLayerIDs = interop.GetAssociatedLayerIDs()
            };

            return result;
        }

        /// <summary>
        /// The default query settings: no temporal query, no time stamp data, and both geo-local
        /// flags set to 1 through Convert.ToInt16(true).
        /// </summary>
        internal static NDNetworkQuerySettingsData NDNetworkQuerySettingsDataFactory()
        {
            NDNetworkQuerySettingsData result;
            result = default;
            // DateTime.FromOADate(0) is the OLE Automation zero date; using one value for all
            // three date fields makes them compare equal until a query sets them.
            var baseDateTime = DateTime.FromOADate(0);

            result.TravelModeContextSourceType = 0;
            result.TravelModeNameOrContextXML = string.Empty;
            // Flags are shorts rather than booleans, so Convert.ToInt16 gives 0 for false and 1
            // for true here and on the lines below.
            result.IsTemporalQueryFlag = Convert.ToInt16(false);
            result.ExtendedDateTime = baseDateTime;
            result.HintIsGeoLocalQueryFlag = Convert.ToInt16(true);
            result.HasQueryResultsTimeStampDataFlag = Convert.ToInt16(false);
            result.OutIsGeoLocalQueryFlag = Convert.ToInt16(true);
            result.OutQueryCalendarDateTime = baseDateTime;
            result.OutTimeStampOfQuery = baseDateTime;

            return result;
        }

               /// <summary>
               /// The default renderer state: no dynamic symbology and empty color and color ramp
               /// XML.
               /// </summary>
               internal static NASharedRendererProperties NASharedRendererPropertiesFactory()
        {
            NASharedRendererProperties result;
            result = default;

            result.DynamicSymbologyMode = NALayerDynamicSymbologyMode.None;
            result.SolverColorXML = string.Empty;
            result.SolverColorRampXML = string.Empty;

            return result;
        }

         /// <summary>
         /// Returns generic solver properties with empty travel mode JSON, an empty impedance name,
         /// every enum Undefined and no accumulate cost attributes; the directions toggle is set to
         /// ReadOnly rather than Undefined.
         /// </summary>
         internal static NAGenericProperties NAGenericPropertiesFactory()
        {
            NAGenericProperties result;
            result = default;

            result.AnalysisTravelModeJSON = string.Empty;
            result.AppliedTravelModeJSON = string.Empty;
            result.ImpedanceName = string.Empty;
            result.ImpedanceDataType = NDAttributeDataType.Undefined;
            result.ImpedanceUnitsDomain = NDAttributeUnitsDomainType.Undefined;
            result.ImpedanceUnits = NDAttributeUnitsType.Undefined;
            result.ImpedanceIsTimeAware = false;
            result.TimeUsageType = NATimeUsageType.Undefined;
            result.SynchronizeUsageType = NASynchronizeUsageType.Undefined;
            result.TimeReferenceUsageFlag = NATimeReferenceUsageFlag.Undefined;
            result.HasCalendarDate = false;
            // The calendar date and time of day both come from the same base date-time helper, and
            // their Has flags stay false, so these values hold only until a caller sets a date or
            // time.
            result.CalendarDate = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.DateTimeUtility.GetBaseVariantEpochDateTime();
            result.FloatingDayType = NAFloatingDayType.Undefined;
            result.HasTimeOfDay = false;
            result.TimeOfDay = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.DateTimeUtility.GetBaseVariantEpochDateTime();
            result.SupportsAccumulateCostAttributes = false;
            result.AccumulateCostAttributeEncodedNames = Array.Empty<string>();
            result.TravelDirectionType = NATravelDirectionType.Undefined;
            result.OutputLinearShapeType = NALinearShapeType.Undefined;
            // This is the only toggle state in this method that is not Undefined.
            result.OutputDirectionsToggleItemStateFlag = NAToggleItemStateFlag.ReadOnly;

            return result;
        }

        /// <summary>
        /// Only the stop reorder type is assigned; any other fields keep their default values.
        /// </summary>
        internal static NARouteProperties NARoutePropertiesFactory()
        {
            NARouteProperties result;
            result = default;

            result.StopReorderType = NARouteStopReorderType.Undefined;

            return result;
        }

        /// <summary>
        /// Every support flag is false, every enum is Undefined, and the cost cutoffs and excluded
        /// edge source names are empty arrays, while the trim distance values are an empty string.
        /// </summary>
        internal static NAServiceAreaProperties NAServiceAreaPropertiesFactory()
        {
            NAServiceAreaProperties result;
            result = default;

            result.CostCutoffs = Array.Empty<double>();
            result.SupportsOutputLines = false;
            result.GeometryType = NAServiceAreaGeometryType.Undefined;
            result.QualityType = NAServiceAreaQualityType.Undefined;
            result.BoundaryType = NAServiceAreaBoundaryType.Undefined;
            result.TopologyType = NAServiceAreaTopologyType.Undefined;
            result.SupportsPolygonExcludeEdgeSourcesEncodedNames = false;
            result.PolygonExcludeEdgeSourcesEncodedNames = Array.Empty<string>();
            result.SupportsPolygonTrimDistanceEncodedValues = false;
            result.PolygonTrimDistanceEncodedValues = string.Empty;

            return result;
        }

        /// <summary>
        /// Starts with a cost cutoff of 0.0 and a facility count cutoff of 1.
        /// </summary>
        internal static NAClosestFacilityProperties NAClosestFacilityPropertiesFactory()
        {
            NAClosestFacilityProperties result;
            result = default;

            result.CostCutoff = 0.0d;
            result.FacilityCountCutoff = 1;

            return result;
        }

        /// <summary>
        /// Uses the same cutoff defaults as the closest facility record, plus a transformation
        /// factor of 1.0 and a zero target market share and capacity.
        /// </summary>
        internal static NALocationAllocationProperties NALocationAllocationPropertiesFactory()
        {
            NALocationAllocationProperties result;
            result = default;

            result.CostCutoff = 0.0d;
            result.FacilityCountCutoff = 1;
            result.ProblemType = NALocationAllocationProblemType.Undefined;
            result.CostTransformationFunctionType = NACompositeFunctionType.Undefined;
            result.CostTransformationFunctionTransformationFactor = 1.0d;
            result.TargetMarketSharePercentage = 0.0d;
            result.Capacity = 0.0d;

            return result;
        }

        /// <summary>
        /// Both cutoffs are zero, so, unlike the closest facility record, the count cutoff here
        /// starts at 0 rather than 1.
        /// </summary>
        internal static NAOriginDestinationCostMatrixProperties NAOriginDestinationCostMatrixPropertiesFactory()
        {
            NAOriginDestinationCostMatrixProperties result;
            result = default;

            result.CostCutoff = 0.0d;
            result.DestinationCountCutoff = 0;

            return result;
        }

        /// <summary>
        /// Time is in minutes and distance in meters, with no candidate distance units, zero
        /// penalty factors and an Undefined cluster toggle.
        /// </summary>
        internal static NAVehicleRoutingProblemProperties NAVehicleRoutingProblemPropertiesFactory()
        {
            NAVehicleRoutingProblemProperties result;
            result = default;

            result.TimeFieldUnits = esriNetworkAttributeUnits.esriNAUMinutes;
            result.DistanceFieldUnits = esriNetworkAttributeUnits.esriNAUMeters;
            result.CandidateDistanceFieldUnits = Array.Empty<int>();
            result.TimeWindowViolationPenaltyFactor = 0.0d;
            result.ExcessTransitTimePenaltyFactor = 0.0d;
            result.SpatiallyClusterOrdersToggleItemStateFlag = NAToggleItemStateFlag.Undefined;

            return result;
        }

        /// <summary>
        /// Shares the minute and meter units of the vehicle routing defaults, with a zero maximum
        /// route time and a sequence gap of 1.
        /// </summary>
        internal static NALastMileDeliveryProperties NALastMileDeliveryPropertiesFactory()
        {
            NALastMileDeliveryProperties result;
            result = default;

            result.TimeUnits = esriNetworkAttributeUnits.esriNAUMinutes;
            result.DistanceUnits = esriNetworkAttributeUnits.esriNAUMeters;
            result.CandidateDistanceUnits = Array.Empty<int>();
            result.MaxRouteTotalTime = 0.0d;
            result.SequenceGap = 1;

            return result;
        }

        /// <summary>
        /// Same units and zero maximum route time as the last mile delivery defaults, with an
        /// Undefined collection mode in place of the sequence gap.
        /// </summary>
        internal static NAWasteCollectionProperties NAWasteCollectionPropertiesFactory()
        {
            NAWasteCollectionProperties result;
            result = default;

            result.TimeUnits = esriNetworkAttributeUnits.esriNAUMinutes;
            result.DistanceUnits = esriNetworkAttributeUnits.esriNAUMeters;
            result.CandidateDistanceUnits = Array.Empty<int>();
            result.MaxRouteTotalTime = 0.0d;
            result.CollectionMode = NAWasteCollectionModeType.Undefined;

            return result;
        }

        /// <summary>
        /// Gives empty strings and an empty connection record, so a result marked invalid still
        /// carries no null members; isValid is stored as given.
        /// </summary>
        internal static NDDatasetValidationData NDDatasetValidationDataFactory(bool isValid=false)
        {
            NDDatasetValidationData result;
            result = default;

            result.NetworkTypeId = string.Empty;
            result.ErrorMessage = string.Empty;
            result.NetworkConnectionData = NAStructFactory.NDDataSourceConnectionDataFactory();
            result.IsValid = isValid;

            return result;
        }

        /// <summary>
        /// All values are stored as passed, so null strings or a default connection record reach
        /// the caller unchanged.
        /// </summary>
        internal static NDDatasetValidationData NDDatasetValidationDataFactory(string networkTypeId, string errorMessage, NDDataSourceConnectionData dscd, bool isValid)
        {
            NDDatasetValidationData result;
            result = default;

            result.NetworkTypeId = networkTypeId;
            result.ErrorMessage = errorMessage;
            result.NetworkConnectionData = dscd;
            result.IsValid = isValid;

            return result;
        }

        /// <summary>
        /// With no arguments this gives an empty connection array, both indexes at -1, which
        /// matches no array position, and match type None.
        /// </summary>
        internal static NDDataSourceConnectionDatasQueryResult NDDataSourceConnectionDatasQueryResultFactory(NDDataSourceConnectionData[] dscds=null, int activePortalIndex=-1, int defaultIndex=-1, NDDataSourceMatchType matchType=NDDataSourceMatchType.None)
        {
            NDDataSourceConnectionDatasQueryResult result;
            result = default;

            result.NDSCDs = dscds ?? Array.Empty<NDDataSourceConnectionData>();
            result.ActivePortalIndex = activePortalIndex;
            result.DefaultIndex = defaultIndex;
            result.MatchType = matchType;
            
            return result;
        }

        /// <summary>
        /// Every numeric value is default(T), which is zero for the numeric types, so min, max and
        /// both sentinels are equal and both bounds are open until a caller sets them.
        /// </summary>
        internal static NANumericPropertyValueDomain<T> NANumericValuesDomainFactory<T>()
            where T : struct, INumber<T>
        {
            NANumericPropertyValueDomain<T> result;
            result = default;

            result.PropertyType = NAPropertyType.None;
            result.SolveType = NASolveType.None;
            result.IsDynamicPropertyChangedName = false;
            result.PropertyChangedName = string.Empty;
            result.IsNullable = false;
            result.HasClosedMinValue = false;
            result.HasClosedMaxValue = false;
            result.UndefinedSentinelValue = default(T);
            result.NullSentinelValue = default(T);
            result.MinValue = default(T);
            result.MaxValue = default(T);

            return result;
        }

        /// <summary>
        /// Builds a domain of whole numbers from 1 upward: the lower bound is closed at 1, the
        /// upper bound is open at int.MaxValue, and int.MinValue and int.MaxValue serve as the
        /// undefined and null sentinels, so the null sentinel equals MaxValue.
        /// </summary>
        internal static NANumericPropertyValueDomain<int> NAIntegralPositiveValuesDomainFactory(NAPropertyType naPropertyType, bool isDynamicPropertyChangedName, bool isNullable)
        {
            // The solve type comes from the property type and the change name from the solve type;
            // unlike the floating-point domain, the name is looked up even when
            // isDynamicPropertyChangedName is true.
            var solveType = NASolveTypeConverter.PropertyTypeToSolveType(naPropertyType);
            var propertyChangedName = NASolveTypeConverter.SolveTypeToPropChangedName(solveType);

            return new NANumericPropertyValueDomain<int>
            {
                PropertyType = naPropertyType,
                SolveType = solveType,
                IsDynamicPropertyChangedName = isDynamicPropertyChangedName,
                PropertyChangedName = propertyChangedName,
                IsNullable = isNullable,
                HasClosedMinValue = true,
                HasClosedMaxValue = false,
                UndefinedSentinelValue = int.MinValue,
                NullSentinelValue = int.MaxValue,
                MinValue = 1,
                MaxValue = int.MaxValue
            };
        }

        /// <summary>
        /// Builds a domain of doubles with both bounds open, using double.MinValue and
        /// double.MaxValue as the undefined and null sentinels.
        /// </summary>
        internal static NANumericPropertyValueDomain<double> NAFloatingPointValuesDomainFactory(NAPropertyType naPropertyType, bool isDynamicPropertyChangedName, bool constrainToNonNegativeValues, bool isNullable)
        {
            var solveType = NASolveTypeConverter.PropertyTypeToSolveType(naPropertyType);
            // A dynamic change name is left empty here, so the name must come from elsewhere at
            // run time; otherwise it is looked up from the solve type.
            var propertyChangedName = (isDynamicPropertyChangedName) ? string.Empty : NASolveTypeConverter.SolveTypeToPropChangedName(solveType);

            // With constrainToNonNegativeValues false, MinValue equals the undefined sentinel
            // double.MinValue; with it true, the lower bound is 0.0, left open by
            // HasClosedMinValue.
            var minValue = (constrainToNonNegativeValues) ? 0.0 : double.MinValue;

            return new NANumericPropertyValueDomain<double>
            {
                PropertyType = naPropertyType,
                SolveType = solveType,
                IsDynamicPropertyChangedName = isDynamicPropertyChangedName,
                PropertyChangedName = propertyChangedName,
                IsNullable = isNullable,
                HasClosedMinValue = false,
                HasClosedMaxValue = false,
                UndefinedSentinelValue = double.MinValue,
                NullSentinelValue = double.MaxValue,
                MinValue = minValue,
                MaxValue = double.MaxValue
            };
        }

        /// <summary>
        /// Builds a non-nullable percentage domain closed at both ends, so 0.0 and 100.0 are both
        /// in range, with the same sentinels as the other floating-point domain.
        /// </summary>
        internal static NANumericPropertyValueDomain<double> NAFloatingPointPercentValuesDomainFactory(NAPropertyType naPropertyType)
        {
            var solveType = NASolveTypeConverter.PropertyTypeToSolveType(naPropertyType);
            var propertyChangedName = NASolveTypeConverter.SolveTypeToPropChangedName(solveType);
            
            return new NANumericPropertyValueDomain<double>
            {
                PropertyType = naPropertyType,
                SolveType = solveType,
                IsDynamicPropertyChangedName = false,
                PropertyChangedName = propertyChangedName,
                IsNullable = false,
                HasClosedMinValue = true,
                HasClosedMaxValue = true,
                UndefinedSentinelValue = double.MinValue,
                NullSentinelValue = double.MaxValue,
                MinValue = 0.0,
                MaxValue = 100.0
            };
        }

        /// <summary>
        /// Every source is optional and defaults to null, so callers name only the stop-like
        /// classes their solver uses; route renewals is the only one that is a Table rather than a
        /// FeatureClass.
        /// </summary>
        internal static NADirectionsStopsFeatureClasses NADirectionsStopFeatureClassesDataFactory(
                                                                FeatureClass stopsSource = null,
                                                                FeatureClass incidentsSource = null,
                                                                FeatureClass facilitiesSource = null,
                                                                FeatureClass ordersSource = null,
                                                                FeatureClass breaksSource = null,
                                                                FeatureClass depotVisitsSource = null,
                                                                FeatureClass depotsSource = null,
                                                                FeatureClass renewalsSource = null,
                                                                Table routeRenewalsSource = null)
        {
            return new NADirectionsStopsFeatureClasses
            {
                StopsSource = stopsSource,
                IncidentsSource = incidentsSource,
                FacilitiesSource = facilitiesSource,
                OrdersSource = ordersSource,
                BreaksSource = breaksSource,
                DepotVisitsSource = depotVisitsSource,
                DepotsSource = depotsSource,
                RenewalsSource = renewalsSource,
                RouteRenewalsSource=routeRenewalsSource
            };
        }

        /// <summary>
        /// All arguments are optional: the context and stop feature classes default to their type
        /// defaults, the three feature classes to null, and both flags to false.
        /// </summary>
        internal static NADirectionsData NADirectionsDataFactory(NADirectionsDataContext context=default, bool isSupported=false, bool isEnabled=false, FeatureClass directionsPointsSource = null, FeatureClass directionsLinesSource = null, FeatureClass routesSource = null, NADirectionsStopsFeatureClasses stopsFeatureClasses=default)
        {
            return new NADirectionsData
            {
                Context = context,
                IsSupported = isSupported,
                IsEnabled = isEnabled,
                DirectionsPointsSource= directionsPointsSource,
                DirectionsLinesSource = directionsLinesSource,
                RoutesSource = routesSource,
                StopsFeatureClasses = stopsFeatureClasses
            };
        }

    }
}
