/*
 * Serves as the Location Referencing add-in module in ArcGIS Pro. The framework calls Initialize
 * and Uninitialize, which create and dispose the shared LocationReferencingModel and an edit event
 * listener; static members reach that instance state through a singleton looked up by module id.
 * Command handlers call the Show methods, and most of them pass a new view, a title and two help
 * context ids to ShowRouteEditView. That method activates the main tool dock pane, picks a help id
 * by the user's documentation preference and loads the view. Other entries open their own dock
 * panes or dialogs, LRS enablement calls run on QueuedTask, and GetLayerLRSEntityType reads the
 * extension's cached layer infos.
 */
namespace ArcGIS.Desktop.Internal.LocationReferencing
{
    using System;
    using System.Linq;
    using System.Windows;
    using Desktop.LocationReferencing;
    using Desktop.LocationReferencing.Listeners;
    using LRModels = Desktop.LocationReferencing.Models;
    using ArcGIS.Core.CIM;
    using ArcGIS.Desktop.Framework;
    using ArcGIS.Desktop.Framework.Contracts;
    using ArcGIS.Desktop.Framework.Threading.Tasks;
    using ArcGIS.Desktop.Internal.Mapping;
    using ArcGIS.Desktop.Mapping;
    using System.Threading.Tasks;

    public sealed class LocationReferencingModule : Module
    {
        /// <summary>
        /// FindModule uses this id to resolve the singleton, so it must match the id the module is
        /// registered under.
        /// </summary>
        private const string LocationReferencingModuleId = "esri_locationreferencing_module";

        private const string LocationReferencingLocksTableDockPaneId = "esri_locationreferencing_locks_table_dockPane";

        private const string LocationReferencingDockPaneId = "esri_locationreferencing_dockPane";

        internal const string LRMapEnabledStateId = "esri_map_locationReferencing";

        private const string LocationReferencingHierarchyDockPaneId = "esri_locationreferencing_hierarchy_dockPane";

        private const string LocationReferencingTemplateWizardDockPaneId = "esri_locationreferencing_templateWizardDockPane";

        /// <summary>
        /// Static so that the static members can reach the instance fields; it is filled on the
        /// first access to This.
        /// </summary>
        private static LocationReferencingModule _thisModule;
        private LocationReferencingModel _locationReferencing;
        /// <summary>
        /// Created eagerly by Initialize when a map is active, otherwise lazily by EditListener;
        /// Uninitialize disposes it and clears the field.
        /// </summary>
        private static EditEventListener _editListener;
        /// <summary>
        /// Created lazily by GPListener on first access.
        /// </summary>
        private static GPMessageListener _gpMessageListener;

        /// <summary>
        /// Retrieve the singleton instance to this module here
        /// </summary>
        private static LocationReferencingModule This
        {
            // Because of ??=, the lookup repeats only while the field is null; if FindModule
            // returns null or another type, the as cast yields null and the next access tries
            // again.
            get { return _thisModule ??= FrameworkApplication.FindModule(LocationReferencingModuleId) as LocationReferencingModule; }
        }

        public LocationReferencingModule()
        {
            Logger.Info("Creating LocationReferencing module");
        }

        internal static LocationReferencingModel LocationReferencing
        {
            // The model is null before Initialize and after Uninitialize, which is why
            // IsActiveMapLRSEnabled checks it before use.
            get { return LocationReferencingModule.This._locationReferencing; }
        }

