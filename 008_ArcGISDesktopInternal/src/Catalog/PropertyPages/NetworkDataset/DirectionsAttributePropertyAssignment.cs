/*
 * Builds the directions attribute assignments from a network directions model, checks them against
 * the dataset's network attributes, and writes them back. EnumerableFactory makes an assignment
 * for the first length, time and road class definitions, filled from the model's three names, and
 * one for every non-built-in definition, filled from the model's mappings by key. RenamedAttribute
 * and Validate then change assignment names in place. QueryBuiltInAttributeMappings clears and
 * refills the model's three built-in names, while QueryAuxiliaryAttributeMappings returns the
 * user-defined key and attribute pairs for the caller to store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed class DirectionsAttributePropertyAssignment
		: DirectionsPropertyAssignmentBase<DirectionsAttributePropertyDefinition>
	{
		#region Construtor(s)

		public DirectionsAttributePropertyAssignment(DirectionsAttributePropertyDefinition propertyDefinition, string assignmentName)
			: base(propertyDefinition, assignmentName)
		{
		}

		#endregion

		#region Factory Method

		/// <summary>
		/// The built-in assignments come first, in the fixed order length, time, road class, and
		/// each is added only when a definition with that flag exists. A null model still yields
		/// every entry, with empty names.
		/// </summary>
		public static IEnumerable<DirectionsAttributePropertyAssignment> EnumerableFactory(
			NetworkDirections directionsGeneralModel)
		{
			var dapDefinitionArray = DirectionsPropertyDefinitionsManager
				.DirectionsAttributePropertyDefinitionArray;

			var listOfAssignments = new List<DirectionsAttributePropertyAssignment>();

			var assignmentName = string.Empty;
			var dapDefinition = (DirectionsAttributePropertyDefinition)null;

			#region Built-In (Default)

			dapDefinition = dapDefinitionArray
				.FirstOrDefault(dapDefinition => dapDefinition.IsDefaultLength);

			if (dapDefinition != null)
			{
				assignmentName = directionsGeneralModel?.LengthAttributeName ?? string.Empty;
				listOfAssignments.Add(new DirectionsAttributePropertyAssignment(dapDefinition, assignmentName));
			}

			dapDefinition = dapDefinitionArray
				.FirstOrDefault(dapDefinition => dapDefinition.IsDefaultTime);

			if (dapDefinition != null)
			{
				assignmentName = directionsGeneralModel?.TimeAttributeName ?? string.Empty;
				listOfAssignments.Add(new DirectionsAttributePropertyAssignment(dapDefinition, assignmentName));
			}

			dapDefinition = dapDefinitionArray
				.FirstOrDefault(dapDefinition => dapDefinition.IsRoadClass);

			if (dapDefinition != null)
			{
				assignmentName = directionsGeneralModel?.RoadClassAttributeName ?? string.Empty;
				listOfAssignments.Add(new DirectionsAttributePropertyAssignment(dapDefinition, assignmentName));
			}

			#endregion

			#region Auxiliary (User-Defined)

			var directionsAttributeMappingArray = directionsGeneralModel?.AttributeMappings
				?? new DirectionsAttributeMapping[0];

			var dynapDefinitionArray = dapDefinitionArray
				.Where(dapDefinition => !dapDefinition.IsBuiltIn)
				.ToArray();

			for (int i = 0; i < dynapDefinitionArray.Length; i++)
			{
				var dynamicDapDefinition = dynapDefinitionArray[i];

				// Keys are matched with string.Equals, which is ordinal and case-sensitive, and
				// the first mapping wins when keys repeat. With no match the name is empty: a
				// definition keyed "X", given mappings only for "Y", gets "".
				assignmentName = directionsAttributeMappingArray
					.FirstOrDefault(dapAssignmentModel => string.Equals(
						dapAssignmentModel.KeyName, dynamicDapDefinition.KeyName))
					?.AttributeName ?? string.Empty;

				listOfAssignments.Add(new DirectionsAttributePropertyAssignment(dynamicDapDefinition, assignmentName));
			}

			#endregion

			return listOfAssignments.ToArray();
		}

		/// <summary>
		/// Keeps assignments in step when a network attribute is renamed. Names are compared
		/// ignoring case, so renaming "Minutes" to "TravelTime" also updates an assignment stored
		/// as "minutes". A blank fromName does nothing, and a null toName clears the matched names.
		/// </summary>
		internal static void RenamedAttribute(string fromName, string toName,
			DirectionsAttributePropertyAssignment[] assignments)
		{
			if (string.IsNullOrWhiteSpace(fromName))
				return;

			var pendingAssignments = assignments?
				.Where(a => a.HasAssignment
					&& string.Equals(a.AssignmentName, fromName, StringComparison.OrdinalIgnoreCase))
				.ToArray()
				?? new DirectionsAttributePropertyAssignment[0];

			foreach (var pendingAssignment in pendingAssignments)
				pendingAssignment.AssignmentName = toName ?? string.Empty;
		}

		/// <summary>
		/// Keeps the current name while the named attribute still has the definition's usage type,
		/// its units domain (when UseUnitsDomain is set) and one of its supported data types.
		/// Otherwise it tries to pick a replacement, and it clears the name when none fits.
		/// </summary>
		internal void Validate(NetworkAttribute[] networkAttributeModels,
			bool assignUniqueOptionalAssignments)
		{
			// Unassigned optional definitions are left as they are. The one exception is the
			// default time definition when assignUniqueOptionalAssignments is set, so that it can
			// be filled in automatically.
			if (!HasAssignment && !PropertyDefinition.IsRequired)
			{
				if (!assignUniqueOptionalAssignments || !PropertyDefinition.IsDefaultTime)
					return;
			}

			// This lookup is exact and case-sensitive, unlike the case-insensitive match in
			// RenamedAttribute.
			var assignedAttributeModel = HasAssignment
				? networkAttributeModels?.FirstOrDefault(a => a.Name == AssignmentName)
				: null;

			if (assignedAttributeModel != null)
			{
				if (assignedAttributeModel.UsageType != PropertyDefinition.SupportedUsageType)
				{
					assignedAttributeModel = null;
				}
				else
				if (PropertyDefinition.UseUnitsDomain && 
					(NetworkAttributeUnitsEnumManager.GetUnitsDomain(assignedAttributeModel.Units) !=
						PropertyDefinition.UnitsDomain))
				{
					assignedAttributeModel = null;
				}
				else
				if (PropertyDefinition.SupportedDataTypes.All(dt => dt != assignedAttributeModel.DataType))
				{
					assignedAttributeModel = null;
				}
			}

			if (assignedAttributeModel != null)
				return;

			// Only required, default length and default time definitions are filled in
			// automatically. Any other invalid assignment falls through and is cleared.
			if (((PropertyDefinition.IsRequired || PropertyDefinition.IsDefaultLength)
				|| PropertyDefinition.IsDefaultTime))
			{
				var filteredAttributeModelArray = networkAttributeModels?
					.Where(a => (a.UsageType == PropertyDefinition.SupportedUsageType)
						&& (!PropertyDefinition.UseUnitsDomain 
							|| (NetworkAttributeUnitsEnumManager.GetUnitsDomain(a.Units)
								== PropertyDefinition.UnitsDomain))
						&& (PropertyDefinition.SupportedDataTypes.Any(dt => dt == a.DataType)))
					?.ToArray();

				// A required definition takes the first matching candidate, even when there are
				// several. Default length or time is filled only when exactly one candidate
				// exists: with two time attributes in the right domain, the time assignment stays
				// empty.
				if ((filteredAttributeModelArray?.Any() ?? false)
					&& (PropertyDefinition.IsRequired || (filteredAttributeModelArray.Length == 1)))
				{
					assignedAttributeModel = filteredAttributeModelArray.FirstOrDefault();
				}
			}

			// Every path that does not end with a valid attribute sets the name to empty, so no
			// stale name is left behind.
			AssignmentName = assignedAttributeModel?.Name ?? string.Empty;
		}

		/// <summary>
		/// The model's three built-in names are cleared before anything else. Any built-in name
		/// without an assignment therefore ends up empty, even when the array is null or empty and
		/// the method returns false. The result is true only if at least one name was written.
		/// </summary>
		internal static bool QueryBuiltInAttributeMappings(NetworkDirections directionsGeneralModel,
			DirectionsAttributePropertyAssignment[] directionsAttributePropertyAssignments)
		{
			if (directionsGeneralModel == null)
				return false;

			ResetBuiltInAttributeMappings(directionsGeneralModel);

			if (directionsAttributePropertyAssignments == null
				|| !directionsAttributePropertyAssignments.Any())
			{
				return false;
			}

			var builtInDapArray = (from dap in directionsAttributePropertyAssignments
				where dap.HasAssignment && dap.PropertyDefinition.IsBuiltIn
				select dap)
				.ToArray();

			var result = false;

			// The else-if chain lets a definition with several flags fill only its first matching
			// name. A later assignment with the same flag overwrites an earlier one.
			foreach (var b in builtInDapArray)
			{
				// Length

				if (b.PropertyDefinition.IsDefaultLength)
				{
					result = true;
					directionsGeneralModel.LengthAttributeName = b.AssignmentName;
				}
				else

				// Time

				if (b.PropertyDefinition.IsDefaultTime)
				{
					result = true;
					directionsGeneralModel.TimeAttributeName = b.AssignmentName;
				}
				else

				// RoadClass

				if (b.PropertyDefinition.IsRoadClass)
				{
					result = true;
					directionsGeneralModel.RoadClassAttributeName = b.AssignmentName;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns null rather than an empty array when the input is null or empty or nothing is
		/// assigned, so callers must check for null.
		/// </summary>
		internal static DirectionsAttributeMapping[] QueryAuxiliaryAttributeMappings(
			DirectionsAttributePropertyAssignment[] directionsAttributePropertyAssignments)
		{
			if ((directionsAttributePropertyAssignments == null)
				|| !directionsAttributePropertyAssignments.Any())
			{
				return null;
			}

			var auxDapArray = (from dap in directionsAttributePropertyAssignments
				where dap.HasAssignment && !dap.PropertyDefinition.IsBuiltIn
				select dap)
				.ToArray();

			var auxAssignmentModelList = new List<DirectionsAttributeMapping>();

			foreach (var aux in auxDapArray)
			{
				var apd = aux.PropertyDefinition;

				var attributeMapping = new DirectionsAttributeMapping()
				{
					KeyName = apd.KeyName,
					AttributeName = aux.AssignmentName
				};
				auxAssignmentModelList.Add(attributeMapping);
			}

			if (auxAssignmentModelList.Any())
				return auxAssignmentModelList.ToArray();

			return null;
		}

		private static void ResetBuiltInAttributeMappings(
			ArcGIS.Core.Internal.CIM.NetworkDirections directionsGeneralModel)
		{
			if (directionsGeneralModel == null)
				return;

			directionsGeneralModel.LengthAttributeName = string.Empty;
			directionsGeneralModel.TimeAttributeName = string.Empty;
			directionsGeneralModel.RoadClassAttributeName = string.Empty;
		}

		#endregion
	}
}
