/*
 * Extension helpers for reviewer rules: one turns a rule category into its localized display text,
 * and the other collects the names of fields treated as system fields for a table definition. Both
 * read only their argument and the resource strings, keep no shared state, and can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
    internal static partial class ReviewerRulesUtilities
    {
        /// <summary>
        /// Maps each known category to its own resource string with no further processing.
        /// </summary>
        internal static string ToRuleCategoryString(this ReviewerRuleCategory ruleCategory)
        {
            switch (ruleCategory)
            {
                case ReviewerRuleCategory.Attribute:
                    return ReviewerRulesRes.RuleCategoryAttribute;
                case ReviewerRuleCategory.Event:
                    return ReviewerRulesRes.RuleCategoryEvent;
                case ReviewerRuleCategory.FeatureIntegrity:
                    return ReviewerRulesRes.RuleCategoryFeatureIntegrity;
                case ReviewerRuleCategory.Polyline:
                    return ReviewerRulesRes.RuleCategoryPolyline;
                case ReviewerRuleCategory.Polygon:
                    return ReviewerRulesRes.RuleCategoryPolygon;
                case ReviewerRuleCategory.SpatialRelationship:
                    return ReviewerRulesRes.RuleCategorySpatialRelationship;
                case ReviewerRuleCategory.ZValue:
                    return ReviewerRulesRes.RuleCategoryZValue;
                case ReviewerRuleCategory.Advanced:
                    return ReviewerRulesRes.RuleCategoryAdvanced;
                // Any value without its own case, including a value cast from an integer outside
                // the enum, yields the undefined-category text instead of throwing.
                default:
                    return ReviewerRulesRes.RuleCategoryUndefined;
            }
        }

        // <summary>
        // Gets collection of string system fields.
        // </summary>
        // <param name="table">The dataset definition for which to get the list of system fields</param>
        // <returns>The list of system fields</returns>
        internal static List<string> GetSystemFields(this DETable table)
        {
            // The list always starts with this fixed name, so the result is never empty. For
            // example, a plain table with only an object ID gives two entries: this name and the
            // OID field name.
            List<string> ret = new() { "VALIDATIONSTATUS" };
            // When editor tracking is on, all four tracking field names are added together,
            // without checking each for emptiness.
            if (table.EditorTrackingEnabled)
            {
                ret.Add(table.EditorFieldName);
                ret.Add(table.CreatorFieldName);
                ret.Add(table.EditedAtFieldName);
                ret.Add(table.CreatedAtFieldName);
            }
            if (table.HasGlobalID)
            {
                ret.Add(table.GlobalIDFieldName);
            }
            if (table.HasOID)
            {
                ret.Add(table.OIDFieldName);
            }
            // The shape field name is added for every feature class, while the area and length
            // names are added only when they are non-empty.
            if (table is DEFeatureClass fc)
            {
                ret.Add(fc.ShapeFieldName);
                if (!string.IsNullOrEmpty(fc.AreaFieldName))
                        ret.Add(fc.AreaFieldName);
                if (!string.IsNullOrEmpty(fc.LengthFieldName))
                    ret.Add(fc.LengthFieldName);
            }
            return ret;
        }
     }
}