        /// <summary>
        /// Returns the LRS entity type as an int, or none for an item that is not a layer or table
        /// map member, that has no dataset name or no matching layer info, or whose lookup throws.
        /// </summary>
        public static int GetLayerLRSEntityType(object item)
        {
            try
            {
                // The layer and table pattern variables serve only as type tests: item must
                // implement IInternalMapMember and also be a Layer or a StandaloneTable.
                if (!(item is IInternalMapMember mapMember) || (!(item is Layer layer) && !(item is StandaloneTable table)))
                {
                    return ((int)LrsEntityType.none);
                }

                var dataConnection = mapMember.DataConnection;
                // Feature dataset connections are tested first because they carry their own
                // Dataset property; a standard connection supplies the other case, and any other
                // connection type gives null.
                string datasetName = (dataConnection is CIMFeatureDatasetDataConnection) ? ((CIMFeatureDatasetDataConnection)dataConnection).Dataset : (dataConnection as CIMStandardDataConnection)?.Dataset;

                //Check for null and empty
                if(datasetName is null || datasetName.IsEmpty())
                    return ((int)LrsEntityType.none);

                // Keeps only the cached infos that have an LRS and whose LayerId equals the
                // member's ID; if several match, the first one in cache order decides the result.
                var lrsRelatedLayerInfo = LocationReferencing.LRExtension.ActiveMapLrsLayerInfos.Safe().ToList()
                    .FindAll(lli => lli.Lrs != null && lli.LayerId == mapMember.ID);

                if (lrsRelatedLayerInfo.IsNotEmpty())
                {
                    return (int)lrsRelatedLayerInfo[0].LrsEntityType;
                }
            }
            catch (Exception e)
            {
                // Any failure, including a missing model, is logged and falls through to none, so
                // callers never receive an exception from this method.
                Logger.Error(e);
            }

            return ((int)LrsEntityType.none);
        }

        internal static EditEventListener EditListener
        {
            // The listener is built on first use; if its constructor throws, the error is logged,
            // null is returned, and the next access tries to build it again.
            get
            {
                if (_editListener == null)
                {
                    try
                    {
                        _editListener = new EditEventListener();
                    }
                    catch (Exception e)
                    {
                        _editListener = null;
                        Logger.Error(e);
                    }
                }

                return _editListener;
            }
        }

        internal static GPMessageListener GPListener
        {
            // Same lazy pattern as EditListener: a failed construction is logged, yields null and
            // is retried on the next access.
            get
            {
                if (_gpMessageListener == null)
                {
                    try
                    {
                        _gpMessageListener = new GPMessageListener();
                    }
                    catch (Exception e)
                    {
                        _gpMessageListener = null;
                        Logger.Error(e);
                    }
                }

                return _gpMessageListener;
            }
        }

        #region Overrides

        /// <summary>
        /// Called by Framework when the module is initialized
        /// </summary>
        /// <returns>False if initialization failed, otherwise True</returns>
        protected override bool Initialize()
        {
            Logger.Info("Initializing LocationReferencing module");
            // If the base initialization fails, the method returns before creating any state, so
            // LocationReferencing stays null.
            if (!base.Initialize())
                return false;

            _locationReferencing = new LocationReferencingModel();
            // The LRS layer cache for the active map is filled at startup whatever the value of
            // ActiveMapId; GetLayerLRSEntityType later reads this cache.
            _locationReferencing.LRExtension.CacheLrsLayers(MapUtilities.ActiveMapId);

            // A non-negative ActiveMapId is treated as an active map; without one, the listener is
            // left for EditListener to create on demand.
            if (MapUtilities.ActiveMapId >= 0)
            {
                _editListener = new EditEventListener();
            }

            return true;
        }

        /// <summary>
        /// Called by Framework when ArcGIS Pro is uninitialized
        /// </summary>
        protected override void Uninitialize()
        {
            Logger.Info("Uninitializing LocationReferencing module");
            base.Uninitialize();
            // The null checks let Uninitialize run after a failed or partial Initialize, and
            // clearing the fields stops the static accessors from handing out disposed objects.
            if (_locationReferencing != null)
            {
                _locationReferencing.Dispose();
                _locationReferencing = null;
            }
            
            if(_editListener != null)
            {
                _editListener.Dispose();
                _editListener = null;
            }
        }

        #endregion Overrides

        internal static Task OnClick()
        {
            return null;
        }

