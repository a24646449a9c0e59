using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// An evaluator assignment of the schema with the attribute and the source that it belongs to (no source for an
    /// element type's default) and how it refers to the other assignments.
    /// </summary>
    public sealed class EvaluatorAssignmentSchemaPackage
    {
        public EvaluatorAssignmentSchemaPackage(NetworkAssignment assignmentModel, NetworkAttribute attributeModel, NetworkSource sourceModel, EvaluatorRefType referenceType)
        {
            AssignmentModel = assignmentModel;
            AttributeModel = attributeModel;
            SourceModel = sourceModel;
            ReferenceType = referenceType;
        }

        public NetworkAssignment AssignmentModel { get; }

        public NetworkAttribute AttributeModel { get; }

        public NetworkSource SourceModel { get; }

        public EvaluatorRefType ReferenceType { get; }
    }
}
