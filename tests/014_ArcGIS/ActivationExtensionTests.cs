/*
 * Checks the per-table store of activation extension ids. Ids come back in the order added, table
 * lookups ignore case, and adding a duplicate id or removing an absent one throws
 * ArgumentException.
 */
using System;
using ArcGIS.Desktop.Internal.Editing;
using Xunit;

namespace Tests.ArcGISDesktopEditing
{
  public class ActivationExtensionTests
  {
    // Job: a table's activation extension ids are added, looked up and removed, each table apart.
    [Fact]
    public void IdsAreKeptByTableAndAnIdIsAddedAndRemovedOnce()
    {
      var ids = new EditingModuleInternal.ActivationExtensions();
      Guid first = Guid.NewGuid(), second = Guid.NewGuid();
      ids.Add("gdb|Parcels", first);
      ids.Add("gdb|Parcels", second);

      Assert.Equal(new[] { first, second }, ids.Get("gdb|Parcels"));
      // The table key differs from the one added only in case, yet it still matches.
      Assert.True(ids.Has("GDB|parcels", first));
      Assert.False(ids.Has("gdb|Roads", first));
      Assert.Throws<ArgumentException>(() => ids.Add("gdb|Parcels", first));

      ids.Remove("gdb|Parcels", first);
      Assert.Equal(new[] { second }, ids.Get("gdb|Parcels"));
      Assert.Throws<ArgumentException>(() => ids.Remove("gdb|Parcels", first));
      // Removing from a table that never had ids throws as well.
      Assert.Throws<ArgumentException>(() => ids.Remove("gdb|Roads", second));
    }
  }
}
