/*
 * Declares name validation, portal and server connection lookups, and whitespace compaction for
 * the sharing code.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Sharing;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    interface ISharingHelper
    {
        bool IsValidName(string name);
        /// <summary>
        /// Optional values declared here apply only when the call goes through the interface type.
        /// They are also compiled into each caller, so changing one means rebuilding every caller.
        /// </summary>
        string GetInvalidCharsInName(string fileName, bool isServiceName = false, bool isServerFolder = false, bool isMapServiceName = false);
        SharingPaneViewModel DockPaneVM { get; }
        bool IsValidFileName(string fileName, bool isServiceName = false, bool isOverwriteFolder = false, bool forPackaging = true, bool isServerFolder = false, bool isMapServiceName = false);
        Task<Dictionary<int, ItemInfoValueBasic>> GetServerConnectionsAsync(string portalURL = "", bool portalOnly = false, string serverTypes = "");
        SignOn GetSignOn();
        Task<int> SetServerConnectionID(int connectionID);
        Task<string> GetActivePortalAsync();
        /// <summary>
        /// Takes a Progressor so that the folder lookup can report its progress.
        /// </summary>
        Task<string[]> GetPortalFoldersAsync(int repositoryID, Progressor progressor, int connectionID = -1);
        string CompactWhitespaces(string folder, bool fullCompact = false);
    }
}
