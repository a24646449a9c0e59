/*
 * Configures the polygon inspection layer. It names its feature class from a sanitized resource
 * name and applies the AOI renderer, then, through the base SetRenderer, sets up label classes and
 * turns labels on. Labeling keeps two classes, one for inspection features with IViewMode = 0 and
 * one for area measurements with IViewMode = 3, both labelled from IIDLBL with coded values. Every
 * other class is removed by name.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer;
using ArcGIS.Desktop.Drone2Map.Map.Extensions;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    internal class InspectionViewerEntryAOIsOutput : InspectionViewerFeatureClassOutput<Polygon>
    {
        private string _fcName;

        internal InspectionViewerEntryAOIsOutput()
        {
            this.Type = ProjectProductTypeEnum.InspectionAOIs;
            Label = OutputProductNames.InspectionAOIs;
            // The sanitized name is computed once here and returned by FeatureClassName.
            this._fcName = DatasetUtils.Instance.SanitizeFeatureClassName(InspectionViewerResources.InspectionAOIsFcName);
        }

        public override mitaDorType GeometryType => mitaDorType.mitaDorPolygon;
        public override string FeatureClassName => _fcName;

        public override void SetRenderer(FeatureLayer layer)
        {
            Drone2MapModule.EnsureWorkerThread();

            layer.SetRenderer(InspectionController.Instance.InspectionAOIRendererDefinition);
            // The base method runs after the renderer is set; it calls SetLabelClasses and then
            // switches label visibility on.
            base.SetRenderer(layer);
        }

        protected override void SetLabelClasses(FeatureLayer layer)
        {
            if (layer == null)
                return;

            LabelClass inspectionLabelClass = null;
            LabelClass measurementLabelClass = null;
            var inspectionWhereClause = "IViewMode = 0";
            var measurementWhereClause = "IViewMode = 3";

            // Existing classes are matched by where clause rather than by name, unlike the lines
            // and points outputs.
            inspectionLabelClass = layer.LabelClasses?.FirstOrDefault(x => x.WhereClause == inspectionWhereClause);
            measurementLabelClass = layer.LabelClasses?.FirstOrDefault(x => x.WhereClause == measurementWhereClause);

            // A class with the right where clause but a different name is kept here, and the
            // removal loop below keeps it under its own name.
            if (inspectionLabelClass == null || measurementLabelClass == null)
            {
                if (inspectionLabelClass == null)
                {
                    // The new class is looked up again by name; if it cannot be found it stays
                    // null and is skipped in the configuration below.
                    layer.AddLabelClass(InspectionViewerResources.Inspection);
                    inspectionLabelClass = layer.LabelClasses.FirstOrDefault(x => x.Name == InspectionViewerResources.Inspection);
                }
                if (measurementLabelClass == null)
                {
                    layer.AddLabelClass(InspectionViewerResources.AreaMeasurement);
                    measurementLabelClass = layer.LabelClasses.FirstOrDefault(x => x.Name == InspectionViewerResources.AreaMeasurement);
                }

                // Configuration runs only when at least one class was missing, and then applies to
                // both. For example, if the inspection class exists but the measurement class does
                // not, the inspection class also has its expression, symbol and where clause set
                // again; if both exist, neither is touched.
                if (inspectionLabelClass != null)
                {
                    inspectionLabelClass.SetExpression("$feature.IIDLBL");
                    inspectionLabelClass.SetUseCodedValue(true);
                    inspectionLabelClass.SetLabelVisibility(true);
                    inspectionLabelClass.SetWhereClause(inspectionWhereClause);
                    inspectionLabelClass.SetTextSymbol(InspectionController.Instance.InspectionLabelSymbol);
                }

                if (measurementLabelClass != null)
                {
                    measurementLabelClass.SetExpression("$feature.IIDLBL");
                    measurementLabelClass.SetUseCodedValue(true);
                    measurementLabelClass.SetLabelVisibility(true);
                    measurementLabelClass.SetTextSymbol(InspectionController.Instance.MeasurementLabelGraphic);
                    measurementLabelClass.SetWhereClause(measurementWhereClause);
                }

            }

            // Remove all the other label classes
            foreach (var lc in layer.LabelClasses.ToList())
            {
                // Only these two names and the two classes found above survive.
                if (lc.Name != InspectionViewerResources.Inspection && lc.Name != InspectionViewerResources.AreaMeasurement
                    && lc.Name != inspectionLabelClass?.Name && lc.Name != measurementLabelClass?.Name)
                {
                    // Iterating over the ToList copy lets classes be removed while looping.
                    layer.RemoveLabelClass(lc.Name);
                }
            }
        }
    }
}
