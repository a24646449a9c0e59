using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Carries the old and new value of the schema's unsupported scripting language query value
	/// usages flag.
	/// </summary>
	public sealed class ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventArgs : EventArgs
	{
		public ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventArgs(QueryValueUsagesEnumFlag oldValue, QueryValueUsagesEnumFlag newValue)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}

		public QueryValueUsagesEnumFlag OldValue { get; }

		public QueryValueUsagesEnumFlag NewValue { get; }
	}

	public sealed class ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventPublisher
	{
		public event EventHandler<ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventArgs> EventHandler;

		public void Notify(QueryValueUsagesEnumFlag oldValue, QueryValueUsagesEnumFlag newValue)
		{
			this.EventHandler?.Invoke(this, new ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventArgs(oldValue, newValue));
		}
	}

	/// <summary>
	/// Tells that the auxiliary usages of the network dataset (directions, traffic...) changed.
	/// </summary>
	public sealed class ChangedAuxiliaryUsageTypesFlagEventArgs : EventArgs
	{
		public ChangedAuxiliaryUsageTypesFlagEventArgs(AuxiliaryUsageTypesFlag oldValue, AuxiliaryUsageTypesFlag newValue)
		{
			FromAuxiliaryUsageTypesFlag = oldValue;
			ToAuxiliaryUsageTypesFlag = newValue;
		}

		public AuxiliaryUsageTypesFlag FromAuxiliaryUsageTypesFlag { get; }

		public AuxiliaryUsageTypesFlag ToAuxiliaryUsageTypesFlag { get; }
	}

	public sealed class ChangedAuxiliaryUsageTypesFlagEventPublisher
	{
		public event EventHandler<ChangedAuxiliaryUsageTypesFlagEventArgs> EventHandler;

		/// <summary>
		/// Stores the new flag in the shared schema properties and raises the event; nothing
		/// happens when the flag is unchanged.
		/// </summary>
		public void Notify(AuxiliaryUsageTypesFlag oldValue, AuxiliaryUsageTypesFlag newValue)
		{
			if (oldValue == newValue)
				return;
			var props = NetworkDatasetSchemaPropertiesUpdateManager.NetworkDatasetSchemaProps;
			if (props != null)
				props.AuxiliaryUsageTypesFlag = newValue;
			this.EventHandler?.Invoke(this, new ChangedAuxiliaryUsageTypesFlagEventArgs(oldValue, newValue));
		}
	}

	/// <summary>
	/// Tells that the field mappings of the network sources (directions, elevation fields) changed.
	/// </summary>
	public sealed class ChangedMappingsPropertiesEventArgs : EventArgs
	{
	}

	public sealed class ChangedMappingsPropertiesEventPublisher
	{
		public event EventHandler<ChangedMappingsPropertiesEventArgs> EventHandler;

		public void Notify()
		{
			this.EventHandler?.Invoke(this, new ChangedMappingsPropertiesEventArgs());
		}
	}

	/// <summary>
	/// Holds the schema properties of the network dataset whose property sheet is open, shared by
	/// its pages, and tells the pages of the changes that concern more than one of them.
	/// </summary>
	internal static class NetworkDatasetSchemaPropertiesUpdateManager
	{
		/// <summary>
		/// The schema properties of the network dataset being edited; null while no sheet is open.
		/// </summary>
		public static NetworkDatasetSchemaProps NetworkDatasetSchemaProps { get; set; }

		/// <summary>
		/// The network sources added since the schema was read (and not removed again).
		/// </summary>
		internal static HashSet<NetworkSource> AddedSourceSet { get; } = new HashSet<NetworkSource>();

		/// <summary>
		/// The network sources removed since the schema was read (and not added again).
		/// </summary>
		internal static HashSet<NetworkSource> RemovedSourceSet { get; } = new HashSet<NetworkSource>();

		public static ChangedActiveNetworkSourcesEventPublisher ChangedActiveNetworkSourcesEventPublisher { get; } = new ChangedActiveNetworkSourcesEventPublisher();

		public static ChangedAuxiliaryUsageTypesFlagEventPublisher ChangedAuxiliaryUsageTypesFlagEventPublisher { get; } = new ChangedAuxiliaryUsageTypesFlagEventPublisher();

		public static ChangedMappingsPropertiesEventPublisher ChangedMappingsPropertiesEventPublisher { get; } = new ChangedMappingsPropertiesEventPublisher();

		public static ChangedActiveNetworkAttributesEventPublisher ChangedActiveNetworkAttributesEventPublisher { get; } = new ChangedActiveNetworkAttributesEventPublisher();

		public static ChangedNetworkAttributePropertyTypesFlagEventPublisher ChangedNetworkAttributePropertyTypesFlagEventPublisher { get; } = new ChangedNetworkAttributePropertyTypesFlagEventPublisher();

		public static ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventPublisher ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventPublisher { get; } = new ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventPublisher();

		/// <summary>
		/// Raised when the loaded pages are to recompute their schema edit status (their
		/// sub pages' ResetSubPageSchemaEditStatus).
		/// </summary>
		public static event EventHandler ResetSchemaEditStatusOfLoadedPagesRequested;

		internal static void ResetSchemaEditStatusOfLoadedPages()
		{
			ResetSchemaEditStatusOfLoadedPagesRequested?.Invoke(NetworkDatasetSchemaProps, EventArgs.Empty);
		}

		/// <summary>
		/// Recomputes the flag from the schema's assignments; a change is stored and published.
		/// </summary>
		internal static void UpdateUnsupportedScriptingLanguageQueryValueUsagesEnumFlag()
		{
			var props = NetworkDatasetSchemaProps;
			if (props == null)
				return;

			var oldValue = props.UnsupportedScriptingLanguageQueryValueUsagesEnumFlag;
			var newValue = props.QueryUnsupportedScriptingLanguageQueryValueUsagesEnumFlag();
			if (oldValue == newValue)
				return;

			props.UnsupportedScriptingLanguageQueryValueUsagesEnumFlag = newValue;
			ChangedUnsupportedScriptingLanguageQueryValueUsagesEnumFlagEventPublisher.Notify(oldValue, newValue);
		}

		/// <summary>
		/// Sets or clears the usage flag in the shared schema properties; a change is published
		/// (the publisher stores it).
		/// </summary>
		internal static void UpdateAuxiliaryUsageTypesFlag(AuxiliaryUsageTypesFlag usageTypesFlag, bool isUsed)
		{
			var props = NetworkDatasetSchemaProps;
			if (props == null)
				return;

			var oldValue = props.AuxiliaryUsageTypesFlag;
			var newValue = isUsed ? (oldValue | usageTypesFlag) : (oldValue & ~usageTypesFlag);
			ChangedAuxiliaryUsageTypesFlagEventPublisher.Notify(oldValue, newValue);
		}

		/// <summary>
		/// The directions settings changed: their validation is done again on the shared schema
		/// properties.
		/// </summary>
		internal static void NotifyChangedDirectionsProperties()
		{
			var props = NetworkDatasetSchemaProps;
			if (props?.DirectionsValidationData == null)
				return;

			DirectionsValidationData.UpdateValidationData(props);
		}

		/// <summary>
		/// Adds and removes spatial landmarks assignment sets in the shared schema properties; the
		/// merged assignments and the landmarks validation follow.
		/// </summary>
		internal static void AddRemoveSpatialLandmarksPropertyAssignmentSets(SpatialLandmarksPropertyAssignmentSet[] addedAssignmentSets, SpatialLandmarksPropertyAssignmentSet[] removedAssignmentSets)
		{
			var props = NetworkDatasetSchemaProps;
			if (props == null)
				return;

			var assignmentSets = (props.SpatialLandmarksPropertyAssignmentSetArray ?? []).ToList();
			foreach (var removed in removedAssignmentSets ?? [])
				assignmentSets.Remove(removed);
			assignmentSets.AddRange((addedAssignmentSets ?? []).Where(a => a != null && !assignmentSets.Contains(a)));
			props.SpatialLandmarksPropertyAssignmentSetArray = assignmentSets.ToArray();

			props.RefreshMergedSpatialLandmarksAssignments();
			DirectionsValidationData.UpdateSpatialLandmarksValidationData(props);
		}

		/// <summary>Sets the names of the reference landmarks tables that the directions use.</summary>
		internal static void UpdateActiveReferenceLandmarksTableNameSet(HashSet<string> tableNameSet)
		{
			var props = NetworkDatasetSchemaProps;
			if (props == null)
				return;

			props.ReferenceLandmarksTableNameArray = tableNameSet?.ToArray() ?? [];
		}

		/// <summary>
		/// Recomputes the names of the attributes with traffic evaluator assignments.
		/// </summary>
		internal static void UpdateTrafficEvaluatorAssignmentUsages()
		{
			var props = NetworkDatasetSchemaProps;
			if (props == null)
				return;

			props.TrafficEvaluatorAssignmentUsages = props.QueryTrafficEvaluatorAssignmentUsages();
		}
	}
}
