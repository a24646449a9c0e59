using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Where the assignment stands: the attribute it evaluates, the source (none for an element
	/// type's default), the element type and the edge direction.
	/// </summary>
	public sealed partial class EvaluatorAssignmentViewModel
	{
		/// <summary>
		/// The travel attribute the assignment belongs to.
		/// </summary>
		public EvaluatedNetworkAttributeViewModel Attribute { get; set; }

		/// <summary>
		/// The model of the travel attribute the assignment belongs to.
		/// </summary>
		public NetworkAttribute AttributeSubModel => Attribute?.AttributeModel;

		/// <summary>
		/// The source of a source assignment; null for an element type's default.
		/// </summary>
		public NetworkSource NetworkSourceSubModel { get; set; }

		public esriNetworkElementType NetworkElementType { get; set; }

		/// <summary>
		/// Whether the assignment is the default of its element type.
		/// </summary>
		public bool IsDefault { get; set; }

		public esriNetworkEdgeDirection DirectionType { get; set; }

		/// <summary>
		/// Whether the assignment refers to its element type's default instead of holding an evaluator of its own.
		/// </summary>
		public bool RefDefault => CategoryDescriptor?.ReferenceType == EvaluatorRefType.RefDefault;

		/// <summary>
		/// The default of the assignment's element type among the given assignments; none for a default itself.
		/// </summary>
		public EvaluatorAssignmentViewModel GetAssociatedDefault(IEnumerable<EvaluatorAssignmentViewModel> siblingAssignments)
		{
			if (IsDefault || siblingAssignments == null)
				return null;
			return siblingAssignments.FirstOrDefault(a => a != null && a != this && a.IsDefault && a.NetworkElementType == NetworkElementType);
		}

		/// <summary>
		/// The assignment of the same source in the other edge direction, among the attribute's assignments.
		/// </summary>
		public EvaluatorAssignmentViewModel GetOppositeDirectionAssignment()
		{
			if (IsDefault || NetworkSourceSubModel == null || Attribute == null)
				return null;
			return Attribute.EvaluatorAssignments.FirstOrDefault(a => a != null && a != this && !a.IsDefault
				&& a.NetworkElementType == NetworkElementType
				&& string.Equals(a.NetworkSourceSubModel?.Name, NetworkSourceSubModel.Name, StringComparison.OrdinalIgnoreCase)
				&& a.DirectionType != DirectionType);
		}
	}

}
