/*
 * Checks how the territory list's two row comparers order rows by the Territory held in each row's
 * first cell. Row builds a one-cell row from a name and a lock flag, and Names reads the names
 * back in list order. Each test sorts with List.Sort and the comparer under test.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.TerritoryDesign;
using ArcGIS.Desktop.TerritoryDesign.Controls;
using ArcGIS.Desktop.TerritoryDesign.ViewModels;
using Xunit;

namespace Tests.TerritoryDesign
{
    /// <summary>The territory list sorts its rows by the territory cell (name, lock state) as its column headers ask.</summary>
    public class TerritoryListSortTests
    {
        private static DataTableSourceRow Row(string name, bool locked)
        {
            // A locked territory gets TerritoryLockedStates 1 and an unlocked one gets 0.
            var info = new TerritoryInfo { Name = name, TerritoryLockedStates = locked ? 1 : 0 };
            return new DataTableSourceRow { new Territory(info) };
        }

        private static List<string> Names(List<DataTableSourceRow> rows) => rows.Select(r => ((Territory)r[0]).Name).ToList();

        [Fact]
        public void SortByLockStatePutsLockedTerritoriesFirst()
        {
            var rows = new List<DataTableSourceRow> { Row("B", false), Row("A", true), Row("C", false) };
            // Column 0 points the comparer at the only cell Row fills. Only the first name is
            // asserted, because B and C tie on lock state and List.Sort is not stable.
            rows.Sort(new TerritoryComparerByLockedState { Column = 0, Ascending = true });
            Assert.Equal("A", Names(rows)[0]);
        }

        [Fact]
        public void SortByNameDescending()
        {
            var rows = new List<DataTableSourceRow> { Row("B", false), Row("A", true), Row("C", false) };
            rows.Sort(new TerritoryComparerByName { Column = 0, Ascending = false });
            Assert.Equal(new[] { "C", "B", "A" }, Names(rows));
        }
    }
}
