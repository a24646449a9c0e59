/*
 * Builds, for each of thirteen hydrology tasks, a plain-text briefing that lists candidate chains
 * of raster tool ids, so that a reader can pick one numbered workflow and open its tools. Each
 * public skill method only supplies fixed data: an instruction text, the shared resultInstruction,
 * the key tool ids, an ordered array of workflow chains with optional reasons, optional bad
 * workflows and one professional tip. It also passes any tagged instructions that
 * extractInstructionTags pulls out of its caller's text. searchHydroBase numbers each list through
 * enumerateStringArray, joins the sections with newlines and appends a closing paragraph asking
 * for a single choice. A workflow chain is one string whose tool ids are separated by >, and no
 * fields hold state, so every call builds its text afresh and calls can run in any order.
 */
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.GeoProcessing;

using System.Runtime.CompilerServices;

using static ArcGIS.Desktop.GeoProcessing.ToolinfoFuncExt.RasterAnalysisFunc;
namespace ArcGIS.Desktop.Internal.GeoProcessing {
    /// <summary>
    /// Every public method here follows one pattern: a SkillFunction marker, a Description composed
    /// at compile time from a task phrase and the three constants below, one optional
    /// specialInstructions parameter, and a single call into searchHydroBase. Adding a task means
    /// copying that pattern. The order of entries in each workflow array fixes the numbers the
    /// reader sees, so inserting an entry renumbers every entry after it.
    /// </summary>
    internal class RasterAnalysisSkills : IAISkills {
        /// <summary>
        /// The Description text is plain constant concatenation, so the task phrase must end in a
        /// space: "Create a hydrologically conditioned DEM " + contains yields "...DEM It contains
        /// the all possible ways...", and the next two constants supply their own leading spaces.
        /// The parameter's default empty string makes extractInstructionTags return null, which
        /// drops the special-instruction section entirely. This is the only skill whose workflows
        /// and bad workflows are all named constants rather than literal chains, so its printed
        /// chains are whatever wf1, wf2, wf3, wf5 and _wf4 hold.
        /// </summary>
        [SkillFunction]
        [Description(
            "Create a hydrologically conditioned DEM " 
            + contains + unconventional_Less_Common + Return_uses)]
        public string ConditionDEM(
            [Description("Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instuction></instruction>")]
            string specialInstructions = "") {

            // Arguments are positional, in searchHydroBase's order: task instruction,
            // resultInstruction, important ids, workflows, bad workflows, professional tips,
            // extracted special instructions and caller name. Only the fourth entry, wf5, carries
            // a reason, so it prints as item 4 with the unconvential text in bold before its
            // chain, while items 1 to 3 print bare. This is the only call with a non-empty
            // bad-workflow list, and that list prints as the _wf4 chain, a newline, then
            // _wf4_reason.
            return searchHydroBase(
                createAHydrologicallyConditionedDEM,
                resultInstruction, 
                new string[] { fill },
                new (string, string)[] { (wf1, string.Empty), (wf2, string.Empty), (wf3, string.Empty), (wf5, unconvential) },
                new (string, string)[] { (_wf4, _wf4_reason) },
                new string[] { sinksRequireFlowDirectionRaster },
               extractInstructionTags(specialInstructions), 
               nameof(this.ConditionDEM)
                );
        }
        /// <summary>
        /// Lists three short chains, each ending in the sink tool, and passes null for bad
        /// workflows. With null, searchHydroBase leaves badWorkFlows empty, so the briefing has a
        /// blank line where that section would be instead of a Bad Workflows heading.
        /// </summary>
        [SkillFunction]
        [Description(
            "Identify sinks in a DEM "
            + contains + unconventional_Less_Common + Return_uses)]
        public string IdentifySinks(
           [Description("Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instuction></instruction>")]
            string specialInstructions = "") {

            // Array order fixes the printed numbering: the Fill > Sink chain becomes item 1 and
            // the FlowDirection > Fill > Sink chain becomes item 3. None of the three has a
            // reason, so each is printed as the bare chain text after its number.
            return searchHydroBase(
                identifySinksInADEM,
                resultInstruction,
                new string[] { sink },
                new (string, string)[] { ("sa.Fill > sa.Sink", string.Empty), ("sa.FlowDirection > sa.Sink", string.Empty), ("sa.FlowDirection > sa.Fill > sa.Sink", string.Empty) },
                null,
                new string[] { sinksRequireFlowDirectionRaster },
               extractInstructionTags(specialInstructions), 
               nameof(this.IdentifySinks)
                );
        }

