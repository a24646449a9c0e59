/*
 * Moves directions auxiliary data sources between two stores and a set of assignments. The
 * signpost feature class and signpost streets table are kept as names on the directions model,
 * while the road splits and abbreviations tables are keyed entries in a property set.
 * EnumerableFactory reads both stores into assignments. QueryBuiltInAuxiliaryDataSourceMappings
 * first clears both stores, then writes the assigned values back, holding back a paired definition
 * whose partner is not assigned.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed class DirectionsAuxiliaryDataSourcePropertyAssignment
		: DirectionsPropertyAssignmentBase<DirectionsAuxiliaryDataSourcePropertyDefinition>
	{
		#region Construtor(s)

		public DirectionsAuxiliaryDataSourcePropertyAssignment(
			DirectionsAuxiliaryDataSourcePropertyDefinition propertyDefinition,
			string assignmentName)
			: base(propertyDefinition, assignmentName)
		{
		}

		#endregion

		#region Factory Method

		/// <summary>
		/// Yields up to four assignments, in the order signpost features, streets table, road
		/// splits, abbreviations, each only when its definition exists. A value missing from the
		/// model or the property set gives an empty name.
		/// </summary>
		public static IEnumerable<DirectionsAuxiliaryDataSourcePropertyAssignment> EnumerableFactory(
			ArcGIS.Core.Internal.CIM.NetworkDirections directionsGeneralModel,
			PropertySet psDirectionsGeneral)
		{
			var dauxdspDefinitionArray = DirectionsPropertyDefinitionsManager
				.DirectionsAuxiliaryDataSourcePropertyDefinitionArray;

			var listOfAssignments = new List<DirectionsAuxiliaryDataSourcePropertyAssignment>();

			var assignmentName = string.Empty;
			var psDictionary = new Dictionary<string, object>();

			// The property set is converted only when it has entries. Otherwise the empty
			// dictionary makes both key lookups miss, which leaves those assignments empty.
			if (psDirectionsGeneral?.PropertyArray?.Any() ?? false)
				psDictionary = psDirectionsGeneral.ToDictionary();

			DirectionsAuxiliaryDataSourcePropertyDefinition definition = null;

			definition = dauxdspDefinitionArray
				.FirstOrDefault(dauxdspDefinition => dauxdspDefinition.IsSignpostsFeatures);

			if (definition != null)
			{
				assignmentName = directionsGeneralModel?.SignpostFeatureClassName ?? string.Empty;
				listOfAssignments.Add(new DirectionsAuxiliaryDataSourcePropertyAssignment(definition,
					assignmentName));
			}

			definition = dauxdspDefinitionArray
				.FirstOrDefault(dauxdspDefinition => dauxdspDefinition.IsSignpostsStreetsTable);

			if (definition != null)
			{
				assignmentName = directionsGeneralModel?.SignpostStreetsTableName ?? string.Empty;
				listOfAssignments.Add(new DirectionsAuxiliaryDataSourcePropertyAssignment(definition,
					assignmentName));
			}

			definition = dauxdspDefinitionArray
				.FirstOrDefault(dauxdspDefinition => dauxdspDefinition.IsRoadSplitsTable);

			if (definition != null)
			{
				var assignment = string.Empty;

				if (psDictionary.TryGetValue(DirectionsAuxiliaryDataSourcePropertyDefinition.KeyNameRoadSplitsTable,
					out var value))
				{
					// A null stored value becomes empty, and any other value is turned into its
					// ToString text.
					assignment = value?.ToString() ?? string.Empty;
				}

				listOfAssignments.Add(new DirectionsAuxiliaryDataSourcePropertyAssignment(definition, assignment));
			}

			definition = dauxdspDefinitionArray
				.FirstOrDefault(dauxdspDefinition => dauxdspDefinition.IsAbbreviationsTable);

			if (definition != null)
			{
				var assignment = string.Empty;

				if (psDictionary.TryGetValue(DirectionsAuxiliaryDataSourcePropertyDefinition.KeyNameAbbreviationsTable,
					out var value))
				{
					assignment = value?.ToString() ?? string.Empty;
				}

				listOfAssignments.Add(new DirectionsAuxiliaryDataSourcePropertyAssignment(definition, assignment));
			}

			return listOfAssignments.ToArray();
		}

		internal static bool QueryBuiltInAuxiliaryDataSourceMappings(
			ArcGIS.Core.Internal.CIM.NetworkDirections directionsGeneralModel,
			PropertySet psDirectionsGeneral,
			DirectionsAuxiliaryDataSourcePropertyAssignment[] directionsAuxiliaryDataSourcePropertyAssignments)
		{
			if (directionsGeneralModel == null)
				return false;

			ResetBuiltInAuxiliaryDataSourceMappings(directionsGeneralModel, psDirectionsGeneral);

			if (directionsAuxiliaryDataSourcePropertyAssignments == null
				|| !directionsAuxiliaryDataSourcePropertyAssignments.Any())
			{
				return false;
			}

			// Entries whose definition uses the system property set are dropped when no property
			// set is given, so the property set is only written when it exists.
			var builtInDadsArray = directionsAuxiliaryDataSourcePropertyAssignments
				.Where(dadsp => (dadsp.HasAssignment && dadsp.PropertyDefinition.IsBuiltIn
					&& ((psDirectionsGeneral != null) || !dadsp.PropertyDefinition.UsesSystemPropSet)))
				.ToArray();

			var pairedDadsArray = builtInDadsArray
				.Where(dadsp => dadsp.PropertyDefinition.IsPairedType)
				.ToArray();

			var result = false;

			foreach (var b in builtInDadsArray)
			{
				var propDef = b.PropertyDefinition;

				// A paired definition is written only if another assigned built-in definition
				// names its KeyName as PairedKeyName, so one half of a pair is not saved alone.
				// Unpaired definitions always pass this check.
				if (!propDef.IsPairedType || (pairedDadsArray.FirstOrDefault(other =>
					other.PropertyDefinition.PairedKeyName == propDef.KeyName) != null))
				{
					var propAssignment = b.AssignmentName;

					// Signposts Features

					if (propDef.IsSignpostsFeatures)
					{
						result = true;
						directionsGeneralModel.SignpostFeatureClassName = propAssignment;
					}
					else

					// Signposts Streets Table

					if (propDef.IsSignpostsStreetsTable)
					{
						result = true;
						directionsGeneralModel.SignpostStreetsTableName = propAssignment;
					}
					else

					// RoadSplits Table/Abbriviations

					if (propDef.IsRoadSplitsTable || propDef.IsAbbreviationsTable)
					{
						result = true;

						// Add a unique value in the running PropertySetProperty[].

						var propertyList =
							new List<ArcGIS.Core.Internal.CIM.PropertySetProperty>(psDirectionsGeneral.PropertyArray
								?? new ArcGIS.Core.Internal.CIM.PropertySetProperty[0]);

						var uniquePropertyValue = new ArcGIS.Core.Internal.CIM.PropertySetProperty()
						{
							Key = propDef.KeyName,
							Value = propAssignment
						};
						propertyList.Add(uniquePropertyValue);

						psDirectionsGeneral.PropertyArray = propertyList.ToArray();
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Clears the two signpost names and removes only the road splits and abbreviations
		/// entries, keeping every other property set entry. With a null or empty property set, only
		/// the names are cleared.
		/// </summary>
		private static void ResetBuiltInAuxiliaryDataSourceMappings(
			ArcGIS.Core.Internal.CIM.NetworkDirections directionsGeneralModel,
			PropertySet psDirectionsGeneral)
		{
			if (directionsGeneralModel == null)
				return;

			directionsGeneralModel.SignpostFeatureClassName = string.Empty;
			directionsGeneralModel.SignpostStreetsTableName = string.Empty;

			var ppArray = psDirectionsGeneral?.PropertyArray;

			if (ppArray?.Any() ?? false)
			{
				psDirectionsGeneral.PropertyArray = ppArray
					.Where(p => (p.Key != DirectionsAuxiliaryDataSourcePropertyDefinition.KeyNameRoadSplitsTable)
						&& (p.Key != DirectionsAuxiliaryDataSourcePropertyDefinition.KeyNameAbbreviationsTable))
					.ToArray();
			}
		}

		#endregion
	}
}
