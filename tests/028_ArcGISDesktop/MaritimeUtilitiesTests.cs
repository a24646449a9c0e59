using ArcGIS.Desktop.Internal.Maritime;
using Xunit;

namespace Tests.Maritime
{
  public class MaritimeUtilitiesTests
  {
    // The error manager and product sources key a geodatabase by its trimmed connection string: two
    // connections to one workspace that differ only in blank parts and spaces give one key.
    [Fact]
    public void ConnectionsToOneWorkspace_GiveOneKey()
    {
      string key = MaritimeUtilities.TrimConnectionString("DATABASE=C:\\charts\\nis.gdb;VERSION=dbo.DEFAULT");
      Assert.Equal(key, MaritimeUtilities.TrimConnectionString(" DATABASE=C:\\charts\\nis.gdb ;; VERSION=dbo.DEFAULT;"));
      Assert.NotEqual(key, MaritimeUtilities.TrimConnectionString("DATABASE=C:\\charts\\other.gdb;VERSION=dbo.DEFAULT"));
      Assert.Equal(string.Empty, MaritimeUtilities.TrimConnectionString(null));
    }
  }
}
