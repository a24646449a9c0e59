using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Project.Management.Model
{
    /// <summary>
    /// A product of a project as the project manager shows it: the output types it is made of and
    /// which of them the project has.
    /// </summary>
    internal abstract class ProductModel : PropertyChangedBase
    {
        protected ProductModel(IDroneProject project)
        {
            Project = project;
        }

        public IDroneProject Project { get; }

        public abstract string Label { get; }

        /// <summary>
        /// The output types that this product is made of.
        /// </summary>
        public abstract IReadOnlyList<ProjectProductTypeEnum> OutputsInProductModel { get; }

        /// <summary>
        /// The project's outputs of the product.
        /// </summary>
        public IReadOnlyList<IProjectOutput> ExistingOutputs =>
            Project?.ProjectOutputs?.Where(x => OutputsInProductModel.Contains(x.Type)).ToList() ?? new List<IProjectOutput>();

        public virtual bool ProductExists => ExistingOutputs.Any();
    }
}
