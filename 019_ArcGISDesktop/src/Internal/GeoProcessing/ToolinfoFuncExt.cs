/*
 * Fixed texts for the hydrology answers: a category label, instructions about choosing among tool
 * Id workflows, the "sa" toolbox's tool ids, workflows built from those ids, task names, and a
 * note that ties two ids together. Every member is a compile-time constant, so each interpolated
 * string may only use other constants. No state is shared and no call order is needed.
 */
namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The assistant's tool-info texts that the raster analysis skills read by 'using static': the hydrology
  /// tool ids, workflows, tasks and notes (the same texts the raster analysis assistant extension answers with).
  /// </summary>
  internal static class ToolinfoFuncExt
  {
    internal static class RasterAnalysisFunc
    {
      internal const string unconvential = "Unconventional";
      /// <summary>
      /// The paragraph is joined at compile time from literal pieces. Its $ pieces have no holes,
      /// and each paragraph ends in a newline.
      /// </summary>
      internal const string resultInstruction = "To preform the hydrological task you will choose one of the following tool **Id** workflows. " +
        $" There are so many ways to achieve the same task, depending on the user's needs, data, and their knowledge of the tools." +
        " Sometimes the same output can be achieved using multiple tools (e.g. Flow Accumulation and Derive Continuous Flow both output " +
        "a flow accumulation raster, and Stream order can be assigned directly using the Stream Order tool, but sa.DeriveStreamAsRaster and sa.DeriveStreamAsLine " +
        "tools can also assign stream order as optional outputs). There are many other examples. \n" +
        $"There are of course \"standard\" or \"recommended\" workflows for each task. Otherwise it depends on user's needs, data, and their knowledge of the tools.\n";
      /// <summary>
      /// This is a constant interpolated string with no holes, so it reads as a plain literal.
      /// </summary>
      internal const string resultInstructionReminder = $"Remember, the tool **Id** workflows are an exhaustive list.  So if you think you can pair it down. The user will choose the one that best fits their needs, data, and knowledge of the tools.";
      /// <summary>
      /// Each tool id has the "alias.Name" form, the same call name that SearchTools.getToolInfo
      /// matches, ignoring case, against a tool's short execute path.
      /// </summary>
      internal const string fill = "sa.Fill";
      internal const string sink = "sa.Sink";
      internal const string flowDirection = "sa.FlowDirection";
      internal const string flowAccumulation = "sa.FlowAccumulation";
      internal const string deriveContinuousFlow = "sa.DeriveContinuousFlow";
      internal const string deriveStreamAsRaster = "sa.DeriveStreamAsRaster";
      internal const string deriveStreamAsLine = "sa.DeriveStreamAsLine";
      internal const string streamOrder = "sa.StreamOrder";
      internal const string streamLink = "sa.StreamLink";
      internal const string snapPourPoint = "sa.SnapPourPoint";
      /// <summary>
      /// A workflow lists tool ids in run order, separated by " &gt; ". For example, splitting wf2
      /// on " &gt; " gives sa.Fill, sa.Sink and sa.Fill, each equal to a constant above. The ids
      /// are written out rather than interpolated, so renaming fill or sink leaves these strings
      /// unchanged.
      /// </summary>
      internal const string wf1 = "sa.Sink > sa.Fill";
      internal const string wf2 = "sa.Fill > sa.Sink > sa.Fill";
      internal const string wf3 = "sa.FlowDirection > sa.Sink > sa.Fill";
      /// <summary>
      /// The underscored pair keeps the fourth workflow together with its reason text, which says
      /// not to suggest it; none of the plain wf names is numbered 4.
      /// </summary>
      internal const string _wf4 = "sa.FlowDirection > sa.Fill";
      internal const string _wf4_reason = "Should not do this, do not suggest.  Trial and error, if flow direction is not good, then fill, so that you can fill the sinks in surface raster";
      internal const string wf5 = "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill";
      /// <summary>
      /// The task names are plain phrases with no tool ids in them.
      /// </summary>
      internal const string createAHydrologicallyConditionedDEM = "Create a hydrologically conditioned DEM";
      internal const string identifySinksInADEM = "Identify sinks in a DEM";
      internal const string determineFlowDirection = "Determine flow direction";
      internal const string determineFlowAccumulation = "Determine flow accumulation";
      internal const string delineateAllDrainageBasinsInARaster = "Delineate all drainage basins in a raster";
      internal const string delineateWatershedsDetermineTheContributingAreaOfAStreamOutlets = "Delineate watersheds/determine the contributing area of a stream outlets";
      internal const string delineateAStreamNetwork = "Delineate a stream network";
      internal const string assignStreamOrder = "Assign stream order";
      internal const string assignStreamLink = "Assign stream link";
      internal const string calculateFlowLength = "Calculate flow length";
      internal const string determinePourPointsOnAStreamNetworkSnapPourPointsToTheStreamNetwork = "Determine pour points on a stream network/snap pour points to the stream network";
      internal const string calculateStorageCapacityVolumeAndSurfaceAreaAtElevationIncrements = "Calculate storage capacity (volume) and surface area at elevation increments";
      internal const string calculateDownslopeDistanceFromEachCellToStreamAlongFlowPaths = "Calculate downslope distance from each cell to stream along flow paths";
      /// <summary>
      /// This note interpolates flowDirection and sink, so it reads "sa.FlowDirection &gt; sa.Sink
      /// is because ..." and changes with those constants. It gives the reason wf3 starts with
      /// sa.FlowDirection.
      /// </summary>
      internal const string sinksRequireFlowDirectionRaster = $"{flowDirection} > {sink} is because Sink requires a flow direction raster as input";
    }
  }
}
