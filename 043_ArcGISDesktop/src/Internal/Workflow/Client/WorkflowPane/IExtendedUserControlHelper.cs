using System.Collections;

namespace ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane
{
    /// <summary>
    /// What a job card's editable combo box asks of its data context: the whole list, and the list
    /// filtered by the text typed so far.
    /// </summary>
    internal interface IExtendedUserControlHelper
    {
        IEnumerable GetList();

        IEnumerable GetFilteredList(string filterText);
    }
}
