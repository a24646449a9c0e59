using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// exposed interface from our ComCategory System.ILayout class
  /// </summary>
  internal interface ILayout
  {
    /// <summary>
    /// Return the CIMPage.
    /// </summary>
    internal CIMPage Page { get; }

    /// <summary>
    /// The bags distance unit.
    /// </summary>
    internal DisplayUnit DisplayUnit { get; }
    /// <summary>
    /// Set page via framework dispatch
    /// </summary>
    /// <param name="page"></param>
    internal Task SetPageAsync(CIMPage page, ServiceContracts.PageUpdateHint hint, bool resizeElements = false, Progressor progressor = null);
  }
}
