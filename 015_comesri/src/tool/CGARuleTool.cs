/*
 * Drives interactive editing with procedural CGA rules. It keeps a list of rule entries that
 * mirrors CGARuleTemplates.Templates, tracks the current rule index, and forwards begin, drag,
 * move and end events to a CGARuleUITool, which manages handles and bound shapes. Each time the
 * editor generates a shape, Est_Generated takes that shape's PRT reports, builds handle
 * descriptions from report keys containing ".handle." and passes them to the UI tool. When editing
 * ends, bound shapes are baked into plain geometry through a committed history state, the saved
 * selection is restored and control passes back to the tool that was active before. Enabled and
 * CGARuleIndex check the rule list against the templates whenever they are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.esri.cga;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.ui3d;
using com.esri.lib3d.snapper;
using com.esri.math;
using com.esri.prt;
using com.esri.shape;
using com.esri.texture;
using ArcGIS.Desktop.Internal.Editing.PushPull;

namespace com.esri.tool
{

    /// <summary>
    /// Also accepts forced distance and position input, and supplies its own undo step, which in
    /// stereo view first cancels rule editing.
    /// </summary>
    internal sealed class CGARuleTool : AbstractSketchTool, IForceDistance, IForcePosition, IDisposable, ICustomUndo
    {
        /// <summary>
        /// Raw switch only. The Enabled property combines it with whether any rules are loaded, so
        /// reads should go through Enabled.
        /// </summary>
        internal bool enabled = false;

        private readonly List<CGARuleInfo> rules = new List<CGARuleInfo>();
        /// <summary>
        /// Index into rules. It stays -1 until LoadRules first fills the list, and the CGARuleIndex
        /// setter wraps it back into range.
        /// </summary>
        private int ruleIndex = -1;

        /// <summary>
        /// Tool to hand control back to when rule editing finishes. ToolActivate records it unless
        /// the previous tool was also a CGARuleTool, so repeated activations keep the first one.
        /// </summary>
        private AbstractTool beforeTool = null;
        private readonly CGARuleUITool uiTool;

        // which UITool to show
        private bool extrudeToGround = false;

        // save selected objects
        private ISelectable[] savedSelection;

        // script reports
        internal SortedIntMap<List<PRTReports>> reports = new SortedIntMap<List<PRTReports>>();
        /// <summary>
        /// Flattened views of reports, built lazily by the Bool/Double/StringReports getters and
        /// cleared whenever Est_Generated replaces reports.
        /// </summary>
        private Dictionary<string, List<bool>> boolReports = null;
        private Dictionary<string, List<double>> doubleReports = null;
        private Dictionary<string, List<string>> stringReports = null;

        /// <summary>
        /// Most recent committed material-setting operation done while this tool was inactive.
        /// BakeGeometry sets a history mark at it before committing baked geometry, then clears it.
        /// </summary>
        private AbstractShapeOperationState lastSetMaterial;

        /// <summary>
        /// Set when ToolBegin swallows a begin event. The following drag and end are then ignored;
        /// ToolEnd or ToolMove clears it.
        /// </summary>
        private bool ignoreNextDragAndEnd;

        /// <summary>
        /// Suffixes appended to a handle name to form the report keys that ExtractInfos reads, each
        /// key holding one value per handle instance.
        /// </summary>
        private const string nameSuffixMIN = ".handle.min";
        private const string nameSuffixMAX = ".handle.max";
        private const string nameSuffixDISTANCE = ".handle.distance";
        private const string nameSuffixX = ".handle.x";
        private const string nameSuffixY = ".handle.y";
        private const string nameSuffixZ = ".handle.z";
        private const string nameSuffixDX = ".handle.dir.x";
        private const string nameSuffixDY = ".handle.dir.y";
        private const string nameSuffixDZ = ".handle.dir.z";

        /// <summary>
        /// Subscribes to history changes for the tool's whole lifetime, so lastSetMaterial is
        /// tracked even while the tool is inactive.
        /// </summary>
        internal CGARuleTool(Editor3DState est) : base(est)
        {
            uiTool = new CGARuleUITool(est);

            est.history.HistoryChanged += History_HistoryChanged;
        }

        /// <summary>
        /// Records an operation only if it is a fully done commit of a SetMaterialState and the
        /// tool is not active, so materials applied during rule editing are not recorded.
        /// </summary>
        void History_HistoryChanged(object sender, AbstractShapeOperationState evt, AbstractShapeOperationState.OperationHistoryEvent operation)
        {
            // store last SetMaterial operation in history for rule testing
            if (operation == AbstractShapeOperationState.OperationHistoryEvent.DONE && evt.Commit == CommitType.COMMIT && evt is UVWriter.SetMaterialState && !active)
            {
                lastSetMaterial = est.history.LastOperation;
            }
        }

        public override float ForceDistance
        {
            set
            {
                // Forced distances apply only when the current handle is a CGAHandle; for any
                // other handle the value is dropped.
                CGAHandle handle = CurrentHandle as CGAHandle;
                if (handle != null)
                    uiTool.ForceDistance(handle, true, value);
            }
        }

        internal string CGARuleName
        {
            get
            {
                // Null when disabled or when no rules are loaded.
                if (!Enabled) return null;

                return rules[CGARuleIndex].name;
            }
        }

        internal int CGARuleIndex
        {
            get
            {
                if (!Enabled) return -1;

                return ruleIndex;
            }
            set
            {
                // Assigning the current index does nothing. Otherwise the value wraps one step:
                // with 3 rules, any value of 3 or more becomes 0 and any negative value becomes 2,
                // so stepping past either end loops around.
                if (ruleIndex != value)
                {
                    // LoadRules runs first, so the old rule is deactivated using the old index
                    // against an up-to-date list.
                    if (LoadRules())
                        rules[ruleIndex].template.Deactivated(est);
                    ruleIndex = value;
                    if (ruleIndex >= rules.Count)
                    {
                        ruleIndex = 0;
                    }
                    if (ruleIndex < 0)
                    {
                        ruleIndex = rules.Count - 1;
                    }
                    // With an empty list only the index changes and nothing is applied.
                    if (rules.Count > 0)
                    {
                        // The UI tool's material is refreshed even while disabled. Only when
                        // enabled is it pushed to the selection, the preview moved to the last
                        // cursor and the new template activated.
                        uiTool.UpdateMaterialWithCurrentValues(rules[ruleIndex].material);
                        if (Enabled)
                        {
                            est.ProceduralMaterial = (rules[ruleIndex].material);
                            est.ApplyMaterialToSelection(true);
                            Move(est.lastCursor);
                            rules[ruleIndex].template.Activated(est);
                        }
                    }
                }
            }
        }

        internal int RulesCount
        {
            get
            {
                return rules.Count;
            }
        }

        internal bool Enabled
        {
            get
            {
                // Every read calls LoadRules, so newly loaded templates are picked up; the result
                // is false whenever there are no templates.
                return LoadRules() && enabled;
            }
            set
            {
                // The previous state is read through the getter before the field changes. Enabling
                // is refused when no rules are loaded.
                bool before = Enabled;
                enabled = LoadRules() && value;

                // When the INITIAL_FACE setting (default -1) is non-negative, the block below runs
                // even if the state did not change, so enabling again can restart editing on that
                // face.
                int INITIAL_FACE = est.ToolSupport.GetConfig<int>(Editor3DConfigKey.INITIAL_FACE, -1, true);

                // find initial face

                if (before != enabled || INITIAL_FACE >= 0)
                {
                    if (enabled)
                    {
                        est.ProceduralMaterial = (PRTParams);

                        if (INITIAL_FACE >= 0)
                        {
                            // Uses the first shape with more faces than INITIAL_FACE; for example,
                            // INITIAL_FACE 2 skips shapes with up to 2 faces. The loop stops at
                            // that shape even if GetFace returns null.
                            foreach (ToolShape shape in est.GetShapes(true))
                            {
                                if (INITIAL_FACE < shape.FaceCount)
                                {
                                    C3DBufferGeometry.Face face = shape.GetFace(INITIAL_FACE);
                                    if (face != null)
                                    {
                                        BeginWith(face);
                                    }
                                    break;
                                }
                            }
                        }

                        rules[ruleIndex].template.Activated(est);
                    }
                    else
                    {
                        // Disabling finishes with beginBeforeTool true, so control may move to the
                        // previous tool before the material is reset and the template deactivated.
                        Finish(est.lastCursor, true);
                        est.ResetMaterial();
                        rules[ruleIndex].template.Deactivated(est);
                    }
                }
            }
        }

        /// <summary>
        /// Makes this face the only selected, lead and hover object, and applies the procedural
        /// material to it. It then activates the tool and lets the UI tool start from the last
        /// cursor position.
        /// </summary>
        private void BeginWith(C3DBufferGeometry.Face face)
        {
            est.SetSelection(new IdentityHashSet<ISelectable>() { face }, face);
            est.ApplyMaterialToSelection(true);
            est.SetHoverObject(face, false);

            Activate();
            uiTool.BeginWith(est.lastCursor);
        }

        /// <summary>
        /// Change detection compares counts only. When they differ, the list is rebuilt with new
        /// CGARuleInfo objects in template order, and ruleIndex is set to 0 only if it is still
        /// negative.
        /// </summary>
        private bool LoadRules()
        {
            // check if run-time loaded CGA rules require updates
            if (rules.Count != CGARuleTemplates.Templates.Count)
            {
                rules.Clear();
                foreach (CGARuleTemplate template in CGARuleTemplates.Templates)
                {
                    rules.Add(new CGARuleInfo(template));
                }
                if (ruleIndex < 0)
                {
                    ruleIndex = 0;
                }
            }
            return (rules.Count > 0);
        }

        internal override AbstractUITool UITool
        {
            get
            {
                return uiTool;
            }
        }

        internal override IC3DIntersectableObject SnapObject(C3DCursor cursor)
        {
            // Prefers a shape from the snapper's current results and falls back to snapping the
            // cursor itself.
            IC3DIntersectableObject targetObj = AbstractSnapper.SnapShape(est.Snapper.SnapResults);
            return targetObj ?? AbstractSnapper.SnapObject(cursor.Snap(est));
        }

        internal override SnapTargets SnapTargets(C3DCursor cursor)
        {
            if (Enabled)
            {
                CGARuleType ruleType = rules[CGARuleIndex].type;
                return global::com.esri.lib3d.snapper.SnapTargets.FACES(cursor);
            }
            return global::com.esri.lib3d.snapper.SnapTargets.FACES(cursor);
        }

        internal override int ClickNumber
        {
            get
            {
                return uiTool.clickCount;
            }
        }

        internal override string Name
        {
            get
            {
                return "CGARule";
            }
        }

        internal override UI3DAbstractHandle CurrentHandle
        {
            get
            {
                return uiTool?.CurrentHandle;
            }
        }

        public PRTParams PRTParams
        {
            get
            {
                // Null when disabled; otherwise the current rule's material.
                return Enabled ? rules[CGARuleIndex].material : null;
            }
        }

        public CGARuleInfo CGARuleInfo
        {
            get
            {
                // Unlike CGARuleName, this reads ruleIndex directly, without checking Enabled or
                // reloading rules.
                if (ruleIndex < 0) return null;
                return rules[ruleIndex];
            }
        }

        internal bool ExtrudeToGround
        {
            get
            {
                return extrudeToGround;
            }
            set
            {
                extrudeToGround = value;
            }
        }

        public AbstractTool BeforeTool
        {
            get
            {
                return beforeTool;
            }
            set
            {
                beforeTool = value;
            }
        }

        /// <summary>
        /// Built on first read by merging every face's reports. Values under the same key are
        /// appended in the iteration order of reports: face 0 with a:[true] and face 1 with
        /// a:[false] give a:[true,false]. The result is cached until Est_Generated clears it.
        /// </summary>
        public Dictionary<string, List<bool>> BoolReports
        {
            get
            {
                if (boolReports != null) return boolReports;
                boolReports = new Dictionary<string, List<bool>>();
                foreach (KeyValuePair<int, List<PRTReports>> entry in reports)
                {
                    foreach (PRTReports report in entry.Value)
                    {
                        foreach (KeyValuePair<string, List<bool>> report2 in report.bools)
                        {
                            List<bool> list;
                            if (!boolReports.TryGetValue(report2.Key, out list))
                            {
                                list = new List<bool>();
                                boolReports[report2.Key] = list;
                            }
                            list.AddRange(report2.Value);
                        }
                    }
                }
                return boolReports;
            }
        }

        /// <summary>
        /// Same merging and caching as BoolReports, applied to each report's doubles.
        /// </summary>
        public Dictionary<string, List<double>> DoubleReports
        {
            get
            {
                if (doubleReports != null) return doubleReports;
                doubleReports = new Dictionary<string, List<double>>();
                foreach (KeyValuePair<int, List<PRTReports>> entry in reports)
                {
                    foreach (PRTReports report in entry.Value)
                    {
                        foreach (KeyValuePair<string, List<double>> report2 in report.doubles)
                        {
                            List<double> list;
                            if (!doubleReports.TryGetValue(report2.Key, out list))
                            {
                                list = new List<double>();
                                doubleReports[report2.Key] = list;
                            }
                            list.AddRange(report2.Value);
                        }
                    }
                }
                return doubleReports;
            }
        }

        /// <summary>
        /// Same merging and caching as BoolReports, applied to each report's strings.
        /// </summary>
        public Dictionary<string, List<string>> StringReports
        {
            get
            {
                if (stringReports != null) return stringReports;
                stringReports = new Dictionary<string, List<string>>();
                foreach (KeyValuePair<int, List<PRTReports>> entry in reports)
                {
                    foreach (PRTReports report in entry.Value)
                    {
                        foreach (KeyValuePair<string, List<string>> report2 in report.strings)
                        {
                            List<string> list;
                            if (!stringReports.TryGetValue(report2.Key, out list))
                            {
                                list = new List<string>();
                                stringReports[report2.Key] = list;
                            }
                            list.AddRange(report2.Value);
                        }
                    }
                }
                return stringReports;
            }
        }

        /// <summary>
        /// Steps the current rule's compIndex with no bounds check, and the counter changes even
        /// without a CGA material. With one, the index is written as a double into every attribute
        /// whose name matches compIndex, and the material and preview are reapplied.
        /// </summary>
        public override void CycleHandles(bool forward)
        {
            if (!Enabled) return;

            if (forward)
            {
                rules[CGARuleIndex].compIndex += 1;
            }
            else
            {
                rules[CGARuleIndex].compIndex -= 1;
            }


            bool cgaMat = false;
            if (est.material != null)
            {
                cgaMat = est.material.HasCGAMaterial;
            }

            if (cgaMat)
            {
                int compIndex = rules[CGARuleIndex].compIndex;

                // update materials
                PRTParams cgaMaterial = est.material.PRTParams;
                IEnumerable<string> names = cgaMaterial.Attributes;
                foreach (string name in names)
                {
                    if (CGARuleTemplates.Match(name, "compIndex", false))
                    {
                        cgaMaterial.Put(name, (double)compIndex);
                    }
                }

                uiTool.UpdateMaterialWithCurrentValues(cgaMaterial);
                est.ProceduralMaterial = cgaMaterial;
                est.ApplyMaterialToSelection(true);
                Move(est.lastCursor);
            }
        }

        internal override void Reset(C3DCursor cursor, bool keepDrawingPlane)
        {
            uiTool.ResetState();
        }

        internal override void ToolActivate(C3DCursor cursor)
        {
            // Only the first activation does anything; calls while already active are ignored.
            if (!active)
            {
                // save pre-3d tool if this isn't a multiple activation
                if (!(est.PreviousTool is CGARuleTool))
                {
                    beforeTool = est.PreviousTool;
                }

                active = true;
                est.ToolCursorInfo(this, ToolState.ACTIVATED);

                // save selected shape before it gets removed by the UITool
                ToolShape selectionShape = MutableObjectsState.GetShape(est.LeadSelection);

                // Subscribed before the UI tool activates, so any Generated event raised during
                // activation reaches Est_Generated.
                est.Generated += Est_Generated;

                uiTool.Activate(cursor);

                // finish if the tool decides to not be active yet
                if (uiTool.NumClicks == 0)
                {
                    // Finish acts only when a previous tool and bound shapes exist; otherwise the
                    // tool stays active.
                    Finish(cursor, true);
                }

                // save selection when the tool was activated from a 3d tool operation
                if (selectionShape != null)
                {
                    // Refreshes the captured shape only if the last history operation was
                    // committed and the current material is a CGA material.
                    if (est.history.LastOperation != null && est.history.LastOperation.Commit == CommitType.COMMIT)
                    {
                        bool cgaMat = false;
                        if (est.material != null)
                        {
                            cgaMat = est.material.HasCGAMaterial;
                        }

                        if (cgaMat)
                        {
                            est.Refresh(selectionShape);
                        }
                    }
                }
            }
        }

        internal override bool ToolDeactivate(C3DCursor cursor)
        {
            // Returns whether the tool was active. Finish is called with false, so the previous
            // tool becomes current without beginning, and the Generated handler is removed before
            // the UI tool deactivates.
            bool before = active;

            if (active)
            {
                Finish(cursor, false);
                est.Generated -= Est_Generated;
                uiTool.Deactivate(cursor);
                active = false;
                est.ToolCursorInfo(this, ToolState.DEACTIVATED);
                fallback = null;
            }
            return before;
        }

        internal override void ToolCancel(int modifiers)
        {
            base.ToolCancel(modifiers);
            if ((modifiers & 0x10) != 0) // cancel rule editing
            {
                // With a previous tool, Finish bakes and hands control back. Without one, bound
                // shapes are only baked and this tool stays current.
                if (beforeTool != null)
                {
                    Finish(est.lastCursor, true);
                }
                else
                {
                    BakeGeometry(est.lastCursor);
                }
            }
        }

        protected override bool ToolBegin(C3DCursor cursor)
        {
            // Sets modifier bit 0x100 whenever the hover object is a face.
            C3DCursor newCursor = est.NewCursorModifiers(false, cursor, cursor.modifiers | (est.HoverObj is C3DBufferGeometry.Face ? 0x100 : 0));

            // A cursor that uses a 3D position, with snapping disabled, no snap types and no snap
            // override, is accepted without starting anything. The drag and end that follow are
            // then swallowed.
            if (newCursor.Use3DPosition && newCursor.DisableSnapping && newCursor.snapTypes.Count == 0 && !newCursor.SnapOverride)
            {
                ignoreNextDragAndEnd = true;
                return true;
            }

            if (uiTool.Begin(newCursor))
            {
                return true;
            }

            // If the UI tool declines, Finish decides the result: true only when control moved to
            // the previous tool and it began.
            return Finish(newCursor, true);
        }

        internal override void Finish(C3DCursor cursor)
        {
            // we don't have to do anything in Finish(cursor,true) if uiTool.Finish() returns true
        }

        /// <summary>
        /// cleanup CGA material state and apply BakeToBackupMaterials operation at the end of the composite for untextured shapes
        /// </summary>
        /// <returns>true when we cleaned up and triggered the before shape tool for CGA rule editing</returns>
        internal bool Finish(C3DCursor cursor, bool beginBeforeTool)
        {
            // Does nothing unless a previous tool exists and the UI tool has bound shapes. Begin
            // is called on that tool only when beginBeforeTool is true and the cursor has clicks;
            // with a clickCount of 0 or less the result is true without beginning it.
            if (beforeTool != null && uiTool.HasBoundShapes)
            {
                BakeGeometry(cursor);

                RestoreSavedSelection();
                est.NextTool = beforeTool;
                est.HandleNextTool();
                return beginBeforeTool && (cursor.clickCount <= 0 || beforeTool.Begin(cursor));
            }

            return false;
        }

        /// <summary>
        /// For each bound shape, replaces the geometry that carries PRT materials with a baked mesh
        /// through a committed history state. Shapes whose state is empty are skipped and produce
        /// no history entry and no End event.
        /// </summary>
        internal void BakeGeometry(C3DCursor cursor)
        {
            foreach (ToolShape shape in uiTool.objectsState.BoundShapes)
            {
                MeshWrapper bakedMaterial = shape.BakePRTMaterials();
                ReplaceShapeGeometryState bakedState = new ReplaceShapeGeometryState(shape.DropPRTMaterials(), bakedMaterial);
                if (!bakedState.IsEmpty)
                {
                    // ignore commmands that don't have side-effects
                    est.history.SetMark(lastSetMaterial);
                    lastSetMaterial = null;

                    est.Commit(bakedState);

                    // Runs after the commit, so the baked replacement is included in the
                    // composite.
                    est.history.ConvertToComposite();
                    // Notifies the current rule with an End event carrying the click number,
                    // cursor position, vertices of the bound objects, stereo flag and an empty
                    // parameter set.
                    est.CGARuleTool.CGARuleInfo?.FireEvent(this, com.esri.cga.EventType.End, ClickNumber, cursor.Vector3, uiTool.ToVertices(uiTool.objectsState), est.ViewMode == IViewportSupport.Mode.STEREO, new Dictionary<string, double>());
                }
            }
        }

        protected override void ToolDrag(C3DCursor cursor)
        {
            if (ignoreNextDragAndEnd)
            {
                return;
            }
            uiTool.Drag(cursor);
        }

        protected override void ToolEnd(C3DCursor cursor)
        {
            if (ignoreNextDragAndEnd)
            {
                ignoreNextDragAndEnd = false;
                return;
            }
            // End reaches the UI tool only while enabled, whereas drag is forwarded regardless.
            if (Enabled)
            {
                uiTool.End(cursor);
            }
        }

        protected override void ToolMove(C3DCursor cursor)
        {
            // Any move clears the swallow flag, so an ignored begin only affects the drag and end
            // right after it.
            ignoreNextDragAndEnd = false;
            if (Enabled)
            {
                uiTool.Move(cursor);
            }
        }

        /// <summary>
        /// Replaces reports, clears the three caches, then builds handle infos keyed by face and
        /// handle name from every double key containing ".handle.". For example, on face 3 the key
        /// "door.handle.x" with two values yields key "3:door" with two HandleInfo entries. The
        /// count comes from the first key seen for that pair, and handles are refreshed only while
        /// a rule is enabled.
        /// </summary>
        internal void Est_Generated(ToolShape shape)
        {
            // take reports from shape
            reports = shape.Reports;
            boolReports = null;
            doubleReports = null;
            stringReports = null;

            Dictionary<string, HandleInfo[]> handles = new Dictionary<string, HandleInfo[]>();
            string nameSuffix = ".handle.";

            foreach (KeyValuePair<int, List<PRTReports>> entry in shape.Reports)
            {
                int face = entry.Key;
                foreach (PRTReports report in entry.Value)
                {
                    foreach (string name in report.doubles.Keys)
                    {
                        if (name.Contains(nameSuffix))
                        {
                            // The handle name is the text before the last ".handle.", so names
                            // that contain a dot are kept whole. The key includes the face, so
                            // every face/handle pair is extracted once only.
                            string handleName = name.Substring(0, name.LastIndexOf(nameSuffix, StringComparison.Ordinal));
                            string key = entry.Key+":"+handleName;
                            if (!handles.ContainsKey(key)) handles.Add(key, ExtractInfos(face, handleName, report.doubles, report.doubles[name].Count));
                        }
                    }
                }
            }

            if (CGARuleIndex >= 0)
            {
                uiTool.RefreshHandles(rules[CGARuleIndex], handles, uiTool.dragging);
            }
        }

        // set rule handles
        private static HandleInfo[] ExtractInfos(int face, string handleName, Dictionary<string, List<double>> report, int count)
        {
            int i;

            HandleInfo[] infos = new HandleInfo[count];
            for (i = 0; i < count; i++)
            {
                infos[i] = new HandleInfo(handleName, face);
            }

            i = 0;
            foreach (double val in report[handleName + nameSuffixMIN])
            {
                infos[i++].min = (float)val;
            }
            i = 0;
            foreach (double val in report[handleName + nameSuffixMAX])
            {
                infos[i++].max = (float)val;
            }
            i = 0;
            foreach (double val in report[handleName + nameSuffixDISTANCE])
            {
                infos[i++].distance = (float)val;
            }
            i = 0;
            foreach (double val in report[handleName + nameSuffixX])
            {
                infos[i++].pos.X = (float)val;
            }
            i = 0;
            foreach (double val in report[handleName + nameSuffixY])
            {
                infos[i++].pos.Y = (float)val;
            }
            i = 0;
            foreach (double val in report[handleName + nameSuffixZ])
            {
                infos[i++].pos.Z = (float)val;
            }
            i = 0;
            foreach (double val in report[handleName + nameSuffixDX])
            {
                infos[i++].dir.X = (float)val;
            }
            i = 0;
            foreach (double val in report[handleName + nameSuffixDY])
            {
                infos[i++].dir.Y = (float)val;
            }
            i = 0;
            foreach (double val in report[handleName + nameSuffixDZ])
            {
                infos[i++].dir.Z = (float)val;
            }

            return infos;
        }

        /// <summary>
        /// Only faces qualify, and only while a rule is enabled. Face rules accept any face. Shape
        /// rules need a normal less than 10 degrees from the Y axis, pointing up or down: straight
        /// up gives |0-90| = 90 &gt; 80, accepted; tilted 15 degrees gives 75, rejected; straight
        /// down gives 180, accepted. Any other rule type returns false.
        /// </summary>
        internal bool IsRuleCandidate(IC3DIntersectableObject obj)
        {
            if (!Enabled) return false;
            if (obj is C3DBufferGeometry.Face)
            {
                CGARuleType type = rules[CGARuleIndex].type;
                switch (type)
                {
                    case CGARuleType.Shape:
                        Vector3Df vertical = ((C3DBufferGeometry.Face)obj).Normal;
                        return Math.Abs(Math.Abs(MathUtilities.ToDegrees(GeometryUtilities.AngleBetweenUnitVectorsRad(Vector3Df.C_Y, vertical))) - 90.0) > 80.0;
                    case CGARuleType.Face:
                        return true;
                }
            }
            return false;
        }

        internal void SetCurrentValue(string key, double value)
        {
            uiTool.SetCurrentValue(key, value);
        }

        public void Dispose()
        {
            uiTool.Dispose();
        }

        public bool ForcePosition(bool relative, float x, float y, float z)
        {
            // Builds the vector from x, y and z and passes it with an empty parameter dictionary;
            // the result is whatever the UI tool returns.
            return uiTool.ForcePosition(new Vector3Df(x, y, z), new Dictionary<string, double>());
        }

        internal void SaveSelection(ISelectable[] selection)
        {
            // Keeps only the first selection until RestoreSavedSelection consumes it during
            // Finish; later calls are ignored until then.
            if (savedSelection == null)
            {
                savedSelection = selection;
            }
        }

        private void RestoreSavedSelection()
        {
            if (savedSelection != null)
            {
                est.Selection = savedSelection;
                savedSelection = null;
            }
        }

        public void CustomUndo(ref ISelectable[] beforeSelection)
        {
            // In stereo view, rule editing is cancelled with 0x10 before undo runs with the given
            // before-selection.
            if (est.ViewMode == IViewportSupport.Mode.STEREO)
            {
                Cancel(0x10);
            }
            est.UndoInternal(beforeSelection, false);
        }
    }
}
