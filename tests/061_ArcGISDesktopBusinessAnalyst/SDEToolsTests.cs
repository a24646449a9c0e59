/*
 * Checks that the SDE helpers read the server, instance, user and authentication mode from the
 * key=value pairs of a data connection's workspace connection string.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class SDEToolsTests
  {
    private static CIMStandardDataConnection Sde(string connectionString) =>
      new CIMStandardDataConnection { WorkspaceConnectionString = connectionString };

    [Fact]
    public void ConnectionParametersAreReadFromTheWorkspaceConnectionString()
    {
      var dc = Sde("SERVER=gis;INSTANCE=sde:sqlserver:gis;DBCLIENT=sqlserver;AUTHENTICATION_MODE=DBMS;USER=analyst");
      Assert.Equal("gis", SDETools.SdeGetServer(dc));
      Assert.Equal("sde:sqlserver:gis", SDETools.SdeGetInstance(dc));
      Assert.Equal("analyst", SDETools.SdeGetUser(dc));
      Assert.Equal(AuthenticationMode.DBMS, SDETools.SdeGetAuthenticationMode(dc));
    }

    [Fact]
    public void AnyModeButExactDbmsIsOperatingSystemAuthentication()
    {
      // Lower-case dbms does not match, so the mode falls back to operating system authentication.
      Assert.Equal(AuthenticationMode.OSA, SDETools.SdeGetAuthenticationMode(Sde("SERVER=gis;AUTHENTICATION_MODE=dbms")));
      // A missing USER key gives an empty string rather than null.
      Assert.Equal(string.Empty, SDETools.SdeGetUser(Sde("SERVER=gis")));
    }
  }
}
