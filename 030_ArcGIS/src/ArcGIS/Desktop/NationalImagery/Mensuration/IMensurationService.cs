/*
 * Asynchronous mensuration contract: create a session, list tool IDs, activate or deactivate a
 * tool by its ID, and add an observation at x, y, which returns a string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.NationalImagery.Mensuration
{

    internal interface IMensurationService
    {
        Task CreateSessionAsync();

        Task<IReadOnlyList<string>> GetToolIdsAsync();

        Task ActivateToolAsync(string toolId);

        Task DeactivateToolAsync(string toolId);

        Task<string> AddObservationAsync(double x, double y);
    }
}
