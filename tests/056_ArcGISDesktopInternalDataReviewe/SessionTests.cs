using System.Xml.Linq;
using ArcGIS.Desktop.DataReviewer;
using Xunit;

#pragma warning disable ELRAVO40

namespace Tests.ArcGISDesktopDataReviewer
{
  // The reviewer results project item keeps its sessions in the project as SessionItem elements
  // and reads them back from there when the project opens.
  public class SessionTests
  {
    [Fact]
    public void SessionKeptInTheProjectIsReadBackWhole()
    {
      var session = new Session(7, "Roads check", "editor", "sde.DEFAULT");

      XElement kept = XElement.Parse(session.ToXML().ToString());
      Session read = Session.FromXML(kept);

      Assert.Equal(session, read);
      Assert.Equal("Roads check", read.Name);
      Assert.Equal("editor", read.UserName);
      Assert.Equal("sde.DEFAULT", read.Version);
      Assert.Equal("7 : Roads check", read.ToString());
    }

    [Fact]
    public void SessionOfObjectsTakesOnlyValuesOfTheirType()
    {
      // The engine's session rows come as objects: a non-integer id gives -1, a missing text "".
      var session = new Session((object)"7", (object)"Roads check", null, (object)3);
      Assert.Equal(-1, session.ID);
      Assert.Equal("Roads check", session.Name);
      Assert.Equal("", session.UserName);
      Assert.Equal("", session.Version);
    }
  }
}
