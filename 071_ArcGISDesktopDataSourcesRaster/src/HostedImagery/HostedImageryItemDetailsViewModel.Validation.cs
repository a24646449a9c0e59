/*
 * Checks each item-info section that is shown, in order, storing each result in IsValid, then
 * copies both item infos into the wizard data as dictionaries and returns true.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.XPath;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Wizards;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  internal partial class HostedImageryItemDetailsViewModel : HostedImageryProviderBase
  {
    public async Task<bool> ValidateAsync()
    {
      DataSourcesRasterUtils.FlushFocusedElement(null, false);

      if (Settings.ShowTILItemInfo)
      {
        IsValid = await ValidateAsync(Settings.TILItemInfo);
        // Returns at the first failing section, so the dynamic section is not checked after a
        // tiled failure.
        if (!IsValid)
          return false;
      }

      if (Settings.ShowDILItemInfo)
      {
        IsValid = await ValidateAsync(Settings.DILItemInfo);
        if (!IsValid)
          return false;
      }

      // Both infos are stored even when a section is hidden; the cast throws if the converted
      // object is not a string-keyed dictionary.
      HIWizardData.TiledImageryLayerItemInfo = (IDictionary<string, object>)(ItemInfoToJO(Settings.TILItemInfo));
      HIWizardData.DynamicImageryLayerItemInfo = (IDictionary<string, object>)(ItemInfoToJO(Settings.DILItemInfo));
      return true;
    }
  }
}
