using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// One vertical connectivity policy offered by the policy dialog; its header and description
	/// come from the policy converters.
	/// </summary>
	public sealed class VerticalConnectivityPolicyItemViewModel : ViewModelBase
	{
		public VerticalConnectivityPolicyItemViewModel(VerticalConnectivityPolicy enumValue)
		{
			EnumValue = enumValue;
		}

		public VerticalConnectivityPolicy EnumValue { get; }
	}
}
