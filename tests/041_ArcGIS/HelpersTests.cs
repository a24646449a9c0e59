/*
 * Checks that DBNull and non-numeric text turn into NaN, while a float converts to its double
 * value.
 */
using System;
using ArcGIS.Desktop.TerritoryDesign;
using Xunit;

namespace Tests.TerritoryDesign
{
    public class HelpersTests
    {
        [Fact]
        public void DatabaseNullAndTextAreNotNumbers()
        {
            Assert.True(double.IsNaN(Helpers.ToDoubleOrNAN(DBNull.Value)));
            Assert.True(double.IsNaN(Helpers.ToDoubleOrNAN("x")));
            // 2.5 is exact in both float and double, so an exact comparison is sound.
            Assert.Equal(2.5, Helpers.ToDoubleOrNAN(2.5f));
        }
    }
}
