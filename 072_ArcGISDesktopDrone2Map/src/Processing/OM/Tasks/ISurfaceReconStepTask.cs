namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// Interface for tasks that are part of the surface recon processing steps.
    /// <para> This should only be used for tasks that cannot be set as regular <see cref="IDynamicProcessingStepsTask"/>s
    /// and instead need to be a managed as a part of the task execution </para>
    /// </summary>
    internal interface ISurfaceReconStepTask : IOMProcessingTask
    {
        /// <summary>
        /// Gets the order in which a <see cref="ISurfaceReconStepTask"/> task should be executed.
        /// If the implementing class is not performing any of the steps listed below, return <see cref="int.MaxValue"/>:
        /// <code>
        /// 0: Fill raster, 
        /// 1: Interpolation, 
        /// 2: Filtering, 
        /// 3: Void fill, 
        /// 4: Smoothing, 
        /// 5: Poly void
        /// </code>
        /// or <see cref="int.MaxValue"/> if the implementing class is not a part of the surface recon steps.
        /// </summary>
        public int SurfaceReconTaskOrder { get; }
    }
}
