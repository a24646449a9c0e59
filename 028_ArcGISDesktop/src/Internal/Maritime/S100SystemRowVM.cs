/*
 * Adapts a flat system attribute to the grid's row interface and places it in a "System
 * Attributes" group of order 1.
 */
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Maritime
{
  class S100SystemRowVM : FlatAttributeVM, IS100AttributeRowVM {
  public S100SystemRowVM(FlatAttribute attr) : base(attr) {
  }

  public AttributeGroup AttributeGroup
  {
    get
    {
      return new AttributeGroup() { Name = "System Attributes", Order = 1 };
    }
  }
 }
}
