using System.Collections.Generic;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ServiceContracts;
using Xunit;

namespace Tests.Drone2Map
{
    public class CatalogFilterEntryTests
    {
        // A filter entry tells its handler when it is checked or cleared, once a change, and not
        // when it is given the state it has.
        [Fact]
        public void FilterEntryRaisesItsHandlerOnlyWhenItsCheckStateChanges()
        {
            var raised = 0;
            var entry = new CatalogItemProductFilterEntry("Mesh", CatalogDatasetFilterTypeEnum.Mesh,
                new List<D2MOutputItemType>(), true, (s, e) => raised++);

            entry.IsChecked = true;
            Assert.Equal(0, raised);

            entry.IsChecked = false;
            entry.IsChecked = false;
            Assert.Equal(1, raised);
            Assert.False(entry.IsChecked);
        }
    }
}
