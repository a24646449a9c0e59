/*
 * Sets up the shared integrated-mesh generation for the 3D variant. It picks the ThreeD SURE point
 * cloud type, uses the 3D processing LAS point cloud as the source, and lists the five 3D mesh
 * output formats. It also names the products and tasks that must exist before it runs, and its
 * status messages. It listens to SURE step notifications: OnStep publishes one texturing status
 * message the first time a listened-for step name arrives. ListenForStepChanges becomes false once
 * every listened-for step has been seen, and because the seen-steps list is per instance, a reused
 * instance does not publish again.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks.Products.DenseMatching
{
    internal class Generate3DIntegratedMeshTask : GenerateIntegratedMeshTask, IOM3DProductProcessingTask, IListenForSUREStepChange
    {
        protected override ServiceContracts.SurePointCloudType Type => ServiceContracts.SurePointCloudType.ThreeD;

        /// <summary>
        /// Sets the position of this task among the 3D product tasks; the DSM mesh task returns 4.
        /// </summary>
        public int Product3DStepOrder => 2;

        public override string StartingMessage => OMProcessingTasks.Generating3DMesh;

        public override string FailedMessage => OMProcessingTasks.Generating3DMesh + " " + OMProcessingTasks.Failed;

        public override string CompletedMessage => OMProcessingTasks.Generated3DMesh;

        /// <summary>
        /// Lists the products that must already be in the project before this task can run; the
        /// list is static and never changed, so all instances share it.
        /// </summary>
        private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
            ProjectProductTypeEnum.ProcessingLasPointCloud3D,
            ProjectProductTypeEnum.OMSurfaceReconstruction,
        };

        /// <summary>
        /// Lists the task ids this task depends on: the raw point cloud and the 3D processing LAS
        /// point cloud.
        /// </summary>
        private static readonly List<OMProcessingTaskId> _requireTasksForRunning = new List<OMProcessingTaskId>()
        {
            OMProcessingTaskId.GenerateRawPointCloud,
            OMProcessingTaskId.Generate3DProcessingLasPointCloud
        };

        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

        public override OMProcessingTaskId TaskId => OMProcessingTaskId.Generate3DIntegratedMesh;

        public override OMProcessingStepEnum ProcessingStep => OMProcessingStepEnum.Products3d;

        public override OMProductStepEnum ProductStep => OMProductStepEnum.Mesh3D;

        public override IReadOnlyList<OMProcessingTaskId> RequiredTasksForRunning => _requireTasksForRunning;

        /// <summary>
        /// Builds a new list on every read, so a caller that changes the result does not affect
        /// later reads.
        /// </summary>
        protected override List<ProjectProductTypeEnum> MeshProductTypes => new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.SlpkMesh3D,
            ProjectProductTypeEnum.ThreeDTilesMesh,
            ProjectProductTypeEnum.DAEMesh3D,
            ProjectProductTypeEnum.OBJMesh3D,
            ProjectProductTypeEnum.OSGBMesh3D
        };

        protected override ProjectProductTypeEnum SourcePointCloudProductType => ProjectProductTypeEnum.ProcessingLasPointCloud3D;

        /// <summary>
        /// Holds the step names already reported by OnStep; the list only grows, so each step
        /// yields at most one message per instance.
        /// </summary>
        private readonly List<string> _stepsListenedTo = new List<string>();
        /// <summary>
        /// Ignores pos and decides on the step name alone; for example, receiving "3D Mesh
        /// Texturing" twice publishes one message and leaves one entry in the list.
        /// </summary>
        public void OnStep(double pos, string step)
        {
            if (SUREStepsToListenFor.Contains(step) && !_stepsListenedTo.Contains(step))
            {
                DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(
                        OMProcessingTasks.Texturing3DMesh,
                        MessagingIconTypeEnum.Tool,
                        ArcGIS.Desktop.Drone2Map.Project.ProjectWorkflowCategory.Processing,
                        MessageType.Info));
                _stepsListenedTo.Add(step);
            }
        }

        /// <summary>
        /// Compares counts, which works because the seen list only ever holds distinct members of
        /// SUREStepsToListenFor; with the single step here, it stays true until that step arrives.
        /// </summary>
        public bool ListenForStepChanges => _stepsListenedTo.Count != SUREStepsToListenFor.Count;
        
        /// <summary>
        /// Matches names with the default string equality from Enumerable.Contains, so "3d mesh
        /// texturing" in a different case would not match.
        /// </summary>
        public IReadOnlyList<string> SUREStepsToListenFor { get; } = new List<string>()
        {
            "3D Mesh Texturing",
        };
    }
}
