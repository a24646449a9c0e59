/*
 * Declares project operations: adding folder and ArcGIS Server connections, testing a path as a
 * geodatabase connection, opening pitemx and file items by URI, and searching a portal. The server
 * connection call takes flags for saving to WCM and to file.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalProjectOperationHelper
	{
        Task InternalAddFolderConnection(string folderPath);

        CIMProjectServerConnection InternalAddAGSServerConnection(
			string serverUrl, 
			string userName, 
			string password, 
			bool saveToWCM, 
			bool saveToFile, 
			ConnectionMode mode);

		/// <summary>
		/// bShowUI defaults to false, so a call without it does not request UI.
		/// </summary>
		bool CanConnectAsGeodatabase(string connectionPath, bool bShowUI = false);

		Task<bool> InternalOpenPitemx(string pitemxUri);
		Task<bool> InternalOpenFileItem(string fileItemUri);

		void AdviseSDE();

		Task<System.Collections.Generic.List<Item>> SearchPortal(string searchText, OnlineSearchContext searchContext, bool isOrganizationOnlySearch, bool isFavorite, int nextStart, string logPath);
	}
}
