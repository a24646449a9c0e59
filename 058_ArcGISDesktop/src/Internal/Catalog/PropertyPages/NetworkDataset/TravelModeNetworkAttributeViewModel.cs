using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// A network attribute as a travel mode uses it: whether the mode uses it (a restriction it
	/// obeys, its hierarchy, one of its costs) and whether its row shows the mode's parameter values.
	/// </summary>
	public sealed class TravelModeNetworkAttributeViewModel : NetworkAttributeViewModelBase
	{
		private string _name;
		private bool _isActive;
		private bool _isShowDetailsOfOverrideParameters;
		private NetworkAttributeUnitsDescriptor _networkAttributeUnitsDescriptor;

		public TravelModeNetworkAttributeViewModel(NetworkAttribute attributeModel, bool isActive)
		{
			AttributeModel = attributeModel;
			Model = attributeModel;
			_name = attributeModel?.Name;
			_isActive = isActive;
			if (attributeModel != null)
				_networkAttributeUnitsDescriptor = NetworkAttributeUnitsEnumManager.Find(attributeModel.Units);
		}

		public NetworkAttribute AttributeModel { get; }

		/// <summary>The attribute's parameters, whose values a travel mode may override.</summary>
		public NetworkAttributeParameter[] OverrideParameters => AttributeModel?.AttributeParameters ?? System.Array.Empty<NetworkAttributeParameter>();

		public esriNetworkAttributeUsageType UsageType => AttributeModel?.UsageType ?? esriNetworkAttributeUsageType.esriNAUTCost;

		public override string Name
		{
			get => _name;
			set => SetProperty(ref _name, value, nameof(Name));
		}

		public override NetworkAttributeUnitsDescriptor NetworkAttributeUnitsDescriptor
		{
			get => _networkAttributeUnitsDescriptor;
			set => SetProperty(ref _networkAttributeUnitsDescriptor, value, nameof(NetworkAttributeUnitsDescriptor));
		}

		public bool IsActive
		{
			get => _isActive;
			set => SetProperty(ref _isActive, value, nameof(IsActive));
		}

		public bool IsShowDetailsOfOverrideParameters
		{
			get => _isShowDetailsOfOverrideParameters;
			set => SetProperty(ref _isShowDetailsOfOverrideParameters, value, nameof(IsShowDetailsOfOverrideParameters));
		}
	}
}
