#nullable enable
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Internal interface 
  /// </summary>
  public interface IInternalNitfLayer
  {
    /// <summary>
    /// Returns a list a file paths with informationals 
    /// </summary>
    /// <returns>List with all extra items inside current selected NITF datasource</returns>
    List<string> GetExtraItems();

    /// <summary>
    /// Opens the given in informational item
    /// </summary>
    /// <param name="itemToAdd">The name of the new item to add</param>
    /// <returns>>A Task representing the work done by this member</returns>
    Task OpenExtraItem(Item itemToAdd);
  }
}
