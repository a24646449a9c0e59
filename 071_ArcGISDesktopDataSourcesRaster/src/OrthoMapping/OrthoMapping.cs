/*
 * Gathers the shared contracts of ortho mapping: the data that a workspace wizard and a products
 * wizard hold, and enums for creation mode, product kind, mesh kind, DEM mode, elevation source
 * and inspector state. It also declares the callback interfaces through which the image viewer,
 * the image list and the GCP table notify one another. Nothing here holds state or code; each
 * interface fixes only the members an implementing class must provide. The enums fix integer
 * values, which follow declaration order unless a member is set explicitly.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;

using OMI = ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    using Utils = ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

    #region Interfaces

    /// <summary>
    /// Holds the inputs a workspace wizard collects; each member is readable and writable except
    /// ImgWksCreationMode, which has only a getter and so cannot be changed through this interface.
    /// </summary>
    internal interface IOrthoWorkspaceWizardData
    {
        string WorkspaceName { get; set; }
        string WorkspaceDescription { get; set; }

        string DefaultReferenceDEM { get; set; }
        string ImageCollectionInfoFile { get; set; }
        string LidarDataRefsInfoFile { get; set; }

        bool ManageImageCollectionInSDE { get; set; }

        Basemap Basemap { get; set; }
        OMI.esriImageMappingWksType WorkspaceType { get; set; }
        OMI.esriOrthoWksType ImageCollectionType { get; set; }

        string ParallelProcessingFactor { get; set; }
        string ScenarioType { get; set; }

        double ForwardOverlap { get; set; }
        double SidewardOverlap { get; set; }

        bool AllowAdjustmentReset { get; set; }

        /// <summary>
        /// ImportAndUsePreparedData heads the Prepared* group that follows, which carries strings
        /// plus one bool and one ItemInfoValue.
        /// </summary>
        bool ImportAndUsePreparedData { get; set; }
        bool PreparedCollectionIsAdjusted { get; set; }
        string PreparedImageCollection { get; set; }
        ItemInfoValue PreparedImageCollectionIIV { get; set; }
        string PreparedControlPoints { get; set; }
        string PreparedSolutionPoints { get; set; }
        string PreparedSolutionTable { get; set; }
        string PreparedSolutionDSM { get; set; }
        string PreparedFiducialPoints { get; set; }
        string PreparedFiducialTemplates { get; set; }

        bool UsePreparedInputDataByRef { get; set; }

        bool IsRemoteProcessing { get; set; }

        string RasterType { get; set; }
        Utils.ObservableNativePSWrapper ImageCollectionProperties { get; set; }
        Utils.ObservableDynamicObject ImageCollectionLoaderOptions { get; set; }
        string[] GeoTransformations { get; set; }
        System.Collections.ObjectModel.ReadOnlyDictionary<string, object>[] SatelliteSensorInputGroups { get; set; }
        System.Collections.ObjectModel.ObservableCollection<object> Cameras { get; set; }
        esriImgWksCreationMode ImgWksCreationMode { get; }
        bool AddGenericDroneCollectionByFolder { get; set; }
    }

    /// <summary>
    /// OM is 0, RM is 1 and Both is 2; esriImgWksCreationModeOM and esriImgWksCreationModeRM are
    /// aliases of 0 and 1.
    /// </summary>
    internal enum esriImgWksCreationMode
    {
        /// <summary>
        /// esriImgWksCreationModeRMSelectedContainer follows esriImgWksCreationModeRM, which is 1,
        /// so it takes 2, the value of Both; the two therefore compare equal and cannot both be
        /// case labels in one switch.
        /// </summary>
        OM, RM, Both
        // The module's launchers name the modes so; a reality workspace may go into the selected container.
        , esriImgWksCreationModeOM = OM, esriImgWksCreationModeRM = RM, esriImgWksCreationModeRMSelectedContainer
    }

    /// <summary>
    /// Read-only view of the products wizard: one ObservableNativePSWrapper for each kind of
    /// generation parameters, plus the mode and collection facts. IsObliqueCollection is the only
    /// settable member and NotifyPropertyChanged is the only method.
    /// </summary>
    internal interface IOrthoProductsWizardData
    {
        esriOrthoProductsWizardMode WizardMode { get; }

        double ImageCollectionCellsize { get; }
        string ImageCollectionCellsizeUnit { get; }
        bool IsObliqueCollection { get; set; }

        Utils.ObservableNativePSWrapper CustomizationParameters { get; }

        Utils.ObservableNativePSWrapper PointCloudGenerationParameters { get; }

        Utils.ObservableNativePSWrapper DEMGenerationParameters { get; }
        Utils.ObservableNativePSWrapper DSMGenerationParameters { get; }
        Utils.ObservableNativePSWrapper DTMGenerationParameters { get; }

        Utils.ObservableNativePSWrapper MosaicCandidateSelectionParameters { get; }
        Utils.ObservableNativePSWrapper SeamlineGenerationParameters { get; }
        Utils.ObservableNativePSWrapper ColorBalancingParameters { get; }
        Utils.ObservableNativePSWrapper OrthomosaicGenerationParameters { get; }

        Utils.ObservableNativePSWrapper DSMOrthomosaicGenerationParameters { get; }

        Utils.ObservableNativePSWrapper DSMMeshGenerationParameters { get; }

        Utils.ObservableNativePSWrapper ThreeDPointCloudGenerationParameters { get; }
        Utils.ObservableNativePSWrapper ThreeDMeshGenerationParameters { get; }
        Utils.ObservableNativePSWrapper GaussianSplatsGenerationParameters { get; }

        Utils.ObservableNativePSWrapper AdditionalDerivedProductsParameters { get; }

        bool IsRealityMapping { get; }
        bool IsRemoteProcessingMode { get; }

        void NotifyPropertyChanged();
    }

    /// <summary>
    /// Values run in declaration order from DSM = 0 to Custom = 8.
    /// </summary>
    internal enum esriOrthoProductsWizardMode
    {
        DSM, DTM, Orthomosaic, DSMOrthomosaic, DSMMesh, ThreeDPointCloud, ThreeDMesh, GaussianSplats, Custom
    }

    /// <summary>
    /// Here DSMMesh is 0, ThreeDMesh is 1 and GaussianSplats is 2, while the same names in
    /// esriOrthoProductsWizardMode are 4, 6 and 7. A numeric cast between the two enums therefore
    /// does not keep the name, so convert by name or with a switch.
    /// </summary>
    internal enum MeshType
    {
        DSMMesh, ThreeDMesh, GaussianSplats
    }

    /// <summary>
    /// Every member returns a Task. Templates are addressed by an integer oid and fiducials by an
    /// image id. QueryTemplatesAsync and QueryFiducialsAsync return a plain Task, so any queried
    /// data does not come back as their return value.
    /// </summary>
    internal interface IFiducialSupport
    {
        Task QueryTemplatesAsync();
        Task UpdateTemplateAsync(int oid, int imagOid, MapPoint center, MapPoint corner, string position);
        Task ImportTemplatesAsync(string tblPath);
        Task ExportTemplatesAsync(string tblPath, List<object> photoList);
        Task ResetTemplateAsync(int oid);
        Task InsertTemplateAsync(int oid);
        Task DeleteTemplateAsync(int oid);

        Task QueryFiducialsAsync(int imageId);
        Task UpdateFiducialAsync(int oid, double imageX, double imageY, int status, bool bStatusOnly);
        /// <summary>
        /// Takes a selection string, an integer filter index, a fiducial query string and a camera
        /// filter, and returns a three-part tuple made of an int array, a string array and one
        /// string.
        /// </summary>
        Task<Tuple<int[], string[], string>> QueryImageListAsync(
            string selString, int filterIndex, string fiducialQueryString, string cameraFilter);
        Task<string> QueryImageExtentAsync(int imageId);
        Task<bool> RunComputeFiducialsAsync(string whereclause, string fcs);
        Task<bool> RunUpdateInteriorOrientationAsync(string whereclause, string fcs, int fcsid, bool fcsOnly);
        Task PopulateFiducialsTableAsync(string cameraID, int imageId, double[] coordsX, double[] coordsY);
    }

    /// <summary>
    /// InitializeAsync receives the parent contents provider and a callback taking a string and an
    /// object for state changes. UninitializeAsync is its counterpart, and OnWizardDataChanged and
    /// IsDirty are the only synchronous members.
    /// </summary>
    internal interface IContentProviderSubPage
    {
        Task InitializeAsync(Controls.IContentsProvider parent, Action<string, object> onStateChangedAction);
        Task UninitializeAsync();

        void OnWizardDataChanged();

        bool IsDirty { get; }
    }

    internal interface IProductItem
    {
        string WorkspacePath { get; }
        OMI.esriOrthoWksItemType WksItemType { get; }
        IOrthoWksItemInfoInterop WksItemInfo { get; }
    }

    internal interface IProductServiceItem
    {
        string HostPortal { get; }
        string PortalFolderID { get; }
        bool IsHostedItem { get; }
    }

    /// <summary>
    /// RefDEM is 0, InputDEM is 1 and DEMProduct is 2.
    /// </summary>
    internal enum esriDEMMode
    {
        RefDEM, InputDEM, DEMProduct
    }

    /// <summary>
    /// AverageZFromDEM is 0, ConstantZ is 1, DEM is 2 and AverageZFromMetadata is 3, so reordering
    /// members changes any value held as an integer.
    /// </summary>
    internal enum esriElevationSrcType
    {
        AverageZFromDEM, ConstantZ, DEM, AverageZFromMetadata
    }

    /// <summary>
    /// Unlike IImageListSync, whose members return plain Task, each member here returns a value to
    /// the caller: an int, a string or a CIMDataConnection.
    /// </summary>
    internal interface IImageViewerSync
    {
        Task<int> OnImageTiePointUpdatedAsync(int gcpOID, int gcpPID, int imgOID, int tpOID, MapPoint point);
        Task<string> OnProjectPointAsync(MapPoint point, string wkt);
        Task<ArcGIS.Core.CIM.CIMDataConnection> OnSharpenImageAsync(ArcGIS.Core.CIM.CIMDataConnection dataConn, bool yes);
    }
    /// <summary>
    /// Each member takes the same four integers gcpOID, gcpPID, imgOID and tpOID, except
    /// OnQueryOverlappingImagesAsync, which takes the first two with an Envelope and a string named
    /// ImageIDs.
    /// </summary>
    internal interface IImageListSync
    {
        Task OnSelectedImageChangedAsync(int gcpOID, int gcpPID, int imgOID, int tpOID);
        Task OnImageTiePointIDRecievedAsync(int gcpOID, int gcpPID, int imgOID, int tpOID);
        Task OnDeleteTiePointAsync(int gcpOID, int gcpPID, int imgOID, int tpOID);
        Task OnQueryOverlappingImagesAsync(int gcpOID, int gcpPID, Envelope aoi, string ImageIDs);
    }

    /// <summary>
    /// OnAddTiePointModeChanged is the only synchronous member; the rest return Task.
    /// OnUpdateGCPPropertyAsync applies one property and one value across an array of oids.
    /// </summary>
    internal interface IGCPTableSync
    {
        Task OnAddGCPAsync(MapPoint point, string datumXml);
        Task OnRefreshAsync();
        Task OnToggleFilterByWorkflowMapExtentAsync();
        Task OnSelectedGCPChangedAsync(int oid, int pid);
        Task OnUpdateGCPPropertyAsync(int[] oids, esriGCPProperty property, object value);
        Task OnImportGCPsAsync();
        Task OnDeleteGCPOrLinksAsync(int oid, int pid, bool onlyLinks);
        Task OnDeleteAllGCPsAsync();
        Task OnGCPMangerOptionsAsync();
        void OnAddTiePointModeChanged(esriTiePointAddMode mode);
    }

    /// <summary>
    /// Initialized is 0, Adjusted is 1 and TiePointsAnalyzed is 2.
    /// </summary>
    internal enum esriImageInspectorState
    {
        Initialized, Adjusted, TiePointsAnalyzed
    }

    /// <summary>
    /// Every member is read-only: names and paths as strings, the inspection SpatialReference and
    /// the IsAdjusted flag.
    /// </summary>
    internal interface IInspectionViewerConfigProvider
    {
        string Name { get; }
        string HomePath { get; }

        string ImageListFilePath { get; }
        string ImageCollectionPath { get; }
        string ControlPointsPath { get; }
        string SolutionPointsPath { get; }
        string InspectionFeaturesDBPath { get; }

        SpatialReference InspectionSpatialReference { get; }
        bool IsAdjusted { get; }
    }
    #endregion Interfaces
}
