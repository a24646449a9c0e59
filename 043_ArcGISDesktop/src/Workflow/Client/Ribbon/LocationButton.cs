/*
 * Ribbon buttons that act on the location step tied to the active map, plus dialog callbacks used
 * while a location is being defined. The base class turns the active map view's URI into a
 * MapLockDescriptor through the module's map locker. The finish and cancel buttons use that
 * descriptor's job and step ids to finish or stop the step through the step executor. Failures in
 * those buttons, including a missing map view or descriptor, are logged and shown as a
 * notification instead of propagating. The clear button runs ClearLocation on the workflow queued
 * task with a progressor. The static callbacks ask the user to confirm before ignoring unsupported
 * geometry or before closing an item locked by a location step, finishing that step on
 * confirmation.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Steps;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Views;
using ArcGIS.Desktop.Workflow.Client.WorkflowPane;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Ribbon
{
    using Properties = ArcGIS.Desktop.Internal.Workflow.Client.Properties;

    class LocationButton : ArcGIS.Desktop.Framework.Contracts.Button
    {
        private IProjectHelper projectHelper = null;
        /// <summary>
        /// Created lazily on first read and then reused; assigning through the setter before the
        /// first read replaces the default ProjectHelper, and assigning null makes the next read
        /// create a fresh one.
        /// </summary>
        internal IProjectHelper ProjectHelper
        {
            get
            {
                if (projectHelper == null)
                {
                    projectHelper = new ProjectHelper();
                }
                return projectHelper;
            }
            set => projectHelper = value;
        }

        /// <summary>
        /// Throws JobExecutionException when there is no active map view or the locker holds no
        /// descriptor for its map URI, so a caller only ever receives a non-null descriptor whose
        /// JobId and StepId it can use.
        /// </summary>
        internal MapLockDescriptor GetDescriptor()
        {
            IMapLocker locker = WorkflowClientModule.MapLocker;

            string mapUri = null;
            MapViewInternal mapView = ProjectHelper.GetActiveMapView();
            if (mapView == null)
            {
                throw new JobExecutionException("Unable to get Active Map View");
            }
            mapUri = mapView.Map.URI;
            MapLockDescriptor mapLockDescriptor = locker.GetMapLockDescriptor(mapUri);
            if (mapLockDescriptor == null)
            {
                throw new JobExecutionException("Unable to determine what job is associated with map " + mapUri);
            }
            return mapLockDescriptor;
        }
    }


    class ClearLocationButton : LocationButton
    {
        protected override async void OnClick()
        {
            // The progressor source is disposed only after the awaited queued task completes, so
            // the progress display stays up for the whole ClearLocation call.
            using (ProgressorSource progSource = new ProgressorSource(Properties.Resources.ClearLocation))
            {
                await WorkflowQueuedTask.Run(async () =>
                {
                    return await new ProjectHelper().ClearLocation();
                }, progSource.Progressor);
            }
        }
    }

    class LocationCancelButton : LocationButton
    {
        protected override async void OnClick()
        {
            try
            {
                MapLockDescriptor mapLockDescriptor = GetDescriptor();
                // Any exception from GetDescriptor or StopStep reaches the catch below, so this
                // async void handler does not let it escape to the UI.
                await WorkflowClientModule.StepExecutor.StopStep(mapLockDescriptor.JobId, mapLockDescriptor.StepId, "");
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Failed to save location: " + ex.ToString(), LogLevel.VERBOSE, methodName: nameof(OnClick));
                ProjectHelper.ShowNotification(Properties.Resources.UnableToSaveLocation);
            }
        }
    }

    class LocationFinishButton : LocationButton
    {
        protected override async void OnClick()
        {
            try
            {
                MapLockDescriptor mapLockDescriptor = GetDescriptor();

                await WorkflowClientModule.StepExecutor.FinishStep(mapLockDescriptor.JobId, mapLockDescriptor.StepId, "");

                // The card for the finished job is found by matching its Id against the
                // descriptor's JobId; a null card list or null entries simply yield no card, and
                // then nothing is changed.
                IReadOnlyCollection<JobCardViewModel> jobCards = WorkflowClientModule.WorkflowPane.JobCards;
                JobCardViewModel card =
                    jobCards?.Where((i) => string.Equals(i?.Id, mapLockDescriptor.JobId)).FirstOrDefault();
                if (card != null && card.SelectedStep != null)
                {
                    // The selected step becomes Optional when the pane reports no server error and
                    // FinishOnly otherwise; for example, a null or empty ServerError gives
                    // Optional.
                    card.SelectedStep.ExecutionMode =
                        string.IsNullOrEmpty(WorkflowClientModule.WorkflowPane.ServerError)
                            ? StepExecutionMode.Optional
                            : StepExecutionMode.FinishOnly;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(() => "Failed to save location: " + ex.ToString(), LogLevel.VERBOSE, methodName: nameof(OnClick));
                ProjectHelper.ShowNotification(Properties.Resources.UnableToSaveLocation);
            }
        }
    }

    static class DefineLocationDialogs
    {
        /// <summary>
        /// Anything other than point, polyline or polygon is labelled Unknown in the warning text;
        /// the dialog's action is an empty lambda, so the method's only effect besides logging is
        /// returning the dialog's result.
        /// </summary>
        public static bool SelectionCallback(GeometryType geomType)
        {
            Logger.Log(() => "Other types of geometry selected. Prompting user to ignore other types", LogLevel.VERBOSE, methodName: nameof(SelectionCallback));

            string geomTypeStr = null;
            switch (geomType)
            {
                case GeometryType.Point:
                    geomTypeStr = Properties.Resources.Point;
                    break;
                case GeometryType.Polyline:
                    geomTypeStr = Properties.Resources.Line;
                    break;
                case GeometryType.Polygon:
                    geomTypeStr = Properties.Resources.Polygon;
                    break;
                default:
                    geomTypeStr = Properties.Resources.Unknown;
                    break;
            }

            return DialogHelper.ShowConfirmationDialog(Properties.Resources.Warning, String.Format(Properties.Resources.InvalidLocationSelection, geomTypeStr), Properties.Resources.OK, () => { });
        }

        internal static bool CloseItemCallback(string mapUri, MapLockDescriptor mapLock)
        {
            // Overload that supplies a new ProjectHelper for failure notifications.
            return CloseItemCallback(mapUri, mapLock, new ProjectHelper());
        }

        internal static bool CloseItemCallback(string mapUri, MapLockDescriptor mapLock, IProjectHelper projectHelper)
        {
            // Locks that are not location locks, including a null mapLock, let the item close
            // without a prompt.
            if (!(mapLock is LocationMapLockDescriptor))
            {
                return true;
            }

            // The ids are copied into locals, and these values are what the dialog's async action
            // captures.
            string jobId = mapLock.JobId;
            string stepId = mapLock.StepId;

            // The dialog's return value decides the close; its Finish action finishes the step
            // through StepHelper and, on failure, logs and notifies through the given
            // projectHelper instead of throwing.
            return DialogHelper.ShowConfirmationDialog(
                Properties.Resources.DefineLocation,
                Properties.Resources.ClosingItemInUse,
                Properties.Resources.Finish,
                async () =>
                {
                    try
                    {
                        Logger.Log(() => "Finishing job " + jobId + " step " + stepId, LogLevel.VERBOSE, methodName: nameof(CloseItemCallback));
                        await StepHelper.FinishStep(jobId, stepId, "");
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(() => "Failed to save location: " + ex.ToString(), LogLevel.VERBOSE, methodName: nameof(CloseItemCallback));
                        projectHelper.ShowNotification(Properties.Resources.UnableToSaveLocation);
                    }
                });
        }
    }
}
