/*
 * Builds a ribbon toggle item for one network cost attribute and gives it a tooltip naming the
 * attribute, its localized units domain and its localized units. The static factory filters the
 * schema attribute, turns its stored units value into a descriptor lookup key and then calls the
 * constructor. The constructor keeps the descriptor for later sorting and formats the tooltip
 * once.
 */
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;

public sealed class AccumulateAttributeItemViewModel : NamedToggleItemViewModelBase
{
	private string _tooltip;

	public NetworkAttributeUnitsDescriptor NetworkAttributeUnitsDescriptor { get; set; }

	public string Tooltip
	{
		get
		{
			return _tooltip;
		}
		set
		{
			SetProperty(ref _tooltip, value, "Tooltip");
		}
	}

	/// <summary>
	/// unitsDescriptor must not be null, since its members are read directly; the tooltip is built
	/// only here and is not rebuilt if the descriptor property is replaced later.
	/// </summary>
	public AccumulateAttributeItemViewModel(string costAttributeName, NetworkAttributeUnitsDescriptor unitsDescriptor, bool? isActive, bool isReadOnly)
		: base(costAttributeName, isActive, isReadOnly)
	{
		NetworkAttributeUnitsDescriptor = unitsDescriptor;
		string localizedName = unitsDescriptor.LocalizedName;
		string arg = ConverterHelper.ConvertUnitsDomainEnumValueToLocalizedString(unitsDescriptor.DomainEnumValue);
		Tooltip = StringUtility.AdornBidirectionalPunctuation(string.Format(CommandsRes.TipText_CostAttributeFormat3ArgNameAndDomainAndUnits, costAttributeName, arg, localizedName));
	}

	internal static AccumulateAttributeItemViewModel AccumulateAttributeItemViewModelFactory(NDXAttribute cost, bool? isActive, bool isReadOnly)
	{
		// Attributes with no name, or that are not cost attributes, yield null, so callers have to
		// skip null results.
		if (string.IsNullOrEmpty(cost.Name) || cost.ItemType != NDAttributeItemType.Cost)
		{
			return null;
		}
		string name = cost.Name;
		// The stored units value is shifted down by one before the lookup and clamped at zero: a
		// value of 3 gives key 2, while 0 gives -1 and then 0.
		int unitsIndex = (int)(cost.Units - 1);
		if (unitsIndex < 0)
		{
			unitsIndex = 0;
		}
		NetworkAttributeUnitsDescriptor unitsDescriptor = NetworkAttributeUnitsEnumManager.Find((ArcGIS.Core.CIM.esriNetworkAttributeUnits)unitsIndex);
		return new AccumulateAttributeItemViewModel(name, unitsDescriptor, isActive, isReadOnly);
	}
}
