using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// A share item made of one output product of the project: it is shown by the output's label
    /// and can be shared while the output's data exists.
    /// </summary>
    internal class OutputProductShareItem : ShareItemBase, ISingleOutputShareItem
    {
        internal OutputProductShareItem(IProjectOutput output)
        {
            Output = output;
            DisplayType = output?.DataType.ToString() ?? string.Empty;
        }

        public IProjectOutput Output { get; }

        public override string Id => Output?.OutputPath ?? string.Empty;

        public override string Label => Output?.Label ?? string.Empty;

        public override async Task<bool> IsShareDataValidAsync()
        {
            return Output != null && await Output.OutputExistsAsync();
        }
    }
}
