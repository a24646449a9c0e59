/*
 * Provides draggable handles that edit CGA rule distance attributes on bound shapes.
 * CGAHandleComponent caches, per axis name, which rule attributes hold distances, and each
 * CGAHandle reads that list once at construction. PickBestAndUpdate selects the HandleInfo nearest
 * the handle's origin. The Distance property converts the handle's translation into a signed
 * offset from the rule's distance, and UpdateMaterials writes that value into the PRT parameters
 * of each material covering the handle's face. After each translation, CGAHandleTransform checks
 * the resulting Distance against the info's min and max.
 */
using com.esri.cga;
using com.esri.collections;
using com.esri.math;
using com.esri.shape;
using com.esri.util;
using com.esri.lib3d;
using com.esri.lib3d.trans;
using com.esri.lib3d.ui3d;

using System;
using System.Collections.Generic;
using System.Linq;

namespace com.esri.tool
{

    internal class CGAHandleComponent : UI3DAbstractComponent
    {
        /// <summary>
        /// Keyed by axis name only, so the first rule seen for an axis decides the cached list for
        /// every later rule.
        /// </summary>
        private readonly Dictionary<String, List<String>> distanceAttributes;
        private readonly CGARuleUITool tool;

        public CGAHandleComponent(Editor3DState est, CGARuleUITool tool):
            base(est, null)
        {            
            this.distanceAttributes = new Dictionary<String, List<String>>();
            this.tool = tool;
        }

        /// <summary>
        /// Hides the base State and returns the tool's objects state instead, which UpdateMaterials
        /// iterates for bound shapes.
        /// </summary>
        new public com.esri.lib3d.MutableObjectsState State
        {
            get
            {
                return this.tool.objectsState;
            }
        }

        internal List<String> GetDistanceAttributes(CGARuleInfo rule, UI3DMoveAxis axis)
        {
            List<String> result;
            if (!distanceAttributes.TryGetValue(axis.Name, out result))
            {
                result = new List<String>();
                // For axis name x, this matches fully qualified names ending in .x.d or $x.d,
                // ignoring case, and stores the short entry name.
                String suffix1 = "." + axis.Name + ".d";
                String suffix2 = "$" + axis.Name + ".d";
                foreach (CGAEntry entry in rule.template.RuleFileInfo.Attributes)
                {
                    if (entry.FQName.EndsWith(suffix1, StringComparison.OrdinalIgnoreCase) || entry.FQName.EndsWith(suffix2, StringComparison.OrdinalIgnoreCase))
                    {
                        result.Add(entry.Name);
                    }
                }
                // An axis with no matching attributes caches an empty list, so the scan is not
                // repeated.
                distanceAttributes[axis.Name] = result;
            }
            return result;
        }
    }

    internal sealed class HandleInfo
    {

        internal readonly String name;
        internal readonly int face;
        internal readonly Vector3Df pos; //!< absolute position
        internal readonly Vector3Df dir;
        internal float distance; //!< distance from original CGA rule
        internal float min;
        internal float max;

        public HandleInfo(string name, int face)
        {
            this.name = name;
            this.face = face;
            // Position and direction start as NaN until filled elsewhere; min, max and distance
            // default to zero.
            this.pos = new Vector3Df(float.NaN, float.NaN, float.NaN);
            this.dir = new Vector3Df(float.NaN, float.NaN, float.NaN);
        }

    }

    internal sealed class CGAHandleTransform : C3DUI3DTransform
    {
        private readonly CGAHandle handle;

        internal CGAHandleTransform(Editor3DState est, CGAHandle handle) : base(est)
        {
            this.handle = handle;
        }

        internal override void Translate(Vector3Df t, Vector3Df dir)
        {
            base.Translate(t, dir);
            // If the new Distance falls outside the info's range, a second translation along dir,
            // scaled by minus info.distance, is applied.
            if (handle.Distance < handle.info.min || handle.Distance > handle.info.max)
            {
                base.Translate(dir.Mul(-handle.info.distance), dir);
            }
        }
    }    

    internal sealed class CGAHandle : UI3DMoveHandle
    {

        internal HandleInfo info;

        private readonly CGAHandleTransform transform;
        private readonly List<String> distanceAttributes;
        private readonly string key;

        internal CGAHandle(Editor3DState est, CGARuleInfo ruleInfo, CGAHandleComponent component, string key, UI3DMoveAxis axis):base(est, component, axis)
        {
            this.key = key;
            this.transform = new CGAHandleTransform(est, this);
            this.distanceAttributes = component.GetDistanceAttributes(ruleInfo, axis);
        }

