/*
 * Shows the modal dialog that asks for a variable-list name, and turns selected variable view
 * models into CIM variable-list entries checked against a data source. Each entry is keyed by a
 * one-element name array holding the item's full ID, and that key is how the value types chosen in
 * the UI are carried over to the restored variables.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.VariableList.Common;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.Common.VariableList
{
    internal static class SaveVariableListAPI
    {
        /// <summary>
        /// Returns true and writes filename only when the dialog closes with a true result; on
        /// cancel or close, filename keeps its incoming value.
        /// </summary>
        public static bool ShowSaveVariableListWindow(ref string filename)
        {
            UserExperienceImprovementLog.Log(UserExperienceEventType.VL_SAVE, "DB_SAVE_VL");
            var vm = new SaveVariableListViewModel();
            var window = new SaveVariableListWindow { ShowInTaskbar = false, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner, Owner = WindowTools.GetActiveWindow(), DataContext = vm };
            if (window.ShowDialog().GetValueOrDefault())
            {
                filename = vm.FileName;
                return true;
            }
            return false;
        }

        public static async Task<IEnumerable<CIMBAVariableListVariable>> GetValidatedVariables(
            IEnumerable<IVariableViewModel> items,
            IDataSourceSettings dsSettings)
        {
            var variables = items.Select(item =>
                new CIMBAVariableListVariable
                {
                    Names = GetVariableNames(item.Item),
                    ValueTypes =
                        item.PresentationTypeManager.PresentationTypes.Where(x => x.IsSelected)
                            .Select(z => VariableListTools.ConvertToCIMValueType(z.Model)).ToArray()
                });

            var restored = await VariableListFactory.GetRestoredVariables(variables, dsSettings);

            // Rebuilds each restored item and takes its value types from the first input variable
            // whose name array shares its full ID; e.g. input ID A with two selected types gives
            // restored A those same two types.
            return restored.Select(item => new CIMBAVariableListVariable
            {
                Names = GetVariableNames(item.Item),
                ValueTypes =
                    variables.FirstOrDefault(z => z.Names.Intersect(GetVariableNames(item.Item)).Any()).ValueTypes
            });
        }

        /// <summary>
        /// A null item or null ID yields a one-element array holding null, not an empty array.
        /// </summary>
        private static string[] GetVariableNames(IItem item)
        {
            return new string[] { item?.ID?.FullId };
        }
    }
}