        internal static Task<bool> IsActiveMapLRSEnabled()
        {
            // The service call runs inside QueuedTask.Run, on ArcGIS Pro's worker thread. The
            // result is false when the model or its service is missing; otherwise it reflects the
            // current project and active map.
            return QueuedTask.Run(() =>
            {
                return LocationReferencing != null && LocationReferencing.Service != null
                    ? LocationReferencing.Service.IsLrsEnabled(MapUtilities.CurrentProjectId,
                        MapUtilities.ActiveMapId)
                    : false;
            });
        }

        internal static Task MakeMapLRSEnabled(int projectId, int mapId)
        {
            return QueuedTask.Run(() =>
            {
                // Enables LRS for the project and map ids the caller passes, not for the current
                // project or the active map.
                LocationReferencing.Service.EnableLrs(projectId, mapId);
            });
        }

        internal static void ShowCreateRouteView()
        {
            // The two strings are the help context ids, the first for APR mode and the second for
            // RH mode; the other parameters keep their defaults, so extension state and the active
            // tool are reset.
            ShowRouteEditView(ToolNameRes.CreateRoute, new CreateRouteView(), "120001232", "120003606");
        }

        internal static void ShowRealignRouteView()
        {
            // Extension state is reset only when no centerlines are chosen in the active map, so
            // an existing centerline choice carries into the realign tool.
            ShowRouteEditView(ToolNameRes.RealignRoute, new RealignRouteView(), "120001430", "120003608",
                resetExtensionState: LocationReferencing.LRExtension.ActiveMapChosenCenterlines.IsEmpty());
        }

        internal static void ShowRetireRouteView()
        {
            ShowRouteEditView(ToolNameRes.RetireRoute, new RetireRouteView(), "120001426", "120003610");
        }

        internal static void ShowExtendRouteView()
        {
            ShowRouteEditView(ToolNameRes.ExtendRoute, new ExtendRouteView(), "120001424", "120003607");
        }

        internal static void ShowReassignRouteView()
        {
            ShowRouteEditView(ToolNameRes.ReassignRoute, new ReassignRouteView(), "120001425", "120003609");
        }

        internal static void ShowReverseRouteView()
        {
            ShowRouteEditView(ToolNameRes.ReverseRoute, new ReverseRouteView(), "120003623", "120003611");
        }

        internal static void ShowRenameRouteView()
        {
            ShowRouteEditView(ToolNameRes.RenameRoute, new RenameRouteView(), "120003911", "120003912");
        }

        internal static void ShowAddCalibrationPointView(LRModels.CalibrationPointModel calibrationPointModel)
        {
            // The two false arguments keep the extension state and the active tool after
            // execution; the given calibration point model goes to the view.
            ShowRouteEditView(ToolNameRes.AddCalibrationPoint, new AddCalibrationPointView(calibrationPointModel),
                "120002548", "120003612", false, false);
        }

        internal static void ShowEditCalibrationPointView(LRModels.CalibrationPointModel calibrationPointModel)
        {
            ShowRouteEditView(ToolNameRes.EditCalibrationPoint, new EditCalibrationPointView(calibrationPointModel),
                "120002549", "120003613", false, false);
        }

        internal static void ShowDeleteCalibrationPointView(LRModels.CalibrationPointModel calibrationPointModel)
        {
            ShowRouteEditView(ToolNameRes.DeleteCalibrationPoint, new DeleteCalibrationPointView(calibrationPointModel),
                "120002550", "120003614", false, false);
        }

        internal static void ShowSplitCenterlineByMeasureView(CenterlineSplitModel centerlineSplitModel)
        {
            // Like the calibration point views, this keeps extension state and the active tool,
            // and hands the split model to the view.
            ShowRouteEditView(ToolNameRes.SplitCenterlineByMeasure, new SplitCenterlineByMeasureView(centerlineSplitModel),
            "120002551", "120003624", false, false);
        }

