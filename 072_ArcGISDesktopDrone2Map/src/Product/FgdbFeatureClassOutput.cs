using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    using Geometry = ArcGIS.Core.Geometry.Geometry;

    /// <summary>
    /// A vector product kept as a feature class of a file geodatabase, its features of geometry
    /// <typeparamref name="T"/>.
    /// </summary>
    internal abstract class FgdbFeatureClassOutput<T> : VectorOutput, IFgdbFeatureClassOutput
        where T : Geometry
    {
        /// <summary>
        /// Set where the output's auxiliary files are the parts of a shapefile exported from the
        /// feature class; they are deleted with it.
        /// </summary>
        protected virtual bool HasShapeAuxFiles => false;

        public Task<bool> HasFeaturesAsync() => DatasetUtils.Instance.FeaturesExistAsync(OutputPath);

        /// <summary>
        /// True when the output's feature class is in its geodatabase.
        /// </summary>
        public Task<bool> ExistsAsync()
        {
            if (string.IsNullOrWhiteSpace(OutputPath))
                return Task.FromResult(false);
            return DatasetUtils.Instance.FgdbFeatureClassExistsAsync<FeatureClassDefinition>(OutputPath);
        }

        public override Task<bool> OutputExistsAsync() => ExistsAsync();

        public virtual Task<bool> CanDuplicateLayerAsync() => Task.FromResult(true);

        /// <summary>
        /// Adds the features to the output's feature class (each field value where the class has
        /// the field); the number added.
        /// </summary>
        protected Task<int> AddFeaturesToFeatureClassAsync(IList<FeatureClassOutputFeature<T>> features)
        {
            return QueuedTask.Run(() =>
            {
                using (var featureClass = DatasetUtils.Instance.GetFeatureClass(OutputPath))
                {
                    if (featureClass == null || features == null)
                        return 0;
                    var shapeField = featureClass.GetDefinition().GetShapeField();
                    var added = 0;
                    foreach (var feature in features)
                    {
                        using (var buffer = featureClass.CreateRowBuffer())
                        {
                            buffer[shapeField] = feature.Geometry;
                            foreach (var attribute in feature.Attributes)
                            {
                                if (buffer.FindField(attribute.Key) >= 0)
                                    buffer[attribute.Key] = attribute.Value;
                            }
                            using (featureClass.CreateRow(buffer))
                                added++;
                        }
                    }
                    return added;
                }
            });
        }

        /// <summary>
        /// Deletes the feature class from its geodatabase (and the exported shapefile's parts).
        /// </summary>
        public override async Task DeleteFromDiskAsync(IDroneProject project)
        {
            if (!string.IsNullOrWhiteSpace(OutputPath))
                await DatasetUtils.Instance.DeleteDatasetAsync(project, OutputPath);
            if (HasShapeAuxFiles)
                await base.DeleteFromDiskAsync(project);
        }
    }

    /// <summary>
    /// A vector product of the project data geodatabase, its feature class named
    /// <see cref="EntityName"/>.
    /// </summary>
    internal abstract class ProjectDataVectorOutput<T> : FgdbFeatureClassOutput<T>, IProjectDataGdbTable
        where T : Geometry
    {
        /// <summary>
        /// The name of the output's feature class once it has one, else its output name as a
        /// feature class name.
        /// </summary>
        public virtual string EntityName => !string.IsNullOrWhiteSpace(OutputPath)
            ? System.IO.Path.GetFileName(OutputPath)
            : DatasetUtils.Instance.SanitizeProjectGDBFeatureClassName(OutputName, false);

        public override Task<string> GetProjectOutputTargetPathAsync(IDroneProject droneProject)
        {
            return Task.FromResult(System.IO.Path.Combine(droneProject.ProjectDataGdbPath, EntityName));
        }
    }
}
