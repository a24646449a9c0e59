using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

/// <summary>
/// The traffic settings page of the network dataset: its general, historical and live tabs edit the
/// schema's traffic data model and its OpenLR settings.
/// </summary>
internal sealed class TrafficSettingsPropertyPage : NetworkDatasetTabbedProjectItemPropertyPageBase<TrafficSettingsItemType>
{
	public TrafficSettingsPropertyPage()
	{
		GeneralSubPage = new TrafficSettingsGeneralSubPage(this);
		HistoricalSubPage = new TrafficSettingsHistoricalSubPage(this);
		LiveSubPage = new TrafficSettingsLiveSubPage(this);
	}

	public TrafficSettingsGeneralSubPage GeneralSubPage { get; }

	public TrafficSettingsHistoricalSubPage HistoricalSubPage { get; }

	public TrafficSettingsLiveSubPage LiveSubPage { get; }

	private IEnumerable<TrafficSettingsSubPageBase> SubPages => [GeneralSubPage, HistoricalSubPage, LiveSubPage];

	protected override IEnumerable<GenericSubPageBase<TrafficSettingsItemType>> GenericSubPages => SubPages;

	/// <summary>
	/// Traffic is active while the dataset uses traffic.
	/// </summary>
	internal bool IsTrafficActive => NetworkDatasetSchemaProps?.UsesTraffic ?? false;

	/// <summary>
	/// The units domain (speed or time) of the historical traffic profile data.
	/// </summary>
	internal UnitsDomain HistoricalUnitsDomain { get; set; } = UnitsDomain.Speed;

	/// <summary>
	/// The live traffic standards that the live tab is asked to use.
	/// </summary>
	internal HashSet<LiveTrafficStandard> UsedLiveTrafficStandards { get; private set; } = [];

	/// <summary>
	/// The traffic schema components that are still missing.
	/// </summary>
	internal TrafficSchemaTypeEnumFlag MissingFlags { get; set; } = TrafficSchemaTypeEnumFlag.AllCategory;

	public TrafficSettingsSubPageBase GetSubPage(TrafficSettingsItemType itemType) => itemType switch
	{
		TrafficSettingsItemType.General => GeneralSubPage,
		TrafficSettingsItemType.Historical => HistoricalSubPage,
		TrafficSettingsItemType.Live => LiveSubPage,
		_ => null
	};

	public override GenericSubPageBase<TrafficSettingsItemType> GetGenericSubPage(TrafficSettingsItemType itemType) => GetSubPage(itemType);

	public override TrafficSettingsItemType FindItemType(ViewModelBase item) => item switch
	{
		TrafficSettingsSubPageBase subPage => subPage.ItemType,
		TrafficSettingsLiveViewModelBase => TrafficSettingsItemType.Live,
		TrafficStreetsProfileIDFieldAssignmentViewModel => TrafficSettingsItemType.Historical,
		_ => TrafficSettingsItemType.General
	};

	/// <summary>
	/// Recomputes the missing traffic components from the models, and keeps the schema's flags
	/// context (which the used standards are derived from) in step.
	/// </summary>
	internal void UpdateMissingFlags()
	{
		MissingFlags = TrafficFlagsContext.QueryUpdatedMissingFlags(UsedLiveTrafficStandards,
		                                                             NetworkDatasetSchemaProps?.TrafficDataModel,
		                                                             HistoricalUnitsDomain,
		                                                             NetworkDatasetSchemaProps?.OpenLRTraffic);
		if (NetworkDatasetSchemaProps != null)
			NetworkDatasetSchemaProps.TrafficFlagsContext = new TrafficFlagsContext(HistoricalUnitsDomain, MissingFlags);
	}

	protected override Task PreInitializeSubPagesAsync()
	{
		var schemaProps = NetworkDatasetSchemaProps;
		if (schemaProps != null)
		{
			HistoricalUnitsDomain = TrafficFlagsContext.QueryTrafficProfileDataUnitsDomain(schemaProps.TrafficDataModel, schemaProps.SupportsSpeedUnitsDomain);
			UsedLiveTrafficStandards = TrafficFlagsContext.DeriveUsedLiveTrafficStandards();
			UpdateMissingFlags();
		}
		return Task.CompletedTask;
	}

	protected override void PostInitializeSubPages()
	{
		UpdateMissingFlags();
	}

	internal override void HookEvents()
	{
		NetworkDatasetSchemaPropertiesUpdateManager.ChangedAuxiliaryUsageTypesFlagEventPublisher.EventHandler += HandleChangedAuxiliaryUsageTypesFlagEvent;
	}

	internal override void UnhookEvents()
	{
		NetworkDatasetSchemaPropertiesUpdateManager.ChangedAuxiliaryUsageTypesFlagEventPublisher.EventHandler -= HandleChangedAuxiliaryUsageTypesFlagEvent;
	}

	/// <summary>
	/// The live tab depends on the time zone usage and every tab on the traffic usage, which other
	/// pages change.
	/// </summary>
	private void HandleChangedAuxiliaryUsageTypesFlagEvent(object sender, ChangedAuxiliaryUsageTypesFlagEventArgs eargs)
	{
		if (!IsInitialized)
			return;
		UpdateMissingFlags();
		UpdateStatus();
	}

	/// <summary>
	/// Writes the traffic data model and the OpenLR settings (empty when OpenLR is not used).
	/// </summary>
	internal override bool UpdateCommitDataPropSet(INativePropertySet commitDataPropSet)
	{
		if (!IsUpdating || !(NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false) || commitDataPropSet is null)
			return false;

		var trafficDataKey = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.TrafficData);
		commitDataPropSet.SetValueEx(trafficDataKey, XmlUtil.SerializeCartoXObject(NetworkDatasetSchemaProps.TrafficDataModel));

		var openLRTraffic = UsedLiveTrafficStandards.Contains(LiveTrafficStandard.OpenLR) ? NetworkDatasetSchemaProps.OpenLRTraffic : null;
		var openLRKey = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetUpdateSchemaPropKeyEnum.OpenLRTrafficJson);
		commitDataPropSet.SetValueEx(openLRKey, OpenLRTraffic.Serialize(openLRTraffic));
		return true;
	}
}
