/*
 * Builds the view model behind a datum transformation picker. Given picker properties that name a
 * map and a target coordinate system, it loads the map definition, resolves the target horizontal
 * system and an optional vertical one, and gathers the distinct source coordinate systems of the
 * map's layers and elevation sources. It then queries the datum transformations each source could
 * use to reach the target. UpdateTransformationPickerProperties is the entry point and runs
 * InitializeAsync, whose steps must run in order: collecting sources reads the target systems, and
 * loading transforms reads both. On a first call, selections are matched against transforms stored
 * in the map definition; on later calls, earlier choices are carried over by each source entry's
 * text form. Source entries go into the shared Properties.CoordinateSystemsWithTransform list, and
 * Properties.IsInitialized marks a completed load.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interactivity;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using CoordinateSystem = ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Map.CoordinateSystem;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Map;
using ICommand = System.Windows.Input.ICommand;
using CoordinateSystemUtil = ArcGIS.Desktop.Internal.Core.CoordinateSystemUtil;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
    internal partial class TransformationPickerViewModel : ViewModelBase
    {
        /// <summary>
        /// Picker input and output, assigned through Properties so bindings are notified; its
        /// CoordinateSystemsWithTransform list is filled in place rather than replaced.
        /// </summary>
        private TransformationPickerProperties _properties;

        /// <summary>
        /// Starts true and is reset from the map's default viewing mode on each load.
        /// </summary>
        private bool _isMapDisplayType = true;
        private CoordinateSystem _targetXYCoordinateSystem;
        private CoordinateSystem _targetZCoordinateSystem;
        private Visibility _zCoordinateSystemVisibility = Visibility.Collapsed;
        /// <summary>
        /// Map definition for the current load: taken from the properties when they carry one,
        /// otherwise queried by map path.
        /// </summary>
        private CIMMap _cimMapDefinition = null;
        private bool _busyLoading;
        /// <summary>
        /// Captured again on every initialization and passed to each spatial reference and
        /// transformation query.
        /// </summary>
        private int _projectId;

        private RelayCommand _launchXYCSDetailsCmd;
        private RelayCommand _launchVCSDetailsCmd;

        /// <summary>
        /// The can-execute checks keep either details window from opening while its target
        /// coordinate system is still null.
        /// </summary>
        public TransformationPickerViewModel()
        {
            _launchXYCSDetailsCmd = new RelayCommand(LaunchXYCSDetailsWindow, () => TargetXYCoordinateSystem != null, true, true);
            _launchVCSDetailsCmd = new RelayCommand(LaunchVCSDetailsWindow, () => TargetZCoordinateSystem != null, true, true);
        }

        /// <summary>
        /// When the view model is collected, both commands are disconnected.
        /// </summary>
        ~TransformationPickerViewModel()
        {
            _launchXYCSDetailsCmd.Disconnect();
            _launchVCSDetailsCmd.Disconnect();
        }

        /// <summary>
        /// Swaps in new picker properties and reloads them. A null argument still replaces
        /// Properties, then stops before any loading. With no earlier properties, selections come
        /// from the map definition. Otherwise, each new entry whose ToString matches an earlier
        /// entry gets back the earlier transform by name, and every other entry falls to its first
        /// real transform, or NONE if it has none.
        /// </summary>
        internal async Task UpdateTransformationPickerProperties(TransformationPickerProperties props)
        {
            // Kept before the setter replaces it, since its selections are what the
            // re-initialization branch restores.
            var lastEditedCS = Properties;

            Properties = props;

            if (Properties == null)
                return;

            await InitializeAsync();

            if (lastEditedCS == null)
            {
                //
                // initialize
                //
                await SelectCurrentTransformsAsync();
            }
            else
            {
                //
                // re-initialize except with the selected tranforms.....
                //
                var currentSelection = new Dictionary<string, string>();

                // Keyed by each entry's text form; a later entry with the same text overwrites an
                // earlier one, and an entry with nothing selected stores a null name.
                foreach (var coordinateSystemWithTransform in lastEditedCS.CoordinateSystemsWithTransform)
                {
                    currentSelection[coordinateSystemWithTransform.ToString()] = coordinateSystemWithTransform.SelectedTransformation?.Name;
                }

                foreach (var coordinateSystemWithTransform in Properties.CoordinateSystemsWithTransform)
                {
                    Transform selectedTransform = null;

                    string key = coordinateSystemWithTransform.ToString();

                    if (currentSelection.ContainsKey(key))
                    {
                        // NONE is excluded, so an earlier choice of NONE is not restored. Example:
                        // earlier choice NONE with candidates [NONE, B] falls through below and
                        // selects B; earlier choice A with [NONE, B, A] gives A.
                        selectedTransform = coordinateSystemWithTransform.AvailableTransformations.FirstOrDefault(p => p != Transform.NONE && String.Equals(p.Name, currentSelection[key]));
                    }

                    // Fallback order is the matched earlier transform, then the first candidate
                    // other than NONE, then NONE itself, so no entry is left with a null selection
                    // on this path.
                    coordinateSystemWithTransform.SelectedTransformation = selectedTransform ??
                                                                           coordinateSystemWithTransform.AvailableTransformations.FirstOrDefault(p => p != Transform.NONE) ??
                                                                           Transform.NONE;
                }
            }
        }

        /// <summary>
        /// IsInitialized is cleared first and set only at the end. A missing map definition, or a
        /// target with neither a code nor text, returns early with it still false and no source
        /// entries added.
        /// </summary>
        internal async Task InitializeAsync()
        {
            Properties.IsInitialized = false;

            _projectId = Project.Current.GetID();

            if (Properties.CimMapDefinition == null)
                _cimMapDefinition = await MappingModule.Current.QueryMapDefinitionAsync(_projectId, Properties.MapPath);
            else
                _cimMapDefinition = Properties.CimMapDefinition;

            if (_cimMapDefinition == null || !HasValidSpatialReference)
                return;

            // Order is required: source entries are compared with the target systems, and
            // available transforms are queried from each source to the target.
            await LoadTargetCoordinateSystemAsync();

            await LoadSourceCoordinateSystems();

            await LoadAvailableTransformsAsync();

            // The vertical column is shown only when there is a target vertical system and at
            // least one source entry has its own vertical system.
            ZCoordinateSystemVisibility = TargetZCoordinateSystem != null && Properties.CoordinateSystemsWithTransform.Any(p => p.ZCoordinateSystem != null) ? Visibility.Visible : Visibility.Collapsed;

            Properties.IsInitialized = true;
        }

        /// <summary>
        /// Entries are handled one at a time; the per-item overload returns at once for entries
        /// whose candidate list is already filled, so those are not queried again.
        /// </summary>
        private async Task LoadAvailableTransformsAsync()
        {
            foreach (var csWithTransform in Properties.CoordinateSystemsWithTransform)
            {
                await LoadAvailableTransformsAsync(csWithTransform);
            }
        }

        /// <summary>
        /// Preselects transforms stored in the map definition. Each stored datum transform is
        /// matched against the non-HV candidates of every entry that needs a transform, is enabled
        /// and has no selection yet; each candidate's XML is deserialized and compared. Stored HV
        /// transforms are then matched the same way against HV candidates. Anything still
        /// unselected becomes NONE.
        /// </summary>
        private async Task SelectCurrentTransformsAsync()
        {
            if (_cimMapDefinition?.DatumTransforms != null)
            {
                foreach (var mapDefinedDataumTransform in _cimMapDefinition.DatumTransforms)
                {
                    foreach (var csWithTransform in Properties.CoordinateSystemsWithTransform.Where(p => p.IsTransformRequired && p.IsDatumTransformsEnabled && p.SelectedTransformation == null))
                    {
                        foreach (var availableTransformation in csWithTransform.AvailableTransformations.Where(p => p.IsHVDatumTransformation == false && !String.IsNullOrEmpty(p.DatumTransformationXml)))
                        {
                            // Deserialization runs through QueuedTask.Run; a null result is
                            // skipped.
                            var cimDatumTransform = await QueuedTask.Run(() => XmlUtil.DeserializeXMLEx<CIMDatumTransform>(availableTransformation.DatumTransformationXml, false));
                            if (cimDatumTransform != null && AreDatumTransformEqual(cimDatumTransform, mapDefinedDataumTransform))
                            {
                                // The inner loop keeps going after a match, so when several
                                // candidates match, the last one wins. The entry then has a
                                // selection and drops out of the filter for later stored
                                // transforms.
                                csWithTransform.SelectedTransformation = availableTransformation;
                            }
                        }
                    }
                }
            }

            if (_cimMapDefinition?.HVDatumTransforms != null)
            {
                foreach (var mapDefinedDataumTransform in _cimMapDefinition.HVDatumTransforms)
                {
                    foreach (var csWithTransform in Properties.CoordinateSystemsWithTransform.Where(p => p.IsTransformRequired && p.IsDatumTransformsEnabled && p.SelectedTransformation == null))
                    {
                        foreach (var availableTransformation in csWithTransform.AvailableTransformations.Where(p => p.IsHVDatumTransformation && !String.IsNullOrEmpty(p.DatumTransformationXml)))
                        {
                            // CreateFromXML runs through QueuedTask.Run; a null result is skipped
                            // by the check below.
                            var compositeHvDatumTransformation = await QueuedTask.Run(() => CompositeHVDatumTransformation.CreateFromXML(availableTransformation.DatumTransformationXml));
                            if (compositeHvDatumTransformation != null && AreDatumTransformEqual(compositeHvDatumTransformation, mapDefinedDataumTransform))
                            {
                                csWithTransform.SelectedTransformation = availableTransformation;
                            }
                        }
                    }
                }
            }

            // set all none selected transforms to none....
            foreach (var csWithTransform in Properties.CoordinateSystemsWithTransform.Where(p => p.SelectedTransformation == null))
            {
                csWithTransform.SelectedTransformation = Transform.NONE;
            }
        }

        /// <summary>
        /// Records whether the map opens in map mode, then resolves the target XY system from the
        /// properties and, when one is given, the target vertical system.
        /// </summary>
        private async Task LoadTargetCoordinateSystemAsync()
        {
            IsMapDisplayType = _cimMapDefinition.DefaultViewingMode == MapViewingMode.Map;

            string targetWkt = Properties.TargetWkt;
            int targetWkid = Properties.TargetWkid;

            // edge case: if this is a global scene with a PCS coordinate system (we can't do transformation on it)
            if (_cimMapDefinition.DefaultViewingMode == MapViewingMode.SceneGlobal && !CoordinateSystemUtil.IsGcsValidForGlobalScene(targetWkid))
            {
                // A global scene whose target code fails the check is switched to the fixed
                // factory code 4326 with the text cleared, so the name lookup below uses the code
                // alone.
                targetWkid = 4326;
                targetWkt = string.Empty;
            }

            // The display name is looked up from the code and text, and CleanString is applied
            // before it is stored.
            string name = await MappingModule.Current.InternalQueryNameFromFactoryCodeAsync(targetWkid, targetWkt);
            TargetXYCoordinateSystem = new CoordinateSystem(name.CleanString(), targetWkid, targetWkt);

            // A target vertical system exists only when its code is positive or its text is
            // non-empty. Otherwise it is reset to null so a value from an earlier load does not
            // remain.
            if (Properties.TargetVcsWkid > 0 || !String.IsNullOrEmpty(Properties.TargetVcsWkt))
            {
                name = await MappingModule.Current.InternalQueryNameFromFactoryCodeAsync(Properties.TargetVcsWkid, Properties.TargetVcsWkt);
                TargetZCoordinateSystem = new CoordinateSystem(name.CleanString(), Properties.TargetVcsWkid, Properties.TargetVcsWkt);
            }
            else
            {
                TargetZCoordinateSystem = null;
            }
        }

        /// <summary>
        /// Gets source coordinate system (GCS) from all layers and elevation sources
        /// </summary>
        private async Task LoadSourceCoordinateSystems()
        {
            // An unknown map path returns without adding any source entries.
            var map = await MappingModule.Internal.GetMapAsync(Properties.MapPath);
            if (map == null)
                return;

            // Stands for the target itself. Sources equal to it are added with
            // IsDatumTransformsEnabled false, so their candidate list stays at NONE.
            var _mapCoordinateSystemWithTransform = new CoordinateSystemWithTransform
                                                        {
                                                            XYCoordinateSystem = this.TargetXYCoordinateSystem,
                                                            ZCoordinateSystem = this.TargetZCoordinateSystem
                                                        };

            // get all the unique input XYCoordinateSystemWithTransform
            foreach (var layer in map.GetLayersAsFlattenedList().Where(p => p.LayerType != typeof(CIMGroupLayer).Name))
            {
                var csWithTransform = new CoordinateSystemWithTransform();
                // Annotation, service, service composite and WMS sublayers contribute no source
                // entries.
                if (!(layer is AnnotationSubLayer || layer is ServiceSubLayer || layer is ServiceCompositeSubLayer || layer is WMSSubLayer))
                {
                    IGeographicCoordinateSystemInterop layerGCS = null;
                    await QueuedTask.Run(() =>
                                             {
                                                 try
                                                 {
                                                     // Any exception from this query leaves layerGCS
                                                     // null, and the layer is then skipped.
                                                     layerGCS = MappingModule.Current.SpatialReferenceService.QueryLayerGCS(_projectId, layer.URI);
                                                 }
                                                 catch
                                                 {
                                                     // same as INVALID_I_CS during COM days....
                                                     // don't do anything....
                                                 }
                                             });

                    if (layerGCS != null)
                    {
                        csWithTransform.XYCoordinateSystem = new CoordinateSystem(layerGCS.GetName().CleanString(), layerGCS.GetWkid(), layerGCS.GetWkt());

                        if (TargetZCoordinateSystem != null)
                        {
                            // Repeats the properties check used when the target vertical system
                            // was built.
                            if (Properties.TargetVcsWkid > 0 || !String.IsNullOrEmpty(Properties.TargetVcsWkt))
                            {
                                // The vertical part comes from the layer's 3D spatial reference;
                                // when none is returned, the entry keeps only its XY system.
                                var layerCS = await MappingModule.Current.InternalQueryLayerSpatialReferenceAsync(_projectId, Properties.MapPath, layer.URI, CoordSystemShowType.CoordsysShow3D);
                                if (layerCS != null)
                                {
                                    csWithTransform.ZCoordinateSystem = new CoordinateSystem(layerCS.GetNames().FirstOrDefault().CleanString(), layerCS.GetFactoryCode(), layerCS.GetWKT());
                                }
                            }
                        }

                        // Duplicates are dropped through Equals. For example, three layers sharing
                        // one geographic system and no vertical system give a single entry.
                        if (!Properties.CoordinateSystemsWithTransform.Any(p => p.Equals(csWithTransform)))
                        {
                            csWithTransform.IsDatumTransformsEnabled = !_mapCoordinateSystemWithTransform.Equals(csWithTransform);
                            Properties.CoordinateSystemsWithTransform.Add(csWithTransform);
                        }
                    }
                }
            }

            // get all the unique EXS input XYCoordinateSystemWithTransform
            if (map.ElevationSurfaces.Any(x => x.ElevationSources?.Count() > 0))
            {
                ICoordinateSystemInfoInterop[] interopsHorizontal = null;
                await QueuedTask.Run(() =>
                                         {
                                             try
                                             {
                                                 // Uses the active map view's viewing mode, not the
                                                 // default mode from the map definition.
                                                 interopsHorizontal = MappingModule.Current.SpatialReferenceService.QueryAllElevationSourceCoordinateSystemInfos(
                                                     _projectId, map.URI, CoordSystemShowType.CoordsysShowHorizontal,
                                                     MappingModule.ActiveMapView.ViewingMode);
                                             }
                                             catch
                                             {
                                                 // exactly like INVALID_I_CS during COM days....
                                                 // don't do anything....
                                             }
                                         });

                // A failed query ends the whole method here; layer entries already added stay in
                // the list.
                if (interopsHorizontal == null)
                    return;

                foreach (var cs in interopsHorizontal)
                {
                    var csWithTransformElevation = new CoordinateSystemWithTransform();

                    // Parsing runs through QueuedTask.Run. Empty XML or a reference without a
                    // geographic system returns early and leaves XYCoordinateSystem null, so the
                    // entry is dropped by the check below.
                    await QueuedTask.Run(() =>
                                             {
                                                 var xml = cs.GetSpatialReferenceXML();
                                                 if (String.IsNullOrEmpty(xml))
                                                     return;

                                                 var layerCSElevationHorizontal = SpatialReferenceBuilder.FromXML(xml);
                                                 if (layerCSElevationHorizontal == null || layerCSElevationHorizontal.Gcs == null)
                                                     return;

                                                 csWithTransformElevation.XYCoordinateSystem = new CoordinateSystem(
                                                     layerCSElevationHorizontal.Gcs.Name.CleanString(),
                                                     layerCSElevationHorizontal.GcsWkid,
                                                     layerCSElevationHorizontal.GcsWkt);

                                                 if (TargetZCoordinateSystem != null)
                                                 {
                                                     try
                                                     {
                                                         // The vertical system is looked up from the
                                                         // elevation source's factory code and text; any
                                                         // exception leaves ZCoordinateSystem null.
                                                         var csVert = MappingModule.Current.SpatialReferenceService.QueryVerticalCoordinateSystemInfo(cs.GetFactoryCode(), cs.GetWKT());

                                                         if (csVert != null)
                                                         {
                                                             csWithTransformElevation.ZCoordinateSystem = new CoordinateSystem(csVert.GetName().CleanString(),
                                                                                                                               csVert.GetWkid(), csVert.GetWkt());
                                                         }
                                                     }
                                                     catch
                                                     {
                                                         // same as INVALID_I_CS during COM days....
                                                         // don't do anything....
                                                     }
                                                 }
                                             });

                    // Same duplicate check and enabled rule as for layer entries.
                    if (csWithTransformElevation?.XYCoordinateSystem != null && !Properties.CoordinateSystemsWithTransform.Any(p => p.Equals(csWithTransformElevation)))
                    {
                        csWithTransformElevation.IsDatumTransformsEnabled = !_mapCoordinateSystemWithTransform.Equals(csWithTransformElevation);
                        Properties.CoordinateSystemsWithTransform.Add(csWithTransformElevation);
                    }
                }
            }
        }

        /// <summary>
        /// Fills one entry's candidate list. NONE is added first, so a non-empty list marks the
        /// entry as loaded and a repeat call returns at once; disabled entries keep only NONE. When
        /// the entry or the target lacks a vertical system, a horizontal-only query runs; otherwise
        /// an HV query uses both pairs. If the query reports that no transform is required, the
        /// entry is disabled and keeps only NONE.
        /// </summary>
        private async Task LoadAvailableTransformsAsync(CoordinateSystemWithTransform item)
        {
            if (item == null)
                return;

            // prevent running this more than once on the same item
            if (item.AvailableTransformations.Count > 0)
                return;

            item.AvailableTransformations.Add(Transform.NONE);

            if (!item.IsDatumTransformsEnabled)
                return;

            if (item.ZCoordinateSystem == null || TargetZCoordinateSystem == null)
            {
                // Item1 reports whether a transform is needed; Item2 is a keyed set read by index
                // below.
                var dtinfo = await MappingModule.QueryDatumTransformations(_projectId, Properties.MapPath, item.XYCoordinateSystem.Wkid,
                                                                           item.XYCoordinateSystem.Wkt, TargetXYCoordinateSystem.Wkid, TargetXYCoordinateSystem.Wkt);
                item.IsTransformRequired = dtinfo.Item1;
                item.IsTransformRequired = dtinfo.Item1;

                if (!item.IsTransformRequired)
                {
                    item.IsDatumTransformsEnabled = false;
                    return;
                }

                var count = dtinfo.Item2.Count();

                for (int i = 0; i < count; i++)
                {
                    // Each key becomes the transform name; values that are not non-empty strings
                    // are skipped.
                    dtinfo.Item2.GetKeyValue(i, out string key, out object v);

                    if (v is string value && !String.IsNullOrEmpty(value))
                    {
                        // In this branch the third argument is true only when the entry has a
                        // vertical system but the target has none.
                        item.AvailableTransformations.Add(new Transform(key.CleanString(), value, item.ZCoordinateSystem != null, null));
                    }
                }
            }
            else
            {
                var dtinfo = await MappingModule.QueryHVDatumTransformations(_projectId, Properties.MapPath, item.XYCoordinateSystem.Wkid,
                                                                             item.XYCoordinateSystem.Wkt, item.ZCoordinateSystem.Wkid, item.ZCoordinateSystem.Wkt,
                                                                             TargetXYCoordinateSystem.Wkid, TargetXYCoordinateSystem.Wkt,
                                                                             TargetZCoordinateSystem.Wkid, TargetZCoordinateSystem.Wkt);

                item.IsTransformRequired = dtinfo.Item1;

                if (!item.IsTransformRequired)
                {
                    item.IsDatumTransformsEnabled = false;
                    return;
                }

                var count = dtinfo.Item2.Count();

                for (int i = 0; i < count; i++)
                {
                    dtinfo.Item2.GetKeyValue(i, out string key, out object v);

                    // Each value holds the transform XML under "DatumTransformXML" and, when
                    // present, a message under "Error" that is passed to the Transform.
                    var inativeProperty = v as INativePropertySet;

                    if (inativeProperty.GetValue("DatumTransformXML") is string value && !String.IsNullOrEmpty(value))
                    {
                        var error = inativeProperty.ContainsKey("Error");
                        string errorValue = null;
                        if (error)
                        {
                            errorValue = inativeProperty.GetValue("Error") as string;
                        }

                        // make sure progressive disclosure error gets updated as well
                        item.AvailableTransformations.Add(new Transform(key.CleanString(), value, item.ZCoordinateSystem != null, errorValue));
                        
                    }
                }
            }
            // Reached on both query paths once candidates are added; the early returns above skip
            // it.
            item.UpdateTransformationError();
        }

        /// <summary>
        /// Compares two CIM datum transforms. Single transforms, or composites of exactly one step,
        /// match on an equal positive code or equal text. A composite set against a non-composite
        /// is unequal. Two composites need the same step count and, step by step, the same
        /// direction, code and text. Example: a single transform with code 100 and a one-step
        /// composite whose step has code 100 are equal.
        /// </summary>
        private bool AreDatumTransformEqual(CIMDatumTransform lhs, CIMDatumTransform rhs)
        {
            var gtLHS = lhs.GeoTransformation as GeographicTransformation;
            var gtRHS = rhs.GeoTransformation as GeographicTransformation;
            var cgtLHS = lhs.GeoTransformation as CompositeGeographicTransformation;
            var cgtRHS = rhs.GeoTransformation as CompositeGeographicTransformation;

            // this is only valid if one get to get translated into a composite that has only one single GeographicTransformation
            if (gtLHS == null)
                gtLHS = ConvertCompositeWithSingleGeographicTransformation(cgtLHS);

            if (gtRHS == null)
                gtRHS = ConvertCompositeWithSingleGeographicTransformation(cgtRHS);

            // can't compare a xml serialized CIM version of a datum transform is as it contains
            // localized name such as "WGS84 - 没有转换 - 火星 IAU2000"
            if (gtLHS != null && gtRHS != null)
            {
                // A left code of 0 forces the text comparison. For example, two transforms both
                // with code 0 and different text are unequal.
                return ((gtLHS.Wkid > 0 && gtLHS.Wkid == gtRHS.Wkid) || gtLHS.Wkt.Equals(gtRHS.Wkt));
            }

            // If we get here, things might be modified....
            if (cgtLHS != null && cgtRHS == null)
            {
                return false;
            }

            if (cgtRHS != null && cgtLHS == null)
            {
                return false;
            }

            // also need to make sure that the items don't have additional transforms added or removed that may have changed the transformation.
            if (cgtLHS.Transformations.Count() != cgtRHS.Transformations.Count())
            {
                return false;
            }

            // Steps are compared in order, so the same steps in a different order count as
            // unequal.
            for (int i = 0; i < cgtLHS.Transformations.Count(); i++)
            {
                // if any fail....just return false
                if (cgtLHS.Transformations.ElementAt(i).IsForward != cgtRHS.Transformations.ElementAt(i).IsForward ||
                    cgtLHS.Transformations.ElementAt(i).Wkid != cgtRHS.Transformations.ElementAt(i).Wkid ||
                    !cgtLHS.Transformations.ElementAt(i).Wkt.Equals(cgtRHS.Transformations.ElementAt(i).Wkt))
                {
                    return false;
                }
            }

            // If we made it here....things are the same...if anything is different, we should have returned false
            return true;
        }

        /// <summary>
        /// Unwraps a composite of exactly one step to that step. Null and multi-step composites
        /// give null, which sends the caller to the composite comparison.
        /// </summary>
        private GeographicTransformation ConvertCompositeWithSingleGeographicTransformation(CompositeGeographicTransformation cgt)
        {
            if (cgt == null)
                return null;

            if (cgt.Transformations.Count() == 1)
            {
                return cgt.Transformations.ElementAt(0);
            }

            return null;
        }

        /// <summary>
        /// Two nulls are equal, and exactly one null is unequal. Otherwise the step counts must
        /// match, and each pair of steps must share a positive code or have equal text. Direction
        /// is not compared here, unlike the geographic overload.
        /// </summary>
        private bool AreDatumTransformEqual(CompositeHVDatumTransformation lhs, CompositeHVDatumTransformation rhs)
        {
            if ((lhs != null && rhs == null) || (rhs != null && lhs == null))
            {
                return false;
            }

            if (lhs == null && rhs == null)
            {
                return true;
            }

            if (lhs.Transformations.Count() != rhs.Transformations.Count())
            {
                return false;
            }

            for (int i = 0; i < lhs.Transformations.Count(); i++)
            {
                var lhsHV = lhs.Transformations.ElementAt(i);
                var rhsHV = rhs.Transformations.ElementAt(i);

                if (!((lhsHV.Wkid > 0 && lhsHV.Wkid == rhsHV.Wkid) || lhsHV.Wkt.Equals(rhsHV.Wkt)))
                {
                    return false;
                }
            }

            return true;
        }

        #region Properties

        public ICommand LaunchXYCSDetailsCmd => _launchXYCSDetailsCmd;

        /// <summary>
        /// async void: waits for the details view model to load the target's code and text, then
        /// passes it to DialogManager.ShowDialog.
        /// </summary>
        internal async void LaunchXYCSDetailsWindow(object sender)
        {
            var coordinateSystemDetailsViewModelVm = new CoordinateSystemDetailsViewModel();
            await coordinateSystemDetailsViewModelVm.InitializeAsync(TargetXYCoordinateSystem.Wkid, TargetXYCoordinateSystem.Wkt);
            DialogManager.ShowDialog(coordinateSystemDetailsViewModelVm, this, null);
        }

        public ICommand LaunchVCSDetailsCmd => _launchVCSDetailsCmd;

        /// <summary>
        /// Same as the XY details launcher but uses the target vertical system, which the command's
        /// check keeps non-null.
        /// </summary>
        internal async void LaunchVCSDetailsWindow(object sender)
        {
            var coordinateSystemDetailsViewModelVm = new CoordinateSystemDetailsViewModel();
            await coordinateSystemDetailsViewModelVm.InitializeAsync(TargetZCoordinateSystem.Wkid, TargetZCoordinateSystem.Wkt);
            DialogManager.ShowDialog(coordinateSystemDetailsViewModelVm, this, null);
        }

        /// <summary>
        /// Replaced as a whole by UpdateTransformationPickerProperties; SetProperty raises the
        /// change notification.
        /// </summary>
        public TransformationPickerProperties Properties
        {
            get => _properties;
            set => SetProperty(ref _properties, value, () => Properties);
        }

        public CoordinateSystem TargetXYCoordinateSystem
        {
            get => _targetXYCoordinateSystem;
            // Read by the XY command's can-execute check and compared against every source entry.
            set => SetProperty(ref _targetXYCoordinateSystem, value, () => TargetXYCoordinateSystem);
        }

        public CoordinateSystem TargetZCoordinateSystem
        {
            get => _targetZCoordinateSystem;
            // Null when the target has no vertical system, which disables the vertical details
            // command and hides the vertical column.
            set => SetProperty(ref _targetZCoordinateSystem, value, () => TargetZCoordinateSystem);
        }

        public bool BusyLoading
        {
            get => _busyLoading;
            set => SetProperty(ref _busyLoading, value, () => BusyLoading);
        }

        public bool IsMapDisplayType
        {
            get => _isMapDisplayType;
            set => SetProperty(ref _isMapDisplayType, value, () => IsMapDisplayType);
        }

        /// <summary>
        /// Reads Properties, so Properties must be set first. Example: code 0 with whitespace-only
        /// text gives false.
        /// </summary>
        public bool HasValidSpatialReference => Properties.TargetWkid != 0 || !String.IsNullOrWhiteSpace(Properties.TargetWkt);

        /// <summary>
        /// Starts collapsed and is recomputed at the end of each successful load.
        /// </summary>
        public Visibility ZCoordinateSystemVisibility
        {
            get => _zCoordinateSystemVisibility;
            set => SetProperty(ref _zCoordinateSystemVisibility, value, () => ZCoordinateSystemVisibility);
        }

        #endregion Properties
    }
}