        internal static void ShowSplitCenterlineIntoSinglepartFeaturesView()
        {
            var view = new SplitCenterlineIntoSinglepartsView();
            // No help ids are given, so ShowRouteEditView hides the help icon for this tool.
            ShowRouteEditView(ToolNameRes.SplitCenterlinesIntoSinglepartFeatures, view);
        }

        #region Locks Table

        /// <summary>
        /// Called when the LR Locks table button is clicked
        /// </summary>
        internal static void ShowLocksTableView()
        {
            // The as cast gives the locks table view model, which then loads a new LocksTableView.
            var tbDockPane = ShowDockPane(LocationReferencingLocksTableDockPaneId) as LRLocksTableDockPaneViewModel;
            tbDockPane.ShowToolView(new LocksTableView());
        }

        #endregion Locks Table

        #region Template Wizard

        /// <summary>
        /// Called when the LR Template Wizard button is clicked
        /// </summary>
        internal static void ShowTemplateWizardView()
        {
            // This only activates the wizard pane; no view is loaded into it here.
            ShowDockPane(LocationReferencingTemplateWizardDockPaneId);
        }

        #endregion Template Wizard

        #region Tool Views

        /// <summary>
        /// Loads to view to the tool dock pane.
        /// </summary>
        /// <typeparam name="TViewModel">The data context view model of the view to show</typeparam>
        /// <param name="view">The view</param>
        private static void ShowRouteEditView<TViewModel>(string title, BaseRouteEditView<TViewModel> view, string aprHelpContextId = "", string rhHelpContextId = "", bool resetExtensionState = true, bool resetActiveToolAfterExecution = true) where TViewModel : BaseRouteEditViewModel
        {
            // ShowDockPane finds and activates the pane; if the result is not an
            // LRDockPaneViewModel, a warning is logged and no view is loaded.
            if (ShowDockPane(LocationReferencingDockPaneId) is not LRDockPaneViewModel dockpane)
            {
                Logger.Warn("Dock pane is of an unexpected type.");
                return;
            }

            // Pass the new view a reference to the view model dock pane
            view.ParentViewModel = dockpane;

            // Select the help context document: RH or APR 
            var editingSettings = new LRModels.EditingSettings();
            // An empty id or "0" counts as no id, and only the id for the current preference mode
            // is used. For example, in RH mode with an APR id but an empty RH id, the final else
            // hides the help icon.
            if(!string.IsNullOrEmpty(aprHelpContextId) && aprHelpContextId != "0" && editingSettings.DocumentationPreferenceMode == DocumentationPreferenceModeEnum.APR)
            {
                dockpane.HelpContextId = aprHelpContextId;
                dockpane.ShowHelpIcon = Visibility.Visible;
            }
            else if(!string.IsNullOrEmpty(rhHelpContextId) && rhHelpContextId != "0" && editingSettings.DocumentationPreferenceMode == DocumentationPreferenceModeEnum.RH)
            {
                dockpane.HelpContextId = rhHelpContextId;
                dockpane.ShowHelpIcon = Visibility.Visible;
            }
            else
            {
                dockpane.ShowHelpIcon = Visibility.Hidden;
            }

            // The reset flags are passed through unchanged, so the dock pane decides what to
            // reset.
            dockpane.ShowToolView(title, view, resetExtensionState, resetActiveToolAfterExecution);
        }

        #endregion Tool Views

        #region Performance Tools

        internal static void ShowLRSHierarchyView()
        {
            // The as cast gives the hierarchy view model, which then loads a fresh
            // LRSHierarchyView.
            var tbDockPane = ShowDockPane(LocationReferencingHierarchyDockPaneId) as LRSHierarchyDockPaneViewModel;
            tbDockPane.ShowToolView(new LRSHierarchyView());
        }

        #endregion Performance Tools

