/*
 * Extends condition records with filtering, layer-name extraction and copying. Filter and
 * GetLayerNames read the condition's script tool parameters. GetLayerNames feeds the alert zoom,
 * which matches these names against map layers. Clone builds a new record whose parameter
 * collection comes from GetScriptToolParameters, so the copy can be edited without touching the
 * source parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Helpers;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
    internal static class ExtensionsForConditionRecord
    {
        #region Extension methods

        /// <summary>
        /// Uses the same type-filter rule as the alert filter, but matches the search text,
        /// ignoring case, against the condition name and each non-null parameter value; searchText
        /// must not be null.
        /// </summary>
        internal static bool Filter(this ConditionRecord condition, string currentAlertTypeFilter, string searchText)
        {
            if (currentAlertTypeFilter != "All" && currentAlertTypeFilter != condition.ConditionToolInfo.ToolName)
                return false;

            if (searchText.Length < 1)
                return true;

            return condition.Name.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                condition.ConditionToolInfo.parameters.Any(p => p.Value != null && p.Value.Contains(searchText, StringComparison.OrdinalIgnoreCase));
        }

        internal static List<string> GetLayerNames(this ConditionRecord conditionRecord)
        {
            var layerNames = new List<string>();
            foreach (var param in conditionRecord.ConditionToolInfo.parameters)
            {
                // Only non-blank parameters typed as feature layers contribute names.
                if (!String.IsNullOrWhiteSpace(param.Value) && param.eDataType == EnumDataType.FeatureLayer)
                {

                    // The name is the part after the last backslash, so "C:\data\city.gdb\Roads"
                    // gives "Roads". A value without a backslash is kept whole, and one ending in
                    // a backslash gives an empty name that is skipped.
                    var layerName = param.Value.Split(new string[] { @"\" }, StringSplitOptions.None).LastOrDefault();
                    if (!String.IsNullOrWhiteSpace(layerName))
                    {

                        layerNames.Add(layerName);
                    }
                }
            }
            return layerNames;
        }

        /// <summary>
        /// Creates a copy of the List of ScriptToolParameter Class representing the current conditions parameters.
        /// </summary>
        internal static List<ScriptToolParameter> GetScriptToolParameters(this Models.ConditionRecord conditionRecord)
        {
            var scriptToolParameters = new List<Models.ScriptToolParameter>();

             // A null record yields an empty list instead of an exception.
             if(conditionRecord == null)
                return scriptToolParameters;

            foreach (var p in conditionRecord.ConditionToolInfo.parameters)
            {
                // Each parameter is a new instance with these six properties copied, and any other
                // properties keep their defaults.
                var newParam = new Models.ScriptToolParameter
                {
                    Value = p.Value,
                    eDataType = p.eDataType,
                    eDirection = p.eDirection,
                    eParameterType = p.eParameterType,
                    Name = p.Name,
                    Units = p.Units
                };

                scriptToolParameters.Add(newParam);
            }

            return scriptToolParameters;
        }

        internal static Models.ConditionRecord Clone(this Models.ConditionRecord conditionRecord)
        {
            // The GUID is copied, so the clone keeps the source's identity; the record and its
            // ConditionToolInfo must not be null.
            return new Models.ConditionRecord()
            {
                ConditionToolInfo = new ScriptToolInfo
                {
                    category = conditionRecord.ConditionToolInfo.category,
                    Label = conditionRecord.ConditionToolInfo.Label,
                    ToolName = conditionRecord.ConditionToolInfo.ToolName,
                    parameters = new System.Collections.ObjectModel.ObservableCollection<ScriptToolParameter>(GetScriptToolParameters(conditionRecord))
                },
                GUID = conditionRecord.GUID,
                Name = conditionRecord.Name
            };
        }

        #endregion

    }
}
