using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// The data engineering pane's contents: the name of the loaded dataset and its fields,
    /// including the ones the queued tools will add.
    /// </summary>
    internal class DEContentViewModel : PropertyChangedBase
    {
        private readonly DEPaneViewModel _pane;
        private string _name = "";
        private List<DEField> _fields = new List<DEField>();

        public DEContentViewModel(DEPaneViewModel pane)
        {
            _pane = pane;
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, () => Name); }
        }

        public List<DEField> Fields
        {
            get { return _fields; }
            set { SetProperty(ref _fields, value, () => Fields); }
        }

        public void SetDataInfo(string name, List<DEField> fields)
        {
            Name = name;
            Fields = fields;
        }
    }
}
