/*
 * Ribbon group control that keeps the group representation it was built from, along with a
 * settable flag that marks the group as delay loaded.
 */
using ArcGIS.Desktop.Framework.Representations;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;

namespace ArcGIS.Desktop.Framework
{
  internal class RibbonGroup : Group
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="representation"></param>
    public RibbonGroup(GroupRepresentation representation)
    {
      this.Representation = representation;
    }

    internal GroupRepresentation Representation { get; private set; }

    internal bool IsDelayLoaded { get; set; }
  }
}
