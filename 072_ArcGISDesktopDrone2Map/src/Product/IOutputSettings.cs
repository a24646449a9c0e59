/*
 * Holds settings keyed first by product type, then by setting name, each value an untyped object.
 * The GetSetting overloads read a value as a caller-chosen type, looked up by product type, data
 * type or product info, and UpdateSetting writes one.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// Object containing all of the user settings selected for product settings options
    /// </summary>
    internal interface IOutputSettings
    {
        /// <summary>
        /// Both dictionary levels are read-only views, so writes go through UpdateSetting or the
        /// set methods.
        /// </summary>
        IReadOnlyDictionary<ProjectProductTypeEnum, IReadOnlyDictionary<string, object>> Dictionary { get; }

        OutputProductInfo GetProductInfoForProductType(ProjectProductTypeEnum type);
        ProductOutputFormatsEnum? GetOutputProductFormat(IProjectOutput productInfo);
        void SetOutputProductFormat(OutputProductInfo productInfo, ProductOutputFormatsEnum outputFormat);
        void UpdateSetting(ProjectProductTypeEnum type, string setting, object value);
        T GetSetting<T>(ProjectProductTypeEnum type, string setting);
        T GetSetting<T>(ProjectProductDataTypeEnum dataType, string setting);
        T GetSetting<T>(OutputProductInfo productInfo, string setting);
        void SetDefaultProductSetting(ProjectProductTypeEnum productType);
    }
}
