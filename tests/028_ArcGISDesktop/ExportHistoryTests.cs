using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.Maritime.Controls;
using Xunit;

namespace Tests.Maritime
{
  public class ExportHistoryTests
  {
    // The product manager's export history sorted by edition: an export of edition 0 comes after the real
    // editions, then updates and profiles order the rest; descending turns the order round.
    [Fact]
    public void ExportsByEdition_PutEditionZeroLast()
    {
      var a = new S57ProductExport(1) { EDTN = 2, UPDN = 1 };
      var b = new S57ProductExport(2) { EDTN = 0, UPDN = 0 };
      var c = new S57ProductExport(3) { EDTN = 2, UPDN = 0 };
      var list = new List<S57ProductExport> { a, b, c };
      list.Sort((x, y) => new ExportHistoryComparer("EDTN", ListSortDirection.Ascending).Compare((object)x, y));
      Assert.Equal(new[] { c, a, b }, list);
      list.Sort((x, y) => new ExportHistoryComparer("EDTN", ListSortDirection.Descending).Compare((object)x, y));
      Assert.Equal(new[] { b, a, c }, list);
    }
  }
}
