namespace Geoprocessing.Controls
{
    /// <summary>
    /// An enumeration of the ordering modes
    /// </summary>
    enum geocOrderingMode
    {
        /// <summary>
        /// Locator order.
        /// </summary>
        LocatorOrder,

        /// <summary>
        /// Role and score.
        /// </summary>
        RoleAndScore,

        /// <summary>
        /// User defined.
        /// </summary>
        CustomOrder
    };

    /// <summary>
    /// As a struct, a default instance leaves both paths null, so readers must allow for an unset
    /// map or layer path.
    /// </summary>
    struct ClassifyLayerInfo
    {
        public string sMapPath;
        public string sLayerPath;        
    }
}
