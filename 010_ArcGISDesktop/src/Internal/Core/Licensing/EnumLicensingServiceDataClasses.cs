using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Core.Licensing
{
	#region enums
	/// <summary>
	/// Ordinal values are passed through the COM callback OnErrorMessage; append only.
	/// </summary>
	public enum DataLicenseError
	{
		ReadLicenseFailed,		// cannot open provided license file or cannot read the info from the file
		LicenseAlreadyInstalled,// the license provided is already installed
		UninstallExistingFailed,// cannot uninstall an existing license (which would happen before install)
		NotAllInstalled,		// tried to install a license after either install() or export() was called without first calling close;
								// close() needs to be called to close the file and to install all the licenses
		NotInstalled,			// the license was not installed		
		InstallFailedGeneric,	// cannot install license for a general reason; for example disk full and Olympus.Tablet folder copy failed
		/// <summary>
		/// Install failed because of access rights.
		/// </summary>
		InstallFailedPermissions,
		/// <summary>
		/// The COM service object could not be created.
		/// </summary>
		CoCreateFailed,
		UninstallAtIndexFailed,	// cannot uninstall the license with the index passed in
		LicenseCountFailed,		// cannot read the count of the installed licenses
		ProductNameNotFound,	// cannot get the product name for a given license 
		NoLicensesInstalled,
		LicenseInfoFailed,	// cannot get information for a given license (name / expiration)		
		UninstallByNameFailed, // cannot uninstall the license with the name given
		LicenseNotFound,		// the license to be uinstalled is not found
		UninstallFailedGeneric,	// cannot uninstall for a general reason
		NoMetaInfo,				// cannot find the meta xml file in the folder
		LicenseReadError,
		ExportFailed			// the license could not be exported from .service to .license files
	};
	#endregion

	#region interfaces 
	/// <summary>
	/// The COM identity is fixed by the Guid; the method order must match the native vtable
	/// exactly, so do not reorder or insert methods.
	/// </summary>
	[ComImport]
	[Guid("E00144C2-3EDB-4D4C-8483-AD058CDF6930")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	interface IDataLicenseService
	{
		int GetLicenseCount();
		/// <summary>
		/// bOverride permits replacing an existing license.
		/// </summary>
		bool Install(string fileName, bool bOverride);
		bool Uninstall(string productName, int index);
		bool Export(string fileName);
	}

	/// <summary>
	/// Callback interface through which the data license service reports list changes and errors.
	/// </summary>
	[ComImport]
	[Guid("F03DC1A0-D09C-4DEC-9AAC-BDCFE0EBCF01")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	interface IDataLicenseSync
	{
		void OnLicenseListUpdated(string[] licenseList);

		void OnErrorMessage(DataLicenseError message);
	}
	#endregion
}
