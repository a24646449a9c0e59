using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// An interface denoting a <see cref="IProjectOutput"/> with <see cref="IDependencyOutput"/> that may have a condition
    /// that prohibits some dependencies from being met
    /// <para>For example, clipped products have dependencies on products that may be depend on the project having color data
    /// or not, which will lead to both branches of dependency for clipped ortho</para>
    /// </summary>
    internal interface IConditionalDependencyOutput : IDependencyOutput
    {
        /// <summary>
        /// False when the project lacks what some dependency branches need, for example colour
        /// data.
        /// </summary>
        bool ProjectSupportsDependencies(IDroneProject project);
    }
}
