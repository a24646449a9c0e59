using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Drone2Map;
using ArcGIS.Desktop.Drone2Map.Image.Filter;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.NewProject;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using Newtonsoft.Json.Linq;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.Drone2Map
{
    [Collection("Framework model")]
    public class DroneProjectTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "d2m-tests-" + Guid.NewGuid().ToString("N"));

        public DroneProjectTests()
        {
            Directory.CreateDirectory(_folder);
            // The application reads its configuration from the part's assembly, in place of the core's (the
            // neutral one, which is that of the application's culture).
            System.Globalization.CultureInfo.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Model.Reset();
            var database = XDocument.Parse("<ArcGIS/>");
            var manager = Activator.CreateInstance(typeof(Drone2MapModule).Assembly.GetType("ArcGIS.Desktop.Drone2Map.Drone2MapConfigurationManager"), true);
            manager.GetType().GetMethod("OnUpdateDatabase", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(manager, new object[] { database });
            Model.CustomizationRegistry.AddConfiguration(database, null);
            Assert.NotNull(Drone2MapModule.Instance);
        }

        public void Dispose()
        {
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        // A drone image: a JPEG whose EXIF gives its camera, size, capture time and GPS position.
        private string WriteDroneImage(string name, double lat, double lon, double alt, DateTime taken)
        {
            var path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, Exif.Jpeg("DJI", "FC6310", 5472, 3648, taken, lat, lon, alt));
            return path;
        }

        // The job of a new project, as far as it runs without the application (adding the images tells
        // the application's events, which need WPF): the engine reads the images from their metadata, the
        // workspace saves the project and its processing options, and the project opens again with its
        // images, template and processing options.
        [Fact]
        public async Task ProjectOfImagesReadFromTheirMetadataIsSavedAndOpenedAgainWithItsProcessingOptions()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var images = new[]
            {
                WriteDroneImage("DJI_0001.JPG", 47.5501, -122.3101, 121.0, new DateTime(2024, 5, 1, 10, 0, 1)),
                WriteDroneImage("DJI_0002.JPG", 47.55, -122.31, 120.5, new DateTime(2024, 5, 1, 10, 0, 2)),
            }.Select(x => (ProjectImageInfo)workspace.CreateProjectImage(x)).ToList();

            Assert.All(images, x => Assert.True(x.IsValidImage));
            Assert.Equal(-122.31, images[1].Longitude, 6);
            Assert.Equal(120.5, images[1].Altitude, 6);
            Assert.Equal("DJI_FC6310_5472x3648", images[0].CameraIdentifier);

            var project = new OMDroneProject() { Name = "Survey 1", ProjectFolder = Path.Combine(_folder, "Survey 1"), Template = Drone2MapTemplate.FromTemplateEnum(workspace.DefaultTemplate) };
            project.InitializeProjectFolders();
            var options = project.ProcessingOptions.Clone();
            options.PointCloudDensity = DenseMatchingQualityEnum.HIGH;
            await project.SaveProcessingOptionsAsync(options);
            Assert.True(project.Save());
            File.WriteAllText(project.ImagesJsonPath, Newtonsoft.Json.JsonConvert.SerializeObject(images, ArcGIS.Desktop.Drone2Map.Workspace.WorkspaceInterface.DefaultJsonSerializerSettings));

            var opened = (OMDroneProject)await workspace.LoadDroneProjectAsync(project.ProjectFilePath);

            Assert.Equal("Survey 1", opened.Name);
            Assert.Equal("2D", opened.Template?.Id);
            Assert.Equal(new[] { "DJI_0001.JPG", "DJI_0002.JPG" }, opened.ProjectImages.Select(x => x.Name));
            Assert.Equal(-122.3101, opened.ProjectImages[0].Longitude, 6);
            Assert.Equal(DenseMatchingQualityEnum.HIGH, opened.ProcessingOptions.PointCloudDensity);
            Assert.Equal("REFINE", opened.ProcessingOptions.ComputeCameraModelParameters.Refine);
            Assert.Equal(2, workspace.GetDroneProjectDetails(opened.ProjectFilePath).ImageCount);
        }

        // The job of opening a batch project: its file gives the engine's batch project with its name, its
        // drone projects and its 2D map's layers (the map and its project areas layer), kept when it is
        // saved and opened again.
        [Fact]
        public async Task BatchProjectOpensFromItsFileWithItsProjectsAndMapLayers()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var file = Path.Combine(_folder, "batch_project.json");
            File.WriteAllText(file, "{ \"name\": \"Batch 1\", \"projects\": [ { \"name\": \"p1\", \"images\": 12 } ], "
                + "\"mLInfo\": { \"map\": \"CIMPATH=map/map.json\", \"projectAreas\": \"CIMPATH=map/areas.json\" } }");

            var batch = Assert.IsType<ArcGIS.Desktop.Drone2Map.BatchProject.OM.OMDroneBatchProject>(await workspace.LoadBatchProjectAsync(file));
            Assert.Equal(("Batch 1", 12), (batch.Name, Assert.Single(batch.Projects).ImageCount));
            Assert.Equal("CIMPATH=map/map.json", batch.GetMapViewLayersInfo().MapUri);

            Assert.True(workspace.SaveBatchProject(file, batch));
            var reopened = (ArcGIS.Desktop.Drone2Map.BatchProject.OM.OMDroneBatchProject)workspace.LoadDroneBatchProjectObject(file);
            Assert.Equal("CIMPATH=map/areas.json", reopened.MapViewLayersInfo.ProjectAreasLayerUri);
            Assert.Equal("p1", Assert.Single(reopened.Projects).Name);
        }

        // The job of importing ground control from another project's export into a project: the points
        // are added, their links land on the project's images of the same file names (a link to an image
        // the project lacks is dropped), and both are there when the project opens again.
        [Fact]
        public async Task GcpsOfAnExportAreImportedAndKeptWhenTheProjectOpensAgain()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var project = new OMDroneProject() { Name = "g", ProjectFolder = Path.Combine(_folder, "g"), Template = Drone2MapTemplate.FromTemplateEnum(workspace.DefaultTemplate) };
            project.InitializeProjectFolders();
            Assert.True(project.Save());
            var imagePath = Path.Combine(_folder, "DJI_0001.JPG");
            File.WriteAllText(project.ImagesJsonPath, Newtonsoft.Json.JsonConvert.SerializeObject(new List<OMDroneProjectImage> { new OMDroneProjectImage { Path = imagePath } }, ArcGIS.Desktop.Drone2Map.Workspace.WorkspaceInterface.DefaultJsonSerializerSettings));
            var opened = (OMDroneProject)await workspace.LoadDroneProjectAsync(project.ProjectFilePath);
            var import = new ArcGIS.Desktop.Drone2Map.ControlPoints.Model.GcpImportResponse { Success = true };
            var gcp = new ArcGIS.Desktop.Drone2Map.ControlPoints.Model.GroundControlPoint(47.55, -122.31, 100) { Name = "GCP 1" };
            import.ImportedData.GroundControlPoints.Add(gcp);
            import.ImportedData.ImageLinks.Add(new ArcGIS.Desktop.Drone2Map.ControlPoints.Model.ImageLink { Id = "a", ControlId = gcp.Id, ImagePath = Path.Combine("other", "dji_0001.jpg"), X = 5, Y = 6 });
            import.ImportedData.ImageLinks.Add(new ArcGIS.Desktop.Drone2Map.ControlPoints.Model.ImageLink { Id = "b", ControlId = gcp.Id, ImagePath = Path.Combine("other", "DJI_0009.JPG") });

            Assert.Equal(1, await ArcGIS.Desktop.Drone2Map.ControlPoints.Utils.GcpImporterExporter.Instance.ImportIntoProjectAsync(import, opened));

            var reopened = (OMDroneProject)await workspace.LoadDroneProjectAsync(project.ProjectFilePath);
            Assert.Equal("GCP 1", Assert.Single(reopened.ControlPointCollection.Points).Name);
            var link = Assert.Single(reopened.ImageLinksCollection.ImagePoints);
            Assert.Equal((imagePath, gcp.Id), (link.ImagePath, link.ControlId));
        }

        // The image filter of processing: the enabled images whose camera looks further from straight
        // down than the angle (by the drone's pitch, or by omega and phi) are marked oblique, and stay
        // so when the project opens again; a disabled image stays disabled.
        [Fact]
        public async Task ObliqueImagesAreFilteredOutAndStaySoWhenTheProjectOpensAgain()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var project = new OMDroneProject() { Name = "p", ProjectFolder = Path.Combine(_folder, "p"), Template = Drone2MapTemplate.FromTemplateEnum(workspace.DefaultTemplate) };
            project.InitializeProjectFolders();
            Assert.True(project.Save());
            var images = new List<OMDroneProjectImage>
            {
                new OMDroneProjectImage { Path = Path.Combine(_folder, "nadir.jpg"), Pitch = -88 },
                new OMDroneProjectImage { Path = Path.Combine(_folder, "oblique.jpg"), Pitch = -45 },
                new OMDroneProjectImage { Path = Path.Combine(_folder, "tilted.jpg"), Omega = 12, Phi = 5 },
                new OMDroneProjectImage { Path = Path.Combine(_folder, "off.jpg"), Pitch = -30, Status = ImageStatusEnum.Disabled },
            };
            File.WriteAllText(project.ImagesJsonPath, Newtonsoft.Json.JsonConvert.SerializeObject(images, ArcGIS.Desktop.Drone2Map.Workspace.WorkspaceInterface.DefaultJsonSerializerSettings));

            var opened = (OMDroneProject)await workspace.LoadDroneProjectAsync(project.ProjectFilePath);
            var filter = new ObliqueImageFilter(10);
            Assert.True(await filter.ApplyAsync(opened));
            Assert.Equal(new[] { "oblique.jpg", "tilted.jpg" }, filter.FilteredImages.Select(x => Path.GetFileName(x.Path)));
            filter.Save(opened);

            var reopened = (OMDroneProject)await workspace.LoadDroneProjectAsync(project.ProjectFilePath);
            var statuses = reopened.ProjectImages.ToDictionary(x => Path.GetFileName(x.Path), x => x.Status);
            Assert.Equal(ImageStatusEnum.Enabled, statuses["nadir.jpg"]);
            Assert.Equal(ImageStatusEnum.Oblique, statuses["oblique.jpg"]);
            Assert.Equal(ImageStatusEnum.Oblique, statuses["tilted.jpg"]);
            Assert.Equal(ImageStatusEnum.Disabled, statuses["off.jpg"]);
        }

        // A project file of a later version may hold processed tasks this version doesn't know: they
        // are kept through reading, clearing and saving (each under its stored name); the block adjustment counts as done only
        // once it was computed and applied.
        [Fact]
        public void ProcessedTasksOfAnotherVersionAreKeptAndBlockAdjustmentNeedsBothSteps()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var file = ProductAndFolderUtils.GetDataPathFromProjectRoot(_folder, ProjectDataType.ProjectFile);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "{\"name\":\"p\",\"version\":\"3.9\",\"procState\":[{\"id\":\"Create Mosaic Dataset\"},{\"id\":\"Densify Surfaces\"},{\"id\":\"Compute Block Adjustment\"}]}");

            var project = (OMDroneProject)workspace.LoadDroneProjectObject(file);
            Assert.False(project.IsBlockAdjusted());
            project.AddToProcessingState(OMProcessingTaskId.ApplyBlockAdjustment, false);
            Assert.True(project.IsBlockAdjusted());

            project.ClearProcessingStatesExcept(new List<OMProcessingTaskId>() { OMProcessingTaskId.CreateMosaicDataset }, true);

            var saved = JObject.Parse(File.ReadAllText(file));
            Assert.Equal(new[] { "Create Mosaic Dataset", "Unknown" }, saved["procState"].Select(x => (string)x["id"]));
            Assert.Equal("Densify Surfaces", (string)saved["procState"][1]["unk"]);
            var reread = (OMDroneProject)workspace.LoadDroneProjectObject(file);
            Assert.Equal("Densify Surfaces", reread.ProcessingState.OfType<UnknownProcessedTask>().Single().UnknownTaskId);
        }

        // Product settings that the user changed are saved with the ones of product types this
        // version doesn't know; a setting never changed is the default of the product's data type.
        [Fact]
        public async Task OutputSettingsKeepUnknownProductsAndFallBackToDataTypeDefaults()
        {
            var settingsFile = ProductAndFolderUtils.GetDataPathFromProjectRoot(_folder, ProjectDataType.OutputSettings);
            Directory.CreateDirectory(Path.GetDirectoryName(settingsFile));
            File.WriteAllText(settingsFile, "{\"Hologram\":{\"depth\":3},\"Elevation Profile\":{\"keepOnMap\":false}}");
            // (while a project is made, its setting changes are not told to the application)
            var project = new OMDroneProject() { ProjectFolder = _folder, Name = "p", IsCreating = true };
            await project.LoadAuxProjectDataFromFileAsync();

            Assert.True(project.GetOutputProductSetting<bool>(ProjectProductTypeEnum.ElevationProfile, "addToMap"));
            Assert.False(project.GetOutputProductSetting<bool>(ProjectProductTypeEnum.ElevationProfile, "keepOnMap"));

            project.SetOutputProductSetting(ProjectProductTypeEnum.ElevationProfile, "keepOnMap", true);

            var saved = JObject.Parse(File.ReadAllText(settingsFile));
            Assert.Equal(3, (int)saved["Hologram"]["depth"]);
            Assert.True((bool)saved["Elevation Profile"]["keepOnMap"]);
        }

        // A template file of another format version is no template.
        [Fact]
        public async Task TemplateOfAnotherVersionIsNotValid()
        {
            var exporter = Drone2MapModule.Instance.WorkspaceEngineInterface.TemplateImporterExporter;
            var project = new OMDroneProject() { ProjectFolder = _folder, Name = "p" };
            await project.SaveProcessingOptionsAsync(new OMProcessingOptions() { PointCloudDensity = DenseMatchingQualityEnum.ULTRA });
            var templateFile = Path.Combine(_folder, "t.json");

            Assert.True(exporter.ExportToFile(project, templateFile));
            Assert.Equal("ULTRA", (string)exporter.LoadTemplate(templateFile).ProcessingOptions["density"]);

            var other = JObject.Parse(File.ReadAllText(templateFile));
            other["version"] = 1;
            File.WriteAllText(templateFile, other.ToString());
            Assert.False(exporter.IsValidTemplate(templateFile));
        }

        // A project shown in maps keeps on its maps only the outputs whose keep-on-map setting is on,
        // and its maps' layer infos are saved with it.
        [Fact]
        public async Task ProjectKeepsOnItsMapsTheOutputsSetSoAndSavesItsMapsLayerInfos()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var project = new OMDroneProject() { Name = "p", ProjectFolder = Path.Combine(_folder, "p"), Template = Drone2MapTemplate.FromTemplateEnum(workspace.DefaultTemplate), IsCreating = true };
            project.InitializeProjectFolders();
            await project.LoadAuxProjectDataFromFileAsync();
            project.SetOutputProductSetting(ProjectProductTypeEnum.Dsm, "keepOnMap", false);
            project.SetOutputProductSetting(ProjectProductTypeEnum.ElevationProfile, "keepOnMap", true);
            var dsm = workspace.CreateOutput(ProjectProductTypeEnum.Dsm);
            var profile = workspace.CreateOutput(ProjectProductTypeEnum.ElevationProfile);

            Assert.Equal(new[] { profile }, project.GetKeepOnMapProjectOutputs(new[] { dsm, profile }));

            project.MapViewLayersInfo.MapUri = "CIMPATH=map/map.json";
            Assert.True(project.Save());
            var opened = (OMDroneProject)await workspace.LoadDroneProjectAsync(project.ProjectFilePath);
            Assert.Equal("CIMPATH=map/map.json", ((DroneProjectMapLayersInfo)opened.GetMapViewLayersInfo()).MapUri);
            Assert.False(opened.IsSceneEnabledProject);
        }

        // JPEG files with the EXIF tags that drones write.
        private static class Exif
        {
            private sealed class Entry
            {
                public ushort Tag, Type; public uint Count; public byte[] Data;
            }

            private static Entry Ascii(ushort tag, string text) =>
                new Entry { Tag = tag, Type = 2, Count = (uint)text.Length + 1, Data = Encoding.ASCII.GetBytes(text + "\0") };

            private static Entry Long(ushort tag, uint value) => new Entry { Tag = tag, Type = 4, Count = 1, Data = BitConverter.GetBytes(value) };

            private static Entry Byte(ushort tag, byte value) => new Entry { Tag = tag, Type = 1, Count = 1, Data = new[] { value } };

            private static Entry Rationals(ushort tag, params double[] values)
            {
                var data = new List<byte>();
                foreach (var v in values)
                {
                    data.AddRange(BitConverter.GetBytes((uint)Math.Round(v * 10000)));
                    data.AddRange(BitConverter.GetBytes(10000u));
                }
                return new Entry { Tag = tag, Type = 5, Count = (uint)values.Length, Data = data.ToArray() };
            }

            private static double[] Dms(double value)
            {
                value = Math.Abs(value);
                double d = Math.Floor(value), m = Math.Floor((value - d) * 60);
                return new[] { d, m, (value - d - m / 60) * 3600 };
            }

            // Writes the IFD at the offset (values longer than four bytes after it); returns its bytes.
            private static byte[] Ifd(List<Entry> entries, uint offset)
            {
                var table = new List<byte>();
                var values = new List<byte>();
                uint valueOffset = offset + 2 + (uint)entries.Count * 12 + 4;
                table.AddRange(BitConverter.GetBytes((ushort)entries.Count));
                foreach (var e in entries.OrderBy(x => x.Tag))
                {
                    table.AddRange(BitConverter.GetBytes(e.Tag));
                    table.AddRange(BitConverter.GetBytes(e.Type));
                    table.AddRange(BitConverter.GetBytes(e.Count));
                    if (e.Data.Length <= 4)
                        table.AddRange(e.Data.Concat(new byte[4 - e.Data.Length]));
                    else
                    {
                        table.AddRange(BitConverter.GetBytes(valueOffset + (uint)values.Count));
                        values.AddRange(e.Data);
                    }
                }
                table.AddRange(BitConverter.GetBytes(0u));
                return table.Concat(values).ToArray();
            }

            public static byte[] Jpeg(string make, string model, int width, int height, DateTime taken, double lat, double lon, double alt)
            {
                var exif = new List<Entry> { Ascii(0x9003, taken.ToString("yyyy:MM:dd HH:mm:ss")), Long(0xA002, (uint)width), Long(0xA003, (uint)height) };
                var gps = new List<Entry>
                {
                    Ascii(1, lat >= 0 ? "N" : "S"), Rationals(2, Dms(lat)), Ascii(3, lon >= 0 ? "E" : "W"), Rationals(4, Dms(lon)),
                    Byte(5, 0), Rationals(6, alt)
                };
                var ifd0 = new List<Entry> { Ascii(0x010F, make), Ascii(0x0110, model), Long(0x8769, 0), Long(0x8825, 0) };
                // IFD0 first (its size fixes where the others go), then the EXIF and GPS IFDs.
                uint ifd0Size = (uint)Ifd(ifd0, 8).Length;
                uint exifOffset = 8 + ifd0Size;
                uint exifSize = (uint)Ifd(exif, exifOffset).Length;
                uint gpsOffset = exifOffset + exifSize;
                ifd0[2] = Long(0x8769, exifOffset);
                ifd0[3] = Long(0x8825, gpsOffset);
                var tiff = new List<byte> { (byte)'I', (byte)'I', 42, 0, 8, 0, 0, 0 };
                tiff.AddRange(Ifd(ifd0, 8));
                tiff.AddRange(Ifd(exif, exifOffset));
                tiff.AddRange(Ifd(gps, gpsOffset));

                var app1 = Encoding.ASCII.GetBytes("Exif\0\0").Concat(tiff).ToArray();
                var jpeg = new List<byte> { 0xFF, 0xD8, 0xFF, 0xE1 };
                jpeg.Add((byte)((app1.Length + 2) >> 8));
                jpeg.Add((byte)((app1.Length + 2) & 0xFF));
                jpeg.AddRange(app1);
                jpeg.AddRange(new byte[] { 0xFF, 0xC0, 0, 11, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 1, 1, 0x11, 0 });
                jpeg.AddRange(new byte[] { 0xFF, 0xD9 });
                return jpeg.ToArray();
            }
        }

        // The options sheet's new project page, made from the application's configuration, offers a template of
        // the id of the engine's default one (which the page selects) and offers a chosen template package only
        // while one is chosen. (Its initialization subscribes to the application's events, which need WPF.)
        [Fact]
        public void NewProjectOptionsPageOffersTheEnginesDefaultTemplateAndTheCustomOneWhileChosen()
        {
            var sheet = (ArcGIS.Desktop.Framework.Registry.PropertySheetRecord)Model.CustomizationRegistry.Find(ArcGIS.Desktop.Framework.Registry.esriCustomizationRecordType.esriRecTypePropertySheet, "esri_core_optionsPropertySheet");
            var record = sheet.Pages.Single(p => p.ID == "esri_drone2map_NewProjectOptionsViewModel");
            var page = (ArcGIS.Desktop.Drone2Map.PropertyPages.NewProjectOptionsViewModel)Activator.CreateInstance(typeof(Drone2MapModule).Assembly.GetType(record.ClassName), true);
            var options = new ArcGIS.Desktop.Drone2Map.PropertyPages.NewProjectOptions();
            options.Initialize();
            page.GetType().GetProperty("Options").SetValue(page, options);

            Assert.Single(page.Templates, t => t.Template.Id == options.ProjectTemplate.Template.Id);
            Assert.DoesNotContain(page.Templates, t => t.Template.Id == "Custom");
            options.CustomTemplate = "template.zip";
            Assert.Contains(page.Templates, t => t.Template.Id == "Custom");
            options.CustomTemplate = string.Empty;
            Assert.DoesNotContain(page.Templates, t => t.Template.Id == "Custom");
        }
        // The inspection template leaves a project's camera model unrefined and its mosaic without
        // orthorectification (when the project is not processed by the surface reconstruction engine).
        [Fact]
        public async Task InspectionTemplateKeepsTheCameraModelUnrefinedAndTheMosaicUnorthorectified()
        {
            var project = new OMDroneProject() { ProjectFolder = _folder, Name = "p", IsCreating = true };

            Assert.True(await ArcGIS.Desktop.Drone2Map.Project.Templates.OM.OMInspectionTemplate.Instance.ApplyToProjectAsync(project));

            Assert.Equal("NO_REFINE", project.ProcessingOptions.ComputeCameraModelParameters.Refine);
            Assert.Equal("None", project.GetOutputProductSetting<string>(ProjectProductTypeEnum.OMWorkspaceMosaicDataset, "orthorectMethod"));
        }
        // The engine's thermal template (of the id that a thermal project keeps) matches its images' sparse point cloud by terrain and makes dense point
        // clouds; the options stay so when the project reads them again. (Its products are told to the
        // application, which needs WPF, so its options are applied alone.)
        [Fact]
        public async Task ThermalTemplateSetsItsPointCloudMatchingAndDensityInTheSavedOptions()
        {
            var project = new OMDroneProject() { ProjectFolder = _folder, Name = "p", IsCreating = true };
            var options = project.ProcessingOptions.Clone();
            var template = Drone2MapTemplate.FromId("Thermal");
            var apply = template.GetType().GetMethod("ApplyOptionsToProjectAsync", BindingFlags.Instance | BindingFlags.NonPublic);

            Assert.True(await (Task<bool>)apply.Invoke(template, new object[] { project, options, new[] { ArcGIS.Desktop.Drone2Map.Project.Templates.OM.TemplateOptionsTypeEnum.General } }));
            await project.SaveProcessingOptionsAsync(options);

            var reread = new OMDroneProject() { ProjectFolder = _folder };
            Assert.Equal("ETM", reread.ProcessingOptions.GenerateLasPointCloudParameters.SparsePointCloudParameters.MatchingMethod);
            Assert.Equal(DenseMatchingQualityEnum.HIGH, reread.ProcessingOptions.PointCloudDensity);
        }

        // The waterbody sync of a surface reconstruction project: with no waterbody output it runs only to
        // clear the waterbody inputs that an earlier sync left.
        [Fact]
        public async Task The_waterbody_sync_runs_to_clear_the_inputs_of_a_removed_waterbody()
        {
            var project = new OMDroneProject() { Name = "w", ProjectFolder = Path.Combine(_folder, "w") };
            var task = new SynchronizeWaterbodyTask();
            Assert.False(await task.CanRunAsync(project, null));

            Directory.CreateDirectory(project.SurfaceReconProjectDirectory);
            File.WriteAllText(Path.Combine(project.SurfaceReconProjectDirectory, "w.sprj"), "");
            Assert.False(await task.CanRunAsync(project, null));

            Directory.CreateDirectory(Path.Combine(project.SurfaceReconProjectDirectory, "Inputs", "WB"));
            Assert.True(await task.CanRunAsync(project, null));
        }

        // The correction features sync: once the correction features are removed, it runs to clear what an
        // earlier sync handed to surface reconstruction.
        [Fact]
        public async Task The_correction_feature_sync_runs_to_clear_the_inputs_of_removed_correction_features()
        {
            var project = new OMDroneProject() { Name = "c", ProjectFolder = Path.Combine(_folder, "c") };
            var task = new SynchronizeCorrectionFeatureTask();
            Assert.False(await task.MustRunAsync(project, null));

            Directory.CreateDirectory(Path.Combine(project.SurfaceReconProjectDirectory, "Inputs", "CF"));
            File.WriteAllText(Path.Combine(project.SurfaceReconProjectDirectory, "c.sprj"), "");
            Assert.True(await task.CanRunAsync(project, null));
            Assert.True(await task.MustRunAsync(project, null));
        }

        // Adding one image to a project's flight data, or a batch of them, tells the listeners once.
        [Fact]
        public void FlightDataTellsItsListenersOnceForEachAddOrRemove()
        {
            var flightData = new ObservableDroneProjectFlightData();
            var changes = 0;
            flightData.ProjectImagesCollectionChanged += (s, e) => changes++;
            var first = WriteDroneImage("DJI_0001.JPG", 47.55, -122.31, 120.0, new DateTime(2024, 5, 1, 10, 0, 1));
            var second = WriteDroneImage("DJI_0002.JPG", 47.55, -122.31, 120.0, new DateTime(2024, 5, 1, 10, 0, 2));

            Assert.True(flightData.AddImage(new OMDroneProjectImage { Path = first }));
            Assert.Equal(1, changes);
            Assert.True(flightData.AddImages(new[] { new OMDroneProjectImage { Path = second } }));
            Assert.Equal(2, changes);
            Assert.True(flightData.RemoveImages(new[] { first, second }));
            Assert.Equal(3, changes);
        }

        // The 3D product options of a project that makes the OSGB and the 3D PDF mesh show both as on.
        [Fact]
        public void The3DProductOptionsShowTheOsgbAndPdf3DMeshesOfTheProjectAsOn()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var project = new OMDroneProject() { ProjectFolder = _folder, Name = "p", IsCreating = true };
            var enabled = (List<OutputProductInfo>)typeof(DroneProject).GetProperty("_enabledOutputProductTypes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(project);
            enabled.Add(workspace.CreateOutput(ProjectProductTypeEnum.Osgb3D).AsInfo());
            enabled.Add(workspace.CreateOutput(ProjectProductTypeEnum.Pdf3D).AsInfo());

            var vm = new ArcGIS.Desktop.Drone2Map.Project.Options.OM.Products.OM3DProductOptionsViewModel(project);
            vm.Initialize();

            var parameters = (OMProducts3DParameters)vm.Parameters;
            Assert.True(parameters.CreateMeshOutputOSGB);
            Assert.True(parameters.CreateMeshOutputPDF3D);
        }
    }
}
