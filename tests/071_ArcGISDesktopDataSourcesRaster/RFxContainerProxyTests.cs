using System;
using System.Collections.Generic;
using System.Reflection;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DesktopService;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class RFxContainerProxyTests
  {
    /// <summary>Records the calls made on an engine interface and answers them from a table of results.</summary>
    public class Recorder : DispatchProxy
    {
      public List<(string Name, object[] Args)> Calls { get; } = new List<(string, object[])>();
      public Dictionary<string, Func<object[], object>> Results { get; } = new Dictionary<string, Func<object[], object>>();

      protected override object Invoke(MethodInfo targetMethod, object[] args)
      {
        Calls.Add((targetMethod.Name, args));
        if (Results.TryGetValue(targetMethod.Name, out var result))
          return result(args);
        return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
      }
    }

    private static (T Proxy, Recorder Recorder) Record<T>()
    {
      var proxy = DispatchProxy.Create<T, Recorder>();
      return (proxy, (Recorder)(object)proxy);
    }

    private static RFxContainerProxy CreateContainer(out Recorder editor, out Recorder container)
    {
      var registry = new RasterFunctionsRegistry
      {
        Definitions = new[]
        {
          new RFxDefinition
          {
            URI = "esri_rfx_Clip",
            ArgumentsInfo = new RFxArgumentsInfo
            {
              ArgumentInfos = new[] { new RFxArgumentInfo { Name = "Raster", DataType = new RFxArgumentDataType { TypeID = "raster" } } },
            },
          },
        },
      };
      var nativeEditor = Record<IRasterFunctionEditor>();
      var nativeContainer = Record<IRasterFunctionContainer>();
      nativeContainer.Recorder.Results["GetID"] = _ => 7L;
      editor = nativeEditor.Recorder;
      container = nativeContainer.Recorder;
      return RFxContainerProxy.Create(new RFxEditorProxy(nativeEditor.Proxy, registry), nativeContainer.Proxy, "esri_rfx_Clip");
    }

    // A raster argument set to an input opened in this edit is wired in by the engine editor (the
    // container's id, the argument, the input's id) and kept among the new inputs; an input read back
    // from a stored value is not sent again. A stored value reads back as a raster input.
    [Fact]
    public void RasterArgumentsAreWiredThroughTheEditorAndReadBackAsInputs()
    {
      var proxy = CreateContainer(out var editor, out var container);
      var editorProxy = new RFxEditorProxy(null, null);
      var opened = new RFxInputRasterProxy(new RFxRasterInputInfo { ID = 42, Name = "dem" }, editorProxy, true);
      var stored = new RFxInputRasterProxy(new RFxRasterInputInfo { ID = 43, Name = "old" }, editorProxy, false);

      proxy.SetArgumentValue("Raster", opened);
      proxy.SetArgumentValue("Raster", stored);

      var call = Assert.Single(editor.Calls, c => c.Name == "SetInputRaster");
      Assert.Equal(new object[] { 7L, "Raster", 42L }, call.Args);
      Assert.Same(opened, Assert.Single(proxy.NewRasterInputs["Raster"]));
      Assert.Contains("Raster", proxy.UpdatedRasterInputs);
      Assert.DoesNotContain(container.Calls, c => c.Name == "SetArgumentValue");

      container.Results["GetArgumentValue"] = _ => "{\"ID\":42,\"Name\":\"dem\"}";
      var value = Assert.IsAssignableFrom<IRasterFunctionInputRaster>(proxy.GetArgumentValue("Raster"));
      Assert.Equal(42L, value.ID);
      Assert.Equal("dem", value.Name);
    }

    // Mixed pixel type is stored as unknown, and any stored type outside U8..F64 reads as mixed.
    [Fact]
    public void MixedPixelTypeIsStoredAsUnknownAndReadBackForTypesOutsideU8ToF64()
    {
      var proxy = CreateContainer(out _, out var container);

      proxy.SetFunctionOutputPixelType(rstPixelType.PT_MIXED);
      Assert.Equal(rstPixelType.UNKNOWN, Assert.Single(container.Calls, c => c.Name == "SetFunctionOutputPixelType").Args[0]);

      container.Results["GetFunctionOutputPixelType"] = _ => rstPixelType.U1;
      Assert.Equal(rstPixelType.PT_MIXED, proxy.GetFunctionOutputPixelType());
      container.Results["GetFunctionOutputPixelType"] = _ => rstPixelType.S16;
      Assert.Equal(rstPixelType.S16, proxy.GetFunctionOutputPixelType());
    }
  }
}
