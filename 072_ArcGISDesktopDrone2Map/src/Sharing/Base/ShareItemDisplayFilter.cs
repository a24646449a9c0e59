using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
    /// <summary>
    /// Decides which of the project's outputs a sharing pane lists.
    /// </summary>
    internal abstract class ShareItemDisplayFilter
    {
        public abstract bool IsShown(IProjectOutput output);
    }

    /// <summary>
    /// Lists the outputs of the product types given.
    /// </summary>
    internal class ShareByProductTypeDisplayFilter : ShareItemDisplayFilter
    {
        private readonly IReadOnlyList<ProjectProductTypeEnum> _types;

        public ShareByProductTypeDisplayFilter(IReadOnlyList<ProjectProductTypeEnum> types)
        {
            _types = types ?? [];
        }

        public override bool IsShown(IProjectOutput output) => output != null && _types.Contains(output.Type);
    }

    /// <summary>
    /// Lists the vector outputs (clipped ones too), shared as feature layers.
    /// </summary>
    internal class ShareFeatureLayerDisplayFilter : ShareItemDisplayFilter
    {
        public override bool IsShown(IProjectOutput output) =>
            output?.DataType is ProjectProductDataTypeEnum.Vector or ProjectProductDataTypeEnum.ClippedVector;
    }

    /// <summary>
    /// Lists the outputs of the data types given, except those of the product types excluded.
    /// </summary>
    internal class ShareByProductDataTypeDisplayFilter : ShareItemDisplayFilter
    {
        private readonly IReadOnlyList<ProjectProductDataTypeEnum> _dataTypes;
        private readonly IReadOnlyList<ProjectProductTypeEnum> _excludedTypes;

        public ShareByProductDataTypeDisplayFilter(IReadOnlyList<ProjectProductDataTypeEnum> dataTypes, IReadOnlyList<ProjectProductTypeEnum> excludedTypes)
        {
            _dataTypes = dataTypes ?? [];
            _excludedTypes = excludedTypes ?? [];
        }

        public override bool IsShown(IProjectOutput output) =>
            output != null && _dataTypes.Contains(output.DataType) && !_excludedTypes.Contains(output.Type);
    }
}
