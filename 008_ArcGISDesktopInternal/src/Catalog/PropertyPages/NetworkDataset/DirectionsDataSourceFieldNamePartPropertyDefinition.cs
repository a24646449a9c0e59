/*
 * Describes the built-in street-name parts that a network source can map to fields for directions,
 * with one definition per part type. The static factory builds a fixed default list. Each entry's
 * key is a shared prefix plus the part name, its accepted field types depend on the part, and its
 * accepted source types come from two flags. A separate static lookup reads which field a
 * street-name mapping set assigns to a given part.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using FLA = ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res.DirectionsSettingsPropertyPageViewRes;
using NDSGenPurposeCoreSchemaItemInterop =
	ArcGIS.Desktop.Internal.DesktopService.INDSchemaSourceDirectionsFieldMappingInterop;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	internal sealed class DirectionsDataSourceFieldNamePartPropertyDefinition :
		DirectionsDataSourceFieldPropertyDefinition
	{
		#region Constants [private, internal, public]

		/// <summary>
		/// Prefix shared by every key built here; with the base prefix "Builtin_" a key reads, for
		/// example, "Builtin_NamePart_BaseName".
		/// </summary>
		private static readonly string BuiltinNamePartKeyNamePrefix =
			DirectionsPropertyDefinitionBase.DefaultBuiltInKeyNamePrefix + "NamePart_";

		#endregion Constants [private, internal, public]

		#region Constructor & Static [public]

		public DirectionsDataSourceFieldNamePartPropertyDefinition(DirectionsNamePartType namePartType,
			string displayName, bool supportsJunctions = true, bool supportsEdges = true)
		{
			// The enum value is formatted by its member name, so PrefixType produces
			// "Builtin_NamePart_PrefixType".
			this.KeyName = DirectionsDataSourceFieldNamePartPropertyDefinition.BuiltinNamePartKeyNamePrefix +
			               namePartType;
			this.IsBuiltIn = true; // inform base class
			this.NamePartType = namePartType;
			this.BasicDisplayName = displayName;
			// Only NameClass maps to integer fields; every other part accepts string fields only.
			this.SupportedFieldTypes = this.QuerySupportedFieldTypes(namePartType);
			// The two flags choose the edge and junction feature source types this part may be
			// mapped on.
			this.SupportedNetworkSourceTypes =
				DirectionsDataSourceFieldPropertyDefinition.QueryDirectionsMappingSourceTypes(supportsJunctions,
					supportsEdges);
		}

		#endregion Constructor & Static [public]

		#region Properties [internal, public]

		/// <summary>
		/// The direction parts (PrefixDirection, SuffixDirection, HighwayDirection) pass false for
		/// junctions, so they are offered on edge sources only. The other six support both source
		/// types, and every entry passes true for edges.
		/// </summary>
		internal static DirectionsDataSourceFieldNamePartPropertyDefinition[] QueryDefaultPropertyDefinitionArray()
		{
			return
			[
				new DirectionsDataSourceFieldNamePartPropertyDefinition(DirectionsNamePartType.PrefixDirection,
					FLA.FieldMappings_NamePart_PrefixDirection, false, true),
				new DirectionsDataSourceFieldNamePartPropertyDefinition(DirectionsNamePartType.PrefixType,
					FLA.FieldMappings_NamePart_PrefixType, true, true),
				new DirectionsDataSourceFieldNamePartPropertyDefinition(DirectionsNamePartType.BaseName,
					FLA.FieldMappings_NamePart_BaseName, true, true),
				new DirectionsDataSourceFieldNamePartPropertyDefinition(DirectionsNamePartType.SuffixType,
					FLA.FieldMappings_NamePart_SuffixType, true, true),
				new DirectionsDataSourceFieldNamePartPropertyDefinition(DirectionsNamePartType.SuffixDirection,
					FLA.FieldMappings_NamePart_SuffixDirection, false, true),
				new DirectionsDataSourceFieldNamePartPropertyDefinition(DirectionsNamePartType.HighwayDirection,
					FLA.FieldMappings_NamePart_HighwayDirection, false, true),
				new DirectionsDataSourceFieldNamePartPropertyDefinition(DirectionsNamePartType.FullName,
					FLA.FieldMappings_NamePart_FullName, true, true),
				new DirectionsDataSourceFieldNamePartPropertyDefinition(DirectionsNamePartType.Language,
					FLA.FieldMappings_NamePart_Language, true, true),
				new DirectionsDataSourceFieldNamePartPropertyDefinition(DirectionsNamePartType.NameClass,
					FLA.FieldMappings_NamePart_NameClass, true, true),
			];
		}

		#endregion Properties [internal, public]

		#region Methods [internal, private]

		/// <summary>
		/// Returns an empty string when either model is null; the directions model is only
		/// null-checked here and not otherwise read. NameClass has no case of its own, so it falls
		/// to default and yields an empty string, as do None and unrecognised values.
		/// </summary>
		internal static string QueryAssignedNamePartSourceFieldName(NetworkSourceDirections
			networkSourceDirectionsModel,
			StreetNameFields nameFieldMappingSetModel, DirectionsNamePartType namePartType)
		{
			if ((networkSourceDirectionsModel == null) || (nameFieldMappingSetModel == null))
				return string.Empty;

			string FN = string.Empty;
			switch (namePartType)
			{
				case DirectionsNamePartType.None:
					FN = string.Empty;
					break;
				case DirectionsNamePartType.PrefixDirection:
					FN = nameFieldMappingSetModel.PrefixDirectionFieldName;
					break;
				case DirectionsNamePartType.PrefixType:
					FN = nameFieldMappingSetModel.PrefixTypeFieldName;
					break;
				case DirectionsNamePartType.BaseName:
					FN = nameFieldMappingSetModel.StreetNameFieldName;
					break;
				case DirectionsNamePartType.SuffixType:
					FN = nameFieldMappingSetModel.SuffixTypeFieldName;
					break;
				case DirectionsNamePartType.SuffixDirection:
					FN = nameFieldMappingSetModel.SuffixDirectionsFieldName;
					break;
				case DirectionsNamePartType.HighwayDirection:
					FN = nameFieldMappingSetModel.HighwayDirectionFieldName;
					break;
				case DirectionsNamePartType.FullName:
					FN = nameFieldMappingSetModel.FullNameFieldName;
					break;
				case DirectionsNamePartType.Language:
					FN = nameFieldMappingSetModel.LanguageFieldName;
					break;
				default:
					FN = string.Empty;
					break;
			}

			return FN;
		}

		/// <summary>
		/// Reads no instance state. NameClass gets both integer widths, and all other parts get a
		/// single-element string array.
		/// </summary>
		private esriFieldType[] QuerySupportedFieldTypes(DirectionsNamePartType namePartType)
		{
			esriFieldType[] result;
			if (namePartType != DirectionsNamePartType.NameClass)
				result =
				[
					esriFieldType.esriFieldTypeString
				];
			else
				result =
				[
					esriFieldType.esriFieldTypeInteger,
					esriFieldType.esriFieldTypeSmallInteger,
				];

			return result;
		}

		#endregion Methods [internal, private]
	}
}
