namespace ServiceContracts
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A collection of business listings categories
    /// </summary>
    [ComImport, EditorBrowsable(EditorBrowsableState.Never), Guid("C580F968-9523-42E0-B879-26250D6D1754"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IBusinessListingsCategories
    {
        /// <summary>
        /// Get the number of business listings categories
        /// </summary>
        long Count { get; }

        /// <summary>
        /// Get the business category at a particular index
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Category</returns>
        IBusinessListingsCategory GetCategory(long index);

        /// <summary>
        /// Get the total number of business listings in the collection
        /// </summary>
        /// <returns>Count</returns>
        long GetBusinessCount();

        /// <summary>
        /// Create a graphics layer to preview the business locations on the map
        /// </summary>
        /// <param name="graphicViewID">Graphic view ID</param>
        /// <param name="pointsLimit">Limit for the points to be drawn</param>
        /// <param name="selectedOIDs">Selected OID(s)</param>
        /// <param name="symbologyStyle">Symbology style</param>
        /// <param name="symbolSize">Symbol size</param>
        void CreatePreviewMap(int graphicViewID, int pointsLimit, int[] selectedOIDs, POISymbologyStyle symbologyStyle, double symbolSize);

        /// <summary>
        /// Clear the preview layer
        /// </summary>
        void ClearPreview();

        /// <summary>
        /// Apply filter(s) on this collection
        /// </summary>
        /// <param name="excludeValues">Exclude values</param>
        /// <param name="excludeValuesSize">Exclude values size</param>
        /// <param name="rangeFilters">Range filters</param>
        /// <param name="rangeFiltersSize">Range filters size</param>
        void ApplyFilters([MarshalAs(UnmanagedType.LPArray)] BusinessListingsFilter[] excludeValues, int excludeValuesSize, [MarshalAs(UnmanagedType.LPArray)] BusinessListingsFilter[] rangeFilters, int rangeFiltersSize);

        /// <summary>
        /// Get a page of values
        /// </summary>
        /// <param name="from">From</param>
        /// <param name="count">Count</param>
        /// <returns>Set of rows</returns>
        IABLSetOfRows GetValuesPage(int from, int count);

        /// <summary>
        /// Gets the fields in the collection
        /// </summary>
        /// <returns>Fields info</returns>
        IABLFieldsInfo GetFields();

        /// <summary>
        /// Sort by a particular field
        /// </summary>
        /// <param name="fieldName">Field name</param>
        /// <param name="descendingOrder">Descending order</param>
        void Sort(string fieldName, bool descendingOrder);
    }
}
