/*
 * Builds prompt text that helps an AI assistant suggest chains of hydrology geoprocessing tools.
 * Each task method pairs a task title with a hand-written list of candidate workflows, written as
 * tool ids joined by " > ", and passes them to searchHydroBase along with shared instruction
 * strings and one professional tip. searchHydroBase numbers each list with enumerateStringArray
 * and concatenates the pieces into one reply string. Before that, extractInstructionTags pulls out
 * any fragments of the caller's free text that are wrapped in instruction tags, so they can be
 * appended as extra numbered notes. No state is kept between calls; every reply is rebuilt from
 * const strings.
 */
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.GeoProcessing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  /// <summary>
  /// The description is attached to the class as metadata. Every task method below builds its reply
  /// through searchHydroBase, and ConditionDEM is the only one that is public and marked with
  /// AIAssistantFunction.
  /// </summary>
  [Description("Use to perform hydrological tasks, such as generating conditioned digital elevation models (DEMs), analyzing flow direction, and computing flow accumulation, and retrieve the corresponding tool ID for each operation.")]
  class RasterAnalysisAssistantExtension : AIAssistantExtension
  {
    /// <summary>
    /// Empty parameterless constructor; the class declares no instance fields, so all behaviour
    /// comes from the static members.
    /// </summary>
    public RasterAnalysisAssistantExtension() { }

    #region Command Configurations

    const string yes = "YES";
    const string no = "NO";
    /// <summary>
    /// Used as the second slot of a workflow tuple. searchHydroBase prints any non-empty label in
    /// bold ahead of the chain, so this text marks chains shown as uncommon.
    /// </summary>
    const string unconvential = "Unconventional";

    /// <summary>
    /// This is an interpolated const string, so every hole must itself be a constant string, which
    /// nameof satisfies. Using nameof keeps the class and method names in step with
    /// GeoProcessingSkills. Renaming or removing OpenToolAsync then fails to compile here instead
    /// of leaving stale prompt text.
    /// </summary>
    const string toolId = $"It will return a list of tool **Id** that can be used in {nameof(GeoProcessingSkills)}.{nameof(GeoProcessingSkills.OpenToolAsync)}";
    /// <summary>
    /// Appended after the task title in ConditionDEM's description, telling the model that the list
    /// covers every route, uncommon ones included.
    /// </summary>
    const string instructions = "It contains the all possible ways to accomplish these tasks. Some of these workflows are unconventional and/or less common.";

    /// <summary>
    /// Every task method passes this same constant as its resultInstruction argument, and
    /// searchHydroBase places it first in the reply, before the important tool ids.
    /// </summary>
    const string resultInstruction = "To preform the hydrological task you will choose one of the following tool **Id** workflows. " +
      $" There are so many ways to achieve the same task, depending on the user's needs, data, and their knowledge of the tools." +
      " Sometimes the same output can be achieved using multiple tools (e.g. Flow Accumulation and Derive Continuous Flow both output " +
      "a flow accumulation raster, and Stream order can be assigned directly using the Stream Order tool, but sa.DeriveStreamAsRaster and sa.DeriveStreamAsLine " +
      "tools can also assign stream order as optional outputs). There are many other examples. \n" +
      $"There are of course \"standard\" or \"recommended\" workflows for each task. Otherwise it depends on user's needs, data, and their knowledge of the tools.\n";

    /// <summary>
    /// Placed near the end of every reply, after the notes and before the closing sentence that
    /// searchHydroBase appends.
    /// </summary>
    const string resultInstructionReminder = $"Remember, the tool **Id** workflows are an exhaustive list.  So if you think you can pair it down. The user will choose the one that best fits their needs, data, and knowledge of the tools.";

    /// <summary>
    /// Has two roles. It is the parameter description for every task method's specialInstructions
    /// argument, and it asks for extra guidance inside instruction tags. That form is the only one
    /// extractInstructionTags recognises; text outside the tags is dropped.
    /// </summary>
    const string specialInstructions = "Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instruction></instruction>";

    #endregion

    #region Tool ids

    #region "Individual Steps"

    /// <summary>
    /// Ids for single steps. Several task methods also spell the same ids as literals, such as
    /// "sa.Fill" or "sa.FlowDirection", so changing one of these values does not update those
    /// literal occurrences.
    /// </summary>
    const string fill = "sa.Fill";
    const string sink = "sa.Sink";
    const string flowDirection = "sa.FlowDirection";
    const string flowAccumulation = "sa.FlowAccumulation";
    const string deriveContinuousFlow = "sa.DeriveContinuousFlow";
    const string deriveStreamAsRaster = "sa.DeriveStreamAsRaster";
    const string deriveStreamAsLine = "sa.DeriveStreamAsLine";
    const string streamOrder = "sa.StreamOrder";
    const string streamLink = "sa.StreamLink";
    const string snapPourPoint = "sa.SnapPourPoint";

    #endregion

    #region "Common Workflows"
    /// <summary>
    /// Reusable prefixes, each a chain of ids joined by " &gt; ", which is the separator the
    /// closing text of searchHydroBase tells the model to split on. Task methods extend them: wf1
    /// followed by " &gt; sa.FlowDirection" prints as "sa.Sink &gt; sa.Fill &gt; sa.FlowDirection".
    /// wf2, wf3 and wf5 end in " &gt; sa.Fill", which IdentifySinks, StorageCapacity and
    /// DownslopeDistance strip with Remove, so that suffix must stay.
    /// </summary>
    const string wf1 = "sa.Sink > sa.Fill";
    const string wf2 = "sa.Fill > sa.Sink > sa.Fill";
    const string wf3 = "sa.FlowDirection > sa.Sink > sa.Fill";
    /// <summary>
    /// Kept out of the numbered workflows. ConditionDEM passes this chain and its reason in
    /// badWorkflows, where searchHydroBase prints the two on consecutive lines under a Bad
    /// Workflows heading.
    /// </summary>
    const string _wf4 = "sa.FlowDirection > sa.Fill";
    const string _wf4_reason = "Should not do this, do not suggest.  Trial and error, if flow direction is not good, then fill, so that you can fill the sinks in surface raster";
    const string wf5 = "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill";
    #endregion

    #endregion

    #region "Tasks"
    /// <summary>
    /// Task titles. Each is passed as the first argument of searchHydroBase, and ConditionDEM also
    /// uses its title at the start of its method description.
    /// </summary>
    const string createAHydrologicallyConditionedDEM = "Create a hydrologically conditioned DEM";
    const string identifySinksInADEM = "Identify sinks in a DEM";
    const string determineFlowDirection = "Determine flow direction";
    const string determineFlowAccumulation = "Determine flow accumulation";
    const string delineateAllDrainageBasinsInARaster = "Delineate all drainage basins in a raster";
    const string delineateWatershedsDetermineTheContributingAreaOfAStreamOutlets = "Delineate watersheds/determine the contributing area of a stream outlets";
    const string delineateAStreamNetwork = "Delineate a stream network";
    const string assignStreamOrder = "Assign stream order";
    const string assignStreamLink = "Assign stream link";
    const string calculateFlowLength = "Calculate flow length";
    const string determinePourPointsOnAStreamNetworkSnapPourPointsToTheStreamNetwork = "Determine pour points on a stream network/snap pour points to the stream network";
    const string calculateStorageCapacityVolumeAndSurfaceAreaAtElevationIncrements = "Calculate storage capacity (volume) and surface area at elevation increments";
    const string calculateDownslopeDistanceFromEachCellToStreamAlongFlowPaths = "Calculate downslope distance from each cell to stream along flow paths";
    #endregion

    #region "Necessary Notes"

    /// <summary>
    /// Professional tip. The interpolation gives "sa.FlowDirection &gt; sa.Sink is because Sink
    /// requires a flow direction raster as input". Every task method passes this single note as
    /// proNotes, so it is always tip number 1.
    /// </summary>
    const string sinksRequireFlowDirectionRaster = $"{flowDirection} > {sink} is because Sink requires a flow direction raster as input";
    /// <summary>
    /// A note in the same form, which interpolates to "sa.Sink &gt; sa.DeriveContinuousFlow is
    /// because DCF takes depression data as an optional input". The same reason appears as a
    /// workflow label inside FlowDirection.
    /// </summary>
    const string deriveContinuousFlowRequiresDepressionData = $"{sink} > {deriveContinuousFlow} is because DCF takes depression data as an optional input";

    #endregion

    #region "Tasks Functions"

    #region "Prepare elevation data"
    /// <summary>
    /// The Description joins the task title, the instructions text and the toolId text into one
    /// string. That is only possible because all three are const; the method body just forwards to
    /// searchHydroBase.
    /// </summary>
    [AIAssistantFunction]
    [Description($"{createAHydrologicallyConditionedDEM} {instructions} {toolId}")]
    public static string ConditionDEM([Description(specialInstructions)] string specialInstructions = "")
    {
      // Arguments are positional. The fill id is the single important tool, wf1 to wf3 carry no
      // label and wf5 carries the Unconventional label. _wf4 goes to badWorkflows, and the
      // extracted instruction fragments come last. With the default empty text,
      // extractInstructionTags returns null and no extra notes are added.
      return searchHydroBase(
    createAHydrologicallyConditionedDEM,
    resultInstruction,
    new string[] { fill },
    [(wf1,""), (wf2, ""), (wf3, ""), (wf5, unconvential)],
    [(_wf4, _wf4_reason)],
    [sinksRequireFlowDirectionRaster],
    extractInstructionTags(specialInstructions));
    }

    /// <summary>
    /// Follows the same path as ConditionDEM but leaves badWorkflows at its null default, so the
    /// reply has no Bad Workflows heading at all.
    /// </summary>
    static string IdentifySinks([Description(specialInstructions)] string specialInstructions = "")
    {
      // Each workflow is a conditioning prefix with its final Fill cut off, because this task ends
      // at Sink. For wf2, keeping its length minus the length of " > sa.Fill" leaves "sa.Fill >
      // sa.Sink". wf3 yields "sa.FlowDirection > sa.Sink" and wf5 yields "sa.FlowDirection >
      // sa.Fill > sa.Sink". Remove does not check that the suffix is present: an edited prefix
      // would lose other characters, or throw if shorter than the suffix.
      return searchHydroBase(
identifySinksInADEM,
resultInstruction,
  new string[] { sink },
  [
  ($"{wf2.Remove(wf2.Length - " > sa.Fill".Length)}", ""),
  ($"{wf3.Remove(wf3.Length - " > sa.Fill".Length)}", ""),
  ($"{wf5.Remove(wf5.Length - " > sa.Fill".Length)}", "")
  ],
  proNotes: [sinksRequireFlowDirectionRaster],
  specialInstructions: extractInstructionTags(specialInstructions));
    }

    /// <summary>
    /// Two families of chains reach a flow-direction result: those ending in FlowDirection and
    /// those ending in DeriveContinuousFlow. That is why both ids are listed as important.
    /// </summary>
    static string FlowDirection([Description(specialInstructions)] string specialInstructions = "")
    {
      // The labelled entries show how the second tuple slot is used. The tuple (wf5 followed by
      // FlowDirection, unconvential) prints as Unconventional in bold, then "sa.FlowDirection >
      // sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection". The "in case there are no sinks" label is
      // printed the same way. Entries after the start DCF comment end in DeriveContinuousFlow.
      return searchHydroBase(determineFlowDirection, resultInstruction,
        [flowDirection, deriveContinuousFlow],
        [($"{fill} > {flowDirection}", ""), ($"{wf1} > {flowDirection}", ""),
        ($"{wf2} > {flowDirection}", ""), ($"{sink} > {flowDirection}", "in case there are no sinks"),
        ($"sa.Fill > sa.Sink > {flowDirection}", ""), ($"{wf3} > {flowDirection}", ""),
        ($"sa.FlowDirection > sa.Fill > {flowDirection}", unconvential),
        ($"sa.FlowDirection > sa.Fill > sa.Sink > {flowDirection}", unconvential),
        ($"{wf5} > {flowDirection}", unconvential),
        // start DCF
        ($"{fill} > {deriveContinuousFlow}", ""), ($"{wf1} > {deriveContinuousFlow}", ""),
        ($"{wf2} > {deriveContinuousFlow}", ""),
        ($"{sink} > {deriveContinuousFlow}", "DCF takes depression data as an optional input"),
        ($"sa.Fill > sa.Sink > {deriveContinuousFlow}", "")],
        proNotes: [sinksRequireFlowDirectionRaster],
        specialInstructions: extractInstructionTags(specialInstructions));
    }

    /// <summary>
    /// Lists both FlowAccumulation and DeriveContinuousFlow as important ids, matching the example
    /// in resultInstruction that either one outputs a flow accumulation raster.
    /// </summary>
    static string FlowAccumulation([Description(specialInstructions)] string specialInstructions = "")
    {
      // Chains before the DCF marker feed a flow-direction step into FlowAccumulation. The DCF
      // chains stop at DeriveContinuousFlow and add no FlowAccumulation after it. No entry carries
      // a label, so all print as plain numbered chains.
      return
      searchHydroBase(determineFlowAccumulation, resultInstruction,
        [flowAccumulation, deriveContinuousFlow],
        [($"{flowDirection} > {flowAccumulation}", ""), ($"sa.Fill > sa.FlowDirection > sa.FlowAccumulation", ""),
        ($"{wf1} > {flowDirection} > {flowAccumulation}", ""), ($"{wf2} > {flowDirection} > {flowAccumulation}", ""),
        ($"{sink} > {flowDirection} > {flowAccumulation}", ""), ($"sa.Fill > sa.Sink > {flowDirection} > {flowAccumulation}", ""),
        ($"{wf3} > {flowDirection} > {flowAccumulation}", ""),
        ($"{flowDirection} > sa.Fill > {flowDirection} > {flowAccumulation}", ""),
        ($"{flowDirection} > sa.Fill > sa.Sink > {flowDirection} > {flowAccumulation}", ""),
        ($"{wf5} > {flowDirection} > {flowAccumulation}", ""),
  // start DCF
  ($"{fill} > {deriveContinuousFlow}", ""), ($"{wf1} > {deriveContinuousFlow}", ""),
  ($"{wf2} > {deriveContinuousFlow}", ""), ($"{sink} > {deriveContinuousFlow}", ""),
  ($"sa.Fill > sa.Sink > {deriveContinuousFlow}", "")
        ], proNotes: [sinksRequireFlowDirectionRaster],
        specialInstructions: extractInstructionTags(specialInstructions));
    }

    /// <summary>
    /// Uses the literal id "sa.Basin", which has no constant of its own; it appears as text here
    /// and in StorageCapacity.
    /// </summary>
    static string DrainageBasins([Description(specialInstructions)] string specialInstructions = "")
    {
      // Three groups, separated by blank lines, each ending in Basin: FlowDirection used directly,
      // conditioning prefixes followed by FlowDirection, and conditioning prefixes followed by
      // DeriveContinuousFlow.
      return searchHydroBase(delineateAllDrainageBasinsInARaster, resultInstruction,
        ["sa.Basin"],
        [($"{flowDirection} > sa.Basin", ""), ($"sa.Fill > sa.FlowDirection > sa.Basin", ""),
        ($"{wf1} > sa.FlowDirection > sa.Basin", ""), ($"{wf2} > sa.FlowDirection > sa.Basin", ""),
        ($"sa.Sink > sa.FlowDirection > sa.Basin", ""), ($"sa.Fill > sa.Sink > sa.FlowDirection > sa.Basin", ""),

        ($"{wf3} > sa.FlowDirection > sa.Basin", ""),
        ($"sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.Basin", ""),
  ($"sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.Basin", ""),
  ($"{wf5} > sa.FlowDirection > sa.Basin", ""),

  ($"sa.Fill > sa.DeriveContinuousFlow > sa.Basin", ""), ($"{wf1} > sa.DeriveContinuousFlow > sa.Basin", ""),
  ($"{wf2} > sa.DeriveContinuousFlow > sa.Basin", ""), ($"sa.Sink > sa.DeriveContinuousFlow > sa.Basin", ""),
  ($"sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.Basin", "")
        ], proNotes: [sinksRequireFlowDirectionRaster],
        specialInstructions: extractInstructionTags(specialInstructions));
    }

    /// <summary>
    /// The longest list in the class. It covers routes to sa.Watershed, from calling it alone to
    /// combining conditioning, flow, stream and pour-point steps.
    /// </summary>
    static string WatershedsDetermine([Description(specialInstructions)] string specialInstructions = "")
    {
      // Groups in order: FlowDirection; FlowDirection then FlowAccumulation; each of those
      // followed by SnapPourPoint; the DeriveContinuousFlow variants; StreamLink; and
      // DeriveStreamAsLine or DeriveStreamAsRaster, with or without SnapPourPoint. Everything
      // prints as one numbered list, so inserting an entry renumbers every later one.
      return
      searchHydroBase(delineateWatershedsDetermineTheContributingAreaOfAStreamOutlets, resultInstruction,
      ["sa.Watershed"],
      [($"sa.Watershed", ""),
      ($"{flowDirection} > sa.Watershed", ""), ($"sa.Fill > sa.FlowDirection > sa.Watershed", ""),
      ($"{wf1} > sa.FlowDirection > sa.Watershed", ""), ($"{wf2} > sa.FlowDirection > sa.Watershed", ""),
      ($"sa.Sink > sa.FlowDirection > sa.Watershed", ""), ($"sa.Fill > sa.Sink > sa.FlowDirection > sa.Watershed", ""),
      ($"{wf3} > sa.FlowDirection > sa.Watershed", ""),
      ($"sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.Watershed", ""),
($"sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.Watershed", ""),
($"{wf5} > sa.FlowDirection > sa.Watershed", ""),

($"sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", ""),
($"sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", ""),
($"{wf1} > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", ""), ($"{wf2} > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", ""),
($"sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", ""), ($"sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", ""),
($"{wf3} > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", ""),
($"sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", ""),
($"sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", ""),
($"{wf5} > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", ""),

($"sa.FlowDirection > sa.SnapPourPoint > sa.Watershed", ""),
($"sa.Fill > {flowDirection} > sa.SnapPourPoint > sa.Watershed", ""),
($"{wf1} > {flowDirection} > sa.SnapPourPoint > sa.Watershed", ""), ($"{wf2} > {flowDirection} > sa.SnapPourPoint > sa.Watershed", ""),
($"sa.Sink > {flowDirection} > sa.SnapPourPoint > sa.Watershed", ""), ($"sa.Fill > sa.Sink > {flowDirection} > sa.SnapPourPoint > sa.Watershed", ""),
($"{wf3} > {flowDirection} > sa.SnapPourPoint > sa.Watershed", ""),
($"sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.SnapPourPoint > sa.Watershed", ""),
($"sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.SnapPourPoint > sa.Watershed", ""),
($"{wf5} > {flowDirection} > sa.SnapPourPoint > sa.Watershed", ""),

($"sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", ""),
($"{wf1} > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", ""), ($"{wf2} > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", ""),
($"sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", ""), ($"sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", ""),
($"{wf3} > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", ""),
($"sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", ""),
($"sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", ""),
($"{wf5} > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", ""),

// start DCF
($"sa.Fill > {deriveContinuousFlow} > sa.Watershed", ""), ($"{wf1} > {deriveContinuousFlow} > sa.Watershed", ""),
($"{wf2} > {deriveContinuousFlow} > sa.Watershed", ""), ($"sa.Sink > {deriveContinuousFlow} > sa.Watershed", ""),
($"sa.Fill > sa.Sink > {deriveContinuousFlow} > sa.Watershed", ""),

($"sa.Fill > {deriveContinuousFlow} > sa.SnapPourPoint > sa.Watershed", ""),
($"{wf1} > {deriveContinuousFlow} > sa.SnapPourPoint > sa.Watershed", ""),
($"{wf2} > {deriveContinuousFlow} > sa.SnapPourPoint > sa.Watershed", ""),
($"sa.Sink > {deriveContinuousFlow} > sa.SnapPourPoint > sa.Watershed", ""),
($"sa.Fill > sa.Sink > {deriveContinuousFlow} > sa.SnapPourPoint > sa.Watershed", ""),

($"sa.StreamLink > sa.Watershed", ""), ($"{flowDirection} > sa.StreamLink > sa.Watershed", ""), ($"{deriveContinuousFlow} > sa.StreamLink > sa.Watershed", ""),
($"sa.Fill > {flowDirection} > sa.StreamLink > sa.Watershed", ""), ($"{wf1} > {flowDirection} > sa.StreamLink > sa.Watershed", ""), ($"{wf2} > {flowDirection} > sa.StreamLink > sa.Watershed", ""),
($"sa.Sink > {flowDirection} > sa.StreamLink > sa.Watershed", ""), ($"sa.Fill > sa.Sink > {flowDirection} > sa.StreamLink > sa.Watershed", ""),
($"{wf3} > {flowDirection} > sa.StreamLink > sa.Watershed", ""),
($"{flowDirection} > sa.Fill > {flowDirection} > sa.StreamLink > sa.Watershed", ""),
($"{flowDirection} > sa.Fill > sa.Sink > {flowDirection} > sa.StreamLink > sa.Watershed", ""),
($"{wf5} > {flowDirection} > sa.StreamLink > sa.Watershed", ""),
($"sa.Fill > {deriveContinuousFlow} > sa.StreamLink > sa.Watershed", ""), ($"{wf1} > {deriveContinuousFlow} > sa.StreamLink > sa.Watershed", ""),
($"{wf2} > {deriveContinuousFlow} > sa.StreamLink > sa.Watershed", ""), ($"sa.Sink > {deriveContinuousFlow} > sa.StreamLink > sa.Watershed", ""),
($"sa.Fill > sa.Sink > {deriveContinuousFlow} > sa.StreamLink > sa.Watershed", ""),

($"{deriveStreamAsLine} > sa.Watershed", ""), ($"sa.Fill > {deriveStreamAsLine} > sa.Watershed", ""), ($"{wf1} > {deriveStreamAsLine} > sa.Watershed", ""),
($"{wf2} > {deriveStreamAsLine} > sa.Watershed", ""), ($"sa.Sink > {deriveStreamAsLine} > sa.Watershed", ""),
($"sa.Fill > sa.Sink > {deriveStreamAsLine} > sa.Watershed", ""),

($"{deriveStreamAsLine} > sa.SnapPourPoint > sa.Watershed", ""), ($"sa.Fill > {deriveStreamAsLine} > sa.SnapPourPoint > sa.Watershed", ""),
($"{wf1} > {deriveStreamAsLine} > sa.SnapPourPoint > sa.Watershed", ""), ($"{wf2} > {deriveStreamAsLine} > sa.SnapPourPoint > sa.Watershed", ""),
($"sa.Sink > {deriveStreamAsLine} > sa.SnapPourPoint > sa.Watershed", ""),
($"sa.Fill > sa.Sink > {deriveStreamAsLine} > sa.SnapPourPoint > sa.Watershed", ""),

($"{deriveStreamAsRaster} > sa.Watershed", ""), ($"sa.Fill > {deriveStreamAsRaster} > sa.Watershed", ""), ($"{wf1} > {deriveStreamAsRaster} > sa.Watershed", ""),
($"{wf2} > {deriveStreamAsRaster} > sa.Watershed", ""), ($"sa.Sink > {deriveStreamAsRaster} > sa.Watershed", ""),
($"sa.Fill > sa.Sink > {deriveStreamAsRaster} > sa.Watershed", ""),

($"{deriveStreamAsRaster} > sa.SnapPourPoint > sa.Watershed", ""), ($"sa.Fill > {deriveStreamAsRaster} > sa.SnapPourPoint > sa.Watershed", ""),
($"{wf1} > {deriveStreamAsRaster} > sa.SnapPourPoint > sa.Watershed", ""), ($"{wf2} > {deriveStreamAsRaster} > sa.SnapPourPoint > sa.Watershed", ""),
($"sa.Sink > {deriveStreamAsRaster} > sa.SnapPourPoint > sa.Watershed", ""),
($"sa.Fill > sa.Sink > {deriveStreamAsRaster} > sa.SnapPourPoint > sa.Watershed", "")
    ],
    proNotes: [sinksRequireFlowDirectionRaster],
    specialInstructions: extractInstructionTags(specialInstructions));
    }

    /// <summary>
    /// A stream network can come from StreamToFeature or from either DeriveStream tool. All three
    /// are therefore important ids and also appear alone as the first three workflows.
    /// </summary>
    static string StreamNetwork([Description(specialInstructions)] string specialInstructions = "")
    {
      // Con follows an accumulation result, from FlowAccumulation or DeriveContinuousFlow, in many
      // of these chains. badWorkflows is passed as an empty array rather than left null, so
      // searchHydroBase still writes the Bad Workflows heading with nothing under it.
      return
      searchHydroBase(delineateAStreamNetwork, resultInstruction,
      ["sa.StreamToFeature", deriveStreamAsLine, deriveStreamAsRaster],
      [("sa.StreamToFeature", ""), (deriveStreamAsLine, ""), (deriveStreamAsRaster, ""),

       ($"sa.DeriveContinuousFlow > sa.Con", ""),  ($"sa.FlowAccumulation > sa.Con", ""), ($"{flowDirection} > sa.FlowAccumulation > sa.Con", ""),
       ($"sa.Fill > {flowDirection} > sa.FlowAccumulation > sa.Con", ""), ($"{wf1} > {flowDirection} > sa.FlowAccumulation > sa.Con", ""), ($"{wf2} > {flowDirection} > sa.FlowAccumulation > sa.Con", ""),
       ($"sa.Sink > {flowDirection} > sa.FlowAccumulation > sa.Con", ""), ($"sa.Fill > sa.Sink > {flowDirection} > sa.FlowAccumulation > sa.Con", ""),
       ($"{wf3} > {flowDirection} > sa.FlowAccumulation > sa.Con", ""),
  ($"{flowDirection} > sa.Fill > {flowDirection} > sa.FlowAccumulation > sa.Con", ""),
  ($"{flowDirection} > sa.Fill > sa.Sink > {flowDirection} > sa.FlowAccumulation > sa.Con", ""),
  ($"{wf5} > {flowDirection} > sa.FlowAccumulation > sa.Con", ""),
  // start DCF
  ($"{deriveContinuousFlow} > sa.Con > sa.StreamToFeature", ""), ($"sa.Fill > {deriveContinuousFlow} > sa.Con > sa.StreamToFeature", ""),
  ($"{wf1} > {deriveContinuousFlow} > sa.Con > sa.StreamToFeature", ""), ($"{wf2} > {deriveContinuousFlow} > sa.Con > sa.StreamToFeature", ""),
  ($"sa.Sink > {deriveContinuousFlow} > sa.Con > sa.StreamToFeature", ""), ($"sa.Fill > sa.Sink > {deriveContinuousFlow} > sa.Con > sa.StreamToFeature", ""),

  ($"sa.FlowAccumulation > sa.Con > sa.StreamToFeature", ""),
  ($"{flowDirection} > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", ""), ($"sa.Fill > {flowDirection} > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", ""),
  ($"{wf1} > {flowDirection} > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", ""), ($"{wf2} > {flowDirection} > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", ""),
  ($"sa.Sink > {flowDirection} > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", ""), ($"sa.Fill > sa.Sink > {flowDirection} > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", ""),
  ($"{wf3} > {flowDirection} > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", ""),
  ($"{flowDirection} > sa.Fill > {flowDirection} > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", ""),
  ($"{flowDirection} > sa.Fill > sa.Sink > {flowDirection} > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", ""),
  ($"{wf5} > {flowDirection} > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", ""),

  ($"sa.Fill > {deriveStreamAsLine}", ""), ($"{wf1} > {deriveStreamAsLine}", ""),
  ($"sa.Sink > {deriveStreamAsLine}", ""), ($"sa.Fill > sa.Sink > {deriveStreamAsLine}", ""),

  ($"{deriveStreamAsRaster} > sa.StreamToFeature", ""), ($"sa.Fill > {deriveStreamAsRaster} > sa.StreamToFeature", ""),
  ($"{wf1} > {deriveStreamAsRaster} > sa.StreamToFeature", ""), ($"{wf2} > {deriveStreamAsRaster} > sa.StreamToFeature", ""),
  ($"sa.Sink > {deriveStreamAsRaster} > sa.StreamToFeature", ""), ($"sa.Fill > sa.Sink > {deriveStreamAsRaster} > sa.StreamToFeature", ""),

  ($"{deriveStreamAsRaster} > sa.FlowDirection > sa.StreamToFeature", ""), ($"sa.Fill > {deriveStreamAsRaster} > sa.FlowDirection > sa.StreamToFeature", ""),
  ($"{wf1} > {deriveStreamAsRaster} > sa.FlowDirection > sa.StreamToFeature", ""), ($"{wf2} > {deriveStreamAsRaster} > sa.FlowDirection > sa.StreamToFeature", ""),
  ($"sa.Sink > {deriveStreamAsRaster} > sa.FlowDirection > sa.StreamToFeature", ""), ($"sa.Fill > sa.Sink > {deriveStreamAsRaster} > sa.FlowDirection > sa.StreamToFeature", ""),

  ($"{flowDirection} > sa.DeriveStreamAsRaster > sa.StreamToFeature", ""), ($"sa.Fill > {flowDirection} > sa.DeriveStreamAsRaster > sa.StreamToFeature", ""),
  ($"{wf1} > {flowDirection} > sa.DeriveStreamAsRaster > sa.StreamToFeature", ""), ($"{wf2} > {flowDirection} > sa.DeriveStreamAsRaster > sa.StreamToFeature", ""),
  ($"sa.Sink > {flowDirection} > sa.DeriveStreamAsRaster > sa.StreamToFeature", ""), ($"sa.Fill > sa.Sink > {flowDirection} > sa.DeriveStreamAsRaster > sa.StreamToFeature", ""),

  ($"{deriveStreamAsRaster} > {deriveContinuousFlow} > sa.StreamToFeature", ""),
  ($"sa.Fill > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.StreamToFeature", ""),
  ($"{wf1} > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.StreamToFeature", ""),
  ($"{wf2} > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.StreamToFeature", ""),
  ($"sa.Sink > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.StreamToFeature", ""),
  ($"sa.Fill > sa.Sink > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.StreamToFeature", ""),

  ($"{deriveContinuousFlow} > {deriveStreamAsRaster} > sa.StreamToFeature", ""),
  ($"sa.Fill > {deriveContinuousFlow} > {deriveStreamAsRaster} > sa.StreamToFeature", ""),
  ($"{wf1} > {deriveContinuousFlow} > {deriveStreamAsRaster} > sa.StreamToFeature", ""),
  ($"{wf2} > {deriveContinuousFlow} > {deriveStreamAsRaster} > sa.StreamToFeature", ""),
  ($"sa.Sink > {deriveContinuousFlow} > {deriveStreamAsRaster} > sa.StreamToFeature", ""),
  ($"sa.Fill > sa.Sink > {deriveContinuousFlow} > {deriveStreamAsRaster} > sa.StreamToFeature", "")
      ], badWorkflows: [], proNotes: [sinksRequireFlowDirectionRaster],
      specialInstructions: extractInstructionTags(specialInstructions));
    }

    /// <summary>
    /// StreamOrder is the only important id, but the list ends with DeriveStreamAsRaster and
    /// DeriveStreamAsLine chains. That matches the note in resultInstruction that those tools can
    /// assign stream order as optional outputs.
    /// </summary>
    static string AssignStreamOrder([Description(specialInstructions)] string specialInstructions = "")
    {
      // Entries mix the literal "sa.StreamOrder" with the streamOrder constant. Both produce the
      // same text, so the printed output does not depend on which spelling an entry uses.
      return
    searchHydroBase(assignStreamOrder, resultInstruction,
    [streamOrder],
      [(streamOrder, ""),
      ($"{flowDirection} > sa.StreamOrder", ""), ($"{deriveContinuousFlow} > sa.StreamOrder", ""),
       ($"{deriveContinuousFlow} > sa.Con > sa.StreamOrder", ""),
       ($"{flowAccumulation} > sa.Con > sa.StreamOrder", ""),
       ($"sa.Fill > {flowDirection} > sa.StreamOrder", ""),
       ($"{wf1} > {flowDirection} > sa.StreamOrder", ""),
       ($"{wf2} > {flowDirection} > sa.StreamOrder", ""),
       ($"sa.Sink > {flowDirection} > sa.StreamOrder", ""),
       ($"sa.Fill > sa.Sink > {flowDirection} > sa.StreamOrder", ""),
       ($"{wf3} > {flowDirection} > sa.StreamOrder", ""),
       ($"{flowDirection} > sa.Fill > {flowDirection} > sa.StreamOrder", ""),
       ($"{flowDirection} > sa.Fill > sa.Sink > {flowDirection} > sa.StreamOrder", ""),
       ($"{wf5} > {flowDirection} > sa.StreamOrder", ""),
       ($"sa.Fill > {deriveContinuousFlow} > {streamOrder}", ""),
       ($"{wf1} > {deriveContinuousFlow} > {streamOrder}", ""),
       ($"{wf2} > {deriveContinuousFlow} > {streamOrder}", ""),
       ($"sa.Sink > {deriveContinuousFlow} > {streamOrder}", ""),
       ($"sa.Fill > sa.Sink > {deriveContinuousFlow} > {streamOrder}", ""),
       ($"sa.Fill > {deriveContinuousFlow} > sa.Con > {streamOrder}", ""),
       ($"{wf1} > {deriveContinuousFlow} > sa.Con > {streamOrder}", ""),
       ($"{wf2} > {deriveContinuousFlow} > sa.Con > {streamOrder}", ""),
       ($"sa.Sink > {deriveContinuousFlow} > sa.Con > {streamOrder}", ""),
       ($"sa.Fill > sa.Sink > {deriveContinuousFlow} > sa.Con > {streamOrder}", ""),
       ($"{flowDirection} > {flowAccumulation} > sa.Con > {streamOrder}", ""),
       ($"sa.Fill > {flowDirection} > {flowAccumulation} > sa.Con > {streamOrder}", ""),
       ($"{wf1} > {flowDirection} > {flowAccumulation} > sa.Con > {streamOrder}", ""),
       ($"{wf2} > {flowDirection} > {flowAccumulation} > sa.Con > {streamOrder}", ""),
       ($"sa.Sink > {flowDirection} > {flowAccumulation} > sa.Con > {streamOrder}", ""),
       ($"sa.Fill > sa.Sink > {flowDirection} > {flowAccumulation} > sa.Con > {streamOrder}", ""),
       ($"{wf3} > {flowDirection} > {flowAccumulation} > sa.Con > {streamOrder}", ""),
       ($"{flowDirection} > sa.Fill > {flowDirection} > {flowAccumulation} > sa.Con > {streamOrder}", ""),
       ($"{flowDirection} > sa.Fill > sa.Sink > {flowDirection} > {flowAccumulation} > sa.Con > {streamOrder}", ""),
       ($"{wf5} > {flowDirection} > {flowAccumulation} > sa.Con > {streamOrder}", ""),
       (deriveStreamAsRaster, ""), ($"sa.Fill > {deriveStreamAsRaster}", ""), ($"{wf1} > {deriveStreamAsRaster}", ""),
       ($"{wf2} > {deriveStreamAsRaster}", ""), ($"sa.Sink > {deriveStreamAsRaster}", ""), ($"sa.Fill > sa.Sink > {deriveStreamAsRaster}", ""),
       (deriveStreamAsLine, ""), ($"sa.Fill > {deriveStreamAsLine}", ""), ($"{wf1} > {deriveStreamAsLine}", ""),
       ($"{wf2} > {deriveStreamAsLine}", ""), ($"sa.Sink > {deriveStreamAsLine}", ""), ($"sa.Fill > sa.Sink > {deriveStreamAsLine}", "")
    ],
    badWorkflows: [], proNotes: [sinksRequireFlowDirectionRaster],
    specialInstructions: extractInstructionTags(specialInstructions));
    }

    /// <summary>
    /// Mirrors AssignStreamOrder with StreamLink as the target, ending with the DeriveStream
    /// chains.
    /// </summary>
    static string AssignStreamLink([Description(specialInstructions)] string specialInstructions = "")
    {
      // The empty badWorkflows array produces an empty Bad Workflows heading, as in every task
      // method from StreamNetwork onward.
      return
    searchHydroBase(assignStreamLink, resultInstruction,
    [streamLink],
      [(streamLink, ""),
      ($"{flowDirection} > sa.StreamLink", ""),
      ($"{deriveContinuousFlow} > sa.StreamLink", ""),
      ($"{deriveContinuousFlow} > sa.Con > sa.StreamLink", ""),
      ($"{flowAccumulation} > sa.Con > sa.StreamLink", ""),
      ($"sa.Fill > {flowDirection} > sa.StreamLink", ""),
      ($"{wf1} > {flowDirection} > sa.StreamLink", ""),
      ($"{wf2} > {flowDirection} > sa.StreamLink", ""),
      ($"sa.Sink > {flowDirection} > sa.StreamLink", ""),
      ($"sa.Fill > sa.Sink > {flowDirection} > sa.StreamLink", ""),
      ($"{wf3} > {flowDirection} > sa.StreamLink", ""),
      ($"{flowDirection} > sa.Fill > {flowDirection} > sa.StreamLink", ""),
      ($"{flowDirection} > sa.Fill > sa.Sink > {flowDirection} > sa.StreamLink", ""),
      ($"{wf5} > {flowDirection} > sa.StreamLink", ""),
      ($"sa.Fill > {deriveContinuousFlow} > sa.StreamLink", ""),
      ($"{wf1} > {deriveContinuousFlow} > sa.StreamLink", ""),
      ($"{wf2} > {deriveContinuousFlow} > sa.StreamLink", ""),
      ($"sa.Sink > {deriveContinuousFlow} > sa.StreamLink", ""),
      ($"sa.Fill > sa.Sink > {deriveContinuousFlow} > sa.StreamLink", ""),
      ($"sa.Fill > {deriveContinuousFlow} > sa.Con > sa.StreamLink", ""),
      ($"{wf1} > {deriveContinuousFlow} > sa.Con > sa.StreamLink", ""),
      ($"{wf2} > {deriveContinuousFlow} > sa.Con > sa.StreamLink", ""),
      ($"sa.Sink > {deriveContinuousFlow} > sa.Con > sa.StreamLink", ""),
      ($"sa.Fill > sa.Sink > {deriveContinuousFlow} > sa.Con > sa.StreamLink", ""),
      ($"{flowDirection} > {flowAccumulation} > sa.Con > sa.StreamLink", ""),
      ($"sa.Fill > {flowDirection} > {flowAccumulation} > sa.Con > sa.StreamLink", ""),
      ($"{wf1} > {flowDirection} > {flowAccumulation} > sa.Con > sa.StreamLink", ""),
      ($"{wf2} > {flowDirection} > {flowAccumulation} > sa.Con > sa.StreamLink", ""),
      ($"sa.Sink > {flowDirection} > {flowAccumulation} > sa.Con > sa.StreamLink", ""),
      ($"sa.Fill > sa.Sink > {flowDirection} > {flowAccumulation} > sa.Con > sa.StreamLink", ""),
      ($"{wf3} > {flowDirection} > {flowAccumulation} > sa.Con > sa.StreamLink", ""),
      ($"{flowDirection} > sa.Fill > {flowDirection} > {flowAccumulation} > sa.Con > sa.StreamLink", ""),
      ($"{flowDirection} > sa.Fill > sa.Sink > {flowDirection} > {flowAccumulation} > sa.Con > sa.StreamLink", ""),
      ($"{wf5} > {flowDirection} > {flowAccumulation} > sa.Con > sa.StreamLink", ""),
      (deriveStreamAsRaster, ""), ($"sa.Fill > {deriveStreamAsRaster}", ""), ($"{wf1} > {deriveStreamAsRaster}", ""),
      ($"sa.Sink > {deriveStreamAsRaster}", ""), ($"sa.Fill > sa.Sink > {deriveStreamAsRaster}", ""),
      (deriveStreamAsLine, ""), ($"sa.Fill > {deriveStreamAsLine}", ""), ($"{wf1} > {deriveStreamAsLine}", ""),
      ($"{wf2} > {deriveStreamAsLine}", ""), ($"sa.Sink > {deriveStreamAsLine}", ""), ($"sa.Fill > sa.Sink > {deriveStreamAsLine}", "")
    ],
    badWorkflows: [], proNotes: [sinksRequireFlowDirectionRaster],
    specialInstructions: extractInstructionTags(specialInstructions));
    }

    /// <summary>
    /// Every chain reaches FlowLength through a FlowDirection or DeriveContinuousFlow result,
    /// optionally after conditioning; no entry runs sa.FlowLength on its own.
    /// </summary>
    static string CalculateFlowLength([Description(specialInstructions)] string specialInstructions = "")
    {
      // The last five entries spell DeriveContinuousFlow as a literal instead of the constant; the
      // printed text is identical.
      return
    searchHydroBase(calculateFlowLength, resultInstruction,
    ["sa.FlowLength"],
      [($"{flowDirection} > sa.FlowLength", ""),
      ($"{deriveContinuousFlow} > sa.FlowLength", ""),
      ($"sa.Fill > {flowDirection} > sa.FlowLength", ""),
      ($"{wf1} > {flowDirection} > sa.FlowLength", ""),
      ($"{wf2} > {flowDirection} > sa.FlowLength", ""),
      ($"sa.Sink > {flowDirection} > sa.FlowLength", ""),
      ($"sa.Fill > sa.Sink > {flowDirection} > sa.FlowLength", ""),
      ($"{wf3} > {flowDirection} > sa.FlowLength", ""),
      ($"{flowDirection} > sa.Fill > {flowDirection} > sa.FlowLength", ""),
      ($"{flowDirection} > sa.Fill > sa.Sink > {flowDirection} > sa.FlowLength", ""),
      ($"{wf5} > {flowDirection} > sa.FlowLength", ""),
      ($"sa.Fill > sa.DeriveContinuousFlow > sa.FlowLength", ""),
      ($"{wf1} > sa.DeriveContinuousFlow > sa.FlowLength", ""),
      ($"{wf2} > sa.DeriveContinuousFlow > sa.FlowLength", ""),
      ($"sa.Sink > sa.DeriveContinuousFlow > sa.FlowLength", ""),
      ($"sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.FlowLength", "")
    ],
    badWorkflows: [], proNotes: [sinksRequireFlowDirectionRaster],
    specialInstructions: extractInstructionTags(specialInstructions));
    }

    /// <summary>
    /// In every chain, the step just before SnapPourPoint is FlowAccumulation, DeriveContinuousFlow
    /// or one of the DeriveStream tools.
    /// </summary>
    static string SnapPourPointsToStream([Description(specialInstructions)] string specialInstructions = "")
    {
      // The first entry is a plain literal rather than an interpolated string; with no holes, both
      // forms give the same constant text.
      return
    searchHydroBase(determinePourPointsOnAStreamNetworkSnapPourPointsToTheStreamNetwork, resultInstruction,
    [snapPourPoint],
      [("sa.FlowAccumulation > sa.SnapPourPoint", ""),
      ($"{deriveContinuousFlow} > sa.SnapPourPoint", ""),
      ($"{flowDirection} > sa.FlowAccumulation > sa.SnapPourPoint", ""),
      ($"sa.Fill > {flowDirection} > sa.FlowAccumulation > sa.SnapPourPoint", ""),
      ($"{wf1} > {flowDirection} > sa.FlowAccumulation > sa.SnapPourPoint", ""),
      ($"{wf2} > {flowDirection} > sa.FlowAccumulation > sa.SnapPourPoint", ""),
      ($"sa.Sink > {flowDirection} > sa.FlowAccumulation > sa.SnapPourPoint", ""),
      ($"sa.Fill > sa.Sink > {flowDirection} > sa.FlowAccumulation > sa.SnapPourPoint", ""),
      ($"{wf3} > {flowDirection} > sa.FlowAccumulation > sa.SnapPourPoint", ""),
      ($"{flowDirection} > sa.Fill > {flowDirection} > sa.FlowAccumulation > sa.SnapPourPoint", ""),
      ($"{flowDirection} > sa.Fill > sa.Sink > {flowDirection} > sa.FlowAccumulation > sa.SnapPourPoint", ""),
      ($"{wf5} > {flowDirection} > sa.FlowAccumulation > sa.SnapPourPoint", ""),
      ($"sa.Fill > {deriveContinuousFlow} > sa.SnapPourPoint", ""),
      ($"{wf1} > {deriveContinuousFlow} > sa.SnapPourPoint", ""),
      ($"{wf2} > {deriveContinuousFlow} > sa.SnapPourPoint", ""),
      ($"sa.Sink > {deriveContinuousFlow} > sa.SnapPourPoint", ""),
      ($"sa.Fill > sa.Sink > {deriveContinuousFlow} > sa.SnapPourPoint", ""),

      ($"{deriveStreamAsRaster} > sa.SnapPourPoint", ""),
      ($"sa.Fill > {deriveStreamAsRaster} > {flowAccumulation} > sa.SnapPourPoint", ""),
      ($"sa.Fill > {deriveStreamAsRaster} > {flowDirection} > {flowAccumulation} > sa.SnapPourPoint", ""),
      ($"{wf1} > {deriveStreamAsRaster} > {flowDirection} > {flowAccumulation} > sa.SnapPourPoint", ""),
      ($"{wf2} > {deriveStreamAsRaster} > {flowDirection} > {flowAccumulation} > sa.SnapPourPoint", ""),
      ($"sa.Sink > {deriveStreamAsRaster} > {flowDirection} > {flowAccumulation} > sa.SnapPourPoint", ""),
      ($"sa.Fill > sa.Sink > {deriveStreamAsRaster} > {flowDirection} > {flowAccumulation} > sa.SnapPourPoint", ""),
      ($"sa.Fill > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.SnapPourPoint", ""),
      ($"{wf1} > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.SnapPourPoint", ""),
      ($"{wf2} > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.SnapPourPoint", ""),
      ($"sa.Sink > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.SnapPourPoint", ""),
      ($"{deriveStreamAsLine} > sa.SnapPourPoint", ""),
      ($"sa.Fill > {deriveStreamAsLine} > {flowAccumulation} > sa.SnapPourPoint", ""),
      ($"sa.Fill > {deriveStreamAsLine} > {flowDirection} > {flowAccumulation} > sa.SnapPourPoint", ""),
      ($"{wf1} > {deriveStreamAsLine} > {flowDirection} > {flowAccumulation} > sa.SnapPourPoint", ""),
      ($"{wf2} > {deriveStreamAsLine} > {flowDirection} > {flowAccumulation} > sa.SnapPourPoint", ""),
      ($"sa.Sink > {deriveStreamAsLine} > {flowDirection} > {flowAccumulation} > sa.SnapPourPoint", ""),
      ($"sa.Fill > sa.Sink > {deriveStreamAsLine} > {flowDirection} > {flowAccumulation} > sa.SnapPourPoint", ""),
      ($"sa.Fill > {deriveStreamAsLine} > {deriveContinuousFlow} > sa.SnapPourPoint", ""),
      ($"{wf1} > {deriveStreamAsLine} > {deriveContinuousFlow} > sa.SnapPourPoint", ""),
      ($"{wf2} > {deriveStreamAsLine} > {deriveContinuousFlow} > sa.SnapPourPoint", ""),
      ($"sa.Sink > {deriveStreamAsLine} > {deriveContinuousFlow} > sa.SnapPourPoint", ""),
      ($"sa.Fill > sa.Sink > {deriveStreamAsLine} > {deriveContinuousFlow} > sa.SnapPourPoint", "")
    ],
    badWorkflows: [], proNotes: [sinksRequireFlowDirectionRaster],
    specialInstructions: extractInstructionTags(specialInstructions));
    }

    /// <summary>
    /// Short list: a conditioned surface from a Fill prefix, or a Basin or Watershed result, feeds
    /// StorageCapacity.
    /// </summary>
    static string StorageCapacity([Description(specialInstructions)] string specialInstructions = "")
    {
      // Shows two ways to build an entry: joining fill and " > sa.StorageCapacity" with +, and
      // cutting the trailing fill off wf2, which gives "sa.Fill > sa.Sink > sa.StorageCapacity".
      // The suffix length comes from the fill constant, but wf2 is a separate literal, so the cut
      // is right only while wf2 ends with " > " plus fill's value.
      return
    searchHydroBase(calculateStorageCapacityVolumeAndSurfaceAreaAtElevationIncrements, resultInstruction,
    ["sa.StorageCapacity"],
      [(fill + " > sa.StorageCapacity", ""),
      ($"{wf1} > sa.StorageCapacity", ""),
      ($"{wf3} > sa.StorageCapacity", ""),
      ($"{wf2} > sa.StorageCapacity", ""),
      ($"{wf2.Remove(wf2.Length - $" > {fill}".Length)} > sa.StorageCapacity", ""),
      ("sa.Basin > sa.StorageCapacity", ""),
      ("sa.Watershed > sa.StorageCapacity", ""),
      ("sa.Watershed > sa.Basin > sa.StorageCapacity", "")
    ],
    badWorkflows: [], proNotes: [sinksRequireFlowDirectionRaster],
    specialInstructions: extractInstructionTags(specialInstructions));
    }

    /// <summary>
    /// Of all the task methods, this one builds the most entries from the trimmed wf2 prefix; each
    /// prints as "sa.Fill &gt; sa.Sink" followed by the remaining steps.
    /// </summary>
    static string DownslopeDistance([Description(specialInstructions)] string specialInstructions = "")
    {
      // Entries are grouped by the step that feeds FlowDistance: FlowDirection;
      // DeriveContinuousFlow; a conditioning prefix alone; Con after DeriveContinuousFlow or
      // FlowAccumulation; and DeriveStreamAsRaster, alone or combined with FlowDirection or
      // DeriveContinuousFlow. The trimming expression is repeated inline, so a change to wf2
      // changes all of those entries together.
      return
    searchHydroBase(calculateDownslopeDistanceFromEachCellToStreamAlongFlowPaths, resultInstruction,
    ["sa.FlowDistance"],
      [($"{flowDirection} > sa.FlowDistance", ""),
      ($"{deriveContinuousFlow} > sa.FlowDistance", ""),
      ($"{fill} > sa.FlowDistance", ""),
      ($"{wf1} > sa.FlowDistance", ""),
      ($"{wf2} > sa.FlowDistance", ""),
      ($"{wf2.Remove(wf2.Length - $" > {fill}".Length)} > sa.FlowDistance", ""),
      ($"{wf3} > sa.FlowDistance", ""),
      ($"{fill} > {flowDirection} > sa.FlowDistance", ""),
      ($"{wf1} > {flowDirection} > sa.FlowDistance", ""),
      ($"{wf2} > {flowDirection} > sa.FlowDistance", ""),
      ($"{sink} > {flowDirection} > sa.FlowDistance", ""),
      ($"{wf2.Remove(wf2.Length - $" > {fill}".Length)} > {flowDirection} > sa.FlowDistance", ""),
      ($"{wf3} > {flowDirection} > sa.FlowDistance", ""),
      ($"{flowDirection} > sa.Fill > {flowDirection} > sa.FlowDistance", ""),
      ($"{flowDirection} > sa.Fill > sa.Sink > {flowDirection} > sa.FlowDistance", ""),
      ($"{wf5} > {flowDirection} > sa.FlowDistance", ""),
      ($"{fill} > {deriveContinuousFlow} > sa.FlowDistance", ""),
      ($"{wf1} > {deriveContinuousFlow} > sa.FlowDistance", ""),
      ($"{wf2} > {deriveContinuousFlow} > sa.FlowDistance", ""),
      ($"{sink} > {deriveContinuousFlow} > sa.FlowDistance", ""),
      ($"{wf2.Remove(wf2.Length - $" > {fill}".Length)} > {deriveContinuousFlow} > sa.FlowDistance", ""),
      ($"{fill} > {deriveContinuousFlow} > sa.Con > sa.FlowDistance", ""),
      ($"{wf1} > {deriveContinuousFlow} > sa.Con > sa.FlowDistance", ""),
      ($"{wf2} > {deriveContinuousFlow} > sa.Con > sa.FlowDistance", ""),
      ($"{sink} > {deriveContinuousFlow} > sa.Con > sa.FlowDistance", ""),
      ($"{wf2.Remove(wf2.Length - $" > {fill}".Length)} > {deriveContinuousFlow} > sa.Con > sa.FlowDistance", ""),
      ($"{flowAccumulation} > sa.Con > sa.FlowDistance", ""),
      ($"{flowDirection} > {flowAccumulation} > sa.Con > sa.FlowDistance", ""),
      ($"{fill} > {flowDirection} > {flowAccumulation} > sa.Con > sa.FlowDistance", ""),
      ($"{wf1} > {flowDirection} > {flowAccumulation} > sa.Con > sa.FlowDistance", ""),
      ($"{wf2} > {flowDirection} > {flowAccumulation} > sa.Con > sa.FlowDistance", ""),
      ($"{sink} > {flowDirection} > {flowAccumulation} > sa.Con > sa.FlowDistance", ""),
      ($"{wf2.Remove(wf2.Length - $" > {fill}".Length)} > {flowDirection} > {flowAccumulation} > sa.Con > sa.FlowDistance", ""),
      ($"{wf3} > {flowDirection} > {flowAccumulation} > sa.Con > sa.FlowDistance", ""),
      ($"{flowDirection} > sa.Fill > {flowDirection} > {flowAccumulation} > sa.Con > sa.FlowDistance", ""),
      ($"{wf5} > {flowDirection} > {flowAccumulation} > sa.Con > sa.FlowDistance", ""),
      ($"{deriveStreamAsRaster} > sa.FlowDistance", ""),
      ($"{fill} > {deriveStreamAsRaster} > sa.FlowDistance", ""),
      ($"{wf1} > {deriveStreamAsRaster} > sa.FlowDistance", ""),
      ($"{wf2} > {deriveStreamAsRaster} > sa.FlowDistance", ""),
      ($"{sink} > {deriveStreamAsRaster} > sa.FlowDistance", ""),
      ($"{wf2.Remove(wf2.Length - $" > {fill}".Length)} > {deriveStreamAsRaster} > sa.FlowDistance", ""),
      ($"{deriveStreamAsRaster} > {flowDirection} > sa.FlowDistance", ""),
      ($"{fill} > {deriveStreamAsRaster} > {flowDirection} > sa.FlowDistance", ""),
      ($"{wf1} > {deriveStreamAsRaster} > {flowDirection} > sa.FlowDistance", ""),
      ($"{wf2} > {deriveStreamAsRaster} > {flowDirection} > sa.FlowDistance", ""),
      ($"{sink} > {deriveStreamAsRaster} > {flowDirection} > sa.FlowDistance", ""),
      ($"{wf2.Remove(wf2.Length - $" > {fill}".Length)} > {deriveStreamAsRaster} > {flowDirection} > sa.FlowDistance", ""),
      ($"{flowDirection} > {deriveStreamAsRaster} > sa.FlowDistance", ""),
      ($"{fill} > {flowDirection} > {deriveStreamAsRaster} > sa.FlowDistance", ""),
      ($"{wf1} > {flowDirection} > {deriveStreamAsRaster} > sa.FlowDistance", ""),
      ($"{wf2} > {flowDirection} > {deriveStreamAsRaster} > sa.FlowDistance", ""),
      ($"{sink} > {flowDirection} > {deriveStreamAsRaster} > sa.FlowDistance", ""),
      ($"{wf2.Remove(wf2.Length - $" > {fill}".Length)} > {flowDirection} > {deriveStreamAsRaster} > sa.FlowDistance", ""),
      ($"{deriveStreamAsRaster} > {deriveContinuousFlow} > sa.FlowDistance", ""),
      ($"{fill} > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.FlowDistance", ""),
      ($"{wf1} > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.FlowDistance", ""),
      ($"{wf2} > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.FlowDistance", ""),
      ($"{sink} > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.FlowDistance", ""),
      ($"{wf2.Remove(wf2.Length - $" > {fill}".Length)} > {deriveStreamAsRaster} > {deriveContinuousFlow} > sa.FlowDistance", "")
    ], badWorkflows: [], proNotes: [sinksRequireFlowDirectionRaster],
    specialInstructions: extractInstructionTags(specialInstructions));
    }
    #endregion

    #endregion

    #region General Work Flow

    /// <summary>
    /// Formats one ToolInfo as four lines with bold labels: Id, Name, Description and Keywords. The
    /// keys are joined with ", ", so keys "flow" and "raster" give a last line ending in "flow,
    /// raster".
    /// </summary>
    static string formatedToolInfo( ToolInfo tool){
        string itemId = tool.ItemID;
        string toolName = tool.toolName;
        string toolDescription = tool.Description;
        string keyWords = string.Join(", ", tool.keys);

        // A newline ends each of the first three lines but none follows Keywords, so a caller
        // joining several tools must add its own separator.
        return $"**Id**: {itemId}\n" +
                       $"**Name**: {toolName}\n" +
                       $"**Description**: {toolDescription}\n" +
                       $"**Keywords**: {keyWords}";
    }

    /// <summary>
    /// Assembles the reply. importantToolIds and workflows are enumerated unconditionally and must
    /// not be null. badWorkflows, proNotes and specialInstructions may be null, in which case their
    /// sections are skipped. A workflow tuple is (chain, label), with an empty label meaning none;
    /// a bad workflow is (chain, reason). callerName is filled in by the compiler with the calling
    /// method's name.
    /// </summary>
    static string searchHydroBase(
  string instructions,
  string resultInstruction,
  string[] importantToolIds,
  (string, string)[] workflows,
      (string, string)[] badWorkflows = null,
  string[] proNotes = null,
  string[] specialInstructions = null, [CallerMemberName] string callerName = "")
    {
      // Response to send back
      string notes = string.Empty;
      // Holds only the numbered instruction fragments; they are added to notes rather than printed
      // as a separate section.
      string specialInstructionsText = string.Empty;

      // Prepare the notes
      if (proNotes != null)
      {
        // Tips are numbered from 1, and the heading shares a line with the first item, for example
        // "Professional Tips: 1. sa.FlowDirection > sa.Sink is because ..." followed by a newline.
        notes += $"**Professional Tips**: " + enumerateStringArray(proNotes);
      }

      // A non-null empty array, which extractInstructionTags returns when the text has no complete
      // tag pair, passes this check but adds nothing.
      if (specialInstructions != null)
      {
        // Numbering continues after the tips instead of restarting: with one tip the first
        // instruction is number 2, and with no tips it starts at 1. The fragments get no heading
        // of their own, so they read as further professional tips.
        specialInstructionsText += enumerateStringArray(specialInstructions, proNotes != null ? proNotes.Length + 1 : 1);
        notes += specialInstructionsText;
      }

      // Each workflow becomes one numbered line, and a non-empty label is wrapped in bold ahead of
      // the chain. The tuple (wf5, unconvential) in first place prints as "1. ", then
      // Unconventional in bold, then the wf5 chain. A null or empty label prints the chain alone.
      var x = "**Workflow**: " + enumerateStringArray(workflows.Select(it => !string.IsNullOrEmpty(it.Item2) ? "**" + it.Item2 + "** " + it.Item1 : it.Item1).ToArray());

      // The important ids get their own numbering from 1, independent of the workflow list.
      var t = "**Important tool id**: " + enumerateStringArray(importantToolIds);

      // Stays empty when badWorkflows is null, so string.Join below still receives a part in this
      // position.
      string bw = string.Empty;

      if (badWorkflows != null)
      {
        // Chain and reason sit on consecutive lines within the same numbered item, so the reason
        // carries no number of its own. An empty array still writes the heading.
        bw += "**Bad Workflows**: " + enumerateStringArray(badWorkflows.Select(it => it.Item1 + "\n" + it.Item2).ToArray());
      }

      // string.Join puts one space between all six parts, empty ones included, so a missing
      // section leaves two adjacent spaces. The order is fixed: lead instruction, important ids,
      // workflows, bad workflows, notes, reminder. The closing sentence then asks the model to
      // pick exactly one numbered workflow, or the simplest one when none matches best.
      return string.Join(" ", resultInstruction, t, x, bw, notes, resultInstructionReminder) +
        "\nUse the above information to extract the appropriate series of tools " +
        "deliminated by > **NOTE** the workflows are numbered.  Only one should be chosen. " +
        "Each workflow will contain multiple toolIds.  You only need to choose the best match.  If there is no best match choose the simplest.";
    }

    /// <summary>
    /// Renders an array as a numbered list with one item per line, each ending in a newline; j is
    /// the number of the first item. For items "a" and "b" with j set to 2, the lines read "2. a"
    /// and "3. b". An empty array gives an empty string, and a null array throws because Length is
    /// read.
    /// </summary>
    static string enumerateStringArray(string[] arr, int j = 1)
    {
      string rtnStr = string.Empty;
      for (int i = 0; i < arr.Length; i++)
      {
        rtnStr += $"{i + j}. {arr[i]}\n";
      }

      return rtnStr;
    }

    /// <summary>
    /// Returns the fragments wrapped in instruction tags, in the order they appear in the caller's
    /// text. Null or empty input returns null, so searchHydroBase skips the section altogether.
    /// </summary>
    static string[] extractInstructionTags(string wordText)
    {
      if (string.IsNullOrEmpty(wordText))
        return null;

      // The lazy group stops at the first closing tag, so two tagged fragments in one string stay
      // separate. Without RegexOptions.Singleline the dot does not match a newline, so a fragment
      // spanning lines is not captured. Matching is case-sensitive, and an opening tag without a
      // closing one yields no match.
      var matches = Regex.Matches(wordText, @"<instruction>(.*?)</instruction>");
      // Sized from the match count, so text with no complete tag pair gives an empty array rather
      // than null.
      string[] rtnInstructions = new string[matches.Count];

      for (int i = 0; i < matches.Count; i++)
      {
        // Group 1 holds only the text between the tags; the tags themselves are not kept, and
        // surrounding whitespace inside them is preserved.
        rtnInstructions[i] = matches[i].Groups[1].Value;
      }

      return rtnInstructions;
    }
    #endregion
  }
}
