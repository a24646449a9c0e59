using System;
using System.IO;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Drone2Map.Map
{
    /// <summary>
    /// Symbols and renderers of the project's layers.
    /// </summary>
    internal class LayerUtils
    {
        public static LayerUtils Instance { get; } = new LayerUtils();

        /// <summary>
        /// A picture marker showing the image of the resource (a pack URI), 16 points high.
        /// </summary>
        internal CIMMarker ConstructInspectionSymbol2DFromResource(string resourceUri)
        {
            var bytes = ReadResource(resourceUri);
            return new CIMPictureMarker
            {
                Enable = true,
                Size = 16,
                URL = "data:image/" + Path.GetExtension(resourceUri).TrimStart('.').ToLowerInvariant() + ";base64," + Convert.ToBase64String(bytes)
            };
        }

        /// <summary>
        /// A 3D marker drawing the model of the resource (a pack URI), which is written once to the
        /// temporary folder for the marker to read; tinted, sized and turned as given.
        /// </summary>
        internal CIMMarker ConstructInspectionSymbol3DFromResource(string resourceUri, double size, double width, double depth, CIMColor tintColor, double rotation, double angleX)
        {
            string modelPath = Path.Combine(Path.GetTempPath(), "Drone2Map", "Symbols", Path.GetFileName(resourceUri));
            if (!File.Exists(modelPath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(modelPath));
                File.WriteAllBytes(modelPath, ReadResource(resourceUri));
            }
            return new CIMObjectMarker3D
            {
                Enable = true,
                ModelURI = modelPath,
                Size = size,
                Width = width,
                Depth = depth,
                TintColor = tintColor,
                Rotation = rotation,
                AngleX = angleX
            };
        }

        private static byte[] ReadResource(string resourceUri)
        {
            var info = System.Windows.Application.GetResourceStream(new Uri(resourceUri, UriKind.Absolute));
            using (var stream = new MemoryStream())
            {
                info.Stream.CopyTo(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Runs on the worker thread. The properties that the raster indices gallery sets on a new
        /// index layer, in a property set of the engine. No file names a colorize key, so the set
        /// holds none and the engine colors the index layer by its defaults.
        /// </summary>
        internal ArcGIS.Desktop.Internal.DesktopService.INativePropertySet GetColorizeRasterIndexProperties()
        {
            return ArcGIS.Desktop.DataSourcesRaster.DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
        }
        /// <summary>
        /// Runs on the worker thread. The color ramp of the ArcGIS Colors style whose key (else
        /// name) is the given one; null when the project has no such style or the style no such ramp.
        /// </summary>
        internal CIMColorRamp CreateColorRamp(string colorRampName)
        {
            var style = ArcGIS.Desktop.Core.Project.Current?.GetItems<ArcGIS.Desktop.Mapping.StyleProjectItem>()
                .FirstOrDefault(x => x.Name == Constants.c_ColorRamp_Style_Key);
            return (ArcGIS.Desktop.Mapping.StyleHelper.LookupItem(style, ArcGIS.Desktop.Mapping.StyleItemType.ColorRamp, colorRampName)
                as ArcGIS.Desktop.Mapping.ColorRampStyleItem)?.ColorRamp;
        }

        /// <summary>
        /// Runs on the worker thread. Labels the layer's features with the field's values (its first
        /// label class takes the field) and shows the labels.
        /// </summary>
        internal void SetLabelAttribute(ArcGIS.Desktop.Mapping.FeatureLayer layer, string fieldName)
        {
            if (layer?.GetDefinition() is not CIMGeoFeatureLayerBase definition || string.IsNullOrWhiteSpace(fieldName))
                return;
            var labelClass = definition.LabelClasses?.FirstOrDefault();
            if (labelClass == null)
            {
                labelClass = new CIMLabelClass { Name = fieldName, Visibility = true };
                definition.LabelClasses = new[] { labelClass };
            }
            labelClass.ExpressionEngine = LabelExpressionEngine.Arcade;
            labelClass.Expression = "$feature['" + fieldName.Replace("'", "\\'") + "']";
            definition.LabelVisibility = true;
            layer.SetDefinition(definition);
        }

        /// <summary>
        /// A project item's or map member's URI in the other of its two forms ("CIMPATH=map/map.xml"
        /// and "CIMPATH=map/map.json"), for a URI saved before the project's form changed; any other
        /// URI is given back as it is.
        /// </summary>
        internal string ToggleCIMUriFormat(string uri)
        {
            if (string.IsNullOrEmpty(uri))
                return uri;
            if (uri.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                return uri.Substring(0, uri.Length - 4) + ".json";
            if (uri.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
                return uri.Substring(0, uri.Length - 5) + ".xml";
            return uri;
        }
    }
}
