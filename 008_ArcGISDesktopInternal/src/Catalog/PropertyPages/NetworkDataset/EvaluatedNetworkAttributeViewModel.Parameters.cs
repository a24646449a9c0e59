using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public partial class EvaluatedNetworkAttributeViewModel
	{
		/// <summary>
		/// The attribute's general parameters (those not used by restrictions), which script evaluators may read.
		/// </summary>
		public IEnumerable<NetworkAttributeParameterViewModel> GeneralParameters
			=> (AttributeModel.AttributeParameters ?? new NetworkAttributeParameter[0])
				.Where(p => p != null && p.ParameterUsageType == esriNetworkAttributeParameterUsageType.esriNAPUTGeneral)
				.Select(p => new NetworkAttributeParameterViewModel(p));

		/// <summary>
		/// The evaluator assignments of the attribute (its element type defaults and its source assignments).
		/// </summary>
		public ObservableCollection<EvaluatorAssignmentViewModel> EvaluatorAssignments { get; } = new ObservableCollection<EvaluatorAssignmentViewModel>();
	}
}
