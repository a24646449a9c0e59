/*
 * Fills a ribbon drop-down with one toggle item per cost attribute of the active network dataset
 * schema, and reports the analysis's current accumulate-attribute names to the base class.
 * RefillItems reads the cost attributes from the schema and turns each one into an item through
 * the item factory. It drops null results and sorts the rest by units domain order and then by
 * name. CanShowItems requires the solver to support accumulation and the schema to hold at least
 * one cost attribute, and OnUpdate uses it to set Enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;

public sealed class DropDownOfAccumulateAttributesViewModel : DropDownOfNamedToggleItemViewModelBase<AccumulateAttributeItemViewModel>
{
	public DropDownOfAccumulateAttributesViewModel()
		: base(NAPropertyType.AccumulateCostAttributeEncodedNames)
	{
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		// Enabled is left untouched while the analysis context reports that solver properties are
		// refreshing.
		if (!NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
		{
			base.Enabled = CanShowItems;
		}
	}

	protected override internal void RefillItems()
	{
		Items.Clear();
		NDXAttribute[] candidates = QueryCandidateAttributes();
		List<AccumulateAttributeItemViewModel> costItems = new List<AccumulateAttributeItemViewModel>();
		foreach (NDXAttribute cost in candidates)
		{
			// Each item starts with a null active state and is not read-only; attributes the
			// factory rejects come back as null and are left out.
			AccumulateAttributeItemViewModel item = AccumulateAttributeItemViewModel.AccumulateAttributeItemViewModelFactory(cost, null, isReadOnly: false);
			if (item != null)
			{
				costItems.Add(item);
			}
		}
		costItems.Sort(delegate(AccumulateAttributeItemViewModel a, AccumulateAttributeItemViewModel b)
		{
			// Items with equal domain order fall back to an invariant, case-insensitive name
			// comparison, so "distance" sorts before "Time".
			int domainOrder = a.NetworkAttributeUnitsDescriptor.DomainSortOrder.CompareTo(b.NetworkAttributeUnitsDescriptor.DomainSortOrder);
			return (domainOrder != 0) ? domainOrder : string.Compare(a.Name, b.Name, StringComparison.InvariantCultureIgnoreCase);
		});
		Items.AddRange(costItems);
	}

	protected override internal string[] QueryAnalysisEncodedNames()
	{
		// A null list of names becomes an empty array, so this never returns null.
		return NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties.AccumulateCostAttributeEncodedNames ?? Array.Empty<string>();
	}

	public override bool CanShowItems
	{
		get
		{
			NDXSchemaProperties activeNDXSchemaProperties = NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties;
			if (NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties.SupportsAccumulateCostAttributes)
			{
				// A schema with no attribute list counts as having no cost attributes.
				return activeNDXSchemaProperties.Attributes?.Any((NDXAttribute a) => a.ItemType == NDAttributeItemType.Cost) ?? false;
			}
			return false;
		}
	}

	private static NDXAttribute[] QueryCandidateAttributes()
	{
		NDXAttribute[] attributes = NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties.Attributes;
		// A null attribute list gives an empty array, so RefillItems always has an array to
		// iterate.
		NDXAttribute[] costAttributes = ((attributes != null) ? (from a in attributes
			where a.ItemType == NDAttributeItemType.Cost
			select a).ToArray() : null);
		if (costAttributes == null)
		{
			costAttributes = Array.Empty<NDXAttribute>();
		}
		return costAttributes;
	}
}
