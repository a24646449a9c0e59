using System;
using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// The travel modes tab of the travel attributes page: the travel modes that it adds, removes,
	/// renames or changes go into the schema, and the attributes' lists of the travel modes that use
	/// them follow.
	/// </summary>
	internal sealed partial class TravelAttributesPropertyPage
	{
		public TravelAttributesTravelModesSubPage TravelModesSubPage { get; }

		internal void AddedTravelMode(TravelModeViewModel travelMode)
		{
			travelMode.SynchronizeModel();
			NetworkDatasetSchemaProps?.AddTravelMode(travelMode.ModelTravelMode);
			UpdateTravelModeAttributeAssignments();
		}

		internal void RemovedTravelMode(TravelModeViewModel travelMode)
		{
			NetworkDatasetSchemaProps?.RemoveTravelMode(travelMode.ModelTravelMode);
			UpdateTravelModeAttributeAssignments();
		}

		/// <summary>The attributes that a travel mode uses list it under its new name.</summary>
		internal void PropagateTravelModeNameChangeToAttributes(string oldName, string newName)
		{
			foreach (var attribute in EvaluatedAttributes)
			{
				var assignments = attribute.TravelModeAttributeAssignments;
				var renamed = false;
				for (int i = 0; i < assignments.Count; i++)
				{
					if (string.Equals(assignments[i], oldName, StringComparison.Ordinal))
					{
						assignments[i] = newName;
						renamed = true;
					}
				}
				if (renamed)
					attribute.NotifyPropertyChangedUsageDescriptions();
			}
		}

		/// <summary>
		/// A travel mode took up or dropped an attribute (its model already says so): the attributes'
		/// lists of the travel modes that use them are made again.
		/// </summary>
		internal void PropagateTravelModeActiveAttributeSetChangeToAttribute(TravelModeViewModel travelMode, string attributeName, bool isActive)
		{
			if (travelMode == null || string.IsNullOrEmpty(attributeName))
				return;
			UpdateTravelModeAttributeAssignments();
		}

		/// <summary>Writes the travel modes (as JSON) and the default travel mode's name when the travel modes tab changed them.</summary>
		private void UpdateCommitTravelModes(INativePropertySet commitDataPropSet)
		{
			if (!ModifiedItemTypes.Contains(TravelAttributeItemType.TravelMode) || NetworkDatasetSchemaProps == null)
				return;

			if (TravelModesSubPage.QueryTravelModesProps(out var templateDefaultItem, out var travelModes, out var defaultName))
			{
				foreach (var travelMode in travelModes.Append(templateDefaultItem).Where(tm => tm != null))
					travelMode.SynchronizeModel();
				NetworkDatasetSchemaProps.NameOfDefaultTravelMode = defaultName;
			}

			var travelModesKey = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.TravelModes);
			commitDataPropSet.SetValueEx(travelModesKey, (NetworkDatasetSchemaProps.TravelModeModels ?? []).Select(tm => tm.ToJson()).ToArray());
			var defaultKey = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.DefaultTravelModeName);
			commitDataPropSet.SetValueEx(defaultKey, NetworkDatasetSchemaProps.NameOfDefaultTravelMode ?? string.Empty);
		}
	}
}
