/*
 * Moves statistic values between DEField objects, a StatisticsViewModel and the CIM statistics
 * types by looking up public properties by name at run time. DEUtils.StatKeys maps each CIM
 * statistic type to the DEField property name that holds it, and DEUtils._key_MiniChart names the
 * property for the preview chart. ChangeValue writes CIM statistics into a field as strings,
 * PopulateCIMDataEngineeringFieldStatistics reads them back into a new CIM object, and UpdateField
 * writes plain string pairs. Most failures inside a loop are caught, and only that one entry is
 * skipped.
 */
using ArcGIS.Desktop.DataEngineering;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.DataEngineering
{
    internal static class ReflectionSet
    {

        public static void ChangeProp(StatisticsViewModel SVM, string prop, object value)
        {
            Type type = SVM.GetType();
            // Only a public property of the runtime type is found; an unknown name gives null, and
            // the SetValue call then throws, since nothing here catches it.
            var propInfo = type.GetProperty(prop);

            propInfo.SetValue(SVM, value);
        }
        public static object GetProp(StatisticsViewModel SVM, string prop)
        {
            Type type = SVM.GetType();
            var propInfo = type.GetProperty(prop);

            return propInfo.GetValue(SVM);
        }

        public static string GetStatValueFromFld(DEField field, string prop)
        {
            Type type = field.GetType();
            var propInfo = type.GetProperty(prop);
            // Returns an empty string both when the property does not exist and when its value is
            // null, because either case throws inside the try.
            try
            {
                return propInfo.GetValue(field).ToString();
            }
            catch
            {
                return "";
            }
        }


        public static void ChangeValue(DEField field, CIMDataEngineeringFieldStatistics prop)
        {
            Type type = field.GetType();

            if (prop.Values != null)
            {
                foreach (CIMDataEngineeringStatisticValue val in prop.Values)
                {
                    if (val.Value != null)
                    {
                        try
                        {
                            // Statistic types with no entry in StatKeys are skipped, and a failed
                            // set drops only that one value.
                            if (DEUtils.StatKeys.Keys.Contains(val.StatisticType))
                            {
                                var propInfo = type.GetProperty(DEUtils.StatKeys[val.StatisticType]);
                                propInfo.SetValue(field, val.Value.ToString());
                            }

                        }
                        catch
                        {

                        }
                    }

                }

                // The preview chart is read only when Values is non-null, because this check sits
                // inside that branch.
                if (prop.PreviewChart != null)
                {
                    var previewChartInfo = type.GetProperty(DEUtils._key_MiniChart);
                    if (prop.PreviewChart.Values != null)
                    {
                        // The first chart value is used; an empty array clears the property, a
                        // null array falls back to Minimum, and with neither present the property
                        // is cleared.
                        if (prop.PreviewChart.Values.Length > 0)
                        {
                            previewChartInfo.SetValue(field, prop.PreviewChart.Values[0].ToString());
                        }
                        else
                        {
                            previewChartInfo.SetValue(field, "");
                        }
                    }
                    else if (prop.PreviewChart.Minimum != null)
                    {

                        previewChartInfo.SetValue(field, prop.PreviewChart.Minimum.ToString());
                    }
                    else
                    {
                        previewChartInfo.SetValue(field, "");

                    }
                }
            }
        }

        public static void UpdateField(DEField field, Dictionary<string, string> values)
        {
            Type type = field.GetType();
            if (values.Count > 0)
            {
                foreach (string key in values.Keys)
                {
                    try
                    {
                        var propInfo = type.GetProperty(key);
                        // Keys that are neither StatKeys property names nor the mini chart key are
                        // ignored, so other properties on the field can't be written through this
                        // method.
                        if (DEUtils.StatKeys.Values.Contains(key))
                        {
                            propInfo.SetValue(field, values[key]);
                        }
                        else if (key == DEUtils._key_MiniChart)
                        {
                            propInfo.SetValue(field, values[key]);
                        }
                    }
                    catch
                    {

                    }
                }
            }

        }


        public static CIMDataEngineeringFieldStatistics PopulateCIMDataEngineeringFieldStatistics(DEField field)
        {

            CIMDataEngineeringFieldStatistics newField = new CIMDataEngineeringFieldStatistics();
            newField.FieldName = field.FieldName;
            newField.TreatFieldAs = field.TreatFieldAs;

            Type type = field.GetType();
            List<CIMDataEngineeringStatisticValue> statisticValues = new List<CIMDataEngineeringStatisticValue>();
            foreach (var statKey in DEUtils.StatKeys.Keys)
            {
                CIMDataEngineeringStatisticValue statValue = new CIMDataEngineeringStatisticValue();
                var v = DEUtils.StatKeys[statKey];
                var propInfo = type.GetProperty(v);
                statValue.StatisticType = statKey;
                // A property that can't be read drops that statistic from the output instead of
                // adding it with no value.
                try
                {
                    statValue.Value = propInfo.GetValue(field);
                }
                catch
                {
                    continue;
                }
                statisticValues.Add(statValue);
            }

            try
            {
                var vMiniChart = DEUtils._key_MiniChart;
                var previewPropInfo = type.GetProperty(vMiniChart);
                // The preview value is stored in Minimum, which is the branch ChangeValue reads
                // back when the chart has no Values, so a field written here and read there keeps
                // its preview string.
                CIMDataEngineeringPreviewChart previewChart = new CIMDataEngineeringPreviewChart
                {
                    Minimum = previewPropInfo.GetValue(field)
                };
                newField.PreviewChart = previewChart;

            }
            catch
            {

            }

            newField.Values = statisticValues.ToArray();

            return newField;
        }
    }
}
