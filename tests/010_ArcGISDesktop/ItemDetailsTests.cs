using System.IO;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class ItemDetailsTests
  {
    // A layout template's gallery entry asks its item for details when it has none, as the
    // layouts' gallery does, and then reads them from the item.
    [Fact]
    public void ItemAskedForItsDetailsReadsThemFromDisk()
    {
      string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      Directory.CreateDirectory(folder);
      try
      {
        string template = Path.Combine(folder, "Letter.pagx");
        File.WriteAllText(template, "{\"type\":\"CIMLayoutDocument\"}");
        IItemInternal item = ItemFactory.Instance.Create(template);

        Assert.False(item.HasDetails);
        item.GetDetails();

        Assert.True(item.HasDetails);
        Assert.Equal(new FileInfo(template).Length, ((Item)item).FileSize);
        Assert.False(string.IsNullOrEmpty(item.ItemInfoValue.lastModifiedTime));
        Assert.Equal("Letter.pagx", ((Item)item).Title);
      }
      finally
      {
        Directory.Delete(folder, true);
      }
    }
  }
}
