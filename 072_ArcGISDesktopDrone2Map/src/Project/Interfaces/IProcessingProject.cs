/*
 * Extends IDroneProject with a process folder and hooks around processing: before it starts,
 * before post-processing, after post-processing ends, and before processed products are added.
 */
using ArcGIS.Desktop.Drone2Map.Product;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Project.Interfaces
{
  internal interface IProcessingProject: IDroneProject
  {
    string ProcessFolder { get; }

    Task OnBeforeProcessingStartAsync();

    Task OnBeforePostProcessingStart();

    Task OnPostProcessingEndAsync();

    Task OnBeforeAddProcessedProducts(IList<IProjectOutput> pendingProducts);
  }
}
