using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// One sharing session: the pane's work on one item (its id, the portal it shares to and the service
	/// definition draft it was opened on). SharingModule holds the active and the cached session.
	/// </summary>
	internal partial class SharingSession
	{
		private string _sessionID = "";

		/// <summary>
		/// The portal the session shares to, or "NoPortalConnection" for stand-alone server and offline sharing.
		/// </summary>
		internal string CurrentActiveURI { get; set; }

		/// <summary>
		/// The analyzer's results for the session's draft.
		/// </summary>
		internal AnalyzeSession AnalyzeSession { get; } = new AnalyzeSession();

		/// <summary>
		/// The sharing job that the session hands to the engine; a struct, so a changed copy is set back.
		/// </summary>
		internal SharingInfo SharingInfo { get; set; }

		internal string GetSessionID()
		{
			return _sessionID;
		}

		internal void SetSessionID(string sessionID)
		{
			_sessionID = sessionID;
		}

		/// <summary>
		/// Opens the session on a service definition draft: the draft's path is the session's id.
		/// </summary>
		internal Task Initialize(string sdDraftFilePath)
		{
			_sessionID = sdDraftFilePath ?? "";
			return Task.CompletedTask;
		}

		/// <summary>
		/// Lets go of what the session holds: its id (its draft) and its portal.
		/// </summary>
		internal void Reset()
		{
			_sessionID = "";
			CurrentActiveURI = null;
		}
	}
}
