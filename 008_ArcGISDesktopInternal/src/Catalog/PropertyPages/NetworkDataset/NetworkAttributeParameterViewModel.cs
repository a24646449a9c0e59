using System.Runtime.InteropServices;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// A parameter of a network attribute: its name and the variant type of its values.
	/// </summary>
	public sealed class NetworkAttributeParameterViewModel
	{
		public NetworkAttributeParameterViewModel(NetworkAttributeParameter model)
		{
			Model = model;
		}

		public NetworkAttributeParameter Model { get; }

		public string Name => Model.Name;

		public VarEnum DataTypeVarEnum => (VarEnum)Model.VarType;
	}
}
