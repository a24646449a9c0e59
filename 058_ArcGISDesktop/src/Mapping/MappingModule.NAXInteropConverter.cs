/*
 * Turns interop objects from the transportation network layer into managed parameter objects: one
 * overload maps travel-mode parameter values, the other maps attribute parameters. Both methods
 * build a fresh object from the interop getters and tolerate a null interop by filling in fallback
 * values instead of throwing. They share no state and need no call order. The attribute overload
 * is private, so only code inside this nested class can reach it.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;
using System.Text.Json;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Data;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.Licensing;
using ArcGIS.Desktop.Internal.Core.Metadata;
using ArcGIS.Desktop.Internal.Core.Portal;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.KML;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule : Module, IDesignViewItem, IInternalDesignView, ILinkChartSync, _ILabelingServiceCallback, _IAnalyst3DLayerServiceCallback, _IMapAuthoringServiceCallback, _IRendererServiceCallback, IInternalMappingItemInfo, IInternalMappingModule, IArcGISModuleMetadata, IDataSourcesContentProvider, IMappingSettingsInternal, IPreplannedMapAreasHelper, _IObject3DRenderingFilterServiceCallback, IOrientedImagerySync, IPointCloudLayerSync, ITimelineSync, IVoxelLayerSync

  {
    private static partial class NAXInteropConverter
    {
      /// <summary>
      /// With a null interop, every getter call is skipped by the null-conditional operator, giving
      /// empty strings for both names and a null Value. Otherwise each getter is called once.
      /// </summary>
      internal static NetworkTravelModeParameterValue Convert(IMapTransportationNetworkTravelModeParameterValueInterop interop)
      {
        return new NetworkTravelModeParameterValue()
        {
          AttributeName = interop?.GetAttributeName() ?? string.Empty,
          ParameterName = interop?.GetParameterName() ?? string.Empty,
          Value = interop?.GetValue()
        };
      }

      /// <summary>
      /// A null interop yields an empty Name, the default usage type, a VarType of 5, and null
      /// values.
      /// </summary>
      private static NetworkAttributeParameter Convert(IMapTransportationNetworkAttributeParameterInterop interop)
      {
        // ParameterUsageType is cast by its underlying number from the interop enum to
        // esriNetworkAttributeParameterUsageType, so the two enums' numeric values must line up.
        // DefaultValue and Value are both read from GetDefaultValue, which is therefore called
        // twice.
        return new NetworkAttributeParameter()
        {
          Name = interop?.GetName() ?? string.Empty,
          ParameterUsageType = (esriNetworkAttributeParameterUsageType) (interop?.GetUsageType() ?? default(NetworkAttributeParameterInteropUsageType)),
          VarType = interop?.GetVarType() ?? 5,
          DefaultValue = interop?.GetDefaultValue(),
          Value = interop?.GetDefaultValue()
        };
      }
    }
  }
}
