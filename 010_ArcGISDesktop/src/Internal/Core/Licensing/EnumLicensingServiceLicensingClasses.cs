/*
 * Declares the COM contract of the licensing service and a callback interface. ILicensingService
 * covers license checkout through a portal, entitlements or a file, and the online or offline
 * working mode. It also covers extension checkout, persistence and borrowing, expiry and level
 * queries, and administrator configuration of license managers and authorization modes. Many calls
 * return an int code and hand back text through out strings. ILicensingSync carries three
 * callbacks: a notification message, an application shutdown and a session-name change.
 */
using System.Runtime.InteropServices;
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework.Utilities;
using System.Windows;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Core.Licensing
{
	#region interfaces
	/// <summary>
	/// The interface is IUnknown-based, so each method binds by its position in the vtable.
	/// Reordering, inserting or removing members here breaks calls into the native object.
	/// </summary>
	[ComImportAttribute]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[GuidAttribute("FAEEE54F-C934-4DF9-A48C-E469B3DEF7E0")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]	
	interface ILicensingService
	{
		#region Initialize license checkout

		int InitProLicense();

		/// <summary>
		/// The tag count is passed separately from the userTags array.
		/// </summary>
		void GetProLicenseUsingAGOL(string userID, string orgName, string orgType, string[] userTags, int numberOfTags);

		int GetProLicenseUsingAGOL2(string userEntitlements, string signature, int environment);

		int GetProLicenseFromFile(string licenseFilePath, string password);

		/// <summary>
		/// VariantBool marshals the return as a COM VARIANT_BOOL, and error_code comes back as a
		/// BSTR through the out parameter.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool SetWorkingMode(IntPtr pHwnd, bool bWorkOffline, bool bInformLicensingPortal, [MarshalAs(UnmanagedType.BStr)] out string error_code);

		/// <summary>
		/// This takes the same arguments as SetWorkingMode, minus bInformLicensingPortal.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool SetWorkingModePortalOnly(IntPtr pHwnd, bool bWorkOffline, [MarshalAs(UnmanagedType.BStr)] out string error_code);

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool GetWorkingMode();

		int CanApplicationRun();

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsPasswordProtectedESLFFile(string filePath);

		void StartApplicationHeartBeat(bool offlineToOnline);

		void PerformHealthCheck(bool bLicensingSrvSignedOn, bool bAvailable);

		string GetAuthorizationPortal();

		void SetAuthorizationPortal(string authorizationPortalURL);

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsAuthorizedWithESLF();

		string GetLicenseUser();

		void ResetAuthorizationPortal();

		string GetSessionName();

		void SetSessionName(string sessionName);

		int FulfillmentSource();

		void SwitchAuthMode(int mode);

		#endregion

		#region Extension purchasing licensing

		int ExtensionManager_Init();

		void ExtensionManager_End();

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool ExtensionManager_IsExtensionCheckedOut(int extensionCode);

		void ExtensionManager_CheckOutExtension(int extensionCode);

		void ExtensionManager_ReturnExtension(int extensionCode);

		/// <summary>
		/// These bool returns have no MarshalAs, so they use the default 4-byte Win32 BOOL
		/// marshaling rather than VARIANT_BOOL. Each attribute must match the native signature.
		/// </summary>
		bool ExtensionManager_IsExtensionPersisted(int extensionCode);

		/// <summary>
		/// Array returns on a COM interface marshal by default as SAFEARRAYs, here of int.
		/// </summary>
		int[] ExtensionManager_PersistedExtensions();

		bool ExtensionManager_PersistExtension(int extensionCode);

		bool ExtensionManager_RemovePersistedExtension(int extensionCode);

		int[] ExtensionManager_ReturnOrganizationalCapabilities();

		int[] ExtensionManager_InitExtensionsAfterAppStartUp();

		int ExtensionManager_IsFeatureBorrowed(int coreOrExtensionCode);

		int ExtensionManager_BorrowFeature(int coreOrExtensionCode, int days);

		int ExtensionManager_ReturnBorrowedFeature(int coreOrExtensionCode);

		bool ExtensionManager_CheckIndoorsExtension(bool bPortalStateChange);

		#endregion

		#region Check authorized extensions

		int GetLicenseExpirationDate(int code, out string date, bool lmOffline);

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsExtensionLicenseAvailable(int code);

		bool IsCUExtensionLicenseAvailable(int code, bool lmOffline);

		#endregion

		#region Get the License level

		int GetLicenseLevel();

		#endregion

		#region ArcGIS Administrator configuration

		int AuthConfiguration_VerifyLM(string LM);

		/// <summary>
		/// The primary and backup license managers both come back through out strings, beside the
		/// int result.
		/// </summary>
		int AuthConfiguration_GetLM(out string primaryLM, out string backupLM);

		int AuthConfiguration_SetLM(string primaryLM, string backupLM);

		int AuthConfiguration_GetCoreLevel();

		int AuthConfiguration_GetCoreLevelSingleUse();

		int AuthConfiguration_SetCoreLevel(int coreProductCode);

		/// <summary>
		/// The expiration text and the available count come back through out parameters, beside the
		/// int result.
		/// </summary>
		int AuthConfiguration_CheckFeatureAvailabilityConcurrentUse(int coreFeatureOrExtension, string LM, out string expiration, out int availableCount);

		int AuthConfiguration_SetAuthorizationMode(int authMode);

		int AuthConfiguration_CheckFeatureAvailabilitySingleUse(int coreFeatureOrExtension, out string expiration);

		string AuthConfiguration_AuthorizationOptionsForSAW(int coreProductCode);

		string AuthConfiguration_DeauthorizationOptionsForSAW();

		int AuthConfiguration_GetAttemptedAuthorizationMode();

		int AuthConfiguration_GetOnPremMode();

		#endregion

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsLicenseServiceInstalled();

		int CurrentUserAvailSeats(int product);

		int CheckRepair(out string options);

		bool LicenseSettingsOverriden();

		bool LockAllLicensingSettings();

		// Last error incurred in LicenseClient for a checkout request
		int LastLicenseCheckoutError();

		void UpdateSessionNameUIOnly(string session_name);

		int GetFulfillmentID(string featureName, out string fulfillmentID);

		int GetSUFeatureName(int productCode, out string featureName);

		/// <summary>
		/// The feature IDs and expirations come back as two separate string arrays.
		/// </summary>
		int GetProductDetails(string featureName, out string[] fIds, out string[] exps);

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool CanConnectToAuthPortal(); // result of last connection attempt in an .NET environment, not updated if actually connected in a LicenseClient instance

		void UseAltID();

		void ResetLMJob();

		void GetOnPremLM(out string lm);

		void GetActiveCULM(out string lm);

		void RefreshSignOnState();

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool CanIRunDrone2MapAdvanced();

		int AuthConfiguration_CheckDrone2MapAdvAvailabilitySingleUse(out string expiration);

		int AuthConfiguration_CheckDrone2MapStdAvailabilitySingleUse(out string expiration);

		// In minutes. Caller's responsibility to validate range
		void SetCustomTimeoutOnPrem(int timeout);
	}
	#endregion


	#region Interface for session name update event
	/// <summary>
	/// This interface is also IUnknown-based, so its member order is part of the COM contract.
	/// </summary>
	[ComImport]
	[Guid("7212A612-BDBA-4648-B205-AFB90667C5DF")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	interface ILicensingSync
	{
		void ShowLicenseNotificationMessage(string strMessage);

		void ShutDownApplication();

		void OnSessionNameChanged(string session_name);
	}
	#endregion
}
