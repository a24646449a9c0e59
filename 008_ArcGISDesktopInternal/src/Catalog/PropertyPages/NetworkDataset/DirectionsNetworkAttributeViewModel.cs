/*
 * Directions view model for a network attribute that adds nothing and hands the model straight to
 * NetworkAttributeWrapperViewModel.
 */
#nullable disable

using ArcGIS.Core.Internal.CIM;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed class DirectionsNetworkAttributeViewModel : NetworkAttributeWrapperViewModel
	{
		public DirectionsNetworkAttributeViewModel(NetworkAttribute attributeModel)
			: base(attributeModel)
		{

		}
	}
}
