/*
 * Configures the polyline inspection layer. It names its feature class from a sanitized resource
 * name and applies the lines renderer, then, through the base SetRenderer, builds label classes
 * and turns labels on. Three classes are kept: inspection (IViewMode = 0), distance measurement
 * (IViewMode = 1) and height measurement (IViewMode = 2), all labelled from IIDLBL with coded
 * values, and the two measurement classes share one text symbol. It also opts out of layer
 * duplication.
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

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    internal class InspectionViewerEntryLinesOutput : InspectionViewerFeatureClassOutput<Polyline>
    {
        private string _fcName;

        /// <summary>
        /// Overrides the base default of true, so this output reports that its layer cannot be
        /// duplicated.
        /// </summary>
        public override bool IsLayerDuplicateSupported => false;

        internal InspectionViewerEntryLinesOutput()
        {
            this.Type = ProjectProductTypeEnum.InspectionLines;
            Label = OutputProductNames.InspectionLines;
            this._fcName = DatasetUtils.Instance.SanitizeFeatureClassName(InspectionViewerResources.InspectionLinesFcName);
        }

        public override mitaDorType GeometryType => mitaDorType.mitaDorPolyline;
        public override string FeatureClassName => _fcName;

        public override void SetRenderer(FeatureLayer layer)
        {
            Drone2MapModule.EnsureWorkerThread();

            // The renderer is applied first, then the base call sets the label classes and label
            // visibility.
            layer.SetRenderer(InspectionController.Instance.InspectionLinesRendererDefinition);
            base.SetRenderer(layer);
        }

        protected override void SetLabelClasses(FeatureLayer layer)
        {
            if (layer == null)
                return;

            LabelClass inspectionLabelClass = null;
            LabelClass distanceMeasurementLabelClass = null;
            LabelClass heightMeasurementLabelClass = null;
            var inspectionWhereClause = "IViewMode = 0";
            var distanceMeasurementWhereClause = "IViewMode = 1";
            var heightMeasurementWhereClause = "IViewMode = 2";

            // Classes are found by name, so a class with a matching where clause under another
            // name is not reused and is removed by the loop below.
            inspectionLabelClass = layer.LabelClasses?.FirstOrDefault(x => x.Name == InspectionViewerResources.Inspection);
            distanceMeasurementLabelClass = layer.LabelClasses?.FirstOrDefault(x => x.Name == InspectionViewerResources.DistanceMeasurement);
            heightMeasurementLabelClass = layer.LabelClasses?.FirstOrDefault(x => x.Name == InspectionViewerResources.HeightMeasurement);

            // When any of the three is missing, every class found or added is reconfigured. For
            // example, if only the height class is missing, it is added, and the existing
            // inspection and distance classes get their expression, symbol and where clause set
            // again; when all three exist, none is changed.
            if (inspectionLabelClass == null || distanceMeasurementLabelClass == null || heightMeasurementLabelClass == null)
            {
                if (inspectionLabelClass == null)
                {
                    layer.AddLabelClass(InspectionViewerResources.Inspection);
                    // The class is read again by name after adding; if it is not found it stays
                    // null and its configuration block is skipped.
                    inspectionLabelClass = layer.LabelClasses.FirstOrDefault(x => x.Name == InspectionViewerResources.Inspection);
                }
                if (distanceMeasurementLabelClass == null)
                {
                    layer.AddLabelClass(InspectionViewerResources.DistanceMeasurement);
                    distanceMeasurementLabelClass = layer.LabelClasses.FirstOrDefault(x => x.Name == InspectionViewerResources.DistanceMeasurement);
                }
                if (heightMeasurementLabelClass == null)
                {
                    layer.AddLabelClass(InspectionViewerResources.HeightMeasurement);
                    heightMeasurementLabelClass = layer.LabelClasses.FirstOrDefault(x => x.Name == InspectionViewerResources.HeightMeasurement);
                }
                
                if (inspectionLabelClass != null)
                {
                    inspectionLabelClass.SetExpression("$feature.IIDLBL");
                    inspectionLabelClass.SetUseCodedValue(true);
                    inspectionLabelClass.SetLabelVisibility(true);
                    inspectionLabelClass.SetWhereClause(inspectionWhereClause);

                    inspectionLabelClass.SetTextSymbol(InspectionController.Instance.InspectionLabelSymbol);
                }

                if (distanceMeasurementLabelClass != null)
                {
                    distanceMeasurementLabelClass.SetExpression("$feature.IIDLBL");
                    distanceMeasurementLabelClass.SetUseCodedValue(true);
                    distanceMeasurementLabelClass.SetLabelVisibility(true);
                    // Distance and height labels both use MeasurementLabelGraphic, while
                    // inspection labels use InspectionLabelSymbol.
                    distanceMeasurementLabelClass.SetTextSymbol(InspectionController.Instance.MeasurementLabelGraphic);
                    distanceMeasurementLabelClass.SetWhereClause(distanceMeasurementWhereClause);
                }
                if (heightMeasurementLabelClass != null)
                {
                    heightMeasurementLabelClass.SetExpression("$feature.IIDLBL");
                    heightMeasurementLabelClass.SetUseCodedValue(true);
                    heightMeasurementLabelClass.SetLabelVisibility(true);
                    heightMeasurementLabelClass.SetTextSymbol(InspectionController.Instance.MeasurementLabelGraphic);
                    heightMeasurementLabelClass.SetWhereClause(heightMeasurementWhereClause);
                }

            }

            // Remove all the other label classes
            foreach (var lc in layer.LabelClasses.ToList())
            {
                // Only the three resource names survive. Every other class is removed, including
                // one that holds one of the where clauses above under another name.
                if (lc.Name != InspectionViewerResources.Inspection && lc.Name != InspectionViewerResources.DistanceMeasurement && lc.Name != InspectionViewerResources.HeightMeasurement)
                {
                    layer.RemoveLabelClass(lc.Name);
                }
            }
        }
    }
}
