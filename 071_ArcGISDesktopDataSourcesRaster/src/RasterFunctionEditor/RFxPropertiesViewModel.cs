/*
 * Copies edits from the variables manager back into the raster function: each variable takes its
 * name from the matching view-model, and the arguments of variables marked public are gathered and
 * handed to the container as a comma-separated template list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal partial class RFxPropertiesViewModel : ViewModelBase, IRFxArgumentsEditor, ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing.IRasterFunctionUIContentsProvider
  {
        #region Extensions
        private void CommitVariableEdits()
        {
            // Nothing is written when the manager is hidden or the definition has no editable
            // arguments.
            if (!CanShowVariablesManager || !_definition.HasEditableArguments())
                return;
            try
            {
                var argNamesArray = _definition.GetEditableArgumentNames().ToArray();
                // Both sections must hold these exact collection types, or the casts yield null
                // and the loop throws.
                var argList = Sections.RFxVariables as List<RasterFunctionVariable>;
                var vmList = Sections.RFxVariableVMs as ObservableCollection<object>;
                var iVm = 0;
                var newTemplateArgs = new List<string>();
                foreach (var variable in argList)
                {
                    // The variable list and the view-model list are walked in step, so the item at
                    // each index must belong to the same variable; a shorter view-model list
                    // throws and the save is not committed.
                    var vm = vmList[iVm++];
                    variable.Name = (string)(vm as dynamic).Name;
                    // An argument counts as public only when both flags are exactly true; null on
                    // either leaves it out.
                    var canBePublic = (bool?)((vm as dynamic).CanBePublic == true && (vm as dynamic).IsPublic == true);
                    if (canBePublic == true)
                    {
                        newTemplateArgs.Add((string)(vm as dynamic).Argument);
                    }
                }
                _container.UpdateVariables(argNamesArray, argList.ToArray());
                // For example, public arguments "Raster" and "Band" become "Raster,Band".
                _container.SetTemplateArgumentNames(string.Join(",", newTemplateArgs));
            }
            catch
            {
                throw;
            }
        }

        #endregion Extensions
  }
}
