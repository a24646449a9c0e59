/*
 * Two ribbon toggle buttons switch a map view in and out of a utility-network mode by asking the
 * facility module singleton about the active map view. Each button reports its checked state
 * through a static helper that returns false whenever the lookup throws. QueryAsync and OnUpdate
 * use that helper to set the state. ApplyAsync then turns the mode off, or for associations on,
 * through the module's async enable and disable methods.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using System.Windows;
using InternalSelectionType = ArcGIS.Desktop.Internal.Mapping.SelectionType;
using ImageSource = System.Windows.Media.ImageSource;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
    internal sealed class EnableContainerEditModeButton : ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon.ToggleButtonBase
    {
        /// <summary>
        /// Internal and empty: all state lives in the facility module, keyed by the active map.
        /// </summary>
        internal EnableContainerEditModeButton()
        {
        }

        /// <summary>
        /// Return whether or not container editing mode is enabled for the active map.
        /// </summary>
        /// <returns></returns>
        public override Task<bool?> QueryAsync()
        {
            // Completes at once; the check runs on the calling thread.
            return Task.FromResult<bool?>(IsInEditMode());
        }

        /// <summary>
        /// The containerEditMode argument is never read; the action depends only on the current
        /// mode. When the map is not in edit mode, only the framework state is deactivated and
        /// nothing else runs.
        /// </summary>
        public override async Task ApplyAsync(bool containerEditMode)
        {
            if (!IsInEditMode())
            {
                ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate("esri_networkanalysis_utility_active_container_state");
                return;
            }

            // show progress dialog
            string inputmapURI = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView.Map.URI;
            // Unchecked before the await, so the button already shows off while the progress
            // dialog is running.
            IsChecked = false;
            var progDlg = new ProgressorSource(Properties.Resources.ExitContainmentView, false);
            // Exit editing first, then clear the selection, then switch tool; the selection is
            // cleared only after the mode has been left.
            await NetworkAnalysisFacilityModule.Singleton.DisableContainerEditingMode(inputmapURI, progDlg.Progressor);
            NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView.ClearSelection(false);

            // set default tool,
            await NetworkAnalysisFacilityModule.Singleton.SetCurrentToolAsync("esri_networkanalysis_utility_Containment_Btn");
        }

        protected override void OnUpdate()
        {
            IsChecked = IsInEditMode();
        }

        /// <summary>
        /// Any exception, such as no active map view making ActiveMapView null, is swallowed, and
        /// the mode reads as off.
        /// </summary>
        private static bool IsInEditMode()
        {
            try
            {
                string mapURI = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView.Map.URI;
                return NetworkAnalysisFacilityModule.Singleton.IsContainerEditingModeEnabled(mapURI);
            }
            catch { }
            return false;
        }
    }

    #region class ViewAssociationsModeButton
    
    internal sealed class ViewAssociationsModeButton : ArcGIS.Desktop.Internal.Core.CommonControls.Ribbon.ToggleButtonBase
    {
        internal ViewAssociationsModeButton()
        {
        }

        /// <summary>
        /// Return whether or not view associations mode is enabled for the active map view.
        /// </summary>
        /// <returns></returns>
        public override Task<bool?> QueryAsync()
        {
            return Task.FromResult<bool?>(IsInViewMode());
        }
        
        /// <summary>
        /// Only a request to turn on while the mode is off enables it; every other case, including
        /// turn-on while already on, goes to the disable branch.
        /// </summary>
        public override async Task ApplyAsync(bool turnOnViewMode)
        {
            MapViewInternal view = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
            if (turnOnViewMode && !IsInViewMode())
            {
                // turn on view associations (bounding box = current view)
                Envelope currentExtent = view.GetExtent();
                ArcGIS.Core.Internal.CIM.EnvelopeN drawExtent = null;
                await QueuedTask.Run(() =>
                {
                    // Relative expand shrinks the extent to 99% about its centre, e.g. width 1000
                    // becomes 990.
                    Envelope viewExtent = currentExtent.Expand(0.99, 0.99, true);
                    // Assigned inside the lambda and read only after the await, so drawExtent is
                    // filled before it is passed on.
                    drawExtent = new ArcGIS.Core.Internal.CIM.EnvelopeN() { XMin = viewExtent.XMin, XMax = viewExtent.XMax, YMin = viewExtent.YMin, YMax = viewExtent.YMax, SpatialReference = view.CIMSpatialReference };
                });
                await NetworkAnalysisFacilityModule.Singleton.EnableViewAssociationsModeAsync(view,
                    drawExtent,
                    ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
            }
            else 
            {
                // turn off view associations
                await NetworkAnalysisFacilityModule.Singleton.DisableViewAssociationsModeAsync(view, ArcGIS.Desktop.Framework.Threading.Tasks.Progressor.None);
            }
        }

        /// <summary>
        /// Same pattern as IsInEditMode: any failure reads as mode off.
        /// </summary>
        private static bool IsInViewMode()
        {
            try
            {
                MapViewInternal view = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
                return NetworkAnalysisFacilityModule.Singleton.IsAssociationsViewModeEnabled(view);
            }
            catch { }
            return false;
        }
    }
    #endregion class ViewAssociationsModeButton
}
