/*
 * Opens the geoprocessing dialog that loads territory records into the active level. After a
 * successful run it zooms the active map to the loaded level's layer. The level name is captured
 * on the QueuedTask worker and used twice: to compose the tool's level parameter and, in the
 * completion callback, to find the matching feature layer inside the solution's composite layer.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Load Data button.
    /// </summary>
    internal class LoadDataButton : TDButton
    {
        internal LoadDataButton()
        {
            this.Implementation = OpenImportDialogAsync;
            // Enabled for any level from index 0 up, but not without a solution.
            this.Predicate = () => ((_activeSolution?.ActiveLevel ?? -1) >= 0);
        }

        /// <summary>
        /// Open LoadTerritoryRecords geoprocessing tool dialog.
        /// </summary>
        public async Task OpenImportDialogAsync()
        {
            if (this.Predicate() == false) return;

            string levelParameter = "";
            // Kept outside the worker lambda so the completion callback can match layers by the
            // same name later.
            string levelName = "";

            await QueuedTask.Run(() =>
            {
                int activeLevel = _activeSolution.ActiveLevel;

                levelName = _activeSolution.GetLevelName(_activeSolution.Levels[activeLevel]);
                levelParameter = ComposeGPTDLevelParameterValue(levelName, activeLevel);
            });

            string[] parameters = {
                _activeSolution.SolutionLayerURI,
                 levelParameter
                };
            await Geoprocessing.OpenToolDialogAsync("LoadTerritoryRecords_td", parameters,
                null,
                (e, o) =>
                {
                    // Only a finished run with error code zero triggers the zoom and redraw.
                    if (e == "OnEndExecute" && (o as IGPResult).ErrorCode == 0)
                    {
                        // Each lookup is checked in turn: the mapping module, an active map view,
                        // then a composite layer found by the solution's ID. If any is missing,
                        // the zoom is skipped.
                        IInternalMappingModule mapModule = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
                        if (mapModule != null && mapModule.ActiveMapView != null)
                        {
                            var solutionCompositeLayer = mapModule.GetLayer(_activeSolution.ID) as CompositeLayer;
                            if (solutionCompositeLayer != null)
                            {
                                // Every feature layer whose name equals the level name triggers a
                                // zoom; with several matches the last one decides the final
                                // extent.
                                foreach (var l in solutionCompositeLayer.Layers)
                                {
                                    if (l is FeatureLayer && l.Name == levelName)
                                        mapModule.ActiveMapView.ZoomTo(l.QueryExtent(true));
                                }
                                // Redraws once after the loop, even when no layer matched.
                                mapModule.ActiveMapView.Redraw(true);
                            }
                        }
                    }
                },
                GPExecuteToolFlags.Default,
                // don't show tool help
                GPToolDialogFlags.NoRecreateContent | GPToolDialogFlags.NoGenerateCommandLine,
                null
                );
        }
    }
}
