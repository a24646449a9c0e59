namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// How an evaluator assignment refers to another one: not at all, to the element type's default, or along the other direction.
    /// </summary>
    public enum EvaluatorAssignmentReferenceType
    {
        RefNone,
        RefDefault,
        RefAlong,
    }
}
