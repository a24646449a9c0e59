/*
 * Holds one table's name and its chosen field names for the change reporter preference. It is
 * built either from a stored ChangeReporterTable model or, through CreateAsync, from a table name
 * whose fields are read from the workspace.
 */
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
    internal class ChangeReporterTableViewModel : ViewModelBase
    {
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value, "Name"); }
        }

        private ObservableCollection<string> _Fields;
        public ObservableCollection<string> Fields
        {
            get { return _Fields; }
            set { SetProperty(ref _Fields, value, "Fields"); }
        }

        public ChangeReporterTableViewModel()
        {
            _Name = "";
            _Fields = new ObservableCollection<string>();
        }

        public ChangeReporterTableViewModel(ChangeReporterTable model)
        {
            Model = model;
            Name = model.Name;
            Fields = new ObservableCollection<string>(model.Fields);
        }

        /// <summary>
        /// Starts from the empty constructor, then awaits the workspace field list for the name and
        /// replaces Fields with it, so the new instance lists every field returned by
        /// GetFieldsAsync; Model stays unset on this path.
        /// </summary>
        public static async Task<ChangeReporterTableViewModel> CreateAsync(string name, AviationWorkspace workspace)
        {
            ChangeReporterTableViewModel changeReporterTable = new ChangeReporterTableViewModel()
            {
                Name = name
            };

            var dbFields = await workspace.GetFieldsAsync(name, false);
            changeReporterTable.Fields = new ObservableCollection<string>(dbFields);


            return changeReporterTable;
        }
    }
}
