using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Drone2Map.BatchProject;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Drone2Map.Services
{
    /// <summary>
    /// The application's service: the open Pro project with its drone project (or batch project),
    /// the state of the processing, the licence of the advanced products and the engine's native
    /// service of the part.
    /// </summary>
    internal class Drone2MapService
    {
        private IDrone2MapService _nativeService;

        internal const string HasDrone2MapProjectState = "esri_drone2map_HasDrone2MapProjectState";
        internal const string HasDrone2MapBatchProjectState = "esri_drone2map_HasDrone2MapBatchProjectState";

        public IDroneProject CurrentD2MProject { get; private set; }

        public IDroneBatchProject CurrentD2MBatchProject { get; private set; }

        public ArcGIS.Desktop.Core.Project CurrentProProject { get; private set; }

        public bool IsProcessing { get; set; }

        public bool IsProcessingCancelled { get; set; }

        public bool IsGeneratingProduct { get; set; }

        /// <summary>
        /// The engine's service of the part (none when the engine doesn't run).
        /// </summary>
        public IDrone2MapService Drone2MapNativeService => _nativeService ??= ServiceManager.Find<IDrone2MapService>();

        /// <summary>
        /// The licence of the advanced products, as the licensing service grants it.
        /// </summary>
        public bool IsDrone2MapAdvancedLicensed => LicenseManager.LicensingService?.CanIRunDrone2MapAdvanced() == true;

        /// <summary>
        /// True for the drone project that the application has open (the same object or the same
        /// project file).
        /// </summary>
        public bool IsCurrentOpenedProject(IDroneProject project)
        {
            var current = CurrentD2MProject;
            if (project == null || current == null)
                return false;
            if (ReferenceEquals(project, current))
                return true;
            return string.Equals(Path.GetFullPath(project.ProjectFilePath), Path.GetFullPath(current.ProjectFilePath), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Makes the projects the open ones and tells the application (its states and the project
        /// events).
        /// </summary>
        internal void SetCurrentProjects(ArcGIS.Desktop.Core.Project proProject, IDroneProject droneProject, IDroneBatchProject batchProject = null)
        {
            Drone2MapModule.Instance?.WorkspaceEngineInterface.OnDroneProjectChanging();
            if (!ReferenceEquals(batchProject, CurrentD2MBatchProject))
                Drone2MapModule.Instance?.WorkspaceEngineInterface.OnDroneBatchProjectChanging();
            CurrentProProject = proProject;
            CurrentD2MProject = droneProject;
            CurrentD2MBatchProject = batchProject;
            ApplicationStateUtils.SetState(HasDrone2MapProjectState, droneProject != null);
            ApplicationStateUtils.SetState(HasDrone2MapBatchProjectState, batchProject != null);
            D2MProjectChangedEvent.Publish(proProject, droneProject);
        }

        /// <summary>
        /// While processing runs, asks the user whether it is to stop; true when nothing runs or the
        /// user agrees (the processing is then cancelled).
        /// </summary>
        public Task<bool> VerifyUserWantsToStopActionIfProcessingAsync(StopProcessingCheckMode mode)
        {
            if (!IsProcessing && !IsGeneratingProduct)
                return Task.FromResult(true);
            var result = MessageBox.Show(Messages.AreYouSureYouWantToCancelProcessing, Messages.StopProcessingProject, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
                return Task.FromResult(false);
            IsProcessingCancelled = true;
            return Task.FromResult(true);
        }

        /// <summary>
        /// Lets go of the engine's service and of the open projects at the end of the session.
        /// </summary>
        public void Shutdown()
        {
            if (_nativeService != null && Marshal.IsComObject(_nativeService))
                Marshal.ReleaseComObject(_nativeService);
            _nativeService = null;
            CurrentD2MProject = null;
            CurrentD2MBatchProject = null;
            CurrentProProject = null;
        }
    }
}
