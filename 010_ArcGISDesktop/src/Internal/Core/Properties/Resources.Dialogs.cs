using System;

namespace ArcGIS.Desktop.Internal.Core.Properties;

internal partial class Resources
{
	/// <summary>The name of the user name and password option of the service credentials dialog.</summary>
	public static string ServerAuthentication => GetResourceString("ServerAuthentication", Array.Empty<string>());

	/// <summary>The portal project dialog's folder and name messages.</summary>
	public static string EnterpriseProjectInfoView_InvalidServiceFolderFormat => GetResourceString("EnterpriseProjectInfoView_InvalidServiceFolderFormat", Array.Empty<string>());
	public static string EntProjectNameExistsDlg_Caption => GetResourceString("EntProjectNameExistsDlg_Caption", Array.Empty<string>());
	public static string EnterpriseProjectInfoView_NewFolderNumbered => GetResourceString("EnterpriseProjectInfoView_NewFolderNumbered", Array.Empty<string>());
	public static string EnterpriseProjectInfoView_FolderDoesNotExistPortal => GetResourceString("EnterpriseProjectInfoView_FolderDoesNotExistPortal", Array.Empty<string>());
	public static string EnterpriseProjectInfoView_FolderDoesNotExist => GetResourceString("EnterpriseProjectInfoView_FolderDoesNotExist", Array.Empty<string>());
}
