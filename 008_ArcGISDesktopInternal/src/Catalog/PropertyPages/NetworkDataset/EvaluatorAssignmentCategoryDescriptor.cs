/*
 * Holds an immutable pairing of an evaluator reference type and an evaluator GUID, and derives the
 * evaluator type from the GUID through the NetworkDatasetSchemaProps lookups. The shorter
 * constructors chain to the two-argument one, defaulting the reference type to RefNone or the GUID
 * to Guid.Empty.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class EvaluatorAssignmentCategoryDescriptor
    {
        internal EvaluatorAssignmentCategoryDescriptor(
          EvaluatorRefType referenceType,
          Guid evaluatorGuidValue)
        {
            this.ReferenceType = referenceType;
            this.EvaluatorGuidValue = evaluatorGuidValue;
        }

        internal EvaluatorAssignmentCategoryDescriptor(Guid evaluatorGuidValue)
          : this(EvaluatorRefType.RefNone, evaluatorGuidValue)
        {
        }

        internal EvaluatorAssignmentCategoryDescriptor(EvaluatorRefType referenceType)
          : this(referenceType, Guid.Empty)
        {
        }

        /// <summary>
        /// Compares by value rather than by reference, so two separately built descriptors with the
        /// same reference type and GUID count as equivalent.
        /// </summary>
        internal static bool AreEquivalent(
          EvaluatorAssignmentCategoryDescriptor a,
          EvaluatorAssignmentCategoryDescriptor b)
        {
            // Two nulls are equivalent, while a null against a non-null is not.
            if (a == null || b == null)
                return a == null && b == null;
            if (a.ReferenceType != b.ReferenceType)
                return false;
            if (a.EvaluatorGuidValue != b.EvaluatorGuidValue)
                return false;
            return true;
        }

        public EvaluatorRefType ReferenceType { get; }

        public Guid EvaluatorGuidValue { get; }

        public EvaluatorType EvaluatorType
        {
            get
            {
                // An unsupported GUID yields None when it is Guid.Empty and Unsupported otherwise.
                if (!NetworkDatasetSchemaProps.IsSupportedEvaluatorGuidValue(this.EvaluatorGuidValue))
                    return EvaluatorGuidValue == Guid.Empty ? EvaluatorType.None : EvaluatorType.Unsupported;
                return NetworkDatasetSchemaProps.SupportedEvaluatorGuidValuesToTypeEnums[this.EvaluatorGuidValue];
            }
        }
    }
}
