using ArcGIS.Desktop.Internal.Mapping.Popups.Pages;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class PopupFieldsTableTests
  {
    // Job: a pop-up element's fields table lists the element's fields selected and gives back the ones still selected.
    [Fact]
    public void UnselectingAFieldDropsItFromTheElementAndMarksTheTableDirty()
    {
      var table = new PopupFieldsTableControlViewModel(true);
      table.Initialize(null, null, new[] { "NAME", "POP", "NAME" }, false, false);

      // A field named twice is listed once.
      Assert.Equal(new[] { "NAME", "POP" }, table.GetSelectedFieldList());
      Assert.False(table.IsDirty);

      table.Fields[0].IsSelected = false;

      Assert.Equal(new[] { "POP" }, table.GetSelectedFieldList());
      Assert.True(table.IsDirty);
    }
  }
}