        internal static void ShowAttributeSetView()
        {
            var model = new AttributeSetViewModel();
            // The view model is disposed as soon as ShowDialog returns, so each call works with a
            // new model; the next two dialog entries follow the same pattern.
            MapUtilities.ShowDialog(model);
            model.SafeDispose();
        }

        internal static void ShowSetTimeView()
        {
            var model = new SetTimeViewModel();
            MapUtilities.ShowDialog(model);
            model.SafeDispose();
        }

        internal static void ShowConfigureEventReplacement()
        {
            var model = new ConfigureEventReplacementViewModel();
            MapUtilities.ShowDialog(model);
            model.SafeDispose();
        }

        internal static void ShowAddPointEventView()
        {
            // The four add event entries share AddEventView and differ only in the AddEventType
            // they pass, their title and their help ids.
            ShowRouteEditView(ToolNameRes.AddPointEvent, new AddEventView(AddEventType.singlePointEvent), "120003626", "120003628");
        }

        internal static void ShowAddLineEventView()
        {
            ShowRouteEditView(ToolNameRes.AddLineEvent, new AddEventView(AddEventType.singleLineEvent), "120003627", "120003629");
        }

        internal static void ShowAddMultiplePointEventsView()
        {
            ShowRouteEditView(ToolNameRes.AddMultiplePointEvents, new AddEventView(AddEventType.multiplePointEvents), "120003670", "120003671");
        }

        internal static void ShowAddMultipleLineEventsView()
        {
            ShowRouteEditView(ToolNameRes.AddMultipleLineEvents, new AddEventView(AddEventType.multipleLineEvents), "120003672", "120003673");
        }

        internal static void ShowEventReplacementView()
        {
            // Event replacement has its own view; ShowConfigureEventReplacement opens the related
            // settings dialog.
            ShowRouteEditView(ToolNameRes.EventReplacement, new ReplaceEventView(), "120003766", "120003767");
        }

        internal static void ShowSplitEventView()
        {
            ShowRouteEditView(ToolNameRes.SplitEvent, new SplitEventView(), "120003668", "120003669");
        }

        internal static void ShowMergeEventsView()
        {
            ShowRouteEditView(ToolNameRes.MergeEvents, new MergeEventsView(), "120003762", "120003763");
        }

        internal static void ShowDynamicSegmentationView()
        {
            ShowRouteEditView(ToolNameRes.DynamicSegmentation, new DynamicSegmentationView(), "120003774", "120003776");
        }

        /// <summary>
        /// Hides the specified Dock Pane
        /// </summary>
        /// <param name="damlId">The DamlId for the dock pane</param>
        public static void HideDockPane(string damlId = LocationReferencingDockPaneId)
        {
            // FindDockPane is called with its default createIfNeeded of true; panes that are not
            // LRDockPaneViewModel, and panes that are not visible, are left alone.
            var dockpane = FindDockPane(damlId) as LRDockPaneViewModel;
            if (dockpane != null && dockpane.IsVisible)
                dockpane.Hide();
        }

        /// <summary>
        /// Shows the specified Dock Pane
        /// </summary>
        /// <param name="damlId">The DamlId for the dock pane</param>
        private static DockPane ShowDockPane(string damlId)
        {
            var dockpane = FindDockPane(damlId);
            if (dockpane == null)
                return null;

            // The pane is activated before it is returned, so callers can load a view into a pane
            // that is already showing.
            dockpane.Activate();
            return dockpane;
        }

        /// <summary>
        /// Finds the specified Dock Pane
        /// </summary>
        /// <param name="damlId">The DamlId for the dock pane</param>
        private static DockPane FindDockPane(string damlId, bool createIfNeeded = true)
        {
            // When createIfNeeded is false and the pane has not been created yet, null is returned
            // instead of calling Find.
            if (!createIfNeeded && !FrameworkApplication.DockPaneManager.IsDockPaneCreated(damlId))
                return null;

            return FrameworkApplication.DockPaneManager.Find(damlId);
        }
    }
}
