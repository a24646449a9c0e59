namespace ServiceContracts
{
    /// <summary>
    /// The engine's templates of the catalog datasets' control items, which a control point crosses
    /// as a plain int. No file gives the engine's numbers, so the templates are numbered in the
    /// order of their names.
    /// </summary>
    internal enum CatalogDatasetTemplateType
    {
        esri2mCheckPoint,
        esri2mControlPoint
    }
}
