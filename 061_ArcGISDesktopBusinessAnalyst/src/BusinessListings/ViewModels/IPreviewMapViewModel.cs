/*
 * Sets the selected object IDs on the preview map, refreshing it by default.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.BusinessListings.ViewModels
{
  internal interface IPreviewMapViewModel
  {
    Task SetSelectedOID(IEnumerable<int> oids, bool refreshMap = true);
  }
}
