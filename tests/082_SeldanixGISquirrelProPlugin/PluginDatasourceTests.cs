using System;
using System.IO;
using Seldanix.GISquirrel.Pro.Plugin;
using Xunit;

namespace Tests.SeldanixGISquirrelProPlugin
{
  public class PluginDatasourceTests
  {
    // Job: the plug-in data source takes a path that names a connection file (.asq, in any case,
    // with what follows '|' ignored) and no other file.
    [Fact]
    public void OpensOnlyConnectionFiles()
    {
      string folder = Directory.CreateTempSubdirectory().FullName;
      string connectionFile = Path.Combine(folder, "db.ASQ"), other = Path.Combine(folder, "db.txt");
      File.WriteAllText(connectionFile, "DatabaseType=PostGis");
      File.WriteAllText(other, "");
      var datasource = new GISquirrelPluginDatasourceTemplate();

      Assert.True(datasource.CanOpen(new Uri(connectionFile + "|public.parcels")));
      Assert.False(datasource.CanOpen(new Uri(other)));
      Assert.False(datasource.CanOpen(new Uri(Path.Combine(folder, "missing.asq"))));
      Directory.Delete(folder, true);
    }
  }
}
