/*
 * Base for the inspection feature-class outputs, parameterised by geometry type; it marks them as
 * having a layer file, definition and renderer and as supporting labeling. Copying does not move
 * data. It resolves OutputPath from InspectionFeatureClassController for the subclass's
 * GeometryType, and opens the feature class first only when the project has an adjusted image
 * collection. Layer customization hides the IID and ImageID fields and pushes the change through a
 * map operation, and SetRenderer applies the subclass's label classes before turning labels on.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Map.Extensions;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Text.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Dialogs;
using IOPath = System.IO.Path;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    internal abstract class InspectionViewerFeatureClassOutput<T> : FgdbFeatureClassOutput<T>, ILayerAttributeTableCustomizeOutput, IInspectionEntriesOutput
        where T : ArcGIS.Core.Geometry.Geometry
    {
        /// <summary>
        /// Matched with List.Contains, so names must match exactly, including case.
        /// </summary>
        private static readonly IReadOnlyList<string> _hiddenFieldNames = new List<string>
        {
            "IID", "ImageID"
        };

        internal InspectionViewerFeatureClassOutput()
        {
            // Flags are OR-ed in so any bits set by base constructors remain.
            this.Flags |= ProjectOutputFlags.HasLayerFile |
                          ProjectOutputFlags.HasLayerDefinition |
                          ProjectOutputFlags.HasLayerRenderer |
                          ProjectOutputFlags.SupportsLayerLabeling;

        }
        
        public abstract string FeatureClassName { get; }

        public abstract mitaDorType GeometryType { get; }

        /// <summary>
        /// The lines output overrides this to false.
        /// </summary>
        public virtual bool IsLayerDuplicateSupported => true;

        #region ICatalogable

        [JsonIgnore]
        public CatalogableItemTypeEnum CatalogDatasetItemType => CatalogableItemTypeEnum.InspectionFeatures;
        [JsonIgnore]
        public string CatalogItemName => this.OutputName;
        [JsonIgnore]
        public string CatalogItemLabel => this.Label;
        [JsonIgnore]
        public int DrawOrder => CatalogDatasetUtils.Instance.GetDrawOrder(this.Type);

        #endregion

        protected override async Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
        {

            // Without an adjusted image collection, the path is set from the geometry type without
            // opening the feature class, and the copy reports success.
            if (!InspectionController.Instance.ProjectHasAdjustedImageCollection)
            {
                this.OutputPath = InspectionFeatureClassController.Instance.GetFeatureClassPathForGeometry(this.GeometryType);
                return true;
            }


            return await QueuedTask.Run(async () =>
            {
                bool returnResult = false;
                try
                {
                    // The feature class is only opened here and is disposed at the end of the
                    // using block; just the path is kept.
                    using (var fc = await InspectionFeatureClassController.Instance.GetFeatureClassForInspectionGeometryAsync(this.GeometryType, true, true))
                    {
                        // A null feature class leaves OutputPath unchanged and returns false.
                        if (fc != null)
                        {
                            this.OutputPath = InspectionFeatureClassController.Instance.GetFeatureClassPathForGeometry(this.GeometryType);
                            returnResult = true;
                        }
                        return returnResult;
                    }

                }
                catch (Exception ex)
                {
                    // Errors are logged and the copy reports false instead of throwing.
                    Drone2MapLogger.Error(ex, nameof(InspectionViewerFeatureClassOutput<T>), nameof(CopyToAsync));
                }

                return returnResult;
            });
        }

        /// <summary>
        /// Returns false both when the feature class is missing and when the check throws.
        /// </summary>
        public async Task<bool> FeatureClassExistsAsync()
        {
            return await QueuedTask.Run(async () =>
            {
                try
                {
                    return await DatasetUtils.Instance.FgdbFeatureClassExistsAsync<FeatureClassDefinition>(OutputPath);
                }
                catch
                {
                    // ignored
                }
                return false;
            });
        }

        #region ILayerAttributeTableCustomizeOutput

        public Task CustomizeLayerAsync(Layer layer)
        {
            return QueuedTask.Run(async () =>
            {
                // Layers that are not display tables skip field hiding but still reach the save
                // step below.
                if (layer is IDisplayTable table)
                {
                    var fds = table.GetFieldDescriptions();
                    foreach (var fieldDescription in fds.Where(x => _hiddenFieldNames.Contains(x.Name)))
                    {
                        fieldDescription.IsVisible = false;
                    }
                    // The edited descriptions are written back in one call.
                    table.SetFieldDescriptions(fds);
                }
                // Null layers and layers not in a map are not saved.
                if (layer?.Map != null)
                {
                    // save immediately
                    var op = new UpdateMapMemberOperation(
                        layer.Map,
                        new MapMember[] { layer },
                        MapMemberEventHint.FeatureDisplayCache | MapMemberEventHint.Selection | MapMemberEventHint.Attributes,
                        new object[] { 100 },
                        "Set Cache Scale",
                        "Set Cache Scale");
                    // The update runs through the map's operation manager and is awaited before
                    // the queued task ends.
                    await layer.Map.OperationManager.DoAsync(op);
                }
            });
        }

        #endregion

        /// <summary>
        /// The default passes the drawing info JSON through unchanged; subclasses may override it.
        /// </summary>
        public virtual string ModifyOnlineDrawingInfo(string drawingInfoJson) => drawingInfoJson;

        public virtual void SetRenderer(FeatureLayer layer)
        {
            var inspectionLayer = layer;
            if (inspectionLayer != null)
            {
                SetLabelClasses(inspectionLayer);
                // Labels are switched on only after the subclass has set up its label classes.
                inspectionLayer.SetLabelVisibilityInternal(true);
            }
        }

        /// <summary>
        /// Empty by default; each inspection output in this set overrides it.
        /// </summary>
        protected virtual void SetLabelClasses(FeatureLayer inspectionLayer)
        {

        }
    }
}