        /// <summary>
        /// Two important ids are supplied, flowDirection and deriveContinuousFlow. The workflow
        /// list splits into nine chains ending in FlowDirection followed by five ending in
        /// DeriveContinuousFlow, so both routes are offered in one numbered list of fourteen.
        /// </summary>
        [SkillFunction]
        [Description(
            "Determine flow direction "
            + contains + unconventional_Less_Common + Return_uses)]
        public string FlowDirection(
            [Description("Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instuction></instruction>")]
            string specialInstructions = "") {

            // Reasons are printed in bold ahead of their chain. Tracing the array: entry 4 becomes
            // "4. **in case there are no sinks** sa.Sink > sa.FlowDirection", entries 7 to 9 are
            // prefixed with the unconvential text, entry 13 gets the note about depression data,
            // and the other nine print bare. Null bad workflows again leave only a blank line for
            // that section.
            return searchHydroBase(
                determineFlowDirection,
                resultInstruction,
                new string[] { flowDirection, deriveContinuousFlow },
                new (string, string)[]
                {
                  ("sa.Fill > sa.FlowDirection", string.Empty),
                  ("sa.Sink > sa.Fill > sa.FlowDirection", string.Empty),
                  ("sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection", string.Empty),
                  ("sa.Sink > sa.FlowDirection", "in case there are no sinks"),
                  ("sa.Fill > sa.Sink > sa.FlowDirection", string.Empty),
                  ("sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection", string.Empty),
                  ("sa.FlowDirection > sa.Fill > sa.FlowDirection", unconvential),
                  ("sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection", unconvential),
                  ("sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection", unconvential),
                  ("sa.Fill > sa.DeriveContinuousFlow", string.Empty),
                  ("sa.Sink > sa.Fill > sa.DeriveContinuousFlow", string.Empty),
                  ("sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow", string.Empty),
                  ("sa.Sink > sa.DeriveContinuousFlow", "DCF takes depression data as an optional input"),
                  ("sa.Fill > sa.Sink > sa.DeriveContinuousFlow", string.Empty),
                },
                null,
                new string[] { sinksRequireFlowDirectionRaster },
                extractInstructionTags(specialInstructions),
                nameof(this.FlowDirection)
                );
        }
        /// <summary>
        /// Its fifteen workflow entries break down as ten that end in FlowAccumulation and five
        /// that stop at DeriveContinuousFlow, which is why deriveContinuousFlow is given as a
        /// second important id alongside flowAccumulation. No entry carries a reason, so every item
        /// prints as a bare chain.
        /// </summary>
        [SkillFunction]
        [Description(
           "Determine flow accumulation "
           + contains + unconventional_Less_Common + Return_uses)]
        public string FlowAccumulation(
           [Description("Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instuction></instruction>")]
            string specialInstructions = "") {
            // Entries 2 to 10 are the nine FlowDirection chains of the FlowDirection skill with
            // the accumulation step appended, and entries 11 to 15 repeat that skill's
            // DeriveContinuousFlow chains unchanged. The two lists are separate literals, so an
            // edit to one is not carried into the other.
            return searchHydroBase(
                determineFlowAccumulation,
                resultInstruction,
                new string[] { flowAccumulation, deriveContinuousFlow },
                new (string, string)[]
                {
                   ("sa.FlowDirection > sa.FlowAccumulation", string.Empty),
                   ("sa.Fill > sa.FlowDirection > sa.FlowAccumulation", string.Empty),
                   ("sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation", string.Empty),
                   ("sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation", string.Empty),
                   ("sa.Sink > sa.FlowDirection > sa.FlowAccumulation", string.Empty),
                   ("sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation", string.Empty),
                   ("sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation", string.Empty),
                   ("sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.FlowAccumulation", string.Empty),
                   ("sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation", string.Empty),
                   ("sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation", string.Empty),
                   ("sa.Fill > sa.DeriveContinuousFlow", string.Empty),
                   ("sa.Sink > sa.Fill > sa.DeriveContinuousFlow", string.Empty),
                   ("sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow", string.Empty),
                   ("sa.Sink > sa.DeriveContinuousFlow", string.Empty),
                   ("sa.Fill > sa.Sink > sa.DeriveContinuousFlow", string.Empty)
                },
                null,
                new string[] { sinksRequireFlowDirectionRaster },
                extractInstructionTags(specialInstructions),
                nameof(this.FlowAccumulation)
                );
        }
        /// <summary>
        /// Uses the same fifteen-chain shape as FlowAccumulation, but with sa.Basin in place of the
        /// final accumulation step and sa.Basin appended to the DeriveContinuousFlow chains, so
        /// every entry ends in the basin tool. The single important id is written as the literal
        /// "sa.Basin" rather than a named constant.
        /// </summary>
        [SkillFunction]
        [Description(
          "Delineate all drainage basins in a raster "
          + contains + unconventional_Less_Common + Return_uses)]
        public string DrainageBasins(
             [Description("Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instuction></instruction>")]
            string specialInstructions = "") {
            // Null bad workflows again mean no Bad Workflows heading. Any tagged special
            // instructions are numbered after the single professional tip, so they start at 2.
            return searchHydroBase(
                delineateAllDrainageBasinsInARaster,
                resultInstruction,
                new string[] { "sa.Basin" },
                new (string, string)[]
                {
                   ("sa.FlowDirection > sa.Basin", string.Empty),
                   ("sa.Fill > sa.FlowDirection > sa.Basin", string.Empty),
                   ("sa.Sink > sa.Fill > sa.FlowDirection > sa.Basin", string.Empty),
                   ("sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.Basin", string.Empty),
                   ("sa.Sink > sa.FlowDirection > sa.Basin", string.Empty),
                   ("sa.Fill > sa.Sink > sa.FlowDirection > sa.Basin", string.Empty),
                   ("sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.Basin", string.Empty),
                   ("sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.Basin", string.Empty),
                   ("sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.Basin", string.Empty),
                   ("sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.Basin", string.Empty),
                   ("sa.Fill > sa.DeriveContinuousFlow > sa.Basin", string.Empty),
                   ("sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.Basin", string.Empty),
                   ("sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.Basin", string.Empty),
                   ("sa.Sink > sa.DeriveContinuousFlow > sa.Basin", string.Empty),
                   ("sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.Basin", string.Empty)
                },
                null,
                new string[] { sinksRequireFlowDirectionRaster },
                extractInstructionTags(specialInstructions),
                nameof(this.DrainageBasins)
                );
        }
        /// <summary>
        /// Item 1 is the bare watershed tool. The remaining chains are grouped by the step that
        /// feeds Watershed: FlowDirection, then FlowAccumulation, SnapPourPoint,
        /// DeriveContinuousFlow, StreamLink, DeriveStreamAsLine and DeriveStreamAsRaster. Each
        /// group repeats the Fill and Sink preparation variants in front of its feeder.
        /// </summary>
        [SkillFunction]
        [Description(
          "Delineate watersheds/determine the contributing area of a stream outlets "
          + contains + unconventional_Less_Common + Return_uses)]
        public string WatershedsDetermine(
             [Description("Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instuction></instruction>")]
            string specialInstructions = "") {
            // Every entry ends in sa.Watershed and none has a reason, so the whole list prints as
            // plain numbered chains. Because numbering follows array position, a chain inserted
            // near the top shifts every later number the reader may cite. Bad workflows are null,
            // so no Bad Workflows heading appears.
            return searchHydroBase(
                delineateWatershedsDetermineTheContributingAreaOfAStreamOutlets,
                resultInstruction,
                new string[] { "sa.Watershed" },
                new (string, string)[]
                {
                    ("sa.Watershed", string.Empty),
                    ( "sa.FlowDirection > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.FlowDirection > sa.Watershed",  string.Empty ),
                    ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.FlowDirection > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.Watershed",  string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", string.Empty  ),
                    ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", string.Empty  ),
                    ( "sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed",  string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed",  string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed",  string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed",  string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Watershed",  string.Empty ),
                    ( "sa.FlowDirection > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.FlowDirection > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.FlowDirection > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.DeriveContinuousFlow > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.DeriveContinuousFlow > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.DeriveContinuousFlow > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.DeriveContinuousFlow > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.DeriveContinuousFlow > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.FlowDirection > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.FlowDirection > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.DeriveContinuousFlow > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.DeriveContinuousFlow > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.StreamLink > sa.Watershed", string.Empty ),
                    ( "sa.DeriveStreamAsLine > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.DeriveStreamAsLine > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.Fill > sa.DeriveStreamAsLine > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsLine > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.DeriveStreamAsLine > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.DeriveStreamAsLine > sa.Watershed", string.Empty ),
                    ( "sa.DeriveStreamAsLine > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.DeriveStreamAsLine > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.Fill > sa.DeriveStreamAsLine > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsLine > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.DeriveStreamAsLine > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.DeriveStreamAsLine > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.DeriveStreamAsRaster > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.DeriveStreamAsRaster > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.DeriveStreamAsRaster > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.DeriveStreamAsRaster > sa.Watershed", string.Empty ),
                    ( "sa.DeriveStreamAsRaster > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.DeriveStreamAsRaster > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Sink > sa.DeriveStreamAsRaster > sa.SnapPourPoint > sa.Watershed", string.Empty ),
                    ( "sa.Fill > sa.Sink > sa.DeriveStreamAsRaster > sa.SnapPourPoint > sa.Watershed", string.Empty )
            },
                null,
                new string[] { sinksRequireFlowDirectionRaster },
                extractInstructionTags(specialInstructions),
                nameof(this.WatershedsDetermine)
                );
        }
        /// <summary>
        /// Three important ids are given: the literal stream-to-feature id and the two
        /// derive-stream constants. The first three workflows are those same single tools, so
        /// one-step answers appear at the top. Later chains end in sa.Con, in sa.StreamToFeature or
        /// in DeriveStreamAsLine.
        /// </summary>
        [SkillFunction]
        [Description(
          "Delineate a stream network "
          + contains + unconventional_Less_Common + Return_uses)]
        public string StreamNetwork(
             [Description("Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instuction></instruction>")]
            string specialInstructions = "") {
            // Bad workflows here are an empty array, not null. The badWorkflows != null check
            // holds, enumerateStringArray returns an empty string for it, and the briefing carries
            // a "**Bad Workflows**: " heading with nothing after it. Passing null instead would
            // drop the heading. The constants deriveStreamAsLine and deriveStreamAsRaster serve
            // both as ids and as whole workflow texts, so changing either one changes both
            // sections.
            return searchHydroBase(
                 delineateAStreamNetwork,
                 resultInstruction,
                 new string[] { "sa.StreamToFeature", deriveStreamAsLine, deriveStreamAsRaster },
                 new (string, string)[]
                 {
                 ( "sa.StreamToFeature", string.Empty ),
                 ( deriveStreamAsLine, string.Empty ),
                 ( deriveStreamAsRaster,string.Empty ),
                 ( "sa.DeriveContinuousFlow > sa.Con", string.Empty ),
                 ( "sa.FlowAccumulation > sa.Con", string.Empty ),
                 ( "sa.FlowDirection > sa.FlowAccumulation > sa.Con", string.Empty ),
                 ( "sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con", string.Empty ),
                 ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con", string.Empty ),
                 ( "sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con", string.Empty ),
                 ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con", string.Empty ),
                 ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con", string.Empty ),
                 ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con", string.Empty ),
                 ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con", string.Empty ),
                 ( "sa.DeriveContinuousFlow > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.DeriveContinuousFlow > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.DeriveContinuousFlow > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.FlowAccumulation > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.DeriveStreamAsLine", string.Empty ),
                 ( "sa.Sink > sa.Fill > sa.DeriveStreamAsLine", string.Empty ),
                 ( "sa.Sink > sa.DeriveStreamAsLine", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.DeriveStreamAsLine", string.Empty ),
                 ( "sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.DeriveStreamAsRaster > sa.FlowDirection > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.StreamToFeature", string.Empty ),
                 ( "sa.FlowDirection > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.FlowDirection > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.FlowDirection > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.StreamToFeature", string.Empty ),
                 ( "sa.DeriveContinuousFlow > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.DeriveContinuousFlow > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Sink > sa.DeriveContinuousFlow > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty ),
                 ( "sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.DeriveStreamAsRaster > sa.StreamToFeature", string.Empty )
                 },
                new (string, string)[]
                {

                },
                 new string[] { sinksRequireFlowDirectionRaster },
                 extractInstructionTags(specialInstructions),
                nameof(this.StreamNetwork)
                );
        }
        /// <summary>
        /// The list starts with streamOrder alone, then the direct FlowDirection and
        /// DeriveContinuousFlow routes, then longer chains through Con. It ends with the two
        /// derive-stream tools, on their own and after Fill or Sink preparation. Those last two
        /// groups stop at DeriveStreamAsRaster or DeriveStreamAsLine and do not reach StreamOrder.
        /// </summary>
        [SkillFunction]
        [Description(
          "Assign stream order "
          + contains + unconventional_Less_Common + Return_uses)]
        public string AssignStreamOrder(
            [Description("Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instuction></instruction>")]
            string specialInstructions = "") {
            // The streamOrder constant serves as the important id and, unchanged, as workflow 1.
            // An empty bad-workflow array again yields an empty Bad Workflows heading.
            return searchHydroBase(
                assignStreamOrder,
                resultInstruction,
                new string[] { streamOrder },
                new (string, string)[]
                {
                ( streamOrder, string.Empty ),
                ( "sa.FlowDirection > sa.StreamOrder", string.Empty ),
                ( "sa.DeriveContinuousFlow > sa.StreamOrder", string.Empty ),
                ( "sa.DeriveContinuousFlow > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.FlowAccumulation > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.Fill > sa.FlowDirection > sa.StreamOrder", string.Empty ),
                ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.StreamOrder", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.StreamOrder", string.Empty ),
                ( "sa.Sink > sa.FlowDirection > sa.StreamOrder", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.StreamOrder", string.Empty ),
                ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.StreamOrder", string.Empty ),
                ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.StreamOrder", string.Empty ),
                ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.StreamOrder", string.Empty ),
                ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.StreamOrder", string.Empty ),
                ( "sa.Fill > sa.DeriveContinuousFlow > sa.StreamOrder", string.Empty ),
                ( "sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.StreamOrder", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.StreamOrder", string.Empty ),
                ( "sa.Sink > sa.DeriveContinuousFlow > sa.StreamOrder", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.StreamOrder", string.Empty ),
                ( "sa.Fill > sa.DeriveContinuousFlow > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.Sink > sa.DeriveContinuousFlow > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamOrder", string.Empty ),
                ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamOrder", string.Empty ),
                 ( deriveStreamAsRaster, string.Empty ),
                ( "sa.Fill > sa.DeriveStreamAsRaster", string.Empty ),
                ( "sa.Sink > sa.Fill > sa.DeriveStreamAsRaster", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsRaster", string.Empty ),
                ( "sa.Sink > sa.DeriveStreamAsRaster", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.DeriveStreamAsRaster", string.Empty ),
                ( deriveStreamAsLine, string.Empty ),
                ( "sa.Fill > sa.DeriveStreamAsLine", string.Empty ),
                ( "sa.Sink > sa.Fill > sa.DeriveStreamAsLine", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsLine", string.Empty ),
                ( "sa.Sink > sa.DeriveStreamAsLine", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.DeriveStreamAsLine", string.Empty )
                },
                new (string, string)[]
                {
                },
                new string[] { sinksRequireFlowDirectionRaster },
                extractInstructionTags(specialInstructions), 
                nameof(this.AssignStreamOrder)
                );
        }
        /// <summary>
        /// Follows the layout of AssignStreamOrder with StreamLink as the final step, built as a
        /// separate literal. The derive-stream raster group here has five chains, while the
        /// stream-order skill has six, so the two briefings number their later items differently.
        /// </summary>
        [SkillFunction]
        [Description(
          "Assign stream link "
          + contains + unconventional_Less_Common + Return_uses)]
        public string AssignStreamLink(
            [Description("Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instuction></instruction>")]
            string specialInstructions = "") {
            // streamLink is both the important id and workflow 1. The trailing comma after the
            // last tuple is allowed in a C# array initializer and adds no element. The empty
            // bad-workflow array prints its heading with no items.
            return searchHydroBase(
                assignStreamLink,
                resultInstruction,
                new string[] { streamLink },
                new (string, string)[]
                {
                ( streamLink, string.Empty),
                ( "sa.FlowDirection > sa.StreamLink", string.Empty ),
                ( "sa.DeriveContinuousFlow > sa.StreamLink", string.Empty ),
                ( "sa.DeriveContinuousFlow > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.FlowAccumulation > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.Fill > sa.FlowDirection > sa.StreamLink", string.Empty ),
                ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.StreamLink", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.StreamLink", string.Empty ),
                ( "sa.Sink > sa.FlowDirection > sa.StreamLink", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.StreamLink", string.Empty ),
                ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.StreamLink", string.Empty ),
                ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.StreamLink", string.Empty ),
                ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.StreamLink", string.Empty ),
                ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.StreamLink", string.Empty ),
                ( "sa.Fill > sa.DeriveContinuousFlow > sa.StreamLink", string.Empty ),
                ( "sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.StreamLink", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.StreamLink", string.Empty ),
                ( "sa.Sink > sa.DeriveContinuousFlow > sa.StreamLink", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.StreamLink", string.Empty ),
                ( "sa.Fill > sa.DeriveContinuousFlow > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.Sink > sa.DeriveContinuousFlow > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamLink", string.Empty ),
                ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.StreamLink", string.Empty ),
                 ( deriveStreamAsRaster, string.Empty ),
                ( "sa.Fill > sa.DeriveStreamAsRaster", string.Empty ),
                ( "sa.Sink > sa.Fill > sa.DeriveStreamAsRaster", string.Empty ),
                ( "sa.Sink > sa.DeriveStreamAsRaster", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.DeriveStreamAsRaster", string.Empty ),
                ( deriveStreamAsLine, string.Empty ),
                ( "sa.Fill > sa.DeriveStreamAsLine", string.Empty ),
                ( "sa.Sink > sa.Fill > sa.DeriveStreamAsLine", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsLine", string.Empty ),
                ( "sa.Sink > sa.DeriveStreamAsLine", string.Empty ),
                ( "sa.Fill > sa.Sink > sa.DeriveStreamAsLine", string.Empty  ),
                },
                new (string, string)[]
                {
                },
                new string[] { sinksRequireFlowDirectionRaster },
                extractInstructionTags(specialInstructions),
                 nameof(this.AssignStreamLink)
                );
        }

        /// <summary>
        /// Each of the sixteen chains ends in sa.FlowLength. The list runs from two direct routes,
        /// from FlowDirection and from DeriveContinuousFlow, through the Fill, Sink and
        /// FlowDirection preparation variants, to the Fill and Sink variants that lead into
        /// DeriveContinuousFlow.
        /// </summary>
        [SkillFunction]
        [Description(
          "Calculate flow length "
          + contains + unconventional_Less_Common + Return_uses)]
        public string CalculateFlowLength(
             [Description("Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instuction></instruction>")]
            string specialInstructions = "") {
            // The important id is the literal "sa.FlowLength". As with the other skills given an
            // empty bad-workflow array, the heading is printed with an empty list, and special
            // instructions follow the tip as items numbered from 2.
            return searchHydroBase(
                 calculateFlowLength,
                 resultInstruction,
                 new string[] { "sa.FlowLength" },
                 new (string, string)[]
                 {
                  ( "sa.FlowDirection > sa.FlowLength", string.Empty ),
                  ( "sa.DeriveContinuousFlow > sa.FlowLength", string.Empty ),
                  ( "sa.Fill > sa.FlowDirection > sa.FlowLength", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowLength", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowLength", string.Empty ),
                  ( "sa.Sink > sa.FlowDirection > sa.FlowLength", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowLength", string.Empty ),
                  ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowLength", string.Empty ),
                  ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.FlowLength", string.Empty ),
                  ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowLength", string.Empty ),
                  ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowLength", string.Empty ),
                  ( "sa.Fill > sa.DeriveContinuousFlow > sa.FlowLength", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.FlowLength", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.FlowLength", string.Empty ),
                  ( "sa.Sink > sa.DeriveContinuousFlow > sa.FlowLength", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.FlowLength", string.Empty )
                 },
                new (string, string)[]
                {

                },
                new string[] { sinksRequireFlowDirectionRaster },
                extractInstructionTags(specialInstructions),
                nameof(this.CalculateFlowLength)
                );
        }
        /// <summary>
        /// Every chain ends in SnapPourPoint. Each is fed by FlowAccumulation, by
        /// DeriveContinuousFlow, or by a derive-stream tool, often placed after Fill or Sink steps.
        /// In the derive-stream chains that include FlowAccumulation, the accumulation step comes
        /// after stream derivation.
        /// </summary>
        [SkillFunction]
        [Description(
          "Determine pour points on a stream network/snap pour points to the stream network "
          + contains + unconventional_Less_Common + Return_uses)]
        public string SnapPourPointsToStream(
             [Description("Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instuction></instruction>")]
            string specialInstructions = "") {
            // The blank lines inside the initializers are only whitespace and add no elements. The
            // bad-workflow array therefore has no entries and yields a Bad Workflows heading with
            // no items. The important id comes from the snapPourPoint constant.
            return searchHydroBase(
                determinePourPointsOnAStreamNetworkSnapPourPointsToTheStreamNetwork,
                resultInstruction,
                new string[] { snapPourPoint },
                new (string, string)[]
                {

                  ( "sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Sink > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.DeriveStreamAsRaster > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.DeriveStreamAsRaster > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Sink > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Sink > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.DeriveStreamAsLine > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.DeriveStreamAsLine > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.DeriveStreamAsLine > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.DeriveStreamAsLine > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsLine > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Sink > sa.DeriveStreamAsLine > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.DeriveStreamAsLine > sa.FlowDirection > sa.FlowAccumulation > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.DeriveStreamAsLine > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.DeriveStreamAsLine > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsLine > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Sink > sa.DeriveStreamAsLine > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.DeriveStreamAsLine > sa.DeriveContinuousFlow > sa.SnapPourPoint", string.Empty )


                },
                new (string, string)[]
                {


                },
                new string[] { sinksRequireFlowDirectionRaster },
                extractInstructionTags(specialInstructions),
                nameof(this.SnapPourPointsToStream)
                );
        }

        /// <summary>
        /// The blank line after the attribute list does not detach it, so both attributes still
        /// apply to StorageCapacity. Its eight chains each end in sa.StorageCapacity and carry no
        /// reasons. Apart from short Fill and Sink routes, they include the only chains here that
        /// start from Basin or Watershed.
        /// </summary>
        [SkillFunction]
        [Description(
          "Calculate storage capacity (volume) and surface area at elevation increments "
          + contains + unconventional_Less_Common + Return_uses)]

        public string StorageCapacity(
            [Description("Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instuction></instruction>")]
            string specialInstructions = "") {
            // The Basin and Watershed routes are items 6 to 8, with Watershed > Basin >
            // StorageCapacity last. Special instructions are numbered from 2, after the one tip.
            return searchHydroBase(
                calculateStorageCapacityVolumeAndSurfaceAreaAtElevationIncrements,
                resultInstruction,
                new string[] { "sa.StorageCapacity" },
                new (string, string)[]
                {
                   ( "sa.Fill > sa.StorageCapacity", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.StorageCapacity", string.Empty ),
                  ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.StorageCapacity", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.StorageCapacity", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.StorageCapacity", string.Empty ),
                  ( "sa.Basin > sa.StorageCapacity", string.Empty ),
                  ( "sa.Watershed > sa.StorageCapacity", string.Empty ),
                  ( "sa.Watershed > sa.Basin > sa.StorageCapacity", string.Empty  )
                },
                new (string, string)[]
                {


                },
                new string[] { sinksRequireFlowDirectionRaster },
                extractInstructionTags(specialInstructions), 
                nameof(this.StorageCapacity)
                );
        }

        /// <summary>
        /// Every chain ends in sa.FlowDistance. The feeders are FlowDirection,
        /// DeriveContinuousFlow, Fill alone, Con after accumulation or continuous flow, and
        /// DeriveStreamAsRaster placed before or after FlowDirection or DeriveContinuousFlow.
        /// </summary>
        [SkillFunction]
        [Description(
        "Calculate downslope distance from each cell to stream along flow paths "
        + contains + unconventional_Less_Common + Return_uses)]
        public string DownslopeDistance(
             [Description("Anything extra to help the user make a good decision.  For formatting please place the instructions within the tags <instuction></instruction>")]
            string specialInstructions = "") {
            // No entry uses DeriveStreamAsLine, so stream inputs in this briefing come only from
            // DeriveStreamAsRaster. The important id is the literal "sa.FlowDistance", and the
            // empty bad-workflow array prints an empty heading.
            return searchHydroBase(
                calculateDownslopeDistanceFromEachCellToStreamAlongFlowPaths,
                resultInstruction,
                new string[] { "sa.FlowDistance" },
                new (string, string)[]
                {
                  ( "sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.DeriveContinuousFlow > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.FlowDistance", string.Empty ),
                  ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.DeriveContinuousFlow > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.DeriveContinuousFlow > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.DeriveContinuousFlow > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveContinuousFlow > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.DeriveContinuousFlow > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.DeriveContinuousFlow > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.FlowAccumulation > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.FlowDirection > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.FlowDirection > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.FlowDirection > sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.FlowAccumulation > sa.Con > sa.FlowDistance", string.Empty ),
                  ( "sa.DeriveStreamAsRaster > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.DeriveStreamAsRaster > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.DeriveStreamAsRaster > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.DeriveStreamAsRaster > sa.FlowDistance", string.Empty ),
                  ( "sa.DeriveStreamAsRaster > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.DeriveStreamAsRaster > sa.FlowDirection > sa.FlowDistance", string.Empty ),
                  ( "sa.FlowDirection > sa.DeriveStreamAsRaster > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.FlowDirection > sa.DeriveStreamAsRaster > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.FlowDirection > sa.DeriveStreamAsRaster > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.FlowDirection > sa.DeriveStreamAsRaster > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.FlowDirection > sa.DeriveStreamAsRaster > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.FlowDirection > sa.DeriveStreamAsRaster > sa.FlowDistance", string.Empty ),
                  ( "sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.Fill > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.FlowDistance", string.Empty ),
                  ( "sa.Sink > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.FlowDistance", string.Empty ),
                  ( "sa.Fill > sa.Sink > sa.DeriveStreamAsRaster > sa.DeriveContinuousFlow > sa.FlowDistance", string.Empty  )
                },
                new (string, string)[]
                {
                },
                new string[] { sinksRequireFlowDirectionRaster },
                extractInstructionTags(specialInstructions),
                nameof(this.DownslopeDistance)
                );
        }
        /// <summary>
        /// This is the first part of the shared tail of every skill Description. Attribute
        /// arguments must be constant expressions, so these have to be const. This one has no
        /// leading space, so each task phrase placed before it must end with one.
        /// </summary>
        const string contains = "It contains the all possible ways to accomplish these tasks.";
        /// <summary>
        /// Starts with a space so that it reads as a separate sentence after contains.
        /// </summary>
        const string unconventional_Less_Common = " Some of these workflows are unconventional and/or less common.";
        /// <summary>
        /// Also starts with a space. As the last piece of every Description, it tells the reader
        /// that the result is a list of tool Ids, which matches the Important tool id and Workflow
        /// sections that searchHydroBase produces.
        /// </summary>
        const string Return_uses = " It will return a list of tool **Id** that can be used in GeoProcessingSkills.OpenToolAsync";

        private string formatedToolInfo(ToolInfo tool) {
            string toolId = tool.getExecutePathShort(false);
            string toolName = tool.toolName;
            string description = tool.Description;
            string keys = string.Join(", ", tool.keys);

            return $"""
            **Id**: {toolId}
            **Name**: {toolName}
            **Description**: {description}
            **Keywords**: {keys}
            """;
        }
        /// <summary>
        /// Provides the general string output template for the tools
        /// </summary>
        /// <param name="specialInstructions"></param>
        /// <param name="instructions"></param>
        /// <param name="resultInstruction"></param>
        /// <param name="importantToolIds"></param>
        /// <param name="workflows"></param>
        /// <param name="badWorkflows"></param>
        /// <param name="callerName"></param>
        /// <returns></returns>
        private string searchHydroBase(
            string instructions,
            string resultInstruction,
            string[] importantToolIds, 
            (string wrkflw, string reason)[] workflows,
            (string wrkflw, string reason)[] badWorkflows  = null,            
            string[] proNotes = null,
            string[] specialInstructions = null,
            [CallerMemberName()] string callerName = ""
            ) {

            // Both accumulators start empty. With null tips and null special instructions, the
            // extra-notes slot in the result is therefore an empty line rather than the text
            // "null".
            string extraNotes = string.Empty;
            string specInstructs = string.Empty;

            // Tips get a bold heading followed by a list numbered from 1. Every caller here passes
            // exactly one tip, so this always prints "**Professional Tips**: 1. " plus the tip
            // text and a newline.
            if (proNotes != null) {
                extraNotes += $"**Professional Tips**: {enumerateStringArray(proNotes)}";
            }
            // Special instructions are null when the caller's text was null or empty, and an empty
            // array when it had no matching tags. The empty array passes this check but adds only
            // an empty string.
            if (specialInstructions != null) {
                // Numbering continues after the tips instead of restarting. With one tip the start
                // index is 2, so tagged instructions A and B become "2. A" and "3. B"; with no
                // tips they would start at 1. No separate heading is added, so they appear
                // directly under the tip list.
                specInstructs += enumerateStringArray(specialInstructions, (proNotes != null ? proNotes.Length + 1 : 1));
                extraNotes += specInstructs;
            }

            // A workflow with a null or empty reason prints as its chain alone. Otherwise the
            // reason is bolded in front: ("sa.Sink > sa.FlowDirection", "in case there are no
            // sinks") becomes "**in case there are no sinks** sa.Sink > sa.FlowDirection".
            // workflows must be non-null, since Select is called on it directly.
            string[] workflowTexts = workflows.Select(it => string.IsNullOrEmpty(it.reason) ? it.wrkflw : $"**{it.reason}** {it.wrkflw}").ToArray();

            // Workflows are numbered from 1 in array order. These are the numbers the closing
            // paragraph asks the reader to choose between.
            string workFlows = $"**Workflow**: {enumerateStringArray(workflowTexts)}";
            // importantToolIds is also numbered from 1. It must be non-null, because
            // enumerateStringArray reads its Length.
            string importantIds = $"**Important tool id**: {enumerateStringArray(importantToolIds)}";
            // Stays empty when badWorkflows is null, which leaves a blank line in its place in the
            // output.
            string badWorkFlows = string.Empty;
            if (badWorkflows != null) {

                // Each bad workflow prints as its chain, a newline, then its reason, so the reason
                // sits on its own unnumbered line under the numbered chain. An empty reason leaves
                // that line blank.
                badWorkFlows = $"**Bad Workflows**: {enumerateStringArray(badWorkflows.Select(it => $"{it.wrkflw}\n{it.reason}").ToArray())}";
            }
            // string.Join over a one-element collection expression returns that element unchanged,
            // so the space separator never appears. The sections are joined by single newlines in
            // a fixed order: result instruction, ids, workflows, bad workflows, extra notes and
            // the reminder. Because every enumerated list already ends in a newline, each list is
            // followed by a blank line. The raw literal strips indentation up to its closing
            // quotes from its own source lines only, and the guidance sentence ends the text with
            // no trailing newline.
            return $"""
                {string.Join(" ", [$"{resultInstruction}\n{importantIds}\n{workFlows}\n{badWorkFlows}\n{extraNotes}\n{resultInstructionReminder}"])}
                Use the above information to extract the appropriate series of tools deliminated by > **NOTE** the workflows are numbered.  Only one should be chosen. Each workflow will contain multiple toolIds.  You only need to choose the best match.  If there is no best match choose the simplest.
                """;;
        }

        
        /// <summary>
        /// Turns an array into lines of the form "n. item\n", numbering from j. An empty array
        /// yields an empty string, and a null array throws when Length is read. Example: ["a", "b"]
        /// with j = 3 gives "3. a\n4. b\n".
        /// </summary>
        private string enumerateStringArray(string[] arr, int j = 1) {
            string retStr = string.Empty;
            for (int i = 0; i < arr.Length; i++) {
                // i starts at 0, so i + j makes the first label equal to j itself.
                retStr += $"{i+j}. {arr[i]}\n";
            }
            return retStr;
        }

        /// <summary>
        /// Pulls the inner text of each tagged instruction out of free text and returns the results
        /// in order of appearance. It returns null for null or empty input, which searchHydroBase
        /// treats as no special instructions, and an empty array when no tag matches.
        /// </summary>
        private string[] extractInstructionTags(string wordText) {
            // Whitespace-only input is not caught here. It reaches the regex and produces an empty
            // array rather than null.
            if (string.IsNullOrEmpty(wordText))
                return null;
            // Regular expression to match <instruction>(.*?)</instruction>, the opening tag also
            // spelled <instuction> as the parameter descriptions ask.
            string pattern = @"<instr?uction>(.*?)</instruction>";
            // Matching is case-sensitive, and because the dot does not match a newline by default,
            // an instruction whose text spans lines is not captured. The lazy quantifier stops at
            // the first closing tag, so two tagged instructions on one line yield two separate
            // matches rather than one spanning both. Only the correctly spelled closing tag is
            // accepted.
            MatchCollection matches = Regex.Matches(wordText, pattern);

            // Prepare results array
            string[] results = new string[matches.Count];
            // Group 1 holds the text between the tags, without the tags themselves. An empty tag
            // pair contributes an empty string, which still gets its own number in the briefing.
            for (int i = 0; i < matches.Count; i++) {
                results[i] = matches[i].Groups[1].Value;
            }

            // The array length equals the match count, so zero matches give an empty, non-null
            // array, which adds nothing to the briefing.
            return results;
        }
    }
}
