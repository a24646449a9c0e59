/*
 * Wraps an association type so a list shows the From or To resource label for the two
 * junction-edge connectivity types; any other type falls back to object.ToString, the class name.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal class ToFromItemViewModel
  {
    public ToFromItemViewModel(ServiceContracts.esriUtilityNetworkAssociationType type)
    {
      this.AssociationType = type;
    }

    public ServiceContracts.esriUtilityNetworkAssociationType AssociationType { get; }

    public override string ToString()
    {
      if (this.AssociationType == ServiceContracts.esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity)
        return ModifyAssociationsRes.From;
      if (this.AssociationType == ServiceContracts.esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity)
        return ModifyAssociationsRes.To;
      return base.ToString();
    }
  }
}
