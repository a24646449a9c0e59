using ArcGIS.Desktop.Internal.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class BookmarkFolderViewModelTests
  {
    // Job: the user renames a bookmark folder in the pane; a blank name is refused on leaving the edit and the folder keeps its name.
    [Fact]
    public void BlankFolderNameIsRefusedAndTheOldNameComesBack()
    {
      var map = new MapBookmarksViewModel("CIMPATH=map/map.xml", "Map", null);
      var folder = new BookmarkFolderViewModel("Trips", map, null);

      folder.IsInEditMode = true;
      folder.Name = "   ";
      folder.IsInEditMode = false;

      Assert.Equal("Trips", folder.Name);
      Assert.Equal("Trips", folder.FolderName);
    }

    // Job: the user only adds spaces around a folder's name and leaves the edit; the folder keeps its name as it was.
    [Fact]
    public void ANameWithOnlyAddedSpacesComesBackAsItWas()
    {
      var map = new MapBookmarksViewModel("CIMPATH=map/map.xml", "Map", null);
      var folder = new BookmarkFolderViewModel("Trips", map, null);

      folder.IsInEditMode = true;
      folder.Name = " Trips ";
      folder.IsInEditMode = false;

      Assert.Equal("Trips", folder.Name);
    }
  }
}
