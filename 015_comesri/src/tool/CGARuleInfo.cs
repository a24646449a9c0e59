/*
 * Builds the name, the PRT parameter set and the rule type from a CGA rule template, and forwards
 * tool events to the template's callback. The constructor seeds default parameter values attribute
 * by attribute, and the start rule's suffix decides the rule type. Instances sort by the
 * template's Ordinal.
 */
using System;
using System.Collections.Generic;

using ArcGIS.Desktop.Framework.Threading.Tasks;

using com.esri.cga;
using com.esri.prt;

namespace com.esri.tool
{
    internal class CGARuleInfo : IComparable<CGARuleInfo>
    {
        internal CGARuleInfo(CGARuleTemplate template)
        {
            this.name = template.Name;
            this.material = new PRTParams(template.RPKURI, template.StartRule);
            foreach (CGAEntry entry in template.RuleFileInfo.Attributes)
            {
                CGAAnnot descr = entry.GetAnnotation("@Description");
                // Attributes whose description annotation starts with asHandle get no default, and
                // neither do the cleanup, streetWidth and .compIndex attributes excluded below.
                if (descr == null || descr.Arguments.Count <= 0 || !"asHandle".Equals(descr.Arguments[0].sval, StringComparison.Ordinal))
                {
                    if (!CGARuleTemplates.Match(entry.Name, "cleanupAll", false) &&
                        !CGARuleTemplates.Match(entry.Name, "streetWidth", false) &&
                        !CGARuleTemplates.Match(entry.Name, "cleanupEdges", false) &&
                        !CGARuleTemplates.Match(entry.Name, "cleanupFaces", false) &&
                        !CGARuleTemplates.Match(entry.Name, "cleanupVertices", false) &&
                        !entry.Name.EndsWith(".compIndex", StringComparison.OrdinalIgnoreCase))
                    {
                        // These checks are not exclusive, and a later Put overwrites an earlier
                        // one for the same name. For example, a non-import float attribute ending
                        // in .d receives 0.0 twice.
                        if (CGARuleTemplates.Match(entry.Name, "showHandles", false))
                        {
                            material.Put(entry.Name, false);
                        }
                        if (entry.Name.EndsWith(".d", StringComparison.OrdinalIgnoreCase))
                        {
                            material.Put(entry.Name, 0.0);
                        }
                        if (CGARuleTemplates.Match(entry.Name, "compIndex", false)) // setting cga compIndex material to 0
                        {
                            material.Put(entry.Name, 0.0);
                        }
                        if (CGARuleTemplates.Match(entry.Name, "roofColor", false) || CGARuleTemplates.Match(entry.Name, "auxColor", false))
                        {
                            material.Put(entry.Name, MultipatchMaterial.DEFAULT.ToHex());
                        }
                        if (!entry.IsImport && entry.ReturnType == RuleFileInfo.Type.FLOAT)
                        {
                            material.Put(entry.Name, 0.0);
                        }
                    }
                }
            }
            // A start rule ending in Roof, in any case, makes the rule a Roof type; every other
            // rule is a Shape.
            type = material.StartRule.EndsWith("Roof", StringComparison.OrdinalIgnoreCase) ? CGARuleType.Roof : CGARuleType.Shape;
            this.template = template;
        }

        public int CompareTo(CGARuleInfo other)
        {
            // Equal Ordinals compare as 0; their relative order after sorting is not guaranteed
            // (List.Sort is not stable).
            return template.Ordinal.CompareTo(other.template.Ordinal);
        }
        internal readonly CGARuleTemplate template;

        internal readonly String name;

        internal readonly PRTParams material;

        /// <summary>
        /// Mutable, unlike the other fields.
        /// </summary>
        internal int compIndex;
        internal readonly CGARuleType type;

        internal bool FireEvent(CGARuleTool tool, EventType type, int pointNumber, 
            System.Numerics.Vector3 point, 
            System.Numerics.Vector3[] face,
            bool isStereo,
            Dictionary<String, Double> values)
        {
            // Without a callback, the event is reported as not handled by returning false.
            if (template._fireEvent != null)
            {
                // Only Position3D events pass the tool's report dictionaries, so only they can
                // return values to the tool; other events get fresh empty dictionaries that are
                // dropped afterwards.
                if (type == EventType.Position3D)
                {
                    // The callback runs on a QueuedTask, and Result blocks the calling thread
                    // until it returns.
                    return QueuedTask.Run(() =>
                    {
                        return template._fireEvent((int)type, tool.est, template.ID, pointNumber, point, face, isStereo, values, tool.BoolReports, tool.DoubleReports, tool.StringReports);
                    }).Result;
                }
                else
                {
                    return QueuedTask.Run(() =>
                    {
                        return template._fireEvent((int)type, tool.est, template.ID, pointNumber, point, face, isStereo, values, new Dictionary<String, List<bool>>(), new Dictionary<String, List<double>>(), new Dictionary<String, List<string>>());
                    }).Result;
                }
            }
            return false;
        }
    }
}
