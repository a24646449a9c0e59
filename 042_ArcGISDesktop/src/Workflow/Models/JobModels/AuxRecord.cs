using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    /// <summary>
    /// One record of a job's extended or linked properties: the table it comes from and its
    /// fields in display order. A linked table's empty record (the one that gives the columns)
    /// has ID -1.
    /// </summary>
    internal class AuxRecord : PropertyChangedBase
    {
        public int ID { get; set; }

        public string RecordContainer { get; set; }

        public string TableDisplayName { get; set; }

        public ObservableCollection<AuxRecordFieldValueText> RecValue { get; } = new ObservableCollection<AuxRecordFieldValueText>();
    }
}
