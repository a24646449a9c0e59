/*
 * Specializes the generic map-member property-apply operation for standalone videos, forwarding
 * the repository ID and video properties manager and supplying video-specific resource text.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  internal class ApplyStandaloneVideoPropertiesOperation : ApplyMapMemberPropertiesOperation<StandaloneVideo>
  {
    public ApplyStandaloneVideoPropertiesOperation(int repositoryID, Views.PropertyPage.StandaloneVideoPropertiesManager standaloneVideoPropertiesManager)
      : base(repositoryID, standaloneVideoPropertiesManager)
    {
      // Set after the base constructor completes, overriding any defaults it assigned.
      MultipleMapMembers = Properties.Resources.MultipleStandaloneVideos;
      MapMemberNameFormat = LocalResources.OperationsRes.UpdateStandaloneVideoProperties;
    }
  }
}
