/*
 * Maps ribbon commands to geoprocessing tool dialogs and pre-fills the tool's input from the
 * active table of contents selection. Most commands pass a tool name and an optional parameter
 * position to RunGpToolOnSelectedLayers. That method pads the earlier positions with empty strings
 * and puts the selected item in the chosen position. The selected item is the first selected layer
 * or, when no layers are selected, the first selected standalone table. The dialog then opens with
 * a fixed set of execution flags. RunGpTool opens a dialog with nothing filled in.
 * currentTOCSelectedSurfaceLayer is a separate lookup by layer type name that the geoprocessing
 * tool gallery uses.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Analyst3D;
using ArcGIS.Desktop.Internal.Analyst3D.TinEditor;

namespace ArcGIS.Desktop.Analyst3D
{
    internal partial class Commands
    {
        // generic code to get the currently selected layer
        internal static string currentTOCSelectedSurfaceLayer(string layerType)
        {
            var selectedLayers = Analyst3DModule.MappingInternal.ActiveTOC.SelectedLayers;

            if (selectedLayers.Count > 0)
            {
                // Matches the first non-null selected layer whose internal LayerType string equals
                // layerType exactly, for example the CIMLASDatasetLayer type name, and returns
                // that layer's Name.
                var layer = selectedLayers.FirstOrDefault(it => ((object)it != null) && ((IInternalLayer)it).LayerType == layerType);
                if (layer != null)
                    return layer.Name;
            }

            // An empty string, not null, means nothing matched or nothing is selected, so callers
            // test the result with string.IsNullOrEmpty.
            return string.Empty;
        }

        // generic code to get the currently selected layer
        // used ONLY by run(GPTool)OnSelectedLayer
        private static MapMember SelectedLayerName()
        {
            // Returns the selected item as a MapMember, so either a layer or a standalone table
            // can be handed to the tool.
            var selectedLayers = Analyst3DModule.MappingInternal.ActiveTOC.SelectedLayers;

            // Standalone tables are consulted only when no layers are selected. If layers are
            // selected but every entry is null, the result is null and the tables are not checked.
            if (selectedLayers.Count > 0)
            {
                var layer = selectedLayers.FirstOrDefault(it => ((object)it != null));
                if (layer != null)
                    return layer;
            }
            else
            {
                var tables = Analyst3DModule.MappingInternal.ActiveTOC.SelectedStandaloneTables;
                if (tables.Count > 0)
                    return tables[0];
            }

            // Null when neither layers nor tables are selected; that null still fills the input
            // position.
            return null;
        }

        internal static void RunGpToolOnSelectedLayers(string gptool, int paramPosition = 0)
        {
            // The array has paramPosition + 1 entries. With the default 0 it holds only the
            // selected item. For Skyline, with 2, it holds two empty strings followed by the
            // selected item.
            object[] gpToolParams = new object[paramPosition+1];
            for (int i = 0; i < paramPosition; i++)
                gpToolParams[i] = "";

            gpToolParams[paramPosition] = SelectedLayerName(); // this is the input layer

            // MakeValueArray turns the mixed objects, including the MapMember, into the list of
            // string values the tool dialog takes.
            IReadOnlyList<string> valueArray = Geoprocessing.MakeValueArray(gpToolParams);
            // The flags run the tool on the geoprocessing thread, refresh project items, add
            // outputs to the map and record the run in history; RunGpTool uses the same set.
            GPExecuteToolFlags gpFlags = GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.GPThread
              | GPExecuteToolFlags.AddOutputsToMap| GPExecuteToolFlags.AddToHistory;
            // The returned task is not awaited, so the command returns as soon as the dialog is
            // requested.
            Geoprocessing.OpenToolDialogAsync(gptool, valueArray, null, null, gpFlags);
        }

        internal static void RunGpTool(string gptool)
        {
            GPExecuteToolFlags gpFlags = GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.GPThread
              | GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory;
            // No initial values are passed, so every parameter starts empty whatever is selected.
            Geoprocessing.OpenToolDialogAsync(gptool, null, null, null, gpFlags);
        }

        internal static void LasShowSelectablePointsPropertySheet()
        {
            // Keeps only LAS dataset layers from the selection; any other selected layers are
            // ignored.
            List<Layer> selectedLayers = Analyst3DModule.MappingInternal.ActiveTOC.SelectedLayers.
                Where(x => (x is LasDatasetLayer)).ToList();

            // skip if no valid lyr selected
            if (selectedLayers.IsNullOrEmpty())
                return;

            // All selected LAS dataset layers are passed together in one call, opened on the layer
            // selection property page.
            Analyst3DModule.MappingInternal.ShowLayerProperties(
                selectedLayers, null, "esri_analyst3D_layerSelectionPropertyPage", true);
        }

        internal static void GpClassifyPointCloudUsingTrainedModel()
        {
            // Each Gp* wrapper below names one tool in toolbox.ToolName form and places the
            // selection in the first parameter unless a position is given.
            RunGpToolOnSelectedLayers("3d.ClassifyPointCloudUsingTrainedModel");
        }

        internal static void GpExtractLOD2Buildings()
        {
            RunGpToolOnSelectedLayers("3d.ExtractLOD2Buildings");
        }

        internal static void GpExtractPowerLinesFromPointCloud()
        {
            RunGpToolOnSelectedLayers("3d.ExtractPowerLinesFromPointCloud");
        }

        internal static void GpExtractObjectsFromPointCloud()
        {
            RunGpToolOnSelectedLayers("3d.ExtractObjectsFromPointCloud");
        }

        internal static void GpExtractRailsFromPointCloud()
        {
            RunGpToolOnSelectedLayers("3d.ExtractRailsFromPointCloud");
        }

        internal static void GpEvaluatePointCloudClassificationModel()
        {
            // The selected item goes in the second parameter, after one empty string.
            RunGpToolOnSelectedLayers("3d.EvaluatePointCloudClassificationModel", 1);
        }

        internal static void GpTrainPointCloudObjectDetectionModel()
        {
            // Uses RunGpTool, so this tool opens with nothing taken from the selection.
            RunGpTool("3d.TrainPointCloudObjectDetectionModel");
        }

        internal static void GpPreparePointCloudObjectDetectionTrainingData()
        {
            RunGpToolOnSelectedLayers("3d.PreparePointCloudObjectDetectionTrainingData");
        }

        internal static void GpDetectsObjectFromPointCloudsUsingTrainedModel()
        {
            RunGpToolOnSelectedLayers("3d.DetectObjectsFromPointCloudUsingTrainedModel");
        }

        internal static void GpExtrudeBetween()
        {
            RunGpToolOnSelectedLayers("3d.ExtrudeBetween");
        }

        internal static void GpLasAddFiles()
        {
            // Tools from the management and conversion toolboxes go through the same path; only
            // the prefix of the tool string differs.
            RunGpToolOnSelectedLayers("management.AddFilesToLasDataset");
        }

        internal static void GpLasBuildingMultipatch()
        {
            RunGpToolOnSelectedLayers("3d.LasBuildingMultipatch");
        }

        internal static void GpLasBuildPyramid()
        {
            RunGpToolOnSelectedLayers("management.BuildLasDatasetPyramid");
        }

        internal static void GpLasChangeCodes()
        {
            RunGpToolOnSelectedLayers("3d.ChangeLasClassCodes");
        }

        internal static void GpLasClassifyBuilding()
        {
            RunGpToolOnSelectedLayers("3d.ClassifyLasBuilding");
        }

        internal static void GpLasClassifyByFeatures()
        {
            RunGpToolOnSelectedLayers("3d.SetLasClassCodesUsingFeatures");
        }

        internal static void GpLasClassifyByRaster()
        {
            // Opens the same tool as GpSetLasClassCodesUsingRaster.
            RunGpToolOnSelectedLayers("3d.SetLasClassCodesUsingRaster");
        }

        internal static void GpLasClassifyByHeight()
        {
            RunGpToolOnSelectedLayers("3d.ClassifyLasByHeight");
        }

        internal static void GpLasClassifyByProximity()
        {
            RunGpToolOnSelectedLayers("3d.LocateLasPointsByProximity");
        }

        internal static void GpLasClassifyGround()
        {
            RunGpToolOnSelectedLayers("3d.ClassifyLasGround");
        }

        internal static void GpLasClassifyNoise()
        {
            RunGpToolOnSelectedLayers("3d.ClassifyLasNoise");
        }

        internal static void GpLasClassifyOverlap()
        {
            RunGpToolOnSelectedLayers("3d.ClassifyLasOverlap");
        }

        internal static void GpLasColorize()
        {
            RunGpToolOnSelectedLayers("3d.ColorizeLas");
        }

        internal static void GpLasConvert()
        {
            RunGpToolOnSelectedLayers("conversion.ConvertLas");
        }

        internal static void GpLasExtract()
        {
            RunGpToolOnSelectedLayers("3d.ExtractLas");
        }

        internal static void GpLasHeightMetrics()
        {
            RunGpToolOnSelectedLayers("3d.LasHeightMetrics");
        }

        internal static void GpLasRemoveFiles()
        {
            RunGpToolOnSelectedLayers("management.RemoveFilesFromLasDataset");
        }

        internal static void GpLasStats()
        {
            RunGpToolOnSelectedLayers("management.LasDatasetStatistics");
        }

        internal static void GpLasStatsAsRaster()
        {
            RunGpToolOnSelectedLayers("management.LasPointStatsAsRaster");
        }

        internal static void GpLasStatsByArea()
        {
            RunGpToolOnSelectedLayers("3d.LasPointStatsByArea");
        }

        internal static void GpLasThin()
        {
            RunGpToolOnSelectedLayers("3d.ThinLas");
        }

        internal static void GpLasTile()
        {
            RunGpToolOnSelectedLayers("3d.TileLas");
        }

        internal static void GpLasToRaster()
        {
            RunGpToolOnSelectedLayers("conversion.LasDatasetToRaster");
        }

        internal static void GpLasToSlpk()
        {
            RunGpToolOnSelectedLayers("management.CreatePointCloudSceneLayerPackage");
        }

        internal static void GpLasToTin()
        {
            RunGpToolOnSelectedLayers("3d.LasDatasetToTin");
        }

        internal static void GpInterpolateShape()
        {
            RunGpToolOnSelectedLayers("3d.InterpolateShape");
        }

        internal static void GpIntervisibility()
        {
            RunGpToolOnSelectedLayers("3d.Intervisibility");
        }

        internal static void GpLineOfSight()
        {
            RunGpToolOnSelectedLayers("3d.LineOfSight");
        }

        internal static void GpLocateOutliers()
        {
            RunGpToolOnSelectedLayers("3d.LocateOutliers");
        }

        internal static void GpPolygonVolume()
        {
            RunGpToolOnSelectedLayers("3d.PolygonVolume");
        }

        internal static void GpPreparePointCloudTrainingData()
        {
            RunGpToolOnSelectedLayers("3d.PreparePointCloudTrainingData");
        }

        internal static void GpSetLasClassCodesUsingRaster()
        {
            RunGpToolOnSelectedLayers("3d.SetLasClassCodesUsingRaster");
        }

        internal static void GpSkyline()
        {
            // The selected item fills the third parameter, behind two empty strings.
            RunGpToolOnSelectedLayers("3d.Skyline", 2);
        }

        internal static void GpSurfaceAspect()
        {
            RunGpToolOnSelectedLayers("3d.SurfaceAspect");
        }

        internal static void GpSurfaceContour()
        {
            RunGpToolOnSelectedLayers("3d.SurfaceContour");
        }

        internal static void GpSurfaceDifference()
        {
            RunGpToolOnSelectedLayers("3d.SurfaceDifference");
        }

        internal static void GpSurfaceIntersectLine()
        {
            RunGpToolOnSelectedLayers("3d.Intersect3DLineWithSurface");
        }

        internal static void GpSurfaceSlope()
        {
            RunGpToolOnSelectedLayers("3d.SurfaceSlope");
        }

        internal static void GpSurfaceStats()
        {
            // The selected item fills the second parameter, after one empty string.
            RunGpToolOnSelectedLayers("3d.AddSurfaceInformation", 1);
        }

        internal static void GpSurfaceVolume()
        {
            RunGpToolOnSelectedLayers("3d.SurfaceVolume");
        }

        internal static void GpTerrainAddFeatures()
        {
            RunGpToolOnSelectedLayers("3d.AddFeatureClassToTerrain");
        }

        internal static void GpTerrainAddPyramids()
        {
            RunGpToolOnSelectedLayers("3d.AddTerrainPyramidLevel");
        }

        internal static void GpTerrainAppendPoints()
        {
            RunGpToolOnSelectedLayers("3d.AppendTerrainPoints");
        }

        internal static void GpTerrainBuild()
        {
            // Like the other terrain wrappers, the first parameter receives the selected layer, or
            // the first selected table if no layer is selected.
            RunGpToolOnSelectedLayers("3d.BuildTerrain");
        }

        internal static void GpTerrainDeletePoints()
        {
            RunGpToolOnSelectedLayers("3d.DeleteTerrainPoints");
        }

        internal static void GpTerrainReferenceScale()
        {
            RunGpToolOnSelectedLayers("3d.ChangeTerrainReferenceScale");
        }

        internal static void GpTerrainRemoveFeatures()
        {
            RunGpToolOnSelectedLayers("3d.RemoveFeatureClassFromTerrain");
        }

        internal static void GpTerrainRemovePyramids()
        {
            RunGpToolOnSelectedLayers("3d.RemoveTerrainPyramidLevel");
        }

        internal static void GpTerrainReplacePoints()
        {
            RunGpToolOnSelectedLayers("3d.ReplaceTerrainPoints");
        }

        internal static void GpChangeTerrainResolutionBounds()
        {
            RunGpToolOnSelectedLayers("3d.ChangeTerrainResolutionBounds");
        }

        internal static void GpTerrainToPoints()
        {
            RunGpToolOnSelectedLayers("3d.TerrainToPoints");
        }

        internal static void GpTerrainToRaster()
        {
            RunGpToolOnSelectedLayers("3d.TerrainToRaster");
        }

        internal static void GpTerrainToTin()
        {
            RunGpToolOnSelectedLayers("3d.TerrainToTin");
        }

        internal static void GpTinDecimate()
        {
            // Several TIN wrapper names differ from their tool names, so trace a command by the
            // quoted tool string rather than by the method name.
            RunGpToolOnSelectedLayers("3d.DecimateTinNodes");
        }

        internal static void GpTinDelineate()
        {
            RunGpToolOnSelectedLayers("3d.DelineateTinDataArea");
        }

        internal static void GpTinDomain()
        {
            RunGpToolOnSelectedLayers("3d.TinDomain");
        }

        internal static void GpTinEdges()
        {
            RunGpToolOnSelectedLayers("3d.TinEdge");
        }

        internal static void GpTinEdit()
        {
            RunGpToolOnSelectedLayers("3d.EditTin");
        }

        internal static void GpTinNodes()
        {
            RunGpToolOnSelectedLayers("3d.TinNode");
        }

        internal static void GpTinToRaster()
        {
            RunGpToolOnSelectedLayers("3d.TinRaster");
        }

        internal static void GpTinTriangles()
        {
            RunGpToolOnSelectedLayers("3d.TinTriangle");
        }
    }
}
