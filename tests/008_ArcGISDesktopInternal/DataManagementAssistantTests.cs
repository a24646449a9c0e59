using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core.Assistant;
using Xunit;

namespace Tests.Catalog
{
  // The data management assistant opens property pages and design views of the items the model names; an item it
  // is given no address for is answered with its error, and nothing opens.
  public class DataManagementAssistantTests
  {
    [Fact]
    public async Task AnItemWithoutAddressIsAnsweredWithTheError()
    {
      var assistant = new DataManagementAssistantExtension();

      var properties = await assistant.OpenDatasetProperties(new AIItemInfo { Name = "Roads" });
      var manage = await assistant.ManageGdbDataset(null);

      Assert.Equal(assistant.RequestedItemCouldNotBeOpened, Assert.IsType<AIFunctionError>(properties).Result);
      Assert.Equal(assistant.RequestedItemCouldNotBeOpened, Assert.IsType<AIFunctionError>(manage).Result);
    }
  }
}
