/*
 * Checks which project locators the locator gallery accepts for sharing by calling its non-public
 * check through reflection. A helper builds a locator project item from a path and a type id, then
 * awaits the gallery's check on that item.
 */
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Sharing.ViewModels;
using ESRI.ArcGIS.ItemIndex;
using Xunit;

namespace Tests.ArcGISDesktopSharing
{
  // The locator gallery's choice of the project's locators that can be shared (the check it runs on each as the drop-down opens).
  public class LocatorGalleryTests
  {
    private static Task<bool> IsValidForSharing(string path, string typeId)
    {
      var loc = new LocatorsConnectionProjectItem(new ItemInfoValue { catalogPath = path, name = "Streets", typeID = typeId });
      ((IItemInternal)loc).PropertiesXml = "";
      // The check is found by name with instance and non-public binding flags. If the method is
      // renamed, GetMethod returns null and the Invoke call throws.
      var check = typeof(LocatorGalleryViewModel).GetMethod("IsValidForSharing", BindingFlags.Instance | BindingFlags.NonPublic);
      return (Task<bool>)check.Invoke(new LocatorGalleryViewModel(), new object[] { loc });
    }

    [Fact]
    public async Task Gallery_TakesLocalCompositeAndEagleLocatorsOnly()
    {
      Assert.True(await IsValidForSharing(@"C:\data\Streets.loc", "locator_general_composite"));
      // The upper-case type id is accepted here alongside the lower-case composite one.
      Assert.True(await IsValidForSharing(@"C:\data\Streets.loc", "LOCATOR_EAGLE"));
      Assert.False(await IsValidForSharing(@"C:\data\Streets.loc", "locator_address"));
      // A URL path is rejected even with the eagle type id, so the check looks at the path and not
      // only at the type.
      Assert.False(await IsValidForSharing("https://host/locator", "locator_eagle"));
    }
  }
}
