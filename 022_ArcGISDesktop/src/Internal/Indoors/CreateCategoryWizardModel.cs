using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using Microsoft.Win32;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
    /// <summary>
    /// Describes one feature layer offered as a category in the wizard, along with its per-class
    /// rendering and accessibility texts.
    /// </summary>
    internal class CategoryLayer
    {
        public FeatureLayer Layer { get; set; }
        public int Index { get; set; } = -1;

        public string ParentGroupLayerName { get; set; }

        public List<RenderingInfo> RenderingInfos { get; set; } = new List<RenderingInfo>();

        public ImageSource SymbolPatch { get; set; }

        public string AutomationId { get; set; }
        public string NarratorText { get; set; }

        public bool IsCategoryLayerSelected { get; set; }

        public string DynamicMapServiceUrl { get; set; }

        // some services expose the layers directly (as opposed to having a group layer) in which case we need
        // the uri of the sublayer in the URL and the id of the feature layer (needed for the feature descriptor)
        // (but not hydrated from the layer in the wizard - populated when scanning the MapImage layer)
        public string DynamicMapServiceSublayerUri { get; set; }
        /// <summary>
        /// -1 marks the sublayer id as unset. GetWorkingURI compares against this value.
        /// </summary>
        public int DynamicMapServiceSublayerId { get; set; } = -1;

        public string DynamicMapServiceLayerUri { get; set; }

        /// <summary>
        /// The sublayer URI is used only when the service URL, the sublayer id and the sublayer URI
        /// are all set. Otherwise the feature layer's URI is used, and with no layer the result is
        /// an empty string.
        /// </summary>
        public string GetWorkingURI()
        {
            if (!string.IsNullOrEmpty(DynamicMapServiceUrl) && DynamicMapServiceSublayerId != -1 && !string.IsNullOrEmpty(DynamicMapServiceSublayerUri))
                return DynamicMapServiceSublayerUri;
            if (Layer != null)
                return Layer.URI;
            return string.Empty;
        }
    }

    /// <summary>
    /// One renderer class of a category layer: its label, symbol, preview patch and the expression
    /// that selects its features.
    /// </summary>
    internal class RenderingInfo
    {
        public string Label { get; set; }
        public ArcGIS.Core.CIM.CIMSymbolReference Symbol { get; set; }
        public ImageSource SymbolPatch { get; set; }
        public string Expression { get; set; }

        public string AutomationId { get; set; }
        public string NarratorText { get; set; }
    }

    internal class OrderedLayerInfo
    {
        public string Name { get; set; }
        public string URI { get; set; }

        public mitaDorType ShapeType { get; set; }

        public string DynamicMapServiceUrl { get; set; }
        public string DynamicMapServiceLayerUri { get; set; } // for MIS feature layer

        /// <summary>
        /// -1 marks the sublayer id as unset, matching CategoryLayer.
        /// </summary>
        public int DynamicMapServiceSublayerId { get; set; } = -1;
        public string DynamicMapServiceSublayerUri { get; set; }
    }

    public class GroupId
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
