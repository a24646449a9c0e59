/*
 * Declares two enums, one for sort direction and one naming the job fields available for sorting.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
    public enum SortOrder
    {
        Asc,
        Desc
    }
    public enum SortFields
    {
        PriorityRank, 
        Assignment,
        JobName,
        DueDate,
        CurrentStep
    }
}