        internal void PickBestAndUpdate(KeyValuePair<String, HandleInfo[]> _infos, String dragging)
        {
            HandleInfo[] infos = _infos.Value;
            // A handle whose first info is the one being dragged is left untouched, so it does not
            // jump mid-drag. The array must not be empty.
            if (dragging != null && infos[0].name.Equals(dragging, StringComparison.Ordinal))
            {
                return;
            }

            info = infos[0];
            float min = transform.Origin.Distance(infos[0].pos);
            // Linear search for the info nearest the current origin; on equal distances the
            // earlier entry is kept.
            for (int i = 1; i < infos.Length; i++)
            {
                float d = transform.Origin.Distance(infos[i].pos);
                if (d < min)
                {
                    info = infos[i];
                    min = d;
                }
            }
            // The axis and origin are rebuilt only when the chosen position is more than 0.001
            // away, and the translation is then reset to zero.
            if (transform.Origin.Distance(info.pos) > 0.001f)
            {
                axis = CGARuleUITool.CreateAxis(info);
                transform.Origin = info.pos;
                transform.T = Vector3Df.C_ZERO;
            }
        }

        internal override void ForcePosition(bool relative, Vector3Df newPosition)
        {
            Vector3Df start = Transform.Origin;
            base.ForcePosition(relative, newPosition);
            // The displacement from start, or newPosition itself when relative, is projected onto
            // the axis direction. For example, start (0,0,0), absolute target (3,4,0) and
            // direction (1,0,0) give 3, so the handle is forced to (3,0,0).
            float distance = (relative ? newPosition : newPosition.Sub(start, null)).Dot(axis.direction);
            // Movements of 0.1 or less along the axis keep only the first forced position and
            // write nothing to materials.
            if (Math.Abs(distance) > .1f)
            {
                Translation = axis.direction.Mul(distance);
                newPosition = start.Add(Translation);
                base.ForcePosition(false, newPosition);
                // The drag is ended before materials are updated, and shapes are refreshed only
                // after the origin has moved.
                End(est.lastCursor);
                IdentityHashSet<ToolShape> shapetoRefresh = new IdentityHashSet<ToolShape>();
                UpdateMaterials(shapetoRefresh);
                Transform.Origin = newPosition;
                foreach (ToolShape shape in shapetoRefresh)
                {
                    est.Refresh(shape);
                }
            }
        }

        internal override C3DUI3DTransform Transform
        {
            get
            {
                return transform;
            }
        }

        internal override bool NeedsRendering
        {
            get
            {
                return true;
            }
        }

        internal double Distance
        {
            get
            {
                // Signed translation length plus the rule's base distance. The sign follows the
                // dot with info.dir, and a translation perpendicular to dir contributes 0. For
                // example, a translation of length 2 against dir with info.distance 5 gives 3.
                return (this.Translation.Length * Math.Sign(Translation.Dot(info.dir))) + info.distance;
            }
            set
            {
                float d = ((float)value) - info.distance;
                // Changes of 0.01 or less are ignored; otherwise the translation becomes dir
                // scaled by the offset from info.distance.
                if (Math.Abs(value - Distance) > 0.01f)
                {
                    this.Translation = info.dir.Mul(d);
                }
            }
        }

        internal void ApplyDistance()
        {

            // Writes the current Distance into the materials and refreshes each affected shape
            // once.
            IdentityHashSet<ToolShape> shapetoRefresh = new IdentityHashSet<ToolShape>();
            UpdateMaterials(shapetoRefresh);
            foreach (ToolShape shape in shapetoRefresh)
            {
                est.Refresh(shape);
            }
        }

        public String Name
        {
            get
            {
                return this.info.name;
            }
        }

        public String Key
        {
            get
            {
                return this.key;
            }
        }

        internal Matrix4x4f GetBasisTransformation()
        {
            return BasisUtilities.CreateBasis(this.info.dir);
        }

        internal void UpdateMaterials(IdentityHashSet<ToolShape> shapeToRefreshInOut)
        {
            foreach (ToolShape shape in ((CGAHandleComponent)component).State.BoundShapes)
            {
                bool update = false;
                MultipatchMaterial[] materials = shape.MultipatchMaterials;
                for (int i = 0; i < materials.Length; i++)
                {
                    com.esri.prt.PRTParams prtParams = materials[i].PRTParams;
                    if (prtParams != null)
                    {
                        BitSet bits = shape.GetFacesForMaterial(i);
                        // Walks the set bits of the material's face set; only a match with the
                        // handle's face writes Distance into every distance attribute.
                        int next = bits.NextSetBit(0);
                        while (next >= 0)
                        {
                            if (next == info.face)
                            {
                                foreach (String name in distanceAttributes)
                                {
                                    prtParams.Put(name, Distance);
                                }
                                update = true;
                            }
                            next = bits.NextSetBit(next + 1);
                        }
                    }
                }
                // The tool's current value is updated once per shape, and the identity set keeps
                // each shape from being refreshed twice.
                if (update)
                {
                    est.CGARuleTool.SetCurrentValue(Name, Distance);
                    shapeToRefreshInOut.Add(shape);
                }
            }
        }
    }
}
