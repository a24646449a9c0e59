using System;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    /// <summary>
    /// Which of the surface reconstruction's point clouds a run works from.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal enum SurePointCloudType
    {
        Dsm = 4680,
        ThreeD = 4681,
        Raw = 4800
    }

    /// <summary>
    /// The formats that an integrated mesh run writes; several at once.
    /// </summary>
    [Flags]
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal enum SureMeshFormats
    {
        NONE = 0,
        SLPK = 1,
        ThreeDTiles = 2,
        DAE = 4,
        OBJ = 8,
        OSGB = 16
    }

    /// <summary>
    /// Native parameter block of a surface reconstruction run: the point cloud, the images'
    /// orientations and spatial reference files, and the reconstruction folder.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal struct SureProcessingParameters
    {
        public string Quality;
        public string LasFolder;
        public SurePointCloudType CloudType;
        public double Gsd;
        public string OrientationFile;
        public string Scenario;
        public string SpatialReferenceFile;
        public string SurfaceReconFolder;
        [MarshalAs(UnmanagedType.I1)]
        public bool UseGPU;
    }

    /// <summary>
    /// Native parameter block of the integrated mesh's generation.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal struct SureMeshGenerationParameters
    {
        [MarshalAs(UnmanagedType.I1)]
        public bool EnhanceMesh;
        [MarshalAs(UnmanagedType.I1)]
        public bool ThreeDTilesOverimpose;
        public SureMeshFormats MeshFormats;
        public string SpatialReferenceXML;
    }

    /// <summary>
    /// The result of a surface reconstruction run: whether it succeeded, the engine's message and
    /// the folder it wrote.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    internal interface ISureProcessingResult
    {
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool GetSuccess();
        string GetResponse();
        string GetOutputPath();
        // The images' orientations file and the spatial reference file that a raw point cloud run
        // wrote (the runs from the raw cloud read them).
        string GetOrientationFile();
        string GetSpatialReferenceFile();
    }
}
