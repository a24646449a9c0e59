/*
 * Chooses the editor template for a procedural rule attribute view model by testing its flags in a
 * fixed order: color, then domain range, then Type. Because of that order, a color or domain
 * attribute gets its template whatever its Type. Float attributes are narrowed further by unit
 * flags. Items of any other class get null, and any template property left unset is returned as
 * null.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
    public class ProceduralAttributeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ProceduralAttributeBooleanTemplate { get; set; }
        public DataTemplate ProceduralAttributeDistanceTemplate { get; set; }
        public DataTemplate ProceduralAttributeAngleTemplate { get; set; }
        public DataTemplate ProceduralAttributeAngleTemplate_NoDropDown { get; set; }
        public DataTemplate ProceduralAttributePercentTemplate { get; set; }
        public DataTemplate ProceduralAttributeFloatTemplate { get; set; }
        public DataTemplate ProceduralAttributeStringTemplate { get; set; }
        public DataTemplate ProceduralAttributeColorTemplate { get; set; }
        public DataTemplate ProceduralAttributeDomainTemplate {get;set;}
        public DataTemplate ProceduralAttributeFloatArrayTemplate { get; set; }
        public DataTemplate ProceduralAttributeStringArrayTemplate { get; set; }
        public DataTemplate ProceduralAttributeBooleanArrayTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Only RulePackageAttributeViewModel items get a template, and any other item falls
            // through to null.
            var ruleAttr = item as RulePackageAttributeViewModel;
            if (ruleAttr != null)
            {
                if (ruleAttr.IsColor)
                    return ProceduralAttributeColorTemplate;
                if (ruleAttr.RangeType == AttrRangeType.eDomain)
                    return ProceduralAttributeDomainTemplate;
                if (ruleAttr.Type == CGAAttributeType.Boolean)
                    return ProceduralAttributeBooleanTemplate;
                // Within Float, distance wins over angle and angle over percent. For example, a
                // Float attribute with IsAngle and RangeType eNumericRange gets the no-drop-down
                // angle template, while any other angle range gets the drop-down one.
                if (ruleAttr.Type == CGAAttributeType.Float)
                {
                    if (ruleAttr.IsDistance)
                        return ProceduralAttributeDistanceTemplate;
                    if (ruleAttr.IsAngle)
                    {
                        if (ruleAttr.RangeType == AttrRangeType.eNumericRange)
                            return ProceduralAttributeAngleTemplate_NoDropDown;
                        return ProceduralAttributeAngleTemplate;
                    }
                    if (ruleAttr.IsPercent)
                        return ProceduralAttributePercentTemplate;
                    return ProceduralAttributeFloatTemplate;

                }
                if (ruleAttr.Type == CGAAttributeType.BooleanArray)
                    return ProceduralAttributeBooleanArrayTemplate;
                if (ruleAttr.Type == CGAAttributeType.FloatArray)
                    return ProceduralAttributeFloatArrayTemplate;
                if (ruleAttr.Type == CGAAttributeType.StringArray)
                    return ProceduralAttributeStringArrayTemplate;
                // Fallback for every Type not tested above, not only strings.
                return ProceduralAttributeStringTemplate;
            }
            return null;
        }
    }
}
