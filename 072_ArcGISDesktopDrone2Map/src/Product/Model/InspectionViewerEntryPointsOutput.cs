/*
 * Configures the point inspection layer. It names its feature class from a sanitized resource name
 * and applies the point renderer, then, through the base SetRenderer, keeps a single inspection
 * label class labelled from IIDLBL for IViewMode = 0 and removes all others.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer;


namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    internal class InspectionViewerEntryPointsOutput : InspectionViewerFeatureClassOutput<MapPoint>
    {
        private string _fcName;
        internal InspectionViewerEntryPointsOutput()
        {
            this.Type = ProjectProductTypeEnum.InspectionPoints;
            Label = OutputProductNames.InspectionPoints;
            this._fcName = DatasetUtils.Instance.SanitizeFeatureClassName(InspectionViewerResources.InspectionPointsFcName);
        }

        public override mitaDorType GeometryType => mitaDorType.mitaDorPoint;
        public override string FeatureClassName => _fcName;

        public override void SetRenderer(FeatureLayer layer)
        {
            Drone2MapModule.EnsureWorkerThread();

            // The renderer is applied first, then the base call sets the label classes and label
            // visibility.
            layer.SetRenderer(InspectionController.Instance.InspectionPointRendererDefinition);
            base.SetRenderer(layer);
        }

        protected override void SetLabelClasses(FeatureLayer layer)
        {
            if (layer == null)
            {
                return;
            }

            var inspectionWhereClause = "IViewMode = 0";

            // Looked up by name, so a class with the same where clause under another name is not
            // reused.
            var labelClass = layer.LabelClasses?.FirstOrDefault(x => x.Name == InspectionViewerResources.Inspection);

            if (labelClass == null)
            {
                layer.AddLabelClass(InspectionViewerResources.Inspection);
                labelClass = layer.LabelClasses.FirstOrDefault(x => x.Name == InspectionViewerResources.Inspection);
                // Only a newly added class is configured, and an existing Inspection class keeps
                // its settings. Unlike the lines and AOI outputs, no coded-value or visibility
                // setting is applied here.
                if (labelClass != null)
                {
                    labelClass.SetExpression("$feature.IIDLBL");
                    labelClass.SetTextSymbol(InspectionController.Instance.InspectionLabelSymbol);
                    labelClass.SetWhereClause(inspectionWhereClause);
                }
            }

            // Remove all the other label classes
            if (layer.LabelClasses != null)
            {
                // The ToList copy allows removal while iterating; every class whose name is not
                // the inspection name is dropped.
                foreach (var lc in layer.LabelClasses.ToList())
                {
                    if (lc.Name != InspectionViewerResources.Inspection)
                    {
                        layer.RemoveLabelClass(lc.Name);
                    }
                }
            }
        }
    }
}
