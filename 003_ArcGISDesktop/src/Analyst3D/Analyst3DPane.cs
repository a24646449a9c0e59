/*
 * Command handlers for TIN editing and the terrain dataset wizard, driven by the active table of
 * contents selection or the context-menu project item. The TIN commands take the first selected
 * TIN layer and start or stop an editing session on the shared TinEditor singleton, then switch
 * ribbon state and tabs to match. The Can* properties read that singleton's active session, so
 * they report false whenever no session is open. The terrain command checks the context-menu item,
 * then initializes and shows the wizard dock pane.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization;
using ArcGIS.Desktop.Internal.Analyst3D.TinEditor;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Utility;
using ArcGIS.Desktop.Mapping;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Analyst3D
{
    /// <summary>
    /// Dock pane view model that adds nothing to DockPane; its constructor does no setup.
    /// </summary>
    internal class Analyst3DViewModel : DockPane
    {
        public Analyst3DViewModel()
        {
        }
    }

    internal partial class Commands
    {
        internal static void ShowTinEditingTools()
        {
            // make sure pressing the Tin Editing button while a Tin
            // layer isn't selected doesn't cause a crash

            var selectedLayers = Analyst3DModule.MappingInternal.ActiveTOC.SelectedLayers;
            // Only the first TIN layer in the selection is edited; a null selection list, or a
            // selection with no TIN layer, leaves layer null and the command returns.
            var layer = selectedLayers?.FirstOrDefault(a => a is TinLayer);

            var currentLayer = layer as TinLayer;
            if (currentLayer == null)
                return;

            var _terrainManagementService = Analyst3DModule.SurfaceLayerService;

            // StartEditing reports success as the task's bool result. The continuation may run off
            // the UI thread, so the state, tab and tool changes are sent back through
            // RunOnUIThread.
            TinEditor.Instance.StartEditing(currentLayer, Analyst3DModule.MappingInternal.ActiveMapView)
                .ContinueWith((x) =>
                {
                    if (x.Result)
                    {
                        ArcGIS.Desktop.Internal.Mapping.Utilities.RunOnUIThread(() =>
                        {
                            FrameworkApplication.State.Activate("esri_analyst3D_EditingTINLayerState");
                            FrameworkApplication.ActivateTab("esri_analyst3D_TinEditorTab");
                            TinEditor.Instance.ResetToMappingExploreTool();
                        });
                    }
                    else
                    {
                        // A false result shows an error message box saying the layer cannot be
                        // edited, and leaves ribbon state and tabs unchanged.
                        string notificationCaption = Internal.Analyst3D.LocalResources.TinDatasetRes.CannotEditNotification_Title;
                        DialogManager.ShowMessageBox(
                          Internal.Analyst3D.LocalResources.TinDatasetRes.CannotEditNotification_Message,
                          notificationCaption,
                          System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                });
        }

        internal static void CloseTinEditingTools()
        {
            // Editing is stopped first and in every case; the TIN data tab is reopened only if a
            // TIN layer is still among the selected layers.
            TinEditor.Instance.StopEditing();
            var selectedLayers = Analyst3DModule.MappingInternal.ActiveTOC.SelectedLayers;
            var layer = selectedLayers?.FirstOrDefault(a => a is TinLayer);

            // reset the tab selection
            if (layer is TinLayer)
                FrameworkApplication.ActivateTab("esri_analyst3D_TINLayerDataTab");
        }

        internal static bool CanSetTinToConstrained
        {
            get
            {
                var session = TinEditor.Instance.ActiveEditionSession;
                // True only while a session exists that is not already constrained Delaunay, so
                // the command is disabled both with no session and after the conversion.
                return (session != null && !session.IsConstrainedDelaunay);
            }
        }

        internal static void SetTinToConstrained()
        {
            // With no active session, the null-conditional call makes this a no-op; the two save
            // commands below behave the same way.
            TinEditor.Instance.ActiveEditionSession?.SetToConstrainedDelaunay();
        }

        internal static bool CanDiscardTinEdits
        {
            get
            {
                var session = TinEditor.Instance.ActiveEditionSession;
                // Enabled only when a session is open and has unsaved changes.
                return (session != null && session.IsDirty);
            }
        }

        internal static void DiscardTinEdits()
        {
            TinEditor.Instance.DiscardTinEdits();
        }

        internal static void SaveTinEdits()
        {
            TinEditor.Instance.ActiveEditionSession?.SaveEdits();
        }

        internal static void SaveTinEditsAs()
        {
            TinEditor.Instance.ActiveEditionSession?.SaveTinEditsAs();
        }

        internal static IInternalCoreModule InternalCoreModule
        {
            // Null when no module with that ID is loaded or when it does not implement
            // IInternalCoreModule; callers use ?. to cope with that.
            get { return FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule; }
        }

        internal static async Task LaunchCreateTerrainDatasetWizard()
        {
            // Returns without doing anything when there is no context-menu item or when the item
            // is not a feature dataset the terrain wizard accepts.
            var item = InternalCoreModule?.GetContextMenuProjectItem();

            // if the feature dataset isn't compatible, return here
            if (item == null || !TerrainGPUtils.IsFeatureDatasetAndCompatibleWithTerrainWizard(item))
                return;

            // get the dockpane object
            var dp = FrameworkApplication.DockPaneManager.Find("esri_analyst3d_terrainWizardDockPane");
            // A missing pane, or one of another type, ends the command silently.
            var wizardPane = dp as TerrainWizardDockPaneViewModel;
            if (wizardPane == null)
                return;

            // initialize the dockpane with the given feature dataset
            await wizardPane.Initialize(item);
            // Initialize is awaited before Activate, so the pane is shown only after it has been
            // loaded with the feature dataset.
            wizardPane.Activate();
        }

    }
}
