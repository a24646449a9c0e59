/*
 * Describes one attribute that directions can be bound to: its key, display name, the network
 * attribute data types it accepts, the usage type it expects and an optional units domain.
 * Built-in entries come from the key/name/units constructor, and schema-supplied entries from the
 * interop constructor. QueryDefaultPropertyDefinitionArray yields the two built-in entries, which
 * DirectionsPropertyDefinitionsManager puts ahead of the schema entries in its cached array. Key
 * recognition compares KeyName case-insensitively with DefaultBuiltInKeyNamePrefix followed by a
 * base name.
 */
#nullable disable

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed class DirectionsAttributePropertyDefinition : DirectionsPropertyDefinitionBase
    {
        #region Constructors

        /// <summary>
        /// Leaves KeyName and IsBuiltIn at whatever the base type gives them, and IsAuxiliary stays
        /// false because that getter-only property is never assigned here.
        /// </summary>
        public DirectionsAttributePropertyDefinition()
        {
            #region Args
            this.DisplayName = string.Empty;
            this.SupportedDataTypes = QueryCompatibleDataTypes((esriNetworkAttributeDataType)(-1));
            this.SupportedUsageType = (esriNetworkAttributeUsageType)(-1);
            this.UseUnitsDomain = false;
            this.UnitsDomain = UnitsDomain.Other;
            #endregion
        }
        /// <summary>
        /// Entries made here are always built-in and auxiliary, expect cost usage and turn the
        /// units domain on; asking for double compatibility means they accept both double and float
        /// attributes.
        /// </summary>
        public DirectionsAttributePropertyDefinition(string keyName, string displayName, UnitsDomain unitsDomain, bool isRequired = false)
        {
            #region Constructor Args
            this.KeyName = keyName;
            this.IsBuiltIn = true;
            this.IsAuxiliary = true;

            this.DisplayName = displayName;
            this.SupportedDataTypes = QueryCompatibleDataTypes(esriNetworkAttributeDataType.esriNADTDouble);
            this.SupportedUsageType = esriNetworkAttributeUsageType.esriNAUTCost;
            this.IsRequired = isRequired;
            this.UseUnitsDomain = true;
            this.UnitsDomain = unitsDomain;
            #endregion
        }
        /// <summary>
        /// Schema-supplied entries are never auxiliary or required and never use a units domain;
        /// their data and usage types are the interop's integers cast to the enums.
        /// </summary>
        public DirectionsAttributePropertyDefinition(INDSchemaDirectionsAttributeMappingInterop interop)
        {
            #region Constructor Args
            this.KeyName = interop.GetKeyName();
            // A key such as the prefix followed by "Anything", in any letter case, marks the entry
            // as built-in; KeyName must be non-null here because StartsWith is called on it.
            this.IsBuiltIn = this.KeyName.StartsWith(DefaultBuiltInKeyNamePrefix, StringComparison.OrdinalIgnoreCase);
            this.IsAuxiliary = false;

            this.DisplayName = interop.GetDisplayName();
            this.SupportedDataTypes = QueryCompatibleDataTypes((esriNetworkAttributeDataType)interop.GetDataType());
            this.SupportedUsageType = (esriNetworkAttributeUsageType)interop.GetUsageType();
            this.IsRequired = false;
            this.UseUnitsDomain = false;
            this.UnitsDomain = UnitsDomain.Other;
            #endregion
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set only by the constructors, so the flag is fixed once the object exists.
        /// </summary>
        public bool IsAuxiliary { get; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Holds the widened list from QueryCompatibleDataTypes, not the single declared type.
        /// </summary>
        public esriNetworkAttributeDataType[] SupportedDataTypes { get; set; }

        public esriNetworkAttributeUsageType SupportedUsageType { get; set; }

        public bool UseUnitsDomain { get; set; }

        public UnitsDomain UnitsDomain { get; set; }

        /// <summary>
        /// These flags read the current KeyName on each access, so they follow any later change to
        /// it in the base type.
        /// </summary>
        internal bool IsDefaultLength => IsDefaultLengthKey(this.KeyName);
        internal bool IsDefaultTime => IsDefaultTimeKey(this.KeyName);
        internal bool IsRoadClass => IsRoadClassKey(this.KeyName);
        #endregion

        #region Internal Methods

        private static string BaseKeyNameDefaultLength => "DefaultLength";
        private static string BaseKeyNameDefaultTime => "DefaultTime";
        private static string BaseKeyNameRoadClass => "RoadClass";

        /// <summary>
        /// Full keys are built on each access by joining the shared prefix to the base names above,
        /// so the prefix test in the interop constructor and these keys agree.
        /// </summary>
        private static string KeyNameDefaultLength => DefaultBuiltInKeyNamePrefix + BaseKeyNameDefaultLength;
        private static string KeyNameDefaultTime => DefaultBuiltInKeyNamePrefix + BaseKeyNameDefaultTime;
        private static string KeyNameRoadClass => DefaultBuiltInKeyNamePrefix + BaseKeyNameRoadClass;

        /// <summary>
        /// Comparisons ignore case, so "defaultlength" written after the prefix still counts as the
        /// default length key.
        /// </summary>
        private static bool IsDefaultLengthKey(string key) => string.Equals(key, KeyNameDefaultLength, StringComparison.OrdinalIgnoreCase);
        private static bool IsDefaultTimeKey(string key) => string.Equals(key, KeyNameDefaultTime, StringComparison.OrdinalIgnoreCase);
        private static bool IsRoadClassKey(string key) => string.Equals(key, KeyNameRoadClass, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Maps a declared data type to the types that may fill it: integer accepts integer and
        /// boolean, double accepts double and float, float and boolean accept only themselves, and
        /// any other value yields an empty array, never null.
        /// </summary>
        internal static esriNetworkAttributeDataType[] QueryCompatibleDataTypes(esriNetworkAttributeDataType dataType)
        {
            esriNetworkAttributeDataType[] compatibleDataTypeArray;
            switch (dataType)
            {
                case esriNetworkAttributeDataType.esriNADTInteger:
                    // Every matched case allocates a new array, so callers can change the result
                    // without affecting other definitions.
                    compatibleDataTypeArray = new esriNetworkAttributeDataType[] { esriNetworkAttributeDataType.esriNADTInteger, esriNetworkAttributeDataType.esriNADTBoolean };
                    break;
                case esriNetworkAttributeDataType.esriNADTFloat:
                    compatibleDataTypeArray = new esriNetworkAttributeDataType[] { esriNetworkAttributeDataType.esriNADTFloat };
                    break;
                case esriNetworkAttributeDataType.esriNADTDouble:
                    compatibleDataTypeArray = new esriNetworkAttributeDataType[] { esriNetworkAttributeDataType.esriNADTDouble, esriNetworkAttributeDataType.esriNADTFloat };
                    break;
                case esriNetworkAttributeDataType.esriNADTBoolean:
                    compatibleDataTypeArray = new esriNetworkAttributeDataType[] { esriNetworkAttributeDataType.esriNADTBoolean };
                    break;
                default:
                    // Array.Empty returns one shared empty instance, so a caller cannot add to it.
                    compatibleDataTypeArray = Array.Empty<esriNetworkAttributeDataType>();
                    break;
            }
            return compatibleDataTypeArray;
        }
        #endregion

        #region Default Directions Attribute Property Definition

        /// <summary>
        /// Returns a new two-entry array on each call: default length is required and uses the
        /// distance domain, and default time is optional and uses the time domain. Display names
        /// come from the page's resources.
        /// </summary>
        internal static DirectionsAttributePropertyDefinition[] QueryDefaultPropertyDefinitionArray()
        {
			var definitionArray = new DirectionsAttributePropertyDefinition[]
			{
				new (KeyNameDefaultLength, DirectionsSettingsPropertyPageViewRes.General_AttributePropertyAssignment_BuiltinDefaultCost_Length, UnitsDomain.Distance, true),
				new (KeyNameDefaultTime, DirectionsSettingsPropertyPageViewRes.General_AttributePropertyAssignment_BuiltinDefaultCost_Time, UnitsDomain.Time)
			};
			return definitionArray;
		}
		#endregion
	}
}
