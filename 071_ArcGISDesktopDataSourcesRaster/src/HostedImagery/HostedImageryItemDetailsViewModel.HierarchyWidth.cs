/*
 * Sets up this hosted imagery wizard page by passing the host, uid and title to the shared
 * provider base, then reads the hierarchy width bounds and starting width, in characters, from
 * configuration.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  partial class HostedImageryItemDetailsViewModel : HostedImageryProviderBase
  {
    public HostedImageryItemDetailsViewModel(IWizard host, string uid, string title) : base(host, uid, title)
    {
      // The configured minimum and maximum bound the width, which starts at the configured initial
      // value.
      _hierarchyMinWidthInChars = Config.Hierarchy.MinWidthInChars;
      _hierarchyWidthInChars = Config.Hierarchy.InitWidthInChars;
      _hierarchyMaxWidthInChars = Config.Hierarchy.MaxWidthInChars;
    }
  }
}
