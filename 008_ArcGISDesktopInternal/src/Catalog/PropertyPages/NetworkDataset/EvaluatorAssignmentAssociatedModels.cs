/*
 * Bundles one network assignment with the attribute it targets, an optional source, a reference
 * type, and an evaluator model. The evaluator model is rebuilt from the assignment's CLSID string
 * and property array. GetAssociatedNetworkAttributeModel finds the attribute the constructor needs
 * by matching names, so a caller looks that up first and then builds the bundle. Only
 * ReferenceType can change after construction, and only from internal code.
 */
using ArcGIS.Core.Internal.CIM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public class EvaluatorAssignmentAssociatedModels
	{
		public EvaluatorAssignmentAssociatedModels(NetworkAssignment evaluatorAssignmentModel, NetworkAttribute networkAttributeModel,
			NetworkSource networkSourceModel = null, EvaluatorAssignmentReferenceType assignmentReferenceType = EvaluatorAssignmentReferenceType.RefNone)
		{
			// With either model null the constructor returns early, so every property keeps its
			// default, including a null EvaluatorModel.
			if (networkAttributeModel == null || evaluatorAssignmentModel == null)
				return;
			AssignmentModel = evaluatorAssignmentModel;
			AttributeModel = networkAttributeModel;
			// An empty or unparseable CLSID becomes Guid.Empty and so the None type, while a
			// well-formed GUID missing from the table becomes Custom.
			EvaluatorType evaluatorType = NetworkEvaluatorBase.GetAssociatedType(NetworkEvaluatorBase.ParseGuidFromString(evaluatorAssignmentModel.NetworkEvaluatorCLSID));
			// ToDictionary throws if the property array repeats a key.
			Dictionary<string, object> evaluatorPropertiesDictionary = evaluatorAssignmentModel.NetworkEvaluatorData.PropertyArray.ToDictionary(ps => ps.Key, ps => (object)ps.Value);
			EvaluatorModel = NetworkEvaluatorBase.Create(evaluatorType, evaluatorPropertiesDictionary);
			SourceModel = networkSourceModel;
			ReferenceType = assignmentReferenceType;
		}

		public NetworkAssignment AssignmentModel { get; }

		public NetworkAttribute AttributeModel { get; }

		public NetworkEvaluatorBase EvaluatorModel { get; }

		public NetworkSource SourceModel { get; }
 		
		public EvaluatorAssignmentReferenceType ReferenceType { get; internal set; }
		
		internal static NetworkAttribute GetAssociatedNetworkAttributeModel(NetworkAssignment evaluatorAssignmentModel, IEnumerable<NetworkAttribute> networkAttributeModels)
		{
			if (evaluatorAssignmentModel == null || networkAttributeModels == null)
				return null;
			string networkAttributeModelAssociatedName = evaluatorAssignmentModel.NetworkAttributeName;
			if (string.IsNullOrEmpty(networkAttributeModelAssociatedName))
				return null;
			foreach (NetworkAttribute networkAttributeModel in networkAttributeModels)
			{
				string networkAttributeModelName = networkAttributeModel?.Name;
				if (string.IsNullOrEmpty(networkAttributeModelName))  
					continue; // invalid network attribute

				// The match ignores case, so "Minutes" finds an attribute named "MINUTES"; the
				// first match wins and no match returns null.
				bool isMatch = string.Equals(networkAttributeModelAssociatedName, networkAttributeModelName, 
					StringComparison.OrdinalIgnoreCase);

				if (isMatch)  
					return networkAttributeModel;
			}
			return null;
		}
	}
}
