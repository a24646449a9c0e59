/*
 * Sets up the shared integrated-mesh generation for the DSM variant. It picks the Dsm SURE point
 * cloud type, uses the DSM processing LAS point cloud as the source, and lists the five DSM mesh
 * output formats. It also names the required products and tasks and the status messages. Unlike
 * the 3D mesh task, it also implements IDensePointCloudWorkflowTask and uses a dedicated failure
 * string instead of joining two strings. OnStep publishes a single DSM texturing message the first
 * time "DSM Mesh Texturing" is reported. ListenForStepChanges goes false after that, and the
 * per-instance record keeps the message from repeating.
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
    internal class GenerateDsmIntegratedMeshTask : GenerateIntegratedMeshTask, IOM3DProductProcessingTask, IDensePointCloudWorkflowTask, IListenForSUREStepChange
    {
        protected override ServiceContracts.SurePointCloudType Type => ServiceContracts.SurePointCloudType.Dsm;

        /// <summary>
        /// Returns order 4 among the 3D product tasks, placing it after the 3D mesh task's order of
        /// 2.
        /// </summary>
        public int Product3DStepOrder => 4;

        public override string StartingMessage => OMProcessingTasks.GeneratingDSMMesh;

        public override string FailedMessage => OMProcessingTasks.GenerateIntegratedMeshFailed;
        public override string CompletedMessage => OMProcessingTasks.GeneratedDSMMesh;
        
        /// <summary>
        /// Requires these products in the project before running; the DSM processing point cloud
        /// stands where the 3D task needs the 3D one.
        /// </summary>
        private static readonly List<ProjectProductTypeEnum> _requiredTypesForRunning = new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.OMWorkspaceMosaicDataset,
            ProjectProductTypeEnum.ProcessingLasPointCloudDSM,
            ProjectProductTypeEnum.OMSurfaceReconstruction,
        };

        /// <summary>
        /// Depends on the raw point cloud task and the DSM processing LAS point cloud task.
        /// </summary>
        private static readonly List<OMProcessingTaskId> _requireTasksForRunning = new List<OMProcessingTaskId>()
        {
            OMProcessingTaskId.GenerateRawPointCloud,
            OMProcessingTaskId.GenerateDSMProcessingLasPointCloud
        };

        protected override IReadOnlyList<ProjectProductTypeEnum> RequiredTypesForRunning => _requiredTypesForRunning;

        public override OMProcessingTaskId TaskId => OMProcessingTaskId.GenerateDSMIntegratedMesh;

        public override OMProcessingStepEnum ProcessingStep => OMProcessingStepEnum.Products3d;

        public override OMProductStepEnum ProductStep => OMProductStepEnum.DSMMesh;

        public override IReadOnlyList<OMProcessingTaskId> RequiredTasksForRunning => _requireTasksForRunning;

        /// <summary>
        /// Returns a fresh list on each access, so callers cannot change the set of DSM mesh
        /// formats seen by later calls.
        /// </summary>
        protected override List<ProjectProductTypeEnum> MeshProductTypes => new List<ProjectProductTypeEnum>()
        {
            ProjectProductTypeEnum.SlpkMeshDSM,
            ProjectProductTypeEnum.ThreeDTilesMeshDSM,
            ProjectProductTypeEnum.DAEMeshDSM,
            ProjectProductTypeEnum.OBJMeshDSM, 
            ProjectProductTypeEnum.OSGBMeshDSM,
        };

        protected override ProjectProductTypeEnum SourcePointCloudProductType => ProjectProductTypeEnum.ProcessingLasPointCloudDSM;

        /// <summary>
        /// Records which listened-for steps have already produced a message; the list is never
        /// cleared.
        /// </summary>
        private readonly List<string> _stepsListenedTo = new List<string>();
        /// <summary>
        /// Uses only the step name and ignores pos; a repeat of "DSM Mesh Texturing" is filtered
        /// out, so exactly one texturing message is published per instance.
        /// </summary>
        public void OnStep(double pos, string step)
        {
            if (SUREStepsToListenFor.Contains(step) && !_stepsListenedTo.Contains(step))
            {
                DroneProjectMessagingEvent.Publish(new DroneProcessingStatusUpdateEventArgs(
                        OMProcessingTasks.TexturingDSMMesh,
                        MessagingIconTypeEnum.Tool,
                        ArcGIS.Desktop.Drone2Map.Project.ProjectWorkflowCategory.Processing,
                        MessageType.Info));
                _stepsListenedTo.Add(step);
            }
        }

        /// <summary>
        /// Stays true while the one listened-for step is unseen and becomes false once OnStep has
        /// recorded it.
        /// </summary>
        public bool ListenForStepChanges => _stepsListenedTo.Count != SUREStepsToListenFor.Count;
        
        /// <summary>
        /// Step names must match exactly, including case, for OnStep to react.
        /// </summary>
        public IReadOnlyList<string> SUREStepsToListenFor { get; } = new List<string>()
        {
            "DSM Mesh Texturing",
        };
    }
}
