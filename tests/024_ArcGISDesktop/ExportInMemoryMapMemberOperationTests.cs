/*
 * Checks how the export operation reports a run without a map member.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Intelligence.Operations;
using Xunit;

namespace Tests.ArcGISDesktop.Intelligence
{
  public class ExportInMemoryMapMemberOperationTests
  {
    [Fact]
    public async Task DoWithoutAMapMemberFailsWithTheOperationsOwnErrorNamingTheTarget()
    {
      // A null map member with a target geodatabase path.
      var operation = new ExportInMemoryMapMemberToGeoDatabaseOperation(null, @"C:\data\target.gdb");

      var ex = await Assert.ThrowsAsync<ExportInMemoryMapMemberToGeoDatabaseOperationException>(() => operation.DoAsync());

      // The null argument error is wrapped, and the message names the target path.
      Assert.IsType<ArgumentNullException>(ex.InnerException);
      Assert.Contains(@"Export GDB Path : C:\data\target.gdb", ex.Message);
      Assert.False(operation.CanUndo);
    }
  }
}
