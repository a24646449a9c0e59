using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Drone2Map.Product;

internal class AddOutputResponse
{
	private List<IProjectOutput> _derivedProductsCreated;

	internal bool IsSuccess { get; private set; }

	/// <summary>
	/// Never null: a response built without derived products reports an empty list.
	/// </summary>
	internal IReadOnlyList<IProjectOutput> DerivedProductsCreated => _derivedProductsCreated
	                                                                 ??= new List<IProjectOutput>();

	/// <summary>
	/// Callers that only ask whether the output was added test the response itself.
	/// </summary>
	public static implicit operator bool(AddOutputResponse response) => response?.IsSuccess == true;

	internal AddOutputResponse(bool success = true, IReadOnlyList<IProjectOutput> derivedProducts = null)
	{
		IsSuccess = success;
		// Copied into a new list, so later changes to the caller's list do not show here.
		_derivedProductsCreated = derivedProducts?.ToList();
	}
}
