/*
 * Builds one view model for each schema attribute of a listed usage type and holds them in a
 * single collection that the costs, restrictions, descriptors and hierarchy tabs share, with the
 * travel modes tab beside them. PreInitializeSubPagesAsync fills that collection and the
 * travel-mode usage lists. The create, duplicate and delete methods change the schema properties
 * and the collection together, mark the tab modified and notify the directions page.
 * UpdateCommitDataPropSet later writes the schema's attributes and assignments as serialized
 * strings into the commit set, then the travel modes and hierarchy ranges when they changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// The travel attributes page of the network dataset: its costs, restrictions, descriptors and
	/// hierarchy tabs list the evaluated attributes of the schema, which the page holds in one
	/// collection, and edit them.
	/// </summary>
	internal sealed partial class TravelAttributesPropertyPage : NetworkDatasetTabbedProjectItemPropertyPageBase<TravelAttributeItemType>
	{
		public TravelAttributesPropertyPage()
		{
			// The tabs' item views are made over this collection in their constructors.
			EvaluatedAttributes = new ObservableCollection<EvaluatedNetworkAttributeViewModel>();
			CostsSubPage = new TravelAttributesCostsSubPage(this);
			RestrictionsSubPage = new TravelAttributesRestrictionsSubPage(this);
			DescriptorsSubPage = new TravelAttributesDescriptorsSubPage(this);
			HierarchySubPage = new TravelAttributesHierarchySubPage(this);
			TravelModesSubPage = new TravelAttributesTravelModesSubPage(this);
		}

		public ObservableCollection<EvaluatedNetworkAttributeViewModel> EvaluatedAttributes { get; }

		public TravelAttributesCostsSubPage CostsSubPage { get; }

		public TravelAttributesRestrictionsSubPage RestrictionsSubPage { get; }

		public TravelAttributesDescriptorsSubPage DescriptorsSubPage { get; }

		public TravelAttributesHierarchySubPage HierarchySubPage { get; }

		/// <summary>
		/// Lists the five tabs in a fixed order; GenericSubPages hands this same sequence to the
		/// base class.
		/// </summary>
		private IEnumerable<TravelAttributesSubPageBase> SubPages => [CostsSubPage, RestrictionsSubPage, DescriptorsSubPage, HierarchySubPage, TravelModesSubPage];

		protected override IEnumerable<GenericSubPageBase<TravelAttributeItemType>> GenericSubPages => SubPages;

		public TravelAttributesSubPageBase GetSubPage(TravelAttributeItemType itemType) => itemType switch
		{
			TravelAttributeItemType.Cost => CostsSubPage,
			TravelAttributeItemType.Restriction => RestrictionsSubPage,
			TravelAttributeItemType.Descriptor => DescriptorsSubPage,
			TravelAttributeItemType.Hierarchy => HierarchySubPage,
			TravelAttributeItemType.TravelMode => TravelModesSubPage,
			_ => null
		};

		public override GenericSubPageBase<TravelAttributeItemType> GetGenericSubPage(TravelAttributeItemType itemType) => GetSubPage(itemType);

		/// <summary>
		/// An item that is neither a tab nor an attribute falls back to Cost rather than failing.
		/// </summary>
		public override TravelAttributeItemType FindItemType(ViewModelBase item) => item switch
		{
			TravelAttributesSubPageBase subPage => subPage.ItemType,
			EvaluatedNetworkAttributeViewModel attribute => attribute.ItemType,
			_ => TravelAttributeItemType.Cost
		};

		/// <summary>
		/// The usage types that the page lists; the attributes of other usages stay in the schema
		/// untouched.
		/// </summary>
		internal static bool IsListedUsageType(esriNetworkAttributeUsageType usageType) =>
			usageType is esriNetworkAttributeUsageType.esriNAUTCost or esriNetworkAttributeUsageType.esriNAUTRestriction
				or esriNetworkAttributeUsageType.esriNAUTDescriptor or esriNetworkAttributeUsageType.esriNAUTHierarchy;

		protected override Task PreInitializeSubPagesAsync()
		{
			// Clearing first keeps a second initialization from listing attributes twice; when the
			// schema or its attribute list is null, the page stays empty.
			EvaluatedAttributes.Clear();
			var schemaProps = NetworkDatasetSchemaProps;
			if (schemaProps?.NetworkAttributeModels == null)
				return Task.CompletedTask;

			// Attributes of other usage types get no view model, so no tab shows them, yet they
			// stay in NetworkAttributeModels and are still written at commit.
			foreach (var attributeModel in schemaProps.NetworkAttributeModels.Where(a => IsListedUsageType(a.UsageType)))
				EvaluatedAttributes.Add(new EvaluatedNetworkAttributeViewModel(attributeModel, schemaProps));
			// Runs only after the collection is filled, because it walks EvaluatedAttributes.
			UpdateTravelModeAttributeAssignments();
			return Task.CompletedTask;
		}

		protected override void PostInitializeSubPages()
		{
			UpdateStatus();
		}

		internal override void HookEvents()
		{
		}

		internal override void UnhookEvents()
		{
		}

		/// <summary>
		/// Fills each attribute's list of the travel modes that use it (as impedance, time,
		/// distance, restriction or hierarchy).
		/// </summary>
		internal void UpdateTravelModeAttributeAssignments()
		{
			// With no travel modes, every attribute's list is cleared and left empty.
			var travelModes = NetworkDatasetSchemaProps?.TravelModeModels ?? [];
			foreach (var attribute in EvaluatedAttributes)
			{
				attribute.TravelModeAttributeAssignments.Clear();
				foreach (var travelMode in travelModes)
				{
					// Names are compared ignoring case, so a travel mode whose impedance is
					// "minutes" lists an attribute named "Minutes".
					var usedNames = new[] { travelMode.ImpedanceAttributeName, travelMode.TimeAttributeName, travelMode.DistanceAttributeName }
						.Concat(travelMode.RestrictionAttributeNames ?? []);
					// A hierarchy attribute is listed for every travel mode with UseHierarchy set,
					// whatever names that travel mode refers to.
					if (usedNames.Any(n => string.Equals(n, attribute.Name, StringComparison.OrdinalIgnoreCase))
						|| (attribute.UsageType == esriNetworkAttributeUsageType.esriNAUTHierarchy && travelMode.UseHierarchy))
						attribute.TravelModeAttributeAssignments.Add(travelMode.Name);
				}
				// Raised for each attribute, changed or not, so the tabs' usage descriptions are
				// refreshed.
				attribute.NotifyPropertyChangedUsageDescriptions();
			}
		}

		/// <summary>
		/// A new attribute of the tab's usage type, with a name that no attribute has, and no
		/// evaluators yet.
		/// </summary>
		internal EvaluatedNetworkAttributeViewModel CreateNewNetworkAttribute(TravelAttributeItemType itemType)
		{
			var schemaProps = NetworkDatasetSchemaProps;
			if (schemaProps == null)
				return null;

			// Any item type other than Cost, Restriction or Hierarchy yields a descriptor; for
			// example, Cost gives a double attribute in minutes, and Restriction gives a boolean
			// one with unknown units.
			var (usageType, dataType, units) = itemType switch
			{
				TravelAttributeItemType.Cost => (esriNetworkAttributeUsageType.esriNAUTCost, esriNetworkAttributeDataType.esriNADTDouble, esriNetworkAttributeUnits2.esriNAUMinutes),
				TravelAttributeItemType.Restriction => (esriNetworkAttributeUsageType.esriNAUTRestriction, esriNetworkAttributeDataType.esriNADTBoolean, esriNetworkAttributeUnits2.esriNAUUnknown),
				TravelAttributeItemType.Hierarchy => (esriNetworkAttributeUsageType.esriNAUTHierarchy, esriNetworkAttributeDataType.esriNADTInteger, esriNetworkAttributeUnits2.esriNAUUnknown),
				_ => (esriNetworkAttributeUsageType.esriNAUTDescriptor, esriNetworkAttributeDataType.esriNADTDouble, esriNetworkAttributeUnits2.esriNAUUnknown)
			};
			// The uniquifier gets no base name here, while DuplicateNetworkAttribute passes the
			// source's name; both check against every attribute name in the schema, unlisted
			// usages included.
			var attributeModel = new EvaluatedNetworkAttribute
			{
				ID = -1,
				Name = new AttributeNameUniquifier(itemType).GenerateUniqueName(null, QueryAttributeNames()),
				UsageType = usageType,
				DataType = dataType,
				Units = units,
				AttributeParameters = []
			};
			// A new attribute starts with no evaluator assignments, so the empty array also yields
			// an empty package array in AddAttribute.
			return AddAttribute(attributeModel, [], itemType);
		}

		/// <summary>
		/// A copy of the attribute, and of its evaluator assignments, under a new name.
		/// </summary>
		internal EvaluatedNetworkAttributeViewModel DuplicateNetworkAttribute(EvaluatedNetworkAttributeViewModel sourceAttribute)
		{
			if (sourceAttribute == null || NetworkDatasetSchemaProps == null)
				return null;

			var source = sourceAttribute.AttributeModel;
			var itemType = sourceAttribute.ItemType;
			var attributeModel = new EvaluatedNetworkAttribute
			{
				ID = -1,
				Name = new AttributeNameUniquifier(itemType).GenerateUniqueName(source.Name, QueryAttributeNames()),
				UsageType = source.UsageType,
				DataType = source.DataType,
				Units = source.Units,
				UseByDefault = source.UseByDefault,
				TimeAware = source.TimeAware,
				UserData = source.UserData,
				AttributeParameters = source.AttributeParameters?.ToArray() ?? []
			};
			// Each assignment is rebuilt with the copy's name so that it belongs to the new
			// attribute, not the source; its source, element type, edge direction and evaluator
			// are carried over.
			var assignmentModels = sourceAttribute.QueryAssignmentModels().Select(a => new NetworkAssignment
			{
				ID = -1,
				IsDefault = a.IsDefault,
				NetworkAttributeName = attributeModel.Name,
				NetworkElementType = a.NetworkElementType,
				NetworkElementTypeSpecified = a.NetworkElementTypeSpecified,
				NetworkSourceName = a.NetworkSourceName,
				NetworkEdgeDirection = a.NetworkEdgeDirection,
				NetworkEvaluatorCLSID = a.NetworkEvaluatorCLSID,
				NetworkEvaluatorData = a.NetworkEvaluatorData
			}).ToArray();
			return AddAttribute(attributeModel, assignmentModels, itemType);
		}

		private EvaluatedNetworkAttributeViewModel AddAttribute(NetworkAttribute attributeModel, NetworkAssignment[] assignmentModels, TravelAttributeItemType itemType)
		{
			var schemaProps = NetworkDatasetSchemaProps;
			// The dictionary is created on first use, before AddEvaluatedNetworkAttribute is
			// called.
			schemaProps.NetworkAttributeToEvaluatorAssignmentSchemaPackages ??= new Dictionary<NetworkAttribute, List<EvaluatorAssignmentSchemaPackage>>();
			// The packages array matches the assignments in length, but all its entries are null.
			schemaProps.AddEvaluatedNetworkAttribute(attributeModel, assignmentModels, new EvaluatorAssignmentSchemaPackage[assignmentModels.Length]);

			var attribute = new EvaluatedNetworkAttributeViewModel(attributeModel, schemaProps);
			EvaluatedAttributes.Add(attribute);
			// Marking the item type modified makes the travel attributes be written at commit; the
			// tab's HasAnyItems is then recomputed.
			SetModified(itemType);
			UpdateSubPageOfItemType(itemType);
			// The directions page lists the attributes for its assignments.
			NetworkDatasetSchemaPropertiesUpdateManager.ChangedActiveNetworkAttributesEventPublisher.Notify(CollectionChangeEnum.Add, [attributeModel]);
			return attribute;
		}

		/// <summary>
		/// Takes the attribute and its evaluator assignments out of the schema and the list.
		/// </summary>
		internal void DeleteAttribute(EvaluatedNetworkAttributeViewModel attribute)
		{
			if (attribute == null || !EvaluatedAttributes.Contains(attribute))
				return;

			// The schema removal is skipped when the schema properties are null, but the attribute
			// still leaves the list and the notification is still sent.
			NetworkDatasetSchemaProps?.RemoveEvaluatedNetworkAttribute(attribute.AttributeModel, attribute.QueryAssignmentModels());
			EvaluatedAttributes.Remove(attribute);
			// Refreshes HasAnyItems, which may now turn false when the last attribute of that type
			// is deleted.
			UpdateSubPageOfItemType(attribute.ItemType);
			NetworkDatasetSchemaPropertiesUpdateManager.ChangedActiveNetworkAttributesEventPublisher.Notify(CollectionChangeEnum.Remove, [attribute.AttributeModel]);
		}

		/// <summary>
		/// Sets the attribute's units (on its model too) and marks its tab modified.
		/// </summary>
		internal void DeepAssignAttributeUnits(EvaluatedNetworkAttributeViewModel attribute, NetworkAttributeUnitsDescriptor units)
		{
			if (attribute == null || units == null)
				return;
			// Setting the descriptor changes the attribute's model units too; the event tells
			// other pages that a property of this attribute changed.
			attribute.NetworkAttributeUnitsDescriptor = units;
			SetModified(attribute.ItemType);
			NetworkDatasetSchemaPropertiesUpdateManager.ChangedNetworkAttributePropertyTypesFlagEventPublisher.Notify(attribute.AttributeModel);
		}

		private string[] QueryAttributeNames() =>
			NetworkDatasetSchemaProps?.NetworkAttributeModels?.Select(a => a.Name).ToArray() ?? [];

		private void UpdateSubPageOfItemType(TravelAttributeItemType itemType)
		{
			// HasAnyItems follows the tab's view when there is one; with no view it scans the
			// collection. For example, with no view and no hierarchy attributes, Any is false, the
			// fallback is true, and HasAnyItems becomes false.
			if (GetSubPage(itemType) is TravelAttributesSubPageOfItemCollectionOfAttributesBase subPage)
				subPage.HasAnyItems = !(subPage.ItemsView?.IsEmpty ?? !EvaluatedAttributes.Any(a => a.ItemType == itemType));
		}

		/// <summary>
		/// Writes the attributes and their evaluator assignments, and the hierarchy ranges when they
		/// changed.
		/// </summary>
		internal override bool UpdateCommitDataPropSet(INativePropertySet commitDataPropSet)
		{
			// Nothing is written, and false is returned, unless an update is running, the schema
			// allows unrestricted updates and a commit set is given.
			if (!IsUpdating || !(NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false) || commitDataPropSet is null)
				return false;

			var schemaProps = NetworkDatasetSchemaProps;
			var attributesKey = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.NetworkAttributes);
			// Every attribute model in the schema is serialized, not only the listed ones, and a
			// null list writes an empty array.
			commitDataPropSet.SetValueEx(attributesKey, (schemaProps.NetworkAttributeModels ?? []).Select(a => XmlUtil.SerializeCartoXObject(a)).ToArray());

			var assignmentsKey = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.NetworkAssignments);
			commitDataPropSet.SetValueEx(assignmentsKey, (schemaProps.NetworkAssignmentModels ?? []).Select(a => XmlUtil.SerializeCartoXObject(a)).ToArray());

			// The travel modes and the default travel mode's name are written only when the travel
			// modes tab is marked modified.
			UpdateCommitTravelModes(commitDataPropSet);

			var auxiliarySchemaProps = schemaProps.AuxiliaryNetworkAttributesSchemaProps;
			// The hierarchy ranges are written only when they changed, so an unchanged value keeps
			// its stored form.
			if (auxiliarySchemaProps != null && auxiliarySchemaProps.AreHierarchyMaxValuesModified())
			{
				var hierarchyKey = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.HierarchyMaxValues);
				commitDataPropSet.SetValueEx(hierarchyKey, auxiliarySchemaProps.HierarchyMaxValues);
			}
			// True tells the caller that this page wrote its entries into the commit set.
			return true;
		}
	}
}
