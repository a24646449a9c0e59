/*
 * Portal project states for an info page, with Normal as zero.
 */
namespace ArcGIS.Desktop.Core
{
	internal enum InfoPagePortalProjectStatus
	{
		Normal = 0,
		DoesNotExistOnPortal,
		ConnectionNotAvailable,
		NoPermissionToSave,
    WrongActivePortal,
    NotSignedInToPortal
  }
}
