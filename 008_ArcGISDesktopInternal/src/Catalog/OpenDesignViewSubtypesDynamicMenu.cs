/*
 * Fills a catalog context menu with the subtypes view button when exactly one item is selected in
 * the active catalog window. The context-menu project item must implement IDatabaseItem, be
 * registered with the geodatabase, and have type traits that allow viewing subtypes. In any other
 * case nothing is added.
 */
using System.Collections.Generic;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal class OpenDesignViewSubtypesDynamicMenu : DynamicMenu
  {
    public OpenDesignViewSubtypesDynamicMenu()
    {
    }

    protected override void OnPopup()
    {
      var catalogWindow = Project.GetActiveCatalogWindow();
      if (catalogWindow is null || catalogWindow.SelectionCount != 1)
        return;

      var item = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem();
      if (item is null)
        return;

      if (CanViewSubtypes(item))
      {
        this.AddReference("esri_SubtypesViewButton");
      }
    }

    private bool CanViewSubtypes(Item bivm)
    {
      if (bivm is null)
        return false;

      if (bivm != null)
      {
        var item = bivm as IDatabaseItem;
        // An unknown registration state, a null IsRegisteredWithGDB, counts as not registered
        // through GetValueOrDefault, so the item is rejected before its traits are read.
        if (!(bivm is IDatabaseItem) || !item.IsRegisteredWithGDB.GetValueOrDefault())
          return false;
      }

      return Internal.Core.ItemTraits.GetTraits(bivm.TypeID).Capabilities.CanViewSubtypes;
    }
  }
}
