using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Core.SystemCore;

namespace ArcGIS.Core.Internal
{
	/// <summary>
	/// Proxy/Stub IOP interface for IAGOSignOn.
	/// </summary>
	[ComImport()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("c7e11f87-6962-4cbe-aa1f-0ad2942dc0e7")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IAGOSignOnIOP
	{
		/// <summary>
		/// Ensures a portal signon has been added.
		/// </summary>
		/// <param name="portalUrl">
		/// The Url to the portal. (Ex. http://www.arcgis.com).
		/// </param>
		void EnsurePortalAdded(String portalUrl);

		/// <summary>
		/// Signs Out.
		/// </summary>
		/// <param name="portalUrl">
		/// The Url to the portal. (Ex. http://www.arcgis.com).
		/// </param>
		void SignOut(String portalUrl);

		/// <summary>
		/// Returns true if signed on, otherwise false.
		/// </summary>
		/// <param name="portalUrl">
		/// The Url to the portal. (Ex. http://www.arcgis.com).
		/// </param>
		bool IsSignedOn(String portalUrl);

		/// <summary>
		/// Signs in with an AGS username and password.
		/// </summary>
		/// <param name="portalUrl">
		/// The Url to the portal. (Ex. http://www.arcgis.com).
		/// </param>
		/// <param name="user">
		/// Username. Can be null.
		/// </param>
		/// <param name="pwd">
		/// Password. Can be null.
		/// </param>
		/// <param name="referer">
		/// Contains the referer after the call finishes.
		/// </param>
		/// <param name="token">
		/// Contains the token after the call finishes.
		/// </param>
		/// <returns>
		/// True if successfully signs on.
		/// </returns>
		bool SignInWithCredentials(String portalUrl, String user, String pwd, 
			out String referer,
			out String token);

		/// <summary>
		/// Sets the sign on handler callback.
		/// </summary>
		/// <param name="pCallback">
		/// Implement this callback to be able to be called when a
		/// token needs to be renewed.
		/// </param>
		void SetSignOnHandlerCallback(
			[MarshalAs(UnmanagedType.Interface)]ISignOnHandler pCallback);
	}

}
