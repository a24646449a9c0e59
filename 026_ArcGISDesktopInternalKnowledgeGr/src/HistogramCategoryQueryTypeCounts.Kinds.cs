using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// The counts of the records per entity type.
    /// </summary>
    public class HistogramCategoryQueryEntityTypeCounts : HistogramCategoryQueryTypeCounts
    {
        public HistogramCategoryQueryEntityTypeCounts(CIMKnowledgeGraphDataConnection dataConnection)
            : base(dataConnection, new FilterParams_ER(true))
        {
        }

        internal override bool IsEntity => true;
    }

    /// <summary>
    /// The counts of the records per relationship type.
    /// </summary>
    public class HistogramCategoryQueryRelationshipTypeCounts : HistogramCategoryQueryTypeCounts
    {
        public HistogramCategoryQueryRelationshipTypeCounts(CIMKnowledgeGraphDataConnection dataConnection)
            : base(dataConnection, new FilterParams_ER(false))
        {
        }

        internal override bool IsEntity => false;
    }
}
