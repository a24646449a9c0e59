using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Drone2Map;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using ArcGIS.Desktop.Drone2Map.Services;
using ArcGIS.Desktop.Drone2Map.Util;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.Drone2Map
{
    [Collection("Framework model")]
    public class ProjectOutputTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "d2m-outputs-" + Guid.NewGuid().ToString("N"));

        public ProjectOutputTests()
        {
            Directory.CreateDirectory(_folder);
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

        // A new project with its folders (enabling the template's products tells the application's
        // events, which need WPF).
        private static Task<OMDroneProject> NewProjectAsync(string folder, string name)
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var project = new OMDroneProject() { Name = name, ProjectFolder = Path.Combine(folder, name), Template = Drone2MapTemplate.FromTemplateEnum(workspace.DefaultTemplate) };
            project.InitializeProjectFolders();
            return Task.FromResult(project);
        }

        // A raster as the engine writes it: a TIFF whose header gives its size and its samples
        // (bands) per pixel.
        private string WriteTiff(string name, ushort samplesPerPixel)
        {
            var path = Path.Combine(_folder, "engine", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var entries = new List<(ushort Tag, ushort Type, uint Count, uint Value)>
            {
                (256, 3, 1, 1),                      // ImageWidth
                (257, 3, 1, 1),                      // ImageLength
                (258, 3, 1, 8),                      // BitsPerSample
                (259, 3, 1, 1),                      // Compression: none
                (262, 3, 1, samplesPerPixel == 1 ? 1u : 2u), // Photometric: black is zero / RGB
                (273, 4, 1, 0),                      // StripOffsets (set below)
                (277, 3, 1, samplesPerPixel),        // SamplesPerPixel
                (278, 3, 1, 1),                      // RowsPerStrip
                (279, 4, 1, samplesPerPixel),        // StripByteCounts
            };
            var ifdSize = 2 + entries.Count * 12 + 4;
            var dataOffset = (uint)(8 + ifdSize);
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(new[] { (byte)'I', (byte)'I' });
                writer.Write((ushort)42);
                writer.Write(8u);
                writer.Write((ushort)entries.Count);
                foreach (var (tag, type, count, value) in entries)
                {
                    writer.Write(tag);
                    writer.Write(type);
                    writer.Write(count);
                    var v = tag == 273 ? dataOffset : value;
                    if (type == 3)
                    {
                        writer.Write((ushort)v);
                        writer.Write((ushort)0);
                    }
                    else
                        writer.Write(v);
                }
                writer.Write(0u);
                writer.Write(new byte[samplesPerPixel]);
            }
            return path;
        }

        // The catalog dates the open project's flight data by when the project made its image
        // centers (kept with the project), not by the geodatabase's file times.
        [Fact]
        public async Task FlightDataIsDatedByWhenItsImageCentersWereMade()
        {
            var project = await NewProjectAsync(_folder, "Site F");
            var imageCenters = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.ImageCenters);
            var path = Path.Combine(project.ProjectFolder, "data.gdb", "ImageCenters");
            Newtonsoft.Json.JsonConvert.PopulateObject(Newtonsoft.Json.JsonConvert.SerializeObject(new { path, created = new DateTime(2023, 4, 5, 10, 0, 0) }), imageCenters);
            var current = typeof(Drone2MapService).GetProperty(nameof(Drone2MapService.CurrentD2MProject));
            var outputs = (List<IProjectOutput>)typeof(DroneProject).GetProperty("_projectOutputs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(project);
            outputs.Add(imageCenters);
            current.SetValue(Drone2MapModule.Instance.D2MService, project);
            try
            {
                var item = new ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model.CatalogableFlightDataItem(project, new List<IProjectOutput> { imageCenters });
                await item.SetDateAsync();

                Assert.Equal(new DateOnly(2023, 4, 5), item.ItemDate);
            }
            finally
            {
                current.SetValue(Drone2MapModule.Instance.D2MService, null);
            }
        }

        // A saved project's inspection entries open again as the inspection viewer's outputs, each on
        // the viewer's feature class of its geometry kind.
        [Fact]
        public void SavedInspectionEntriesOpenAgainOnTheViewersFeatureClasses()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var serializer = Newtonsoft.Json.JsonSerializer.Create(ArcGIS.Desktop.Drone2Map.Workspace.WorkspaceInterface.DefaultJsonSerializerSettings);

            var points = Assert.IsType<InspectionViewerEntryPointsOutput>(workspace.ParseProjectOutputJson(Newtonsoft.Json.Linq.JObject.Parse("{\"type\":\"Inspection Points\"}"), serializer));
            var areas = Assert.IsType<InspectionViewerEntryAOIsOutput>(workspace.ParseProjectOutputJson(Newtonsoft.Json.Linq.JObject.Parse("{\"type\":\"Inspection AOIS\"}"), serializer));

            Assert.Equal(ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.InspectionFeatureClassController.GetFeatureClassName(points.GeometryType), points.FeatureClassName);
            Assert.Equal(ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.InspectionFeatureClassController.GetFeatureClassName(areas.GeometryType), areas.FeatureClassName);
            Assert.Equal(ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon, areas.GeometryType);
        }

        // The engine makes each product it knows as an output of that product's type, with the
        // kind of data the type is; a type it doesn't make gives no output.
        [Fact]
        public void EngineMakesEachProductAsAnOutputOfItsType()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var made = new List<ProjectProductTypeEnum>();
            foreach (ProjectProductTypeEnum type in Enum.GetValues(typeof(ProjectProductTypeEnum)))
            {
                var output = workspace.CreateOutput(type);
                if (output == null)
                    continue;
                made.Add(type);
                Assert.Equal(type, output.Type);
            }
            Assert.Contains(ProjectProductTypeEnum.Orthomosaic, made);
            Assert.Contains(ProjectProductTypeEnum.Dsm, made);
            Assert.Contains(ProjectProductTypeEnum.LasPointCloud, made);
            Assert.Contains(ProjectProductTypeEnum.SlpkMesh3D, made);
            Assert.Contains(ProjectProductTypeEnum.DsmContours, made);
            Assert.Contains(ProjectProductTypeEnum.DsmShadedRelief, made);
            Assert.Contains(ProjectProductTypeEnum.Gcp, made);
            Assert.DoesNotContain(ProjectProductTypeEnum.DtmContours, made);

            Assert.Equal(ProjectProductDataTypeEnum.Raster, workspace.CreateOutput(ProjectProductTypeEnum.Dtm).DataType);
            Assert.Equal(ProjectProductDataTypeEnum.ClippedRaster, workspace.CreateOutput(ProjectProductTypeEnum.ClippedDsm).DataType);
            Assert.Equal(ProjectProductDataTypeEnum.PointCloud, workspace.CreateOutput(ProjectProductTypeEnum.LasPointCloud).DataType);
            Assert.Equal(ProjectProductDataTypeEnum.Mesh, workspace.CreateOutput(ProjectProductTypeEnum.SlpkMesh3D).DataType);
            Assert.Equal(".lasd", workspace.CreateOutput(ProjectProductTypeEnum.LasPointCloud).DefaultExtension);
        }

        // Which products a project prefers: the terrain model before the surface model as the
        // project's elevation, the clipped orthomosaic before the orthomosaic for tile packages,
        // the LAS dataset before the zLAS point cloud; and the licence a product needs.
        [Fact]
        public void ProductsRankAsSourcesAndNeedTheirLicence()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var dtm = (ISourceForElevationSourceOutput)workspace.CreateOutput(ProjectProductTypeEnum.Dtm);
            var dsm = (ISourceForElevationSourceOutput)workspace.CreateOutput(ProjectProductTypeEnum.Dsm);
            Assert.True(dtm.ElevationSourcePriority < dsm.ElevationSourcePriority);

            var clippedOrtho = (ITilePackageSource)workspace.CreateOutput(ProjectProductTypeEnum.ClippedOrthomosaic);
            var ortho = (ITilePackageSource)workspace.CreateOutput(ProjectProductTypeEnum.Orthomosaic);
            var userDsm = (ITilePackageSource)workspace.CreateOutput(ProjectProductTypeEnum.UserAddedDsm);
            var order = new[] { userDsm, clippedOrtho, ortho }.OrderBy(x => x.TilePackagePriority).Select(x => x.Type).ToList();
            Assert.Equal(new[] { ProjectProductTypeEnum.Orthomosaic, ProjectProductTypeEnum.ClippedOrthomosaic, ProjectProductTypeEnum.UserAddedDsm }, order);

            var las = (IPointCloudPriority)workspace.CreateOutput(ProjectProductTypeEnum.LasPointCloud);
            var zlas = (IPointCloudPriority)workspace.CreateOutput(ProjectProductTypeEnum.ZLasPointCloud);
            Assert.True(las.PointCloudPriority < zlas.PointCloudPriority);

            Assert.Equal(ProjectProductTypeEnum.DsmShadedRelief, ((IShadedReliefSource)dsm).ShadedReliefToGenerate);
            Assert.Equal(ProjectProductTypeEnum.ClippedDtm, ((IClipSource)dtm).DerivedClippedProductType);
            Assert.Equal(Drone2MapLicenseLevelEnum.Advanced, workspace.CreateOutput(ProjectProductTypeEnum.SlpkMesh3D).MinimumLicenseLevel);
            Assert.Equal(Drone2MapLicenseLevelEnum.Standard, workspace.CreateOutput(ProjectProductTypeEnum.SlpkDSMPointCloud).MinimumLicenseLevel);
        }

        // A terrain model the engine made comes into the project's product folder under the
        // project's name, with its auxiliary files beside it; the engine's file stays where it was.
        // The band count is read from the raster's header.
        [Fact]
        public async Task ProductIsCopiedIntoTheProjectWithItsAuxiliaryFiles()
        {
            var project = await NewProjectAsync(_folder, "Site A");
            var source = WriteTiff("dtm.tif", 1);
            File.WriteAllText(source + ".aux.xml", "<PAMDataset/>");
            var dtm = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.Dtm);
            dtm.SourceProductPath = source;
            dtm.AddSourceAuxFile(source + ".aux.xml");

            Assert.True(await dtm.CopyToAsync(project, CreateProjectOutputFlags.Overwrite));

            Assert.StartsWith(Path.GetFullPath(project.ProjectFolder), Path.GetFullPath(dtm.OutputPath));
            Assert.Equal("Site_A_Dtm.tif", Path.GetFileName(dtm.OutputPath));
            Assert.True(File.Exists(dtm.OutputPath));
            Assert.True(File.Exists(source));
            Assert.Equal(source, dtm.OriginatingProductPath);
            var aux = Assert.Single(dtm.AuxFiles);
            Assert.Equal(Path.GetDirectoryName(dtm.OutputPath), Path.GetDirectoryName(aux));
            Assert.True(File.Exists(aux));
            Assert.Equal(1, await ((IRasterOutput)dtm).GetBandCountAsync());

            // Without overwrite, a product already in the project stays as it is.
            var again = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.Dtm);
            again.SourceProductPath = source;
            Assert.False(await again.CopyToAsync(project, CreateProjectOutputFlags.None));
        }

        // An orthomosaic copied with DeleteSource leaves nothing at the engine's path; one created
        // in place stays where the engine wrote it.
        [Fact]
        public async Task ProductIsMovedOrKeptInPlaceAsAsked()
        {
            var project = await NewProjectAsync(_folder, "Site B");
            var moved = WriteTiff("ortho.tif", 3);
            var ortho = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.Orthomosaic);
            ortho.SourceProductPath = moved;

            Assert.True(await ortho.CopyToAsync(project, CreateProjectOutputFlags.Overwrite | CreateProjectOutputFlags.DeleteSource));
            Assert.False(File.Exists(moved));
            Assert.True(File.Exists(ortho.OutputPath));
            Assert.Equal(3, await ((IRasterOutput)ortho).GetBandCountAsync());

            var inPlace = WriteTiff("dsm.tif", 1);
            var dsm = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.Dsm);
            dsm.SourceProductPath = inPlace;
            Assert.True(await dsm.CopyToAsync(project, CreateProjectOutputFlags.CreateInPlace));
            Assert.Equal(inPlace, dsm.OutputPath);
        }

        // An OBJ mesh gets its material library line rewritten after the copy; an empty OBJ file
        // has nothing to rewrite and stays in the project as it was copied.
        [Fact]
        public async Task EmptyObjMeshStaysInTheProjectAfterItsCopy()
        {
            var project = await NewProjectAsync(_folder, "Site O");
            var source = Path.Combine(_folder, "engine", "mesh.obj");
            Directory.CreateDirectory(Path.GetDirectoryName(source));
            File.WriteAllText(source, "");
            var obj = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.ObjMesh);
            obj.SourceProductPath = source;

            Assert.True(await obj.CopyToAsync(project, CreateProjectOutputFlags.Overwrite));
            Assert.True(File.Exists(obj.OutputPath));
            Assert.False(File.Exists(obj.OutputPath + ".tmp"));
        }

        // A spectral index layer that the indices gallery records is made in place: its path is
        // the index layer's URI and it keeps the product it was computed from; its clipped
        // counterpart is the clipped index layer of its kind.
        [Fact]
        public async Task IndexLayerIsRecordedInPlaceAndClipsToItsKind()
        {
            var project = await NewProjectAsync(_folder, "Site I");
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var ortho = workspace.CreateOutput(ProjectProductTypeEnum.Orthomosaic);
            ortho.SourceProductPath = WriteTiff("ortho.tif", 4);
            Assert.True(await ortho.CopyToAsync(project, CreateProjectOutputFlags.Overwrite));

            var index = Assert.IsType<SpectralIndexOutput>(workspace.CreateOutput(ProjectProductTypeEnum.SAVIIndexLayer));
            index.SetLayerSource(ortho);
            index.SourceProductPath = "CIMPATH=map/savi_ortho.json";
            Assert.True(await index.CopyToAsync(project, CreateProjectOutputFlags.Overwrite));
            Assert.Equal("CIMPATH=map/savi_ortho.json", index.OutputPath);
            Assert.True(await index.OutputExistsAsync());
            Assert.Equal(ortho.OutputPath, index.LayerSourcePath);

            var clipped = ClipAreaService.Instance.GetCorrespondingClippedProduct(project, index);
            Assert.IsType<ClippedSpectralIndexOutput>(clipped);
            Assert.Equal(ProjectProductTypeEnum.ClippedSAVIIndexLayer, clipped.Type);
            Assert.Null(ClipAreaService.Instance.GetCorrespondingClippedProduct(project, null));
        }

        // The surface contours are backed up beside the surface model's results and their
        // shapefile goes to the surface model's contours folder; a table of the project data
        // geodatabase goes there under its feature class's name.
        [Fact]
        public async Task VectorProductsGoToTheirFoldersAndGeodatabase()
        {
            var project = await NewProjectAsync(_folder, "Site C");
            var contours = (ContourOutput)Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.DsmContours);
            Assert.Equal(ProjectProductDataTypeEnum.Vector, contours.DataType);
            Assert.Equal(Path.Combine(project.SurfaceReconResultsDirectory, "DSM", "backup", "contours"), contours.GetBackupDirectory(project));
            var auxFolder = await (Task<string>)typeof(ContourOutput).GetMethod("GetProjectAuxOutputTargetPathAsync", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(contours, new object[] { project });
            Assert.Equal(Path.Combine(project.ProjectFolder, "Products", "2D", "DSM", "Contours"), auxFolder);

            project.ProjectDataGdbPath = Path.Combine(project.ProjectFolder, "data.gdb");
            var points = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.SolutionPointTable);
            Assert.Equal("SolutionPoints", ((IProjectDataGdbEntity)points).EntityName);
            Assert.Equal(Path.Combine(project.ProjectDataGdbPath, "SolutionPoints"), await points.GetProjectOutputTargetPathAsync(project));
        }

        // The step after processing asks for the report to be updated only when a task before it
        // made one of the report's products.
        [Fact]
        public async Task ReportIsUpdatedAfterProcessingOnlyWhenAReportedProductWasMade()
        {
            var project = await NewProjectAsync(_folder, "Site D");
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var made = new OMProcessingTaskResponse(OMProcessingStepEnum.Products2d, OMProductStepEnum.Dsm, OMProcessingTaskId.DsmFromSurfaceReconFolder);
            made.AddOutput(workspace.CreateOutput(ProjectProductTypeEnum.Dsm));
            var other = new OMProcessingTaskResponse(OMProcessingStepEnum.Products2d, OMProductStepEnum.Dsm, OMProcessingTaskId.DsmFromSurfaceReconFolder);
            other.AddOutput(workspace.CreateOutput(ProjectProductTypeEnum.DsmContours));

            var cleanup = new OMPostProcessingCleanupTask();
            var response = await cleanup.RunAsync(project, new OMPostProcessingParameters { ProcessingResponses = new[] { other } }, System.Threading.CancellationToken.None);
            Assert.False(response.IsError);
            Assert.False(await cleanup.ShouldUpdateHTMLReportAsync(project, response));

            await cleanup.RunAsync(project, new OMPostProcessingParameters { ProcessingResponses = new[] { other, made } }, System.Threading.CancellationToken.None);
            Assert.True(await cleanup.ShouldUpdateHTMLReportAsync(project, response));
        }

        // The orthomosaic's name follows the engine that made it: a true ortho when SURE made it.
        [Fact]
        public void OrthomosaicIsNamedAfterTheEngineThatMadeIt()
        {
            Assert.Equal("Orthomosaic", StringUtils.Instance.GetOrthoResourceString(false, "Orthomosaic"));
            Assert.Equal("TrueOrtho", StringUtils.Instance.GetOrthoResourceString(true, "Orthomosaic"));
            Assert.Equal("SUREOrthoTiles", StringUtils.Instance.GetOrthoResourceString(true, "OrthomosaicTiles"));
            Assert.Equal("NoSuchString", StringUtils.Instance.GetOrthoResourceString(true, "NoSuchString"));

            var ortho = Drone2MapModule.Instance.WorkspaceEngineInterface.CreateOutput(ProjectProductTypeEnum.Orthomosaic);
            Assert.Equal("OM", OutputProductUtils.Instance.GetEngineForOutput(ortho));
            ortho.AddProperty(Constants.c_Engine, ServiceContracts.ProcessingEngineEnum.SURE);
            Assert.Equal("SURE", OutputProductUtils.Instance.GetEngineForOutput(ortho));
            Assert.Equal("True Ortho", ortho.OutputName);
        }

        // A derived product follows the product it was made from.
        [Fact]
        public void DerivedProductTakesTheProductItWasMadeFromAsItsSource()
        {
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            var tiles = workspace.CreateOutput(ProjectProductTypeEnum.OrthomosaicTiles);
            var dsm = (IDerivedOutput)workspace.CreateOutput(ProjectProductTypeEnum.Dsm);
            Assert.Null(dsm.SourceDependencySet);

            Assert.Same(dsm, OutputProductUtils.Instance.ApplySourceDependencySetToOutput(dsm, tiles));
            Assert.Equal(new[] { ProjectProductTypeEnum.OrthomosaicTiles }, dsm.SourceDependencySet.Dependencies);
        }

        // The profiles gallery offers elevation profiles once the open project has an elevation
        // product, and spectral profiles once it has an orthomosaic.
        [Fact]
        public async Task ProfilesGalleryOffersProfilesOfTheProductsTheProjectHas()
        {
            var project = await NewProjectAsync(_folder, "Site P");
            // The open project and its products are set directly: SetCurrentProjects and enabling
            // product types tell the application's states and events (WPF).
            var current = typeof(Drone2MapService).GetProperty(nameof(Drone2MapService.CurrentD2MProject));
            var outputs = (List<IProjectOutput>)typeof(DroneProject).GetProperty("_projectOutputs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(project);
            var workspace = Drone2MapModule.Instance.WorkspaceEngineInterface;
            current.SetValue(Drone2MapModule.Instance.D2MService, project);
            try
            {
                outputs.Add(workspace.CreateOutput(ProjectProductTypeEnum.ElevationProfile));
                Assert.False(await ProfileChartUtils.Instance.ProductsExist(ProfileTypeEnum.Elevation));

                outputs.Add(workspace.CreateOutput(ProjectProductTypeEnum.Dsm));
                Assert.True(await ProfileChartUtils.Instance.ProductsExist(ProfileTypeEnum.Elevation));
                Assert.False(await ProfileChartUtils.Instance.ProductsExist(ProfileTypeEnum.Spectral));

                outputs.Add(workspace.CreateOutput(ProjectProductTypeEnum.Orthomosaic));
                Assert.True(await ProfileChartUtils.Instance.ProductsExist(ProfileTypeEnum.Spectral));
            }
            finally
            {
                current.SetValue(Drone2MapModule.Instance.D2MService, null);
            }
        }
    }
}
