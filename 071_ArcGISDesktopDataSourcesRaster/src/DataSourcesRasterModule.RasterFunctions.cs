using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;
using Polyline = ArcGIS.Core.Geometry.Polyline;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping.Events;
using Path = System.IO.Path;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
    {
        /// <summary>
        /// Builds a raster function from fxURI, adjusts the arguments of known functions, and opens
        /// the result as a layer in the active map view. All of this runs on the QueuedTask thread.
        /// </summary>
        internal static Task CreateFunctionRasterLayerFromProcess(string fxURI, bool clipOutside =true, string outputLayerName = "")
        {
          return QueuedTask.Run(() =>
          {
            RasterFunctionEditor.RFxEditorProxy pRFEditor = null;
            RasterFunctionEditor.RFxContainerProxy pRFContainer = null;
            RasterFunctionEditor.RFxEditorUtils.CreateRasterFunctionContainer(fxURI, out pRFEditor, out pRFContainer);
            // If the editor or container could not be created, no layer is added.
            if (pRFEditor == null || pRFContainer == null)
              return;

            switch (fxURI)
            {
              // Each case must match the whole function URI string exactly. Only these URIs get
              // their arguments rewritten before serializing; any other URI is serialized with its
              // default arguments.
              case "{DFF0D3B8-FD42-4250-BE65-842828DC8E99}-&-{F72BE5E4-FA3F-4626-95CF-4A78102F5F6E}":
                // The clip and difference helpers overwrite outputLayerName through their out
                // parameter, so a caller-supplied name is kept only for the raster-array cases and
                // URIs with no case.
                UpdateClipFxArgs(ref pRFContainer, ref pRFEditor, clipOutside, out outputLayerName);
                break;
              case "{3ECB15F2-6443-443E-9228-659328507FEE}|Operation:2":
                UpdateDifferenceFxArgs(ref pRFContainer, ref pRFEditor, out outputLayerName);
                break;
              case "{B314F443-3D35-4e34-A389-C0822A187395}-&-{93FEFAAF-60F4-4AFD-9834-8ED682C67B6B}":
              case "{33C422D8-B2E5-4ba3-BDD3-2D6000E49723}-&-{94F10296-5868-4b2d-9596-E17BDD077E25}":
                UpdateRasterArrayInputs(ref pRFContainer, ref pRFEditor);
                break;
            }
            string rasterFunctionXML = pRFContainer.ToXMLWithRFxNameAndDesc();
            // If the container serializes to nothing, no layer is opened.
            if (string.IsNullOrEmpty(rasterFunctionXML))
              return;
            //close RFx since open is a singleton in the server
            pRFEditor.Close();
            RasterFunctionEditorService.OpenReadyMadeRFT(Project.Current.GetID(), MappingInternal.ActiveMapView.MapURI, rasterFunctionXML, outputLayerName);
          }, TaskCreationOptions.None);
        }

        /// <summary>
        /// Expects args to hold a params element with a uri attribute. Without params nothing is
        /// shown, and a missing uri is passed on as null.
        /// </summary>
        internal async static void ShowRasterFunctionProperties(XElement args)
    {
      var paramsElement = args.Element("params");
      if (paramsElement == null)
        return;

      // Any exception after this point is thrown from an async void method, so no caller can
      // observe it.
      var uri = paramsElement.Attribute("uri")?.Value;
      var rfDescriptor = RasterFunctionEditor.RFxEditorUtils.CreateRasterFunctionItem(uri);
      await ShowRFxPropertiesEditor(rfDescriptor);
    }
  }
}
