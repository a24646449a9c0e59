/*
 * Fills a catalog context menu with the fields view button when exactly one item is selected in
 * the active catalog window. The context-menu project item must also exist, and its type traits
 * must allow viewing fields. In any other case the menu gets no entries.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal class OpenDesignViewFieldsDynamicMenu : DynamicMenu
  {
    public OpenDesignViewFieldsDynamicMenu()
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

      if (CanViewFields(item))
      {
        this.AddReference("esri_FieldsViewButton");
      }
    }

    private bool CanViewFields(Item projectItem)
    {
      if (projectItem is null)
        return false;

      // The item's TypeID alone decides the result, through the capability table returned by
      // ItemTraits.
      return Internal.Core.ItemTraits.GetTraits(projectItem.TypeID).Capabilities.CanViewFields;

    }

  }

 }
