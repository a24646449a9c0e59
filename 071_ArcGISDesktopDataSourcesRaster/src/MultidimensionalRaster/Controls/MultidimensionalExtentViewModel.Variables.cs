/*
 * Builds the variable list for the multidimensional extent view from the variable infos of
 * _mdimInfoHelper, where each variable becomes a dynamic observable item with a name, a
 * description and a checked state. Saved subsets or active variables decide which items start
 * checked. The first item also carries the display text for the variable picker, and every item
 * reports check changes to OnVariableChecked before the read-only list is stored in Settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using Microsoft.CSharp.RuntimeBinder;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    internal partial class MultidimensionalExtentViewModel : CustomControl, IDisposable
    {
        private void SetupVariables(CIMRasterDimensionalDefinition[] mdimSubsets, string[] activeVariables)
        {
            if (_mdimInfoHelper == null)
                return;

            var vars = _mdimInfoHelper.GetVariableInfos(false);
            if (vars == null)
                return;

            List<string> rasterDimensions = null;
            // Saved subsets take priority over activeVariables. A non-null but empty subset array
            // gives an empty list, so no item starts checked.
            if (mdimSubsets != null)
                rasterDimensions = mdimSubsets?.Select(item => item.VariableName)?.Distinct()?.ToList();
            else if (activeVariables != null && activeVariables.Length > 0)
                rasterDimensions = new List<string>(activeVariables);

            // With no subsets and no active variables, every variable starts checked.
            bool isOnByDefault = rasterDimensions == null;
            var itemSource = new List<dynamic>();
            foreach (var keyValuePair in vars)
            {
                dynamic item = new ObservableDynamicObject();
                item.Name = keyValuePair.Key;
                item.Description = keyValuePair.Value;
                item.CanCheckOn = (vars.Count() > 1); //at least 2 vars to uncheck it
                item.IsChecked = isOnByDefault || rasterDimensions.Contains(item.Name);
                item.SelectedItemText = ""; //initialize to empty so datatemplates knows its not OGC or mfld or .dimensionName also to keep it from binding to empty
                itemSource.Add(item);
            }

            dynamic variable = itemSource.FirstOrDefault();
            if (variable == null)
                return;

            // This assignment stores HasOneVariable and picks the branch. A single variable is
            // always checked and shows its own name.
            if (Settings.HasOneVariable = itemSource.Count == 1)
            {
                variable.SelectedItemText = variable.Name;
                variable.IsChecked = true;
            }
            else
            {
                var activeVar = rasterDimensions?.FirstOrDefault();
                // Subsets naming "a", "a" and "b" give 2 distinct names, so the text is
                // MultipleSelected. A lone "a" shows "a".
                variable.SelectedItemText = isOnByDefault || (rasterDimensions?.Count > 1) ? MdimRasterResources.MultipleSelected : activeVar;
            }

            Settings.SelectedVariable = variable;

            // Subscribing comes after the initial IsChecked values are set, so setup itself does
            // not reach OnVariableChecked.
            foreach (var item in itemSource)
                ((INotifyPropertyChanged)item).PropertyChanged += OnVariableChecked;

            Settings.VariableInfos = itemSource.AsReadOnly();
        }
    }
}
