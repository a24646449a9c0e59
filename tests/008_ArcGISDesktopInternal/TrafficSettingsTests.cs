/*
 * Tests the traffic settings view models: a directory feed that copies its folder into its model
 * and warns when the folder is absent, and GP service authorization portals whose next task and
 * status depend on their authorized task names and portal errors.
 */
using System.IO;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Xunit;

namespace Tests.Catalog
{
  public class TrafficSettingsTests
  {
    [Fact]
    public void TheDirectoryFeedWritesItsFolderIntoTheFeedModel()
    {
      var model = new TrafficFeedDirectory { TrafficDirectory = "old" };
      // A real temporary folder, so the first status check sees an existing folder and is expected
      // to report no message.
      var folder = Directory.CreateTempSubdirectory().FullName;
      var feed = new TrafficFeedDirectoryViewModel(model);

      feed.FeedPropsValueDescription = folder;
      feed.UpdateStatus();
      feed.SynchronizeAssociatedModel();

      Assert.Equal(folder, model.TrafficDirectory);
      Assert.Equal(MessageType.None, feed.StatusMessageType);

      // A folder that is not there is a warning.
      feed.FeedPropsValueDescription = Path.Combine(folder, "missing");
      feed.UpdateStatus();
      Assert.Equal(MessageType.Warning, feed.StatusMessageType);
    }

    [Fact]
    public void ANewPortalKeepsThePreviousTaskOnlyWhereItAuthorizesIt()
    {
      var previous = new TrafficFeedGPServiceAuthorizationPortalViewModel(new NDTrafficFeedGPServiceAuthorizationPortal
      {
        PortalUrl = "https://a", AuthorizedTaskNames = new[] { "Live" }, DefaultTaskName = "Live"
      }) { TaskName = "Live" };
      var next = new TrafficFeedGPServiceAuthorizationPortalViewModel(new NDTrafficFeedGPServiceAuthorizationPortal
      {
        PortalUrl = "https://b", AuthorizedTaskNames = new[] { "Other", "LIVE" }, DefaultTaskName = "Other"
      });
      var other = new TrafficFeedGPServiceAuthorizationPortalViewModel(new NDTrafficFeedGPServiceAuthorizationPortal
      {
        PortalUrl = "https://c", AuthorizedTaskNames = new[] { "Other" }, DefaultTaskName = "Other"
      });

      // Portal b lists "LIVE" and the expected answer is the previous "Live" rather than b's
      // default "Other", so the task-name match ignores case.
      Assert.Equal("Live", next.QueryDefaultNextTaskName(previous));
      // Portal c does not authorize Live, so its own default, Other, is expected.
      Assert.Equal("Other", other.QueryDefaultNextTaskName(previous));
    }

    [Fact]
    public void APortalErrorOutranksTheTaskStatus()
    {
      var portal = new TrafficFeedGPServiceAuthorizationPortalViewModel(new NDTrafficFeedGPServiceAuthorizationPortal
      {
        PortalUrl = "https://a", AuthorizedTaskNames = new[] { "Live" }, ErrorCode = 5, ErrorMessage = "unreachable"
      }) { TaskName = "Live" };

      // With an error code and message set on the portal, the overall status is an error carrying
      // that message, and the task status stays None.
      Assert.Equal(MessageType.Error, portal.StatusMessageType);
      Assert.Equal("unreachable", portal.StatusMessage);
      Assert.Equal(MessageType.None, portal.TaskNameStatusMessageType);

      // An unauthorized task on a sound portal is a warning.
      portal.CoreStatusMessageType = MessageType.None;
      // The core status is cleared first, because a portal error would otherwise outrank the
      // task's warning.
      portal.TaskName = "Gone";
      Assert.Equal(MessageType.Warning, portal.StatusMessageType);
    }
  }
}
