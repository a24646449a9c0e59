/*
 * Specializes the generic map-member property-apply operation for standalone tables, passing the
 * repository ID and manager to the base and supplying table-specific resource text.
 */
namespace ArcGIS.Desktop.Internal.Mapping.Operations
{
  internal class ApplyStandaloneTablePropertiesOperation : ApplyMapMemberPropertiesOperation<ArcGIS.Desktop.Mapping.StandaloneTable>
  {
    public ApplyStandaloneTablePropertiesOperation(int repositoryID, Views.PropertyPage.StandaloneTablePropertiesManager standaloneTablePropertiesManager)
      : base(repositoryID, standaloneTablePropertiesManager)
    {
      // These assignments run after the base constructor, so they replace any values it set.
      MultipleMapMembers = Properties.Resources.MultipleStandaloneTables;
      MapMemberNameFormat = LocalResources.OperationsRes.UpdateStandaloneTableProperties;
    }
  }
}
