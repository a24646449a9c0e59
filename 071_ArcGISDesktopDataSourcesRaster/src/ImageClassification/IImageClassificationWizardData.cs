/*
 * Defines the choices and shared state of an image-classification wizard. The choices are the
 * application, the method, and whether classification is pixel or object based. The state covers
 * the input, schema, segmentation, training samples, classifier file, and the classified, merged
 * and reclassified outputs that later pages read, plus flags recording which of these were
 * updated. Helper queries report which phases apply and pick the segmented image, schema and
 * samples to use. Smaller interfaces cover dragging within a schema tree, keeping an object
 * labeler in step with image collection views, and syncing a state from a region-sites flag and a
 * sample count.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    using System;
    using System.Threading.Tasks;
    using ArcGIS.Core.Data;
    using ArcGIS.Desktop.Internal.DesktopService;
    using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
    internal enum ImageClassificationApplicationType
    {
        LandCoverClassification,
        ImperviousSurfaceMapping,
        LandUseChangeDetection
    }

    internal enum ImageClassificationMethod
    {
        Supervised,
        Unsupervised,
        RuleBased
    }

    internal enum ImageClassificationType
    {
        PixelBased,
        ObjectBased
    }

    /// <summary>
    /// With [Flags], members can be combined with bitwise OR and tested with a mask or HasFlag.
    /// </summary>
    [Flags]
    internal enum UpdatedWizardData
    {
        None = 0,
        /// <summary>
        /// Bits start at 1 &lt;&lt; 1, so the value 1 is never used. SegmentedImage is 2 and
        /// FirstOutputGenerated is 128, and all seven flags together make 254.
        /// </summary>
        SegmentedImage = 1 << 1,
        TrainingSamples = 1 << 2,
        ECD = 1 << 3,
        ClassifiedRaster = 1 << 4,
        MergedRaster = 1 << 5,
        OutputLocation = 1 << 6,      // Names of output objects may be invalid and
                                      // may need to changed to make them unique.
                                      // This flag is raised when the output location
                                      // name is changed.
        FirstOutputGenerated = 1 << 7 // Set the first time output with a unique name
                                      // is generated. Raised immediately after
                                      // the ECD file is changed.
    };
    /// <summary>
    /// InputImageLayer is the only get-only property here, so the input cannot be replaced through
    /// this interface.
    /// </summary>
    internal interface IImageClassificationWizardData
    {
        ImageClassificationApplicationType ApplicationType { get; set; }

        ImageClassificationMethod ClassificationMethod { get; set; }

        ImageClassificationType ClassificationType { get; set; }

        string InputImageLayer { get; }

        string ClassificationSchema { get; set; }

        string OutputLocation { get; set; }

        string SegmentedImage { get; set; }

        string TrainingSamplesDataset { get; set; }

        string ReferenceDataset { get; set; }

        bool ReferenceDatasetIsPoints { get; set; }

        string VirtualColorizedImage { get; set; }

        SegmentationParams SegmentationParameters { get; set; }

        string VirtualSegmentedImage { get; set; }

        string ModifiedClassificationSchema { get; set; }

        string CollectedTrainingSamplesDataset { get; set; }

        string FinalSegmentedImage { get; set; }

        ObservableDynamicObject ClassifierTrainingParameters { get; set; }

        string TrainingSessionKey { get; set; }

        string ECDFile { get; set; }

        string FinalECDFile { get; set; }

        string ClassifiedRaster { get; set; }

        string ClassifiedRasterLayer { get; set; }

        string VirtualMergedRaster { get; set; }

        string VirtualMergedRasterLayer { get; set; }

        string VirtualReclassifiedRaster { get; set; }

        string VirtualReclassifiedRasterLayer { get; set; }

        string FinalClassifiedRaster { get; set; }

        /// <summary>
        /// Because UpdatedWizardData is a flags enum, several updates can be recorded at once; for
        /// example, SegmentedImage | ECD is 2 + 8 = 10.
        /// </summary>
        UpdatedWizardData UpdatedWizardData { get; set; }

        bool DoesRequireSegmentationPhase();

        bool DoesRequireTrainingPhase();
        
        bool CanDoAccuracyAssessment();
        
        bool IsVirtualSegmentedImage();

        bool IsOutputLocationGDB();

        /// <summary>
        /// Training and classification each have their own getter for the segmented image.
        /// </summary>
        string GetSegmentedImageForTraining();

        string GetClassificationSchema();

        string GetTrainingSamplesDataset();

        string GetSegmentedImageForClassify();

        string GetFileInfoInOutputLocation(string prefix, string ext, bool getNameOnly);

        /// <summary>
        /// Asynchronous and typed as object, so callers must cast the result.
        /// </summary>
        Task<object> GetRealObjectAsync(object obj);
    }

    /// <summary>
    /// Drag-and-drop hooks for a schema tree, each taking the dragged class view model.
    /// </summary>
    internal interface ISchemaTreeEdit
    {
        bool CanDragOver(SchemaClassDefViewModel sourceClassVM);
        void OnDragDrop(SchemaClassDefViewModel sourceClass);
    }

    /// <summary>
    /// TSM is 0, and the next two members take 1 and 2 implicitly.
    /// </summary>
    internal enum esriSchemaTreeMode
    {
        TSM = 0,
        MergeClasses, 
        TSMNoSchema
    }

    /// <summary>
    /// Callbacks for pixel-space labeling, image collection view activation, and setting an
    /// operational item by id with a pixel-space flag.
    /// </summary>
    internal interface IObjectLabelerSync
    {
        void OnLabelInPixelSpace(bool yes);

        void OnImageCollectionViewActivated(bool yes);

        Task<string> OnGetCatalogItemInfosIfMosaicRastersRFxLayerAsync(ArcGIS.Desktop.Mapping.Layer layer);

        Task OnSetOperationalItemOfImageCollectionAsync(ArcGIS.Desktop.Mapping.Layer layer, int iid, bool pxlSpace);
    }

    /// <summary>
    /// Receives a region-sites mode flag and a sample count.
    /// </summary>
    internal interface ITSMStateSync
    {
        void Sync(bool isRegionSitesMode, int samples);
    }
}
