/*
 * Contract for a job pane view model whose changes can be saved asynchronously.
 */
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.JobPane.JobPanels
{
  internal interface ISaveJobPaneViewModel
  {
    Task SaveAsync();
  }
}
