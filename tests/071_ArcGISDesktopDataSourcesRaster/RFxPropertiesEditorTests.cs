using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class RFxPropertiesEditorTests
  {
    // A function's arguments are read into the editors the registry makes for their types (a list
    // domain gets a choice list, a double a number editor); an edit reaches the function only when
    // the properties editor commits, and then only the edited argument.
    [Fact]
    public async Task ArgumentsAreReadIntoTheirEditorsAndTheEditIsSetOnCommit()
    {
      var registry = new RasterFunctionsRegistry
      {
        Definitions = new[]
        {
          new RFxDefinition
          {
            URI = "esri_rfx_Slope",
            Name = "Slope",
            ArgumentsInfo = new RFxArgumentsInfo
            {
              ArgumentInfos = new[]
              {
                new RFxArgumentInfo { Name = "ZFactor", DataType = new RFxArgumentDataType { TypeID = "double" } },
                new RFxArgumentInfo
                {
                  Name = "SlopeType", DataType = new RFxArgumentDataType { TypeID = "long" },
                  Domain = new RFxArgumentDomain { Type = "list", Items = new[] { new RasterEnumItemInfo { Key = "1", Value = "Degree" }, new RasterEnumItemInfo { Key = "2", Value = "Percent" } } },
                },
              },
            },
          },
        },
      };
      var nativeEditor = DispatchProxy.Create<IRasterFunctionEditor, RFxContainerProxyTests.Recorder>();
      var nativeContainer = DispatchProxy.Create<IRasterFunctionContainer, RFxContainerProxyTests.Recorder>();
      var container = (RFxContainerProxyTests.Recorder)(object)nativeContainer;
      var stored = new Dictionary<string, object> { { "ZFactor", 1.0 }, { "SlopeType", 2 } };
      container.Results["GetArgumentValue"] = args => stored[(string)args[0]];
      // The function has no multidimensional rules.
      container.Results["GetMultidimensionalRules"] = args => { args[0] = true; args[1] = false; return false; };

      var proxy = RFxContainerProxy.Create(new RFxEditorProxy(nativeEditor, registry), nativeContainer, "esri_rfx_Slope");
      var properties = new RFxPropertiesDialogViewModel(new RFxEditorProxy(nativeEditor, registry), proxy);

      // The properties' contents make an editor for each argument and read its value into it.
      dynamic contents = await ((IRasterFunctionUIContentsProvider)properties).GetUIContentsAsync();
      var editors = ((List<IRFxArgumentValueEditor>)contents.ArgumentEditors).Cast<RFxUniValueEditorBase>().ToList();

      Assert.IsType<RFxPrimitiveTypesEditor<double>>(editors[0]);
      Assert.IsType<RFxArgTypeEnumEditor>(editors[1]);
      Assert.Equal(1.0, editors[0].ArgumentValue);
      Assert.Equal(2, editors[1].ArgumentValue);

      editors[0].ArgumentValue = 2.5;
      Assert.Equal(2.5, properties.GetCurrentValue("ZFactor"));
      Assert.DoesNotContain(container.Calls, c => c.Name == "SetArgumentValue");

      await properties.CommitAsync(false);

      var set = Assert.Single(container.Calls, c => c.Name == "SetArgumentValue");
      Assert.Equal(new object[] { "ZFactor", 2.5 }, set.Args);
      Assert.False(properties.IsDirty);
    }
  }
}
