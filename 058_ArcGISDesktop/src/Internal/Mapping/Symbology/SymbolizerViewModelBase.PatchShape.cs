using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public abstract partial class SymbolizerViewModelBase
  {
    private CommonControls.RendererPickerProperties _symbologyPickerProps;

    /// <summary>What the page's renderer picker works on, set as the page builds its renderer.</summary>
    public CommonControls.RendererPickerProperties SymbologyPickerProps
    {
      get => _symbologyPickerProps;
      set => SetProperty(ref _symbologyPickerProps, value);
    }

    /// <summary>
    /// The patch shape of the view model as the engine takes it (its number), with its custom legend patch
    /// as a payload (null unless the shape is a custom one).
    /// </summary>
    internal async Task<Tuple<int, ICIMPayload>> GetPatchShapeAndCustomLegendPatchFromPatchShapeVM(PatchShapeViewModel patchShapeVM,
      IInternalFeatureRendererInfo featureRendererInfo)
    {
      var shape = patchShapeVM?.CIMPatchShape ?? PatchShape.Default;
      ICIMPayload customPatch = null;
      if (shape == PatchShape.Custom && patchShapeVM.CustomPatch != null)
        customPatch = await QueuedTask.Run(() => MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(patchShapeVM.CustomPatch));
      return Tuple.Create((int)shape, customPatch);
    }
  }
}
