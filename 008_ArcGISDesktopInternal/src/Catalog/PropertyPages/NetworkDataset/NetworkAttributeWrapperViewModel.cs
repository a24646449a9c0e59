#nullable disable

using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// A network attribute as one choice of an attribute selector. The unmapped choice wraps an
	/// attribute of ID -1 and an empty name.
	/// </summary>
	public class NetworkAttributeWrapperViewModel : ViewModelBase
	{
		public NetworkAttributeWrapperViewModel(NetworkAttribute attributeModel)
		{
			AttributeModel = attributeModel;
			if (attributeModel != null)
				NetworkAttributeUnitsDescriptor = new NetworkAttributeUnitsDescriptor(attributeModel.Units);
		}

		public NetworkAttribute AttributeModel { get; }

		/// <summary>
		/// False for the unmapped choice, whose attribute has a negative ID.
		/// </summary>
		public bool IsActualAttribute => AttributeModel != null && AttributeModel.ID >= 0;

		public string Name => AttributeModel?.Name ?? string.Empty;

		public esriNetworkAttributeUsageType UsageType => AttributeModel?.UsageType ?? (esriNetworkAttributeUsageType)(-1);

		public esriNetworkAttributeDataType DataType => AttributeModel?.DataType ?? (esriNetworkAttributeDataType)(-1);

		public NetworkAttributeUnitsDescriptor NetworkAttributeUnitsDescriptor { get; }

		public override string ToString() => Name;
	}
}
