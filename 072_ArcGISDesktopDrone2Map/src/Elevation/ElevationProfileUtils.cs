/*
 * Keeps elevation profile features and how they are drawn on the map. The features live in the
 * project's elevation profile output feature class. Create, update and delete calls find that
 * output by product type and use the file name of its path as the feature class name inside the
 * project data geodatabase. The writes go to the native service. Reading turns each row into an
 * ElevationProfile, and those objects feed the rebuild of the unique value renderer, which gives
 * each Profile value a line in its own color. Colors pass between the table and CIMColor as
 * "r,g,b" strings. The setup methods create the output and its layer when the project lacks them.
 */
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Elevation
{
    using Geometry = ArcGIS.Core.Geometry.Geometry;
    internal class ElevationProfileUtils
    {
        /// <summary>
        /// One shared instance, built on first access through a Lazy created in its default
        /// thread-safe mode.
        /// </summary>
        internal static ElevationProfileUtils Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Must be called on the worker thread, because EnsureWorkerThread runs first. Returns
        /// false when the project has no elevation profile output path. Otherwise the geometry goes
        /// to the native service through a core object handle, together with the name, source,
        /// color and DEM path, and the method returns true.
        /// </summary>
        public async Task<bool> CreateElevationProfileFeatureAsync(IDroneProject project, Geometry geometry, string demPath, string name, string color, string source)
        {
            Drone2MapModule.EnsureWorkerThread();
            var output = project.ProjectOutputs.FirstOrDefault(o => o.Type == ProjectProductTypeEnum.ElevationProfile);
            string profilePath = output?.OutputPath;
            if (string.IsNullOrWhiteSpace(profilePath))
                return false;

            // When the spatial reference of the target feature class is known, the geometry is
            // projected into it first. If projecting throws, the exception is swallowed and the
            // unprojected geometry is written.
            SpatialReference sr = await DatasetUtils.Instance.GetFeatureClassSpatialReferenceAsync(profilePath);
            if (sr != null)
            {
                try
                {
                    geometry = GeometryEngine.Instance.Project(geometry, sr);
                }
                catch
                {
                }
            }
            // The handle comes from this core object, so the native call is made inside the using
            // block, while the wrapper is still alive.
            using (var corebase = Interop.CreateCoreObjectsBaseFromGeometry(geometry))
            {
                string profilefc = System.IO.Path.GetFileName(profilePath);
                if (string.IsNullOrWhiteSpace(profilePath))
                    return false;
                var handle = Interop.GetHandle(corebase);
                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.CreateElevationProfileFeature(project.ProjectDataGdbPath, profilefc, handle, name, source, color, demPath);
                return true;
            }
        }

        /// <summary>
        /// Returns false for a null project or an empty oids array. Otherwise the native delete
        /// runs on the queued task thread, and the method returns true once that call returns.
        /// </summary>
        public async Task<bool> DeleteElevationProfileFeaturesAsync(IDroneProject project, long[] oids)
        {
            if (project == null || !oids.Any())
                return false;
            var output = project.ProjectOutputs.FirstOrDefault(o => o.Type == ProjectProductTypeEnum.ElevationProfile);
            string profilePath = output?.OutputPath;
            await QueuedTask.Run(() =>
            {
                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.DeleteFeatureClassFeatures(project.ProjectDataGdbPath, System.IO.Path.GetFileName(profilePath), oids);
            });
            return true;
        }

        /// <summary>
        /// Returns false without writing when the project, the name or the color is missing. The
        /// color is stored as a string made by CIMColorToRGBString.
        /// </summary>
        public async Task<bool> UpdateElevationProfileFeatureAsync(IDroneProject project, long oid, string profileName, CIMColor color)
        {
            if (project == null || string.IsNullOrEmpty(profileName) || color == null)
                return false;
            var output = project.ProjectOutputs.FirstOrDefault(o => o.Type == ProjectProductTypeEnum.ElevationProfile);
            string profilePath = output?.OutputPath;
            await QueuedTask.Run(() =>
            {
                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.UpdateElevationProfileFeature(project.ProjectDataGdbPath, System.IO.Path.GetFileName(profilePath), oid, profileName, CIMColorToRGBString(color));
            });
            return true;
        }

        /// <summary>
        /// Takes the first three entries of Values as red, green and blue. For example, Values
        /// {255, 128, 0, 100} gives "255, 128, 0". Fewer than three entries give blue, "0,0,255".
        /// FromRGBString removes spaces, so both formats read back the same way.
        /// </summary>
        private string CIMColorToRGBString(CIMColor color)
        {
            if (color == null || color.Values == null || color.Values.Count() < 3)
                return "0,0,255";

            return $"{color.Values[0]}, {color.Values[1]}, {color.Values[2]}";
        }

        /// <summary>
        /// Applies a label and color edit from the table of contents to the stored feature. It runs
        /// only when the layer's URI equals that of the project's elevation profile layer. The
        /// index selects a renderer class, and that class's first field value is taken as the
        /// profile name to look up. The profile list is read before the queued task so the lookup
        /// runs against a current snapshot.
        /// </summary>
        public async Task UpdateFeatureFromTOCAsync(IDroneProject project,  Layer layer, int index, string label, string colorXML)
        {
            if (layer == null || string.IsNullOrEmpty(label) || string.IsNullOrEmpty(colorXML))
                return;
            if (project is MapSupportDroneProject msdp)
            {
                IList<ElevationProfile> allProfiles = await GetElevationProfilesAsync(msdp);
                string profileNameLookup = string.Empty;
                Layer etlayer = await msdp.GetElevationProfileMapLayerAsync();
                if (etlayer != null && layer.URI == etlayer.URI)
                {
                    FeatureLayer featLayer = layer as FeatureLayer;
                    if (featLayer == null)
                        return;
                    //Get profile name
                    //Check if renderer is unique value
                    await QueuedTask.Run(async () =>
                    {
                        CIMUniqueValueRenderer uv = featLayer.GetRenderer() as CIMUniqueValueRenderer;
                        if (uv != null)
                        {
                            // The loop goes through every group, so when more than one group has a
                            // class at this index, the last such group sets the name.
                            foreach (CIMUniqueValueGroup g in uv.Groups)
                            {
                                //Get classes
                                var classes = g.Classes;
                                //If index too large, skip
                                if (classes.Length <= index)
                                    continue;
                                //Get Unique Value
                                var values = classes[index].Values;
                                if (values.Length == 0)
                                    continue;
                                //Get value strings
                                if (values[0].FieldValues.Length==0)
                                    continue;
                                //Get Name
                                profileNameLookup = values[0].FieldValues[0];
                            }
                        }
                        // These returns leave only the lambda, and the outer method then finishes
                        // without doing anything.
                        if (string.IsNullOrEmpty(profileNameLookup))
                            return;
                        //Lookup Profile
                        ElevationProfile profile = allProfiles.FirstOrDefault(p => p.Name == profileNameLookup);
                        if (profile == null)
                            return;
                        CIMColor color = XmlUtil.DeserializeCIMObject(colorXML) as CIMColor;
                        if (color == null)
                            return;
                        //Update feature
                        bool updated = await UpdateElevationProfileFeatureAsync(msdp, profile.ID, label, color);
                        if (!updated)
                            return;
                    });

                }


            }
        }

        /// <summary>
        /// Rebuilds symbology so each profile is drawn in its own color. An existing unique value
        /// renderer is reused for its other settings, but its fields and groups are replaced. The
        /// result is a single group with one class per profile, in list order. An empty list gives
        /// that same single group with no classes.
        /// </summary>
        public async Task RecalculateElevationProfileRendererAsync(FeatureLayer layer, List<ElevationProfile> elevationProfiles)
        {
            if (layer == null)
                return;

            if (elevationProfiles.Any())
            {

                await QueuedTask.Run(() =>
                {
                    CIMUniqueValueRenderer uv = layer.GetRenderer() as CIMUniqueValueRenderer;
                    if (uv == null)
                    {
                        uv = new CIMUniqueValueRenderer();
                    }
                    // Must match the "Profile" column read in GetElevationProfilesAsync, because
                    // class values are profile names.
                    uv.Fields = new string[] { "Profile" };
                    var group = new CIMUniqueValueGroup();
                    group.Heading = Strings.Profile;
                    List<CIMUniqueValueGroup> uvGroups = new List<CIMUniqueValueGroup>();
                    List<CIMUniqueValueClass> classList = new List<CIMUniqueValueClass>();

                    foreach (var prof in elevationProfiles)
                    {
                        // The name is both the label and the matched value. Two profiles with the
                        // same name give two classes with the same value.
                        classList.Add(CreateEPClassLine(prof.ColorCIM, prof.Name, prof.Name));
                    }
                    group.Classes = classList.ToArray();
                    uvGroups.Add(group);
                    uv.Groups = uvGroups.ToArray();

                    layer.SetRenderer(uv);
                });
            }
            else
            {
                await QueuedTask.Run(() =>
                {
                    CIMUniqueValueRenderer uv = layer.GetRenderer() as CIMUniqueValueRenderer;
                    if (uv == null)
                    {
                        uv = new CIMUniqueValueRenderer();
                    }
                    uv.Fields = new string[] { "Profile" };
                    var group = new CIMUniqueValueGroup();
                    group.Heading = Strings.Profile;
                    List<CIMUniqueValueGroup> uvGroups = new List<CIMUniqueValueGroup>();
                    List<CIMUniqueValueClass> classList = new List<CIMUniqueValueClass>();
                    group.Classes = classList.ToArray();
                    uvGroups.Add(group);
                    uv.Groups = uvGroups.ToArray();
                                    
                    layer.SetRenderer(uv);
                });
            }
        }

        /// <summary>
        /// Builds one renderer class that matches the single string value and draws it with a solid
        /// line in the given color.
        /// </summary>
        private CIMUniqueValueClass CreateEPClassLine(CIMColor color, string label, string value)
        {
            var cl = new CIMUniqueValueClass();
            cl.Description = Strings.ElevationProfiles;
            cl.Label = label;
            cl.Symbol = new CIMSymbolReference()
            {
                Symbol = CreateLineSymbol(color) as CIMSymbol
            };
            cl.Values = new CIMUniqueValue[] { SingleValue(value) };
            return cl;
        }

        private CIMLineSymbol CreateLineSymbol(CIMColor color)
        {
            var line = new CIMLineSymbol();
            // The symbol has exactly one layer, the stroke from DefaultStroke.
            line.SymbolLayers = new CIMSymbolLayer[] { DefaultStroke(color) };
            return line;

        }

        private CIMUniqueValue SingleValue(string s)
        {
            var v = new CIMUniqueValue();
            v.FieldValues = new string[] { s };
            return v;
        }

        /// <summary>
        /// A solid stroke of width 3 with square caps and round joins, drawn as a tube in 3D.
        /// ColorLocked is false, so color changes made at the symbol level reach this layer.
        /// </summary>
        private CIMStroke DefaultStroke(CIMColor color)
        {
            var stroke = new CIMSolidStroke()
            {
                Color = color,
                CapStyle = LineCapStyle.Square,
                JoinStyle = LineJoinStyle.Round,
                LineStyle3D = Simple3DLineStyle.Tube,
                Width = 3,
                ColorLocked = false,
                Enable = true
            };

            return stroke;
        }

        /// <summary>
        /// Returns true only for a MapSupportDroneProject whose elevation profile layer is found.
        /// Any other project type gives false.
        /// </summary>
        public async Task<bool> ElevationProfileLayerExistsAsync(IDroneProject project)
        {
            bool layerExists = false;
            if (project is MapSupportDroneProject msdp)
            {
                Layer etlayer = await msdp.GetElevationProfileMapLayerAsync();
                layerExists = (etlayer != null);
            }
            return layerExists;
        }

        /// <summary>
        /// Identifies the layer by comparing its URI with the project's elevation profile layer.
        /// Returns false when the project is not a MapSupportDroneProject or has no such layer.
        /// </summary>
        public async Task<bool> IsElevationProfileLayerAsync(IDroneProject project, ArcGIS.Desktop.Mapping.Layer layer)
        {
            bool iselevprofile = false;
            if (project is MapSupportDroneProject msdp)
            {
                Layer etlayer = await msdp.GetElevationProfileMapLayerAsync();
                if (etlayer != null)
                    iselevprofile = etlayer.URI == layer.URI;
            }
            return iselevprofile;
        }

        /// <summary>
        /// Reads every feature in the profile feature class into an ElevationProfile. It returns an
        /// empty list for a null project or a missing feature class. Any exception, including a
        /// failed cast of a field value, is logged, and the profiles read up to that point are
        /// returned.
        /// </summary>
        public async Task<IList<ElevationProfile>> GetElevationProfilesAsync(MapSupportDroneProject msdp)
        {
            IList<ElevationProfile> allProfiles = new List<ElevationProfile>();
            if (msdp == null)
                return allProfiles;
            var output = msdp.ProjectOutputs.FirstOrDefault(o => o.Type == ProjectProductTypeEnum.ElevationProfile);
            string profilePath = output?.OutputPath;
            string fcname = System.IO.Path.GetFileName(profilePath);
            await QueuedTask.Run(async () =>
            {
                try
                {
                    bool exists = await DatasetUtils.Instance.FgdbFeatureClassExistsAsync<ArcGIS.Core.Data.FeatureClassDefinition>(profilePath);
                    if (!exists)
                        return;

                    // The geodatabase is opened from the project data geodatabase path, and the
                    // dataset is opened by the file name of the output path. This is the same
                    // pairing the native create, update and delete calls use.
                    using (Geodatabase gdb = new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(msdp.ProjectDataGdbPath))))
                    using (FeatureClass fc = gdb.OpenDataset<FeatureClass>(fcname))
                    using (var rowCursor = fc.Search())
                    {
                        while (rowCursor.MoveNext())
                        {
                            using (var row = rowCursor.Current as ArcGIS.Core.Data.Feature)
                            {
                                allProfiles.Add(new ElevationProfile()
                                {
                                    ID = row.GetObjectID(),
                                    Geometry = row.GetShape().Clone() as Geometry,
                                    Name = (string)row["Profile"],
                                    Source = (string)row["Source"],
                                    ColorCIM = FromRGBString((string)row["Color"]),
                                    MinElevation = (double)row["MinZ"],
                                    MaxElevation = (double)row["MaxZ"],
                                    AveElevation = (double)row["AveZ"],
                                    Distance = (double)row["Distance"]
                                }
                                );
                            }
                        }

                    }

                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, this.GetType().Name, nameof(GetElevationProfilesAsync), ApplicationLoggerType.Main);
                }
            });
            return allProfiles;
        }

        /// <summary>
        /// Parses an "r,g,b" string into an RGB color with alpha 100. Null, empty, or fewer than
        /// three parts gives 0,0,255. For example, "255, 128, 0" loses its spaces, splits into 255,
        /// 128 and 0, and gives that color.
        /// </summary>
        private CIMColor FromRGBString(string rgbstr)
        {
            if (string.IsNullOrEmpty(rgbstr))
                return ColorFactory.Instance.CreateRGBColor(0,0,255,100);

            string[] vals = rgbstr.Replace(" ", string.Empty).Split(',');
            int red = 0;
            int green = 0;
            int blue = 255;
            if (vals.Count() < 3)
                return ColorFactory.Instance.CreateRGBColor(0, 0, 255, 100);

            // int.TryParse sets its out value to 0 when parsing fails, so a bad part becomes 0.
            // For example, "10,20,x" gives blue 0, not the 255 it started with.
            int.TryParse(vals[0], out red);
            int.TryParse(vals[1], out green);
            int.TryParse(vals[2], out blue);

            return ColorFactory.Instance.CreateRGBColor(red, green, blue, 100);
        }

        /// <summary>
        /// Returns true only when the elevation profile layer exists and ChartUtils finds at least
        /// one chart on it. A null project, another project type, or any exception gives false.
        /// </summary>
        public async Task<bool> ElevationProfileChartExistsAsync(IDroneProject project)
        {
            try
            {
                if (project != null)
                {
                    var msdp = project as MapSupportDroneProject;
                    if (msdp != null)
                    {
                        MapMember etlayer = await msdp.GetElevationProfileMapLayerAsync();
                        if (etlayer == null)
                            return false;
                        var charts = await ChartUtils.GetChartsAsync(etlayer);
                        if (charts == null || !charts.Any())
                            return false;
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Reuses the project's existing elevation profile output, or creates a new one through the
        /// workspace engine. In either case the output is passed to AddOutputAsync. Returns null
        /// for other project types or when creation returns nothing.
        /// </summary>
        internal async Task<IProjectOutput> SetupElevationProfileOutputAsync(IDroneProject project, bool addToMap = true)
        {
            ProjectProductTypeEnum outputProductType = ProjectProductTypeEnum.ElevationProfile;
            IProjectOutput output = null;
            if (project is MapSupportDroneProject msdp)
            {
                output = msdp.ProjectOutputs.FirstOrDefault(o => o.Type == outputProductType);
                if (output == null)
                {
                    var newProd = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(outputProductType) as IProjectOutput;
                    output = newProd;
                }

                if (output != null)
                {
                    await QueuedTask.Run(async () =>
                    {
                        await msdp.AddOutputAsync(output, true, true, false, true);
                    });
                }
            }
            return output;
        }

        /// <summary>
        /// Returns the existing elevation profile layer when there is one. Otherwise it sets up the
        /// output and looks the layer up again. The project is saved whenever the output setup
        /// returns something, even if the layer is still not found.
        /// </summary>
        internal async Task<Layer> SetupElevationProfileLayerAsync(IDroneProject project, bool addToMap = true)
        {
            Layer result = null;
            if (project is MapSupportDroneProject msdp)
            {
                result = await msdp.GetElevationProfileMapLayerAsync();


                if (result == null)
                {
                    var productout = await SetupElevationProfileOutputAsync(project, addToMap);
                    if (productout != null)
                    {
                        result = await msdp.GetElevationProfileMapLayerAsync();
                        if (result is FeatureLayer featureLayer)
                        {
                            await QueuedTask.Run(() =>
                            {
                                // Only a simple renderer is recolored. Any other renderer type is
                                // left as it is.
                                if (featureLayer.GetRenderer() is CIMSimpleRenderer simpleRenderer)
                                {
                                    // Sets the new layer's symbol to the same blue that
                                    // FromRGBString and CIMColorToRGBString use as their fallback.
                                    simpleRenderer.Symbol.Symbol.SetColor(CIMColor.CreateRGBColor(0, 0, 255, 100));
                                    featureLayer.SetRenderer(simpleRenderer);
                                }
                            });
                        }

                        //Save project
                        await Drone2MapModule.Instance.SaveProProjectAsync();
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Acts only when the chart belongs to this layer, which is checked by URI. It copies the
        /// chart's name into its title, then updates and commits the chart.
        /// </summary>
        internal async Task SetTitleAsync(Layer layer, Chart chart)
        {
            if (chart == null)
                return;
            if (layer == null || chart.LayerURI != layer.URI)
                return;

            // Returns without any change when the CIM definition of the chart can't be obtained.
            CIMChart cimchart = await chart.getCIMChartAsync();
            if (cimchart == null)
                return;
            cimchart.GeneralProperties.Title = cimchart.Name;
            await chart.updateCIMChart(cimchart);
            await chart.CommitAsync();
        }

        /// <summary>
        /// Backing field for Instance. The factory runs at most once, on first access.
        /// </summary>
        private static readonly Lazy<ElevationProfileUtils> _instance = new Lazy<ElevationProfileUtils>(() => new ElevationProfileUtils());
    }
}
