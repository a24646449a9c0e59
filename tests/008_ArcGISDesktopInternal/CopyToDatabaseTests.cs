/*
 * Covers two copy-to-database rules. Renaming a network dataset target renames the feature class
 * carrying its name plus "_Junctions" and no other entry. A source path under a .dbconn connection
 * is cut back to the connection file.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.DatabaseTools.CopyToDatabase.ViewModels;
using Xunit;

namespace Tests.Catalog
{
  public class CopyToDatabaseTests
  {
    [Fact]
    public async Task RenamingANetworkRenamesItsJunctionsOnly()
    {
      var network = new CopyToDatabaseViewModel.SourceTargetNames { SourceType = "fgdb_network", TargetName = "Streets_ND" };
      var junctions = new CopyToDatabaseViewModel.SourceTargetNames { SourceType = "fgdb_feature_class", TargetName = "Streets_ND_Junctions" };
      var other = new CopyToDatabaseViewModel.SourceTargetNames { SourceType = "fgdb_feature_class", TargetName = "Parcels" };
      var vm = new CopyToDatabaseViewModel(network, false, false);
      // All three entries are prepared as one multiple paste, the same objects the assertions read
      // afterwards; the second argument is null.
      await vm.PreparePasteSpecialMultiple(new List<CopyToDatabaseViewModel.SourceTargetNames> { network, junctions, other }, null);

      // Index 0 is the network entry and index 2 a plain feature class.
      Assert.True(vm.IsNetworkDataType(vm.GetDataType(0)));
      Assert.False(vm.IsNetworkDataType(vm.GetDataType(2)));
      // Traced: "Streets_ND" becomes "Roads_ND", so "Streets_ND_Junctions" becomes
      // "Roads_ND_Junctions" while "Parcels" is untouched.
      vm.UpdateJunctionName("Streets_ND", "Roads_ND");

      Assert.Equal("Roads_ND_Junctions", junctions.TargetName);
      Assert.Equal("Parcels", other.TargetName);
    }

    // A feature class pasted from under a .dbconn connection keeps the connection file as its
    // source path.
    [Fact]
    public void SourceUnderADbconnConnectionEndsAtTheConnectionFile()
    {
      var module = new ArcGIS.Desktop.Internal.Catalog.DatabaseModule();

      // The item segment after "cloud.dbconn" is dropped for the "database_dbconn" type.
      Assert.Equal(@"C:\data\cloud.dbconn", module.GetDataSourcePath(@"C:\data\cloud.dbconn\sales.public.roads", "database_dbconn"));
    }
  }
}
