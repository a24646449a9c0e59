/*
 * Describes one field mapping that a network source can carry for directions. It may be built in,
 * or a custom item read from an interop schema object, and it holds display names, accepted field
 * types and accepted network source types. Static helpers find which source field a directions
 * model currently assigns to a definition, and read name-part field names from a nested
 * PropertySet keyed by part and priority. Source types come from integer codes converted to CIM
 * source classes, and an empty result widens to edge and junction feature sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using NDSGenPurposeCoreSchemaItemInterop =
	ArcGIS.Desktop.Internal.DesktopService.INDSchemaSourceDirectionsFieldMappingInterop;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public class
		DirectionsDataSourceFieldPropertyDefinition : DirectionsPropertyDefinitionCombinedPairableBase
	{
		#region Constructor & Static [public]

		/// <summary>
		/// Sets empty defaults so that names and arrays start out non-null; the interop constructor
		/// chains here first and then overwrites them.
		/// </summary>
		public DirectionsDataSourceFieldPropertyDefinition()
		{
			// --- derived type (DirectionsDataSourceFieldPropertyDefinition) ---
			this.NamePartType = DirectionsNamePartType.None;
			this.BasicDisplayName = string.Empty;
			this.FromDisplayName = string.Empty;
			this.ToDisplayName = string.Empty;
			this.IsPairedType = false;
			this.SupportedFieldTypes = [];
			this.SupportedNetworkSourceTypes = [];
		}

		public DirectionsDataSourceFieldPropertyDefinition(NDSGenPurposeCoreSchemaItemInterop interop)
			: this()
		{
			// --- base type (DirectionsPropertyDefinitionBase) ---
			this.KeyName = interop.GetKeyName();
			// Built-in status comes from the key prefix with case ignored, so a key such as
			// "builtin_Foo" also counts as built in.
			this.IsBuiltIn = this.KeyName.StartsWith(
				DirectionsPropertyDefinitionBase.DefaultBuiltInKeyNamePrefix,
				StringComparison.OrdinalIgnoreCase);
			this.IsPairedType = interop.GetIsPairedType();

			// --- derived type (DirectionsDataSourceFieldPropertyDefinition) ---
			this.BasicDisplayName = interop.GetBasicDisplayName();
			this.FromDisplayName = interop.GetFromDisplayName();
			this.ToDisplayName = interop.GetToDisplayName();
			// Integer codes from interop are cast to esriFieldType, and a null array becomes an
			// empty set.
			var SftsForItem =
				new HashSet<esriFieldType>(
					Array.ConvertAll<int, esriFieldType>(
						interop.GetFieldTypes() ?? [],
						i => (esriFieldType)i));
			// --- augment special types ---
			if (SftsForItem.Overlaps(FieldsUtility.IntegralFieldTypeSet))
				SftsForItem.UnionWith(FieldsUtility.IntegralFieldTypeSet);
			if (SftsForItem.Overlaps(FieldsUtility.FloatingFieldTypeSet))
				SftsForItem.UnionWith(FieldsUtility.FloatingFieldTypeSet);
			this.SupportedFieldTypes = SftsForItem.ToArray();

			// With emptySetImpliesAll true, an item whose codes are all unrecognised or absent
			// ends up accepting edge and junction feature sources.
			this.SupportedNetworkSourceTypes =
				DirectionsDataSourceFieldPropertyDefinition.QueryDirectionsMappingSourceTypes(
					interop.GetSourceTypes(), true);
		}

		#endregion Constructor & Static [public]

		#region Properties [public]

		public DirectionsNamePartType NamePartType { get; set; }

		public string BasicDisplayName { get; set; }

		public string FromDisplayName { get; set; }

		public string ToDisplayName { get; set; }

		public esriFieldType[] SupportedFieldTypes { get; set; }

		public Type[] SupportedNetworkSourceTypes { get; set; }

		/// <summary>
		/// True only for the key "Builtin_AdministrativeArea", compared with case ignored.
		/// </summary>
		internal bool IsAdministrativeArea =>
			DirectionsDataSourceFieldPropertyDefinition.IsAdministrativeAreaKey(this.KeyName);

		#endregion Properties [public]

		#region Constants, Properties & Methods [private|public, static]

		private static string KeyNameAdministrativeArea => $"{DefaultBuiltInKeyNamePrefix}AdministrativeArea";

		private static bool IsAdministrativeAreaKey(string key) =>
			string.Equals(key, DirectionsDataSourceFieldPropertyDefinition.KeyNameAdministrativeArea,
				StringComparison.OrdinalIgnoreCase);

		#endregion

		#region Constants, Properties & Methods [internal|public, static]

		/// <summary>
		/// Codes that the converter does not recognise are dropped, and duplicates collapse in the
		/// set. For example, [3, 3, 9] yields only EdgeFeatureSource. If nothing remains and
		/// emptySetImpliesAll is set, the call with no arguments resolves to the bool overload with
		/// both flags true, which adds edge and junction.
		/// </summary>
		internal static Type[] QueryDirectionsMappingSourceTypes(int[] networkSourceTypeEnums,
			bool emptySetImpliesAll = true)
		{
			HashSet<Type> hsTypes = [];
			foreach (int NetworkSourceTypeEnum in networkSourceTypeEnums)
			{
				Type TypeNST =
					DirectionsDataSourceFieldPropertyDefinition.ConvertNetworkSourceTypeEnumToType(
						NetworkSourceTypeEnum);
				if (TypeNST != null)
					hsTypes.Add(TypeNST);
			}

			if (emptySetImpliesAll && (hsTypes.Count == 0))
			{
				hsTypes.UnionWith(
					DirectionsDataSourceFieldPropertyDefinition.QueryDirectionsMappingSourceTypes());
			}

			return hsTypes.ToArray();
		}

		/// <summary>
		/// Edge is added before junction; passing false for both returns an empty array.
		/// </summary>
		internal static Type[]
			QueryDirectionsMappingSourceTypes(bool includeJunctionFeatureSources = true,
				bool includeEdgeFeatureSources = true)
		{
			List<Type> alTypes = [];
			if (includeEdgeFeatureSources)
				alTypes.Add(typeof(EdgeFeatureSource));
			if (includeJunctionFeatureSources)
				alTypes.Add(typeof(JunctionFeatureSource));
			return alTypes.ToArray();
		}

		#endregion Constants, Properties & Methods [internal|public, static]

		#region Methods [internal, private]

		/// <summary>
		/// For a paired item, Second selects the To name and any other value, First or Distinct,
		/// selects the From name. Unpaired items return BasicDisplayName whatever the argument.
		/// </summary>
		internal string QueryItemDisplayName(PropertyPairedType propertyPairedType)
		{
			if (this.IsPairedType)
				switch (propertyPairedType)
				{
					case PropertyPairedType.Second:
						return this.ToDisplayName;
					default:
						return this.FromDisplayName;
				}

			return this.BasicDisplayName;
		}

		/// <summary>
		/// The only built-in item resolved is the administrative area; other built-in keys fall
		/// through to an empty string. A custom item takes the first model mapping whose key
		/// matches with case ignored. If the item is paired, First returns the along field and any
		/// other value, including the default Distinct, returns the against field. An unpaired item
		/// returns the undirected field.
		/// </summary>
		internal static string QueryAssignedAuxiliaryFieldName(NetworkSourceDirections networkSourceDirectionsModel,
			DirectionsDataSourceFieldPropertyDefinition dfmnsAuxiliaryFieldMappingSchemaItem,
			PropertyPairedType propertyPairedType = PropertyPairedType.Distinct)
		{
			if (networkSourceDirectionsModel == null)
				return string.Empty;

			if (dfmnsAuxiliaryFieldMappingSchemaItem == null)
				return string.Empty;

			if (dfmnsAuxiliaryFieldMappingSchemaItem.IsBuiltIn)
			{
				if (dfmnsAuxiliaryFieldMappingSchemaItem.IsAdministrativeArea)
					return networkSourceDirectionsModel.AdminAreaFieldName;
			}
			else
			{
				// Custom types:
				DirectionsFieldMapping dfmMatch = networkSourceDirectionsModel.FieldMappings
					.FirstOrDefault(fm => string.Equals(
						dfmnsAuxiliaryFieldMappingSchemaItem.KeyName, fm.KeyName,
						StringComparison.OrdinalIgnoreCase));
				if (dfmMatch != null)
				{
					if (dfmnsAuxiliaryFieldMappingSchemaItem.IsPairedType)
						switch (propertyPairedType)
						{
							case PropertyPairedType.First:
								return dfmMatch.AlongFieldName;
							default:
								return dfmMatch.AgainstFieldName;
						}

					return dfmMatch.UndirectedFieldName;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Searches the manager's definition array, skipping name-part entries (NamePartType other
		/// than None). When no entry matches, null is passed on, and the overload returns an empty
		/// string.
		/// </summary>
		internal static string QueryAssignedAuxiliaryFieldName(NetworkSourceDirections networkSourceDirectionsModel,
			string keyName, PropertyPairedType propertyPairedType = PropertyPairedType.Distinct)
		{
			if (string.IsNullOrWhiteSpace(keyName))
				return string.Empty;

			DirectionsDataSourceFieldPropertyDefinition dfmItem =
				DirectionsPropertyDefinitionsManager.DirectionsDataSourceFieldPropertyDefinitionArray
					.FirstOrDefault(fm => fm.NamePartType == DirectionsNamePartType.None &&
					                      string.Equals(keyName, fm.KeyName,
						                      StringComparison.OrdinalIgnoreCase));

			return DirectionsDataSourceFieldPropertyDefinition.QueryAssignedAuxiliaryFieldName(
				networkSourceDirectionsModel, dfmItem, propertyPairedType);
		}

		private static string PropKeyDirectionsNameFieldMappings => "DirectionsNameFieldMappings";

		/// <summary>
		/// Returns null, not an empty dictionary, when the source set has no properties, the key is
		/// missing, the value is not a PropertySet, or its array is empty.
		/// </summary>
		internal static IDictionary<string, object>
			QueryNetworkSourcePropertiesDirectionsFieldMappings(
				PropertySet psDirectionsSource)
		{
			if ((psDirectionsSource?.PropertyArray?.Any() == true) && (psDirectionsSource.ToDictionary().
				    TryGetValue(
					    DirectionsDataSourceFieldPropertyDefinition.PropKeyDirectionsNameFieldMappings,
					    out object value)))
			{
				if (value is PropertySet psNameFieldMappings && psNameFieldMappings.PropertyArray != null &&
				    psNameFieldMappings.PropertyArray.Any())
					return psNameFieldMappings.ToDictionary();
			}

			return null;
		}

		/// <summary>
		/// A null map, a missing key or a null stored value each give an empty string.
		/// </summary>
		internal static string QueryDirectionsNameFieldMappingsFieldName(
			IDictionary<string, object> dirNameFieldMappings, DirectionsNamePartType namePartType,
			int namePriority)
		{
			if (dirNameFieldMappings == null)
				return string.Empty;

			if (dirNameFieldMappings.TryGetValue(
				    DirectionsDataSourceFieldPropertyDefinition.DirectionsNameFieldMappingsValuesKey(
					    namePartType, namePriority), out object oFieldName))
			{
				return oFieldName?.ToString() ?? string.Empty;
			}

			return string.Empty;
		}

		#endregion Methods

		#region Helpers [private]

		/// <summary>
		/// namePriority is one-based: BaseName at priority 1 gives the key "BaseName0", and
		/// priority 2 gives "BaseName1". None returns an empty key, which the caller still looks
		/// up.
		/// </summary>
		private static string DirectionsNameFieldMappingsValuesKey(DirectionsNamePartType namePartType,
			int namePriority)
		{
			if (namePartType == DirectionsNamePartType.None)
				return string.Empty;

			// Example: 'BaseName0'
			return $@"{namePartType}{namePriority - 1}";
		}

		/// <summary>
		/// Codes 0 to 4 map to source classes; any other code returns null, which
		/// QueryDirectionsMappingSourceTypes discards.
		/// </summary>
		private static Type ConvertNetworkSourceTypeEnumToType(int nst)
		{
			Type TypeNST = null;
			switch (nst)
			{
				case 0: // Base
					TypeNST = typeof(NetworkSource);
					break;
				case 1: // Systems Junction
					TypeNST = typeof(SystemJunctionSource);
					break;
				case 2: // Junction Feature
					TypeNST = typeof(JunctionFeatureSource);
					break;
				case 3: // Edge Feature
					TypeNST = typeof(EdgeFeatureSource);
					break;
				case 4: // Turn Feature
					TypeNST = typeof(TurnFeatureSource);
					break;
				default:
					TypeNST = null;
					break;
			}

			return TypeNST;
		}

		#endregion Helpers [private]
	}
}
