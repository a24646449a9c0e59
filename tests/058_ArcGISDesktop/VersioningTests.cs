using System.Linq;
using ArcGIS.Desktop.Internal.Mapping.DesignView.Versioning;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class VersioningTests
  {
    // Job: the reconcile dialog's choices become the tool's parameters: posting branch versioned edits
    // never takes locks (traditional ones do), and a version is deleted only when it is posted.
    [Fact]
    public void ReconcileChoicesBecomeToolParameters()
    {
      var defaultVersion = new VersionViewModel("DEFAULT", "sde") { IsDefault = true };
      var versions = new[] { defaultVersion, new VersionViewModel("edit", "ann", defaultVersion) };

      var branch = new ReconcileVersionsDialogViewModel(versions, defaultVersion, true, "ann", false);
      branch.Delete = true;
      branch.Post = true;
      Assert.Equal("NO_LOCK_ACQUIRED", branch.AcquireLocksGPValue);
      Assert.Equal("DELETE_VERSION", branch.DeleteVersionGPValue);
      branch.Post = false;
      Assert.Equal(string.Empty, branch.DeleteVersionGPValue);
      Assert.False(branch.ShowConflictResolutions);

      var traditional = new ReconcileVersionsDialogViewModel(versions, defaultVersion, false, "ann", false);
      traditional.Post = true;
      Assert.Equal("LOCK_ACQUIRED", traditional.AcquireLocksGPValue);
      Assert.True(traditional.ShowConflictResolutions);
    }

    // Job: restoring a version shows it with its marked ancestors and descendants, all read only,
    // and hides the rest of its tree.
    [Fact]
    public void RestoreShowsTheVersionWithItsMarkedRelatives()
    {
      var root = new VersionViewModel("DEFAULT", "sde") { IsMarked = true };
      var other = new VersionViewModel("other", "ann", root);
      var version = new VersionViewModel("edit", "ann", root);
      var child = new VersionViewModel("child", "ann", version) { IsMarked = true };
      var unmarked = new VersionViewModel("draft", "ann", version);
      version.RootVersions.Add(root);

      var dialog = new RestoreVersionHasRelativesDialogViewModel();
      dialog.Initialize(version, null);

      Assert.Equal(new[] { root, child }, dialog.Relatives.ToArray());
      Assert.True(version.IsSelected && version.IsVisibleInTree && !version.IsEnabled);
      Assert.True(root.IsVisibleInTree && child.IsVisibleInTree && !child.IsSelected);
      Assert.False(other.IsVisibleInTree);
      Assert.False(unmarked.IsVisibleInTree);
      Assert.Equal("ann.edit", dialog.SelectedVersion.FullName);
    }
  }
}
